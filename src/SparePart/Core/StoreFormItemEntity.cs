using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace SparePart.Core
{
    /// <summary>
    /// 备件
    /// </summary>
    public class StoreFormItemEntity : FullAuditedEntity<long>, IMultiTenant
    {
        /// <summary>
        /// Form line. It records room, shelf, product and quantity.
        /// </summary>
        public StoreFormItemEntity() { }


        public Guid? TenantId { get; set; }

        /// <summary>
        /// 出库单Guid
        /// </summary>
        public Guid FormId { get; set; }
        /// <summary>
        /// 房间级别Guid
        /// </summary>
        public Guid RoomId { get; set; }
        /// <summary>
        /// 货架Guid
        /// </summary>
        public Guid? ShelfId { get; set; }
        /// <summary>
        /// 备件Guid
        /// </summary>
        public Guid ProductId { get; set; }
        /// <summary>
        /// 备件SKU Guid
        /// </summary>
        public Guid? ProductSkuId { get; set; }

        /// <summary>
        /// 备件名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 备件数量
        /// </summary>
        public decimal Num { get; set; }

        /// <summary>
        /// 操作前 数量
        /// </summary>
        public decimal? NumBefore { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        [StringLength(200)]
        public string Unit { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 备注图片，冗余数据
        /// </summary>
        public string RemarkImage { get; set; }



        /// <summary>
        /// 厂商
        /// </summary>
        public Guid? FactoryId { get; set; }
        /// <summary>
        /// Copy of the factory name, kept beside FactoryId.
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
        /// Navigation back to the owning form through FormId.
        /// </summary>
        public virtual StoreFormEntity StoreForm { get; set; }
    }
}
