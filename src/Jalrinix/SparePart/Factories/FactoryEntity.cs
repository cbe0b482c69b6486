/*
 * Defines the tenant-scoped manufacturer record and a separate record that links a manufacturer to
 * property ids. FactoryEntity's code can be assigned only through SetCode, which returns the same
 * instance so the call can be chained after construction. FactoryPropertyEntity refers to its
 * manufacturer by FactoryId alone. It does not implement IMultiTenant, so ABP's tenant filter does
 * not apply to it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.Factories
{
    /// <summary>
    /// 厂商实体
    /// </summary>
    public class FactoryEntity : FullAuditedEntity<Guid>, IMultiTenant
    {
        public FactoryEntity() { }

        public FactoryEntity(Guid id) : base(id) { }

        /// <summary>
        /// Fills the contact fields and the tenant in one step. FactoryCode is not set here, so
        /// callers chain SetCode when a code is needed.
        /// </summary>
        public FactoryEntity(Guid id, string factoryName, string contacts, string tel, string address, Guid? tenantId = null) : base(id)
        {
            FactoryName = factoryName;
            Contacts = contacts;
            Tel = tel;
            Address = address;
            TenantId = tenantId;
        }

        /// <summary>
        /// 厂商名称
        /// </summary>
        public string FactoryName { get; set; }
        public string FactoryCode { get; private set; }

        //编码分类：s(string)
        public FactoryEntity SetCode(string code)//Code地址编码 ，用于快速检索
        {
            FactoryCode = code;
            return this;
        }

        /// <summary>
        /// 联系人
        /// </summary>
        public string Contacts { get; set; }
        public string Tel { get; set; }
        public string Address { get; set; }
        public Guid? TenantId { get; set; }
    }

    public class FactoryPropertyEntity : FullAuditedEntity<Guid>
    {
        public FactoryPropertyEntity() { }

        public FactoryPropertyEntity(Guid id) : base(id) { }

        /// <summary>
        /// PropertyId is a string, not a Guid. PropertyType is stored as a plain int, so no enum
        /// restricts its value.
        /// </summary>
        public FactoryPropertyEntity(Guid id, Guid factoryId, string propertyId, int propertyType) : base(id)
        {
            FactoryId = factoryId;
            PropertyId = propertyId;
            PropertyType = propertyType;
        }

        /// <summary>
        /// 厂商
        /// </summary>
        public Guid FactoryId { get; set; }

        /// <summary>
        /// 属性Guid
        /// </summary>
        public string PropertyId { get; set; }
        /// <summary>
        /// 属性类型，0：默认属性保护字典表里设置的，1：表示其他属性
        /// </summary>
        public int PropertyType { get; set; }
    }
}
