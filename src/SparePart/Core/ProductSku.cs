using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace SparePart.Core
{
    /// <summary>
    /// 商品SKU实体，仓库管理中真正的物资
    /// </summary>
    public class ProductSku : FullAuditedEntity<Guid>, IMultiTenant
    {
        /// <summary>
        /// The stock unit actually held. One row per product at a room, with an optional shelf; Num
        /// is the quantity on hand.
        /// </summary>
        public ProductSku() { }
        public ProductSku(Guid id) : base(id) { }

        /// <summary>
        /// 机房Guid
        /// </summary>
        public Guid RoomId { get; set; }
        /// <summary>
        /// 货架Guid
        /// </summary>
        public Guid? ShelfId { get; set; }

        /// <summary>
        /// 备件基础信息Guid
        /// </summary>
        public Guid ProductId { get; set; }
       /// <summary>
       /// 名称，因为关联库存有 备件Guid 导入时的冗余
       /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal Num { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        [StringLength(200)]
        public string Unit { get; set; }
        /// <summary>
        /// 厂商
        /// </summary>
        public Guid? FactoryId { get; set; }
        /// <summary>
        /// Copy of the factory name, kept beside FactoryId for display.
        /// </summary>
        public string FactoryName { get; set; }
        /// <summary>
        /// 供应商
        /// </summary>
        public Guid? SupplierId { get; set; }
        /// <summary>
        /// Supplier name copy. Up to 1000 characters.
        /// </summary>
        [StringLength(1000)]
        public string SupplierName { get; set; }
        /// <summary>
        /// 生产日期
        /// </summary>
        public DateTime? ProductionDate { get; set; }
        /// <summary>
        /// 保质期
        /// </summary>
        [Column(TypeName = "decimal(18,2)")]
        public decimal? Warranty { get; set; }
        /// <summary>
        /// 保质期类型
        /// </summary>
        public WarrantyTypeEnum? WarrantyType { get; set; }
        /// <summary>
        /// 入库日期
        /// </summary>
        public DateTime? ProductionInDate { get; set; }

        /// <summary>
        /// 租户
        /// </summary>
        public Guid? TenantId { get; set; }
    }
}
