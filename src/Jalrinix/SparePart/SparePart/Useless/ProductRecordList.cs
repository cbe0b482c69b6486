/*
 * Tenant-scoped, fully audited entity with a Guid key that holds a product's name, code, category
 * id and optional category name. It also holds an optional factory, specification, source,
 * production-in date and images string. It has data only and no logic.
 */
using System;
using System.Net.WebSockets;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.SparePart.Useless
{
    public class ProductRecordList: FullAuditedEntity<Guid>, IMultiTenant
    {
        public ProductRecordList()
        {
        }
        public ProductRecordList(Guid id)
            :base(id)
        {
        }
        public Guid? TenantId { get; set; }
        public string ProductName { get; set; }
        public string ProductCode { get; set; }
        public Guid CategoryId { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string? CategoryName { get; set; }
        public string? FactoryName { get; set; }
        public string? SpecificationName { get; set; }
        public string? Source { get; set; }
        public DateTime? ProductionInDate { get; set; }
        public string? ProductImages { get; set; }
    }
}
