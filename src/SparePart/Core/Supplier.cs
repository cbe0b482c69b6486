/*
 * Holds a tenant-scoped supplier with its name, address, contact person and phone, and a code that
 * can be assigned only through SetCode. The full constructor sets everything except the code.
 * SetCode then fills the code and returns the same instance for chaining.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace SparePart.Core
{
    /// <summary>
    /// 供应商实体
    /// </summary>
    public class Supplier : FullAuditedEntity<Guid>, IMultiTenant
    {
        public Supplier() { }

        public Supplier(Guid id) : base(id) { }
        /// <summary>
        /// tenantId defaults to null, so omitting it leaves the supplier without a tenant.
        /// </summary>
        public Supplier(Guid id, string supplierName, string supplierAddress, string contacts, string tel, Guid? tenantId = null) : base(id)
        {
            SupplierName = supplierName;
            SupplierAddress = supplierAddress;
            Contacts = contacts;
            Tel = tel;
            TenantId = tenantId;
        }

        public Guid? TenantId { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        [StringLength(200)]
        public string SupplierName { get; set; }
        /// <summary>
        /// 编码
        /// </summary>
        [StringLength(200)]
        public string SupplierCode { get; private set; }

        /// <summary>
        /// Returns this so the call can be chained onto the constructor, as in new Supplier(id,
        /// name, address, contacts, tel).SetCode(code).
        /// </summary>
        public Supplier SetCode(string code)
        {
            SupplierCode = code;
            return this;
        }
        /// <summary>
        /// 地址
        /// </summary>
        [StringLength(1000)]
        public string SupplierAddress { get; set; }
        /// <summary>
        /// 联系人
        /// </summary>
        public string Contacts { get; set; }
        /// <summary>
        /// 电话
        /// </summary>
        public string Tel { get; set; }
    }
}
