/*
 * Tenant-scoped entity with a Guid key that stores one product name per row, with constructors for
 * a new or a given id.
 */
using System;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.SparePart.Useless
{
    public class ProductNameList: Volo.Abp.Domain.Entities.Entity<Guid>, IMultiTenant
    {
        public ProductNameList()
        {
        }
        public ProductNameList(Guid id)
            :base(id)
        {
        }
        public Guid? TenantId { get; set; }
        public string ProductName { get; set; }
    }
}
