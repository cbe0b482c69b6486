/*
 * Stores one unit name per tenant row.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace SparePart.Core
{
    /// <summary>
    /// 商品单位
    /// </summary>
    public class ProductUnitList : Entity<Guid>, IMultiTenant
    {
        /// <summary>
        /// Private, so code outside the class must supply the id, tenant and name. The ORM can
        /// still use it to materialize rows.
        /// </summary>
        private ProductUnitList()
        {
            
        }

        public ProductUnitList(Guid id,Guid? tenantId,string unitName):base(id)
        {
            TenantId = tenantId;
            UnitName = unitName;
        }

        public Guid? TenantId { get; set; }
        [StringLength(200)]
        public string UnitName { get; set; }

     
    }
}
