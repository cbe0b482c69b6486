/*
 * Tenant-scoped entity with a Guid key that links a product id to an equipment code string; it
 * holds data only, with constructors for a new or a given id.
 */
using System;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.SparePart.Useless
{
    public class EquipmentOfProduct: Entity<Guid>, IMultiTenant
    {
        public EquipmentOfProduct()
        {
        }
        public EquipmentOfProduct(Guid id)
            :base(id)
        {
        }
        public Guid? TenantId { get; set; }
        public Guid ProductId { get; set; }
        public string EquipmentCode { get; set; }

    }
}
