using System;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace SparePart.Core
{
    /// <summary>
    /// 档案管理（商品档案总表 生产厂商批号，生产日期，产品包装图片（json数组））
    /// </summary>
    public class ProductRecordList : FullAuditedEntity<Guid>, IMultiTenant
    {

        /// <summary>
        /// Archive row. CategoryName and FactoryName are copies that do not follow later renames.
        /// </summary>
        public ProductRecordList() { }
        public ProductRecordList(Guid id) : base(id) { }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string ProductName { get; set; }
        /// <summary>
        /// 商品编码
        /// </summary>
        public string ProductCode { get; set; }
        /// <summary>
        /// 分类Guid
        /// </summary>
        public Guid CategoryId { get; set; }
        /// <summary>
        /// 分类名称
        /// </summary>
        public string CategoryName { get; set; }
        /// <summary>
        /// 生产厂商
        /// </summary>
        public string FactoryName { get; set; }
        /// <summary>
        /// //规格型号
        /// </summary>
        public string SpecificationName { get; set; }
        /// <summary>
        /// 来源，原因。如入库：采购入库，其他入库...
        /// </summary>
        public string Source { get; set; }
 
        /// <summary>
        /// Stock-in date. It is null when not recorded.
        /// </summary>
        public DateTime? ProductionInDate { get; set; }
        /// <summary>
        /// 商品图片
        /// </summary>
        public string ProductImages { get; set; }

        public Guid? TenantId { get; set; }
    }
}
