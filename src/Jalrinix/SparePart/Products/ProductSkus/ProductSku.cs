/*
 * Defines a stock batch (SKU) of a product in a storeroom, with its shelf, maker, supplier and
 * warranty details, plus a small pair type used when a requested quantity is split across SKUs.
 */
using SparePart.Core;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JetBrains.Annotations;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.Products.ProductSkus
{
    public class ProductSku : FullAuditedEntity<Guid>, IMultiTenant
    {
        public ProductSku() { }
        public ProductSku(Guid id)
            : base(id)
        {

        }

        public Guid RoomId { get; set; }
        public Guid? ShelfId { get; set; }
        public Guid ProductId { get; set; }
        public string ProductName { get; set; }
        /// <summary>
        /// Quantity held; GetSkusAsync reads it to decide how much can be taken from this SKU.
        /// </summary>
        public decimal Num { get; set; }
        [StringLength(200)]
        public string Unit { get; set; }
        public Guid? FactoryId { get; set; }
        public string FactoryName { get; set; }
        public Guid? SupplierId { get; set; }
        [StringLength(1000)]
        public string SupplierName { get; set; }
        public DateTime? ProductionDate { get; set; }
        /// <summary>
        /// Stored with two decimal places, so finer values are not kept exactly.
        /// </summary>
        [Column(TypeName = "decimal(18,2)")]
        public decimal? Warranty { get; set; }
        public WarrantyTypeEnum? WarrantyType { get; set; }
        public DateTime? ProductionInDate { get; set; }
        public Guid? TenantId { get; set; }
        public string AssetCodes { get; set; }
    }

    public class ProductSkuCount
    {
        /// <summary>
        /// SkuId names a ProductSku, and Count is the part of the request taken from it.
        /// </summary>
        public Guid SkuId { get; set; }
        public decimal Count { get; set; }

    }
}
