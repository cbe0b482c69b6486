/*
 * Holds one stock quantity for a product category in a storeroom, optionally narrowed to one area,
 * as a full-audited, tenant-aware aggregate.
 */
using System;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.Products.ProductCategories
{
	public class ProductCategoryStock : FullAuditedAggregateRoot<Guid>, IMultiTenant
    {
        /// <summary>
        /// Kept protected, so other code must supply the room and category ids through the public
        /// constructor.
        /// </summary>
        protected ProductCategoryStock() { }
        public ProductCategoryStock(Guid id, Guid roomId, Guid categoryId, Guid? roomAreaId = null, decimal stock = 0, Guid? tenantId = null)
             : base(id)
        {
            RoomId = roomId;
            RoomAreaId = roomAreaId;
            CategoryId = categoryId;
            Stock = stock;
            TenantId = tenantId;
        }

        public virtual Guid? TenantId { get; set; }
        /// <summary>
        /// 库房Id
        /// </summary>
        public virtual Guid RoomId { get; set; }

        /// <summary>
        /// 库区Id
        /// </summary>
        public virtual Guid? RoomAreaId { get; set; }

        /// <summary>
        /// 产品类型(分类)Id
        /// </summary>
        public virtual Guid CategoryId { get; set; }

        /// <summary>
        /// 库存
        /// </summary>
        public virtual decimal Stock { get; set; }
        
        /// <summary>
        /// Replaces the quantity rather than adding to it, and returns the same instance so calls
        /// can be chained.
        /// </summary>
        public virtual ProductCategoryStock SetStock(decimal stock)
		{
			Stock = stock;
			return this;
		}
    }
}
