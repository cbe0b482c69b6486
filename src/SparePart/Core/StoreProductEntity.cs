/*
 * Models a tenant-scoped spare-part product as an ABP aggregate root. It holds the product's name,
 * category, specification, unit, manufacturer and supplier references, warranty, stock limits,
 * price and QR code, plus its per-room warning values, tags and warning settings. Tags are changed
 * through AddTag and RemoveTag. These keep at most one ProductTag per tag id and record a local
 * event only when the collection actually changes; ABP dispatches such local events when the
 * aggregate is saved in a unit of work. ProductCode changes only through SetProductCode. Each of
 * these methods returns the same instance, so calls can be chained.
 */
using Jalrinix.SparePart.Products;
using Jalrinix.SparePart.Tags;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace SparePart.Core
{
    /// <summary>
    /// 备件
    /// </summary>
    public class StoreProductEntity : FullAuditedAggregateRoot<Guid>, IMultiTenant
    {
        /// <summary>
        /// Tags and StoreRoomWarnings start empty, so a new product can take tags and warnings
        /// before it is saved.
        /// </summary>
        public StoreProductEntity()
        {
            Tags = new Collection<ProductTag>();
            StoreRoomWarnings = new Collection<StoreRoomWarning>();
        }

        public StoreProductEntity(Guid id) : base(id)
        {
            Tags = new Collection<ProductTag>();
            StoreRoomWarnings = new Collection<StoreRoomWarning>();
        }

        public Guid? TenantId { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string ProductName { get; set; }
        /// <summary>
        /// 编码
        /// </summary>
        public string ProductCode { get; private set; }

        /// <summary>
        /// This is the only way to set ProductCode, whose setter is private. It stores the value as
        /// given and returns this for chaining.
        /// </summary>
        public virtual StoreProductEntity SetProductCode(string code)
        {
            ProductCode = code;
            return this;
        }

        /// <summary>
        /// 分类Guid
        /// </summary>
        public Guid CategoryId { get; set; }
        /// <summary>
        /// 分类名称
        /// </summary>
        [StringLength(1000)]
        public string CategoryName { get; set; }

        /// <summary>
        /// 规格型号
        /// </summary>
        [StringLength(200)]
        public string SpecificationName { get; set; }

        /// <summary>
        /// 单机限额
        /// </summary>
        public decimal? SingleLimit { get; set; }

        /// <summary>
        /// 备件单位
        /// </summary>
        [StringLength(200)]
        public string Unit { get; set; }
        /// <summary>
        /// 厂商
        /// </summary>
        public Guid? FactoryId { get; set; }
        [StringLength(1000)]
        public string FactoryName { get; set; }
        /// <summary>
        /// 供应商
        /// </summary>
        public Guid? SupplierId { get; set; }
        [StringLength(1000)]
        public string SupplierName { get; set; }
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
        /// 备注
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 安全上限
        /// </summary>
        public int MaxLimit { get; set; }
        /// <summary>
        /// 安全下限
        /// </summary>
        public int MinLimit { get; set; }
        /// <summary>
        /// 商品图片
        /// </summary>
        public string ProductImages { get; set; }
        /// <summary>
        /// 维护周期Id
        /// </summary>

        public int MaintenancePeriod { get; set; }
        /// <summary>
        /// 价格
        /// </summary>
        public decimal Price { get; set; }
        /// <summary>
        /// 二维码
        /// </summary>
        public string QrCode { get; set; }

        #region 外键
        /// <summary>
        /// 备件在机房内的预警值集合
        /// </summary>
        [ForeignKey(nameof(StoreRoomWarning.ProductId))]
        public virtual ICollection<StoreRoomWarning> StoreRoomWarnings { get; set; }

        /// <summary>
        /// 备件标签集合
        /// </summary>
        public virtual ICollection<ProductTag> Tags { get; private set; }

        /// <summary>
        /// 备件预警项集合
        /// </summary>
        public virtual ICollection<ProductWarningSetting> WarningSettings { get; private set; }

        /// <summary>
        /// 给备件添加标签
        /// </summary>
        /// <param name="tagId"></param>
        /// <returns></returns>
        public virtual StoreProductEntity AddTag(Guid tagId)
        {
            // A tag already present is left alone and no event is raised. Calling AddTag twice
            // with the same id therefore adds one ProductTag and one TagUsedEventData.
            if (Tags.Any(x => x.TagId == tagId))
            {
                return this;
            }

            // The new link is built from this product's Id, so Id must already hold its final
            // value when AddTag is called.
            Tags.Add(new ProductTag(Id, tagId));
            AddLocalEvent(new TagUsedEventData(tagId));
            return this;
        }

        /// <summary>
        /// 移除备件上的标签
        /// </summary>
        /// <param name="tagId">标签id</param>
        /// <returns></returns>
        public virtual StoreProductEntity RemoveTag(Guid tagId)
        {
            // Only a tag that is actually present triggers removal and a TagRemovedEventData.
            // Removing an absent tag changes nothing and raises no event.
            if (Tags.Any(x => x.TagId == tagId))
            {
                // Removes every link with this tag id, not just the first.
                Tags.RemoveAll(x => x.TagId == tagId);
                AddLocalEvent(new TagRemovedEventData(tagId));
            }

            return this;
        }

        #endregion

    }
}
