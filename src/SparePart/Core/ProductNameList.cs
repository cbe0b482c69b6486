/*
 * Stores one product name per row for a tenant, as a plain entity without audit fields.
 */
using System;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace SparePart.Core
{

    /// 商品名称
    public class ProductNameList : Entity<Guid>, IMultiTenant
    {
        public ProductNameList() { }
        public ProductNameList(Guid id) : base(id) { }
        public string ProductName {get; set; }
        public Guid? TenantId { get; set; }
    }
}
