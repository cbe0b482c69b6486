/*
 * Models a stocked consumable with its catalogue details, limits, warranty and maintenance data,
 * plus child collections of tags, per-room warnings and warning settings. Both constructors set
 * IsNeedScan to false and start Tags and StoreRoomWarnings as empty lists; neither constructor
 * initialises WarningSettings. Tags cannot be reassigned from outside the class. AddTag and
 * RemoveTag keep at most one ProductTag per tag id and queue a local event for each actual change.
 * ProductCode can only be set through SetProductCode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Jalrinix.SparePart.Products.ProductTags;
using Jalrinix.SparePart.StoreRoomWarnings;
using Jalrinix.SparePart.Tags;
using SparePart.Core;
using Volo.Abp;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.Products.Products
{
    public class StoreProductEntity : FullAuditedAggregateRoot<Guid>, IMultiTenant
    {
        public StoreProductEntity()
        {
            IsNeedScan = false;
            Tags = new List<ProductTag>();
            StoreRoomWarnings = new List<StoreRoomWarning>();
        }

        public StoreProductEntity(Guid id) : base(id)
        {
            IsNeedScan = false;
            Tags = new List<ProductTag>();
            StoreRoomWarnings = new List<StoreRoomWarning>();
        }

        /// <summary>
        /// 租户标识.
        /// </summary>
        public Guid? TenantId { get; set; }

        /// <summary>
        /// 耗材名称.
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 耗材编码.
        /// </summary>
        public string ProductCode { get; private set; }

        /// <summary>
        /// Returns the entity so calls can be chained. The code is stored as given, with no check
        /// for null or duplicates.
        /// </summary>
        public virtual StoreProductEntity SetProductCode(string code)
        {
            ProductCode = code;
            return this;
        }

        /// <summary>
        /// 耗材分类Id.
        /// </summary>
        public Guid CategoryId { get; set; }

        /// <summary>
        /// 耗材分类名称.
        /// </summary>
        [StringLength(1000)]
        public string CategoryName { get; set; }

        /// <summary>
        /// 规格名称.
        /// </summary>
        [StringLength(200)]
        public string SpecificationName { get; set; }

        /// <summary>
        /// 单次领取上限.
        /// </summary>
        public decimal? SingleLimit { get; set; }

        /// <summary>
        /// 单位.
        /// </summary>
        [StringLength(200)]
        public string Unit { get; set; }

        /// <summary>
        /// 生产厂家Id.
        /// </summary>
        public Guid? FactoryId { get; set; }

        /// <summary>
        /// 生产厂家名称.
        /// </summary>
        [StringLength(1000)]
        public string FactoryName { get; set; }

        /// <summary>
        /// 供应商Id.
        /// </summary>
        public Guid? SupplierId { get; set; }

        /// <summary>
        /// 供应商名称.
        /// </summary>
        [StringLength(1000)]
        public string SupplierName { get; set; }

        /// <summary>
        /// 保修质期.
        /// </summary>
        [Column(TypeName="decimal(18,2)")]
        public decimal? Warranty { get; set; }

        /// <summary>
        /// 保修类型（月/年）.
        /// </summary>
        public WarrantyTypeEnum? WarrantyType { get; set; }

        /// <summary>
        /// 备注.
        /// </summary>
        public string Remark { get; set; }

        public int MaxLimit { get; set; }

        public int MinLimit { get; set; }

        /// <summary>
        /// 产品图片.
        /// </summary>
        public string ProductImages { get; set; }

        /// <summary>
        /// 维护周期(月)
        /// </summary>
        public int MaintenancePeriod { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        public decimal Price { get; set; }

        public string QrCode { get; set; }

        public bool IsNeedScan { get; set; }

        /// <summary>
        /// Tells Entity Framework Core that the ProductId property on StoreRoomWarning is the
        /// foreign key for this collection.
        /// </summary>
        [ForeignKey("ProductId")]
        public virtual ICollection<StoreRoomWarning> StoreRoomWarnings { get; set; }

        public virtual ICollection<ProductTag> Tags { get; private set; }

        public virtual ICollection<ProductWarnings.ProductWarningSetting> WarningSettings { get; private set; }

        /// <summary>
        /// Adding a tag that is already present does nothing and raises no event. Otherwise a
        /// ProductTag built from this product's Id is added and a TagUsedEventData local event is
        /// queued, which ABP publishes as part of the unit of work.
        /// </summary>
        public virtual StoreProductEntity AddTag(Guid tagId)
        {
            if (Tags.All(x => x.TagId != tagId))
            {
                Tags.Add(new ProductTag(Id, tagId));
                AddLocalEvent(new TagUsedEventData(tagId));
            }

            return this;
        }

        /// <summary>
        /// Removes every ProductTag with this tag id and queues a single TagRemovedEventData;
        /// removing a tag that is absent does nothing and raises no event. Example: with tags A and
        /// B attached, RemoveTag(A) leaves only B and raises one event.
        /// </summary>
        public virtual StoreProductEntity RemoveTag(Guid tagId)
        {
            if (Tags.Any(x => x.TagId == tagId))
            {
                Tags.RemoveAll(x => x.TagId == tagId);
                AddLocalEvent(new TagRemovedEventData(tagId));
            }

            return this;
        }
    }
}
