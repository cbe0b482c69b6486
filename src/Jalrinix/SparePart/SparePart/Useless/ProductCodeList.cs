/*
 * Tenant-scoped entity with a Guid key that pairs a product id with its product code and an
 * optional name; it holds data only, with constructors for a new or a given id.
 */
using System;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.SparePart.Useless
{
    public class ProductCodeList: Entity<Guid>, IMultiTenant
    {
        public ProductCodeList()
        {
        }
        public ProductCodeList(Guid id)
            :base(id)
        {
        }
        public Guid? TenantId { get; set; }
        public Guid ProductId { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string? ProductName { get; set; }
        /// <summary>
        /// 品名
        /// </summary>
        public string ProductCode { get; set; }
    }
}
