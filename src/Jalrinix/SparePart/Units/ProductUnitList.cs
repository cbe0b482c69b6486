/*
 * A tenant-scoped product unit entity holding only a unit name of up to 200 characters. The
 * private parameterless constructor leaves the public one, which sets id, tenant and name, as the
 * only way for other code to create a unit.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;


namespace Jalrinix.SparePart.Units
{
    /// <summary>
    /// 单位
    /// </summary>
    public class ProductUnitList : Volo.Abp.Domain.Entities.Entity<Guid>, IMultiTenant
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        private ProductUnitList()
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ProductUnitList(Guid id, Guid? tenantId, string unitName)
            : base(id)
        {
            TenantId = tenantId;
            UnitName = unitName;
        }

        /// <summary>
        /// 多租户id
        /// </summary>
        public Guid? TenantId { get; set; }

        /// <summary>
        /// 单位名称
        /// </summary>
        [StringLength(200)]
        public string UnitName { get; set; }
    }
}
