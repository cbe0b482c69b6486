using System;
using System.ComponentModel.DataAnnotations;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;


namespace Jalrinix.SparePart.Suppliers
{
    /// <summary>
    /// 供应商
    /// </summary>
    public class Supplier: FullAuditedEntity<Guid>, IMultiTenant
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public Supplier(): base(){}
        /// <summary>
        /// 构造函数
        /// </summary>
        public Supplier(Guid id)
            :base(id)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public Supplier(Guid id,string supplierName,string supplierAddress,string contacts,string tel,Guid? tenantId = default)
         :base(id){
            // SupplierCode is not set here. It is assigned only through SetCode, which
            // SupplierManager calls before each insert.
            SupplierName = supplierName;
            SupplierAddress = supplierAddress;
            Contacts = contacts;
            Tel = tel;
            TenantId = tenantId;
        }

        /// <summary>
        /// 多租户id
        /// </summary>
        public Guid? TenantId { get; set; }

        /// <summary>
        /// 供应商名称
        /// </summary>
        [StringLength(200)]
        public string SupplierName { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        [StringLength(200)]
        public string SupplierCode { get; private set; }

        /// <summary>
        /// 设置编码
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public Supplier SetCode(string code)
        {
            // Returns this, so the call can be chained before an insert.
            this.SupplierCode = code;
            return this;
        }
        /// <summary>
        /// 供应商地址
        /// </summary>
        [StringLength(1000)]
        public string SupplierAddress { get; set; }

        /// <summary>
        /// 联系人
        /// </summary>
        public string Contacts { get; set; }

        /// <summary>
        /// 联系电话
        /// </summary>
        public string Tel { get; set; }
    }
}
