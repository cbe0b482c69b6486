/*
 * Records one department's budget within a tenant: the budgeted amount and the amount already
 * used, both decimal(18,2), plus a numeric status, a remark and the creator's name. No remaining
 * amount is stored or computed here. A reader wanting it takes BudgetAmount minus UsedAmount, so a
 * budget of 10000.00 with 2500.00 used leaves 7500.00. Nothing keeps UsedAmount within
 * BudgetAmount.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.Purchase
{
    /// <summary>
    /// 科室预算
    /// </summary>
    public class PurchaseBudget : AuditedEntity<Guid>, IMultiTenant
    {
        /// <summary>
        /// 租户Id
        /// </summary>
        public virtual Guid? TenantId { get; set; }

        /// <summary>
        /// 科室Id
        /// </summary>
        public virtual Guid DepartmentId { get; set; }

        /// <summary>
        /// 科室名称
        /// </summary>
        public virtual string DepartmentName { get; set; }

        /// <summary>
        /// 预算金额
        /// </summary>
        [Column("BudgetAmount", TypeName = "decimal(18,2)")]
        public virtual decimal BudgetAmount { get; set; }

        /// <summary>
        /// 已使用金额
        /// </summary>
        [Column("UsedAmount", TypeName = "decimal(18,2)")]
        public virtual decimal UsedAmount { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public virtual int Status { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public virtual string Remark { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public virtual string CreatorName { get; set; }

        /// <summary>
        /// Used by the ORM only.
        /// </summary>
        protected PurchaseBudget() { }

        /// <summary>
        /// Assigns the arguments unchanged. CreatorName is not a parameter, so it stays null until
        /// set through its property.
        /// </summary>
        public PurchaseBudget(
            Guid id,
            Guid? tenantId,
            Guid departmentId,
            string departmentName,
            decimal budgetAmount,
            decimal usedAmount,
            int status,
            string remark
        ) : base(id)
        {
            TenantId = tenantId;
            DepartmentId = departmentId;
            DepartmentName = departmentName;
            BudgetAmount = budgetAmount;
            UsedAmount = usedAmount;
            Status = status;
            Remark = remark;
        }
    }
}
