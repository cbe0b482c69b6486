/*
 * Persisted warning limits for a product, optionally per storage room, with full auditing and
 * tenant scoping; ProductWarningSettingManager creates and edits these and looks them up by
 * product and room.
 */
using System;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.Products
{
    /// <summary>
    /// 报警值
    /// </summary>
    public class ProductWarningSetting : FullAuditedAggregateRoot<Guid>, IMultiTenant
    {
        public ProductWarningSetting(Guid id, Guid productId, int maxLimit, int minLimit,
            Guid? roomId, Guid? tenantId = null) : base(id)
        {
            ProductId = productId;
            MaxLimit = maxLimit;
            MinLimit = minLimit;
            RoomId = roomId;
            TenantId = tenantId;
        }

        /// <summary>
        /// Parameterless constructor kept protected so the ORM can materialize rows.
        /// </summary>
        protected ProductWarningSetting()
        { }
        public virtual Guid? TenantId { get; set; }
        /// <summary>
        /// 物品id
        /// </summary>
        public virtual Guid ProductId { get; set; }
        /// <summary>
        /// Upper stock limit; ProductWarning counts any amount above it as overshoot.
        /// </summary>
        public virtual int MaxLimit { get; set; }
        /// <summary>
        /// 最低限度
        /// </summary>
        public virtual int MinLimit { get; set; }
        /// <summary>
        /// 库房
        /// </summary> 
        public virtual Guid? RoomId { get; set; }
    }

}
