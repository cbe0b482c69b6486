/*
 * Links a purchase application to one business record by number and name, as a multi-tenant child
 * row tied to the application through ApplayId. It inherits a Guid Id, but GetKeys reports the
 * ApplayId and BusinessId pair instead, so ABP treats that pair as the entity's identity.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.Purchase
{
    /// <summary>
    /// 采购申请关联业务
    /// </summary>
    public class PurchaseApplayBusiness : Volo.Abp.Domain.Entities.Entity<Guid>, IMultiTenant
    {
        /// <summary>
        /// 租户Id
        /// </summary>
        public virtual Guid? TenantId { get; set; }

        /// <summary>
        /// 采购申请Id
        /// </summary>
        public virtual Guid ApplayId { get; set; }

        /// <summary>
        /// 业务Id
        /// </summary>
        public virtual Guid BusinessId { get; set; }

        /// <summary>
        /// 业务编号
        /// </summary>
        public virtual string BusinessNo { get; set; }

        /// <summary>
        /// 业务名称
        /// </summary>
        public virtual string BusinessName { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public virtual string Remark { get; set; }

        /// <summary>
        /// Returns the composite (ApplayId, BusinessId) rather than Id, so two rows linking the
        /// same business to the same application present the same key to anything that relies on
        /// GetKeys.
        /// </summary>
        public override object[] GetKeys()
        {
            return new object[] { ApplayId, BusinessId };
        }

        /// <summary>
        /// Used by the ORM only.
        /// </summary>
        protected PurchaseApplayBusiness() { }

        public PurchaseApplayBusiness(
            Guid id,
            Guid? tenantId,
            Guid applayId,
            Guid businessId,
            string businessNo,
            string businessName,
            string remark
        ) : base(id)
        {
            TenantId = tenantId;
            ApplayId = applayId;
            BusinessId = businessId;
            BusinessNo = businessNo;
            BusinessName = businessName;
            Remark = remark;
        }
    }
}
