/*
 * Records a product as a device with its own state and maintenance times, scoped to a tenant. The
 * public constructor sets every property. The protected parameterless one lets the persistence
 * layer materialize instances.
 */
using System;
using SparePart.Core;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.Products;

public class ProductDevice : AggregateRoot<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }
    public Guid ProductId { get; set; }
    public virtual StoreProductEntity? Product { get; set; }
    public ProductDeviceState State { get; set; }
    public DateTime? NextMaintenanceTime { get; set; }
    public DateTime? LastMaintenanceTime { get; set; }

    protected ProductDevice()
    {
    }

    public ProductDevice(Guid id, Guid productId, ProductDeviceState state, DateTime? nextMaintenanceTime,
        DateTime? lastMaintenanceTime, Guid? tenantId = default) : base(id)
    {
        TenantId = tenantId;
        ProductId = productId;
        State = state;
        NextMaintenanceTime = nextMaintenanceTime;
        LastMaintenanceTime = lastMaintenanceTime;
    }
}
