using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Entities.Auditing;
using System.ComponentModel.DataAnnotations;
using Volo.Abp.MultiTenancy;
using System;

namespace Extension.DataManager
{
    // <summary>
    /// 系统数据字典表
    /// </summary>
    public class DataDictionary : FullAuditedEntity<Guid>, IMultiTenant
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public DataDictionary() : base()
        {
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id"></param>
        public DataDictionary(Guid id) : base(id)
        {
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id"></param>
        /// <param name="input"></param>
        public DataDictionary(Guid id, DataDictionary input) : base(id)
        {
            // Copies every field except the audit and soft-delete fields, so the copy starts with
            // fresh audit data under the new id.
            Id = id;
            // TenantId comes from the source row, not from the current tenant, so a copy stays in
            // the source's tenant.
            TenantId = input.TenantId;
            CategoryCode = input.CategoryCode;
            Code = input.Code;
            ParentCode = input.ParentCode;
            Name = input.Name;
            Value = input.Value;
            Editable = input.Editable;
            IsDefault = input.IsDefault;
        }

        /// <summary>
        /// 多租户id
        /// </summary>
        public Guid? TenantId { get; set; }

        /// <summary>
        /// 类别标识
        /// </summary>
        [Required]
        public string CategoryCode { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        [Required]
        public string Code { get; set; }

        /// <summary>
        /// 父级编码
        /// </summary>
        public string ParentCode { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [Required]
        public string Name { get; set; }

        /// <summary>
        /// 值
        /// </summary>
        [Required]
        public string Value { get; set; }

        /// <summary>
        /// 是否可编辑
        /// </summary>
        [Required]
        public bool Editable { get; set; }

        /// <summary>
        /// 是否是系统默认
        /// </summary>
        public bool IsDefault { get; set; }

    }
}
