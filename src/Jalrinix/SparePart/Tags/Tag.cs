/*
 * A tenant-scoped tag aggregate holding a name and a usage count. Outside this assembly the count
 * changes only through IncreaseUsageCount and DecreaseUsageCount, and decreasing never takes it
 * below zero.
 */
using System;
using Volo.Abp.Data;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;
namespace Jalrinix.SparePart.Tags
{
    /// <summary>
    /// 标签
    /// </summary>
    public class Tag : AggregateRoot<Guid>,IMultiTenant
    {
        /// <summary>
        /// Protected, so outside code must create tags through the full constructor.
        /// </summary>
        protected Tag()
        {
        }

        public Tag(Guid id,string name,int usageCount = 0,Guid? tenantId = default)
        {
            Id=id;
            Name = name;
            UsageCount = usageCount;
            TenantId = tenantId;
        }
        public virtual Guid? TenantId {get;set;}
        public virtual string Name { get; set; }
        /// <summary>
        /// The setter is protected internal, so other assemblies must go through the increase and
        /// decrease methods.
        /// </summary>
        public virtual int UsageCount { get; protected internal set; }
        public virtual void IncreaseUsageCount(int number = 1)
        {
            UsageCount+=number;
        }
        /// <summary>
        /// Clamps at zero. With UsageCount 2, DecreaseUsageCount(5) leaves 0, and a count already
        /// at 0 or below is left unchanged.
        /// </summary>
        public virtual void DecreaseUsageCount(int number = 1)
        {
            if (UsageCount <=0)
            {
                return;
            }
            if (UsageCount - number <= 0)
            {
                UsageCount = 0;
                return;
            }
            UsageCount -= number;
        }
	}
}
