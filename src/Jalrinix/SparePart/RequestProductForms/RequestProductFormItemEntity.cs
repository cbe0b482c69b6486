using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;
using Jalrinix.SparePart.Products.Products;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Jalrinix.SparePart.RequestProductForms
{
    /// <summary>
    /// A requisition line whose CompletedNum tracks the quantity already received against Num.
    /// </summary>
    public class RequestProductFormItemEntity : FullAuditedEntity<long>, IMultiTenant
    {
        /// <summary>
        /// 领用单明细
        /// </summary>
        public RequestProductFormItemEntity()
        {
        }
        /// <summary>
        /// 租户
        /// </summary>
        public Guid? TenantId { get; set; }
        /// <summary>
        /// 领用单Id
        /// </summary>
        public Guid RequestProductFormId { get; set; }
        /// <summary>
        /// 领用单
        /// </summary>
        public virtual RequestProductFormEntity RequestProductFormEntity { get; set; }
        /// <summary>
        /// 规格型号
        /// </summary>
        public Guid ProductSkuId { get; set; }
        /// <summary>
        /// 物品ID
        /// </summary>
        public Guid ProductId { get; set; }
        /// <summary>
        /// 品名
        /// </summary>
        public string? ProductCode { get; set; }
        public string? ProductSpec { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string? ProductName { get; set; }
        /// <summary>
        /// 领用数量
        /// </summary>
        public decimal Num { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string? Remark { get; set; }
        /// <summary>
        /// 已领取数量
        /// </summary>
        public decimal CompletedNum { get; set; }

        /// <summary>
        /// Receiving more than requested still counts as complete. Num 5 and CompletedNum 6 returns
        /// true.
        /// </summary>
        public virtual bool IsCompleted()
        {
            return CompletedNum >= Num;
        }
    }


    /// <summary>
    /// Groups a line, its requisition and the store product for reading. It holds no behaviour.
    /// </summary>
    public class RequestProductFormItemModel
    {
        /// <summary>
        /// 明细
        /// </summary>
        public RequestProductFormItemEntity RequestProductFormItem { get; set; }
        /// <summary>
        /// 领用单
        /// </summary>
        public RequestProductFormEntity RequestProductForm { get; set; }
        public StoreProductEntity Product { get; set; }
    }
}
