/*
 * A read-only application user aggregate implementing ABP's IUser. Every property has a private
 * setter and the only constructor is private. Other code can therefore read the identity, contact
 * and activity fields but cannot create a user or change them directly.
 */
using System;
using JetBrains.Annotations;
using Volo.Abp;
using Volo.Abp.Data;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Entities.Auditing;

namespace Jalrinix.SparePart.Users
{
    /// <summary>
    /// 应用程序级用户
    /// </summary>
    public class AppUser : FullAuditedAggregateRoot<Guid>, Volo.Abp.Users.IUser
    {
        public virtual Guid? TenantId { get; private set; }
        public virtual string UserName { get; private set; }
        public virtual string Name { get; private set; }
        public virtual string Surname { get; private set; }
        public virtual string Email { get; private set; }
        public virtual bool EmailConfirmed { get; private set; }
        public virtual string PhoneNumber { get; private set; }
        public virtual bool PhoneNumberConfirmed { get; private set; }
        public virtual bool IsActive { get; private set; }

        private AppUser()
        {
        }
    }
}
