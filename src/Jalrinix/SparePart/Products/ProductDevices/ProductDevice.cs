/*
 * Records the maintenance state of a device tied to one product, with its current state and its
 * last and next maintenance times, under a tenant.
 */
using System;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.Products.ProductDevices
{
    /// <summary>
    /// 执行器
    /// </summary>
    public class ProductDevice : AggregateRoot<Guid>, IMultiTenant
    {
        public Guid? TenantId { get; set; }
        public Guid ProductId { get; set; }
        /// <summary>
        /// Nullable navigation; ProductId alone holds the link, so code should not rely on this
        /// being set.
        /// </summary>
        public Products.StoreProductEntity? Product { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public ProductDeviceState State { get; set; }
        /// <summary>
        /// 下次保养时间
        /// </summary>
        public DateTime? NextMaintenanceTime { get; set; }
        /// <summary>
        /// 最后保养时间
        /// </summary>
        public DateTime? LastMaintenanceTime { get; set; }

        protected ProductDevice() { }
        /// <summary>
        /// Either maintenance time may be passed as null, and nothing here checks that the two are
        /// in order.
        /// </summary>
        public ProductDevice(Guid id, Guid productId, ProductDeviceState state, DateTime? nextMaintenanceTime,DateTime? lastMaintenanceTime, Guid? tenantId = null)
             : base(id)
        {
            TenantId = tenantId;
            ProductId = productId;
            State = state;
            NextMaintenanceTime = nextMaintenanceTime;
            LastMaintenanceTime = lastMaintenanceTime;
        }
    }
}
