/*
 * Links a product, by ProductId, to an equipment by its EquipmentCode string, one pair per row. It
 * derives from Entity rather than an audited base, so it carries no audit or soft-delete fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace SparePart.Core
{
    /// <summary>
    /// 备件和设备的关系表
    /// </summary>
    public class EquipmentOfProduct : Entity<Guid>,IMultiTenant
    {
        /// <summary>
        /// 租户Guid
        /// </summary>
        public Guid? TenantId { get; set; }
        public EquipmentOfProduct() { }
        public EquipmentOfProduct(Guid id) : base(id) { }

        public Guid ProductId { get; set; }

        public string EquipmentCode { get; set; }


    }
}
