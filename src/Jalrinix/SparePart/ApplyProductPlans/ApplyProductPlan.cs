/*
 * Holds a tenant-scoped plan listing parts a user intends to request, with its state, workflow
 * references and the item rows in RequestProductFormItems. The entity inherits ABP's full-audit
 * fields, so creation, modification and soft deletion are tracked on it. Through IMultiTenant, ABP
 * filters it by TenantId. Code can be changed only through SetCode. The copying constructor
 * carries over a fixed subset of fields from another instance.
 */
using SparePart.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.ApplyProductPlans
{
    public class ApplyProductPlan : FullAuditedEntity<Guid>, IMultiTenant
    {
        public ApplyProductPlan() { }
        public ApplyProductPlan(Guid id) : base(id) { }

        /// <summary>
        /// Copies only Title, the requester id and name, PlanUseDate, State, Remark and TenantId.
        /// Code, BusinessType, the department fields, both workflow ids, UserPlace, CancelRemark
        /// and the items stay at their defaults and must be set afterwards.
        /// </summary>
        public ApplyProductPlan(Guid id, ApplyProductPlan input) : base(id)
        {
            Title = input.Title;
            RequestUserId = input.RequestUserId;
            RequestUserName = input.RequestUserName;
            PlanUseDate = input.PlanUseDate;
            State = input.State;
            Remark = input.Remark;
            TenantId = input.TenantId;
        }

        public Guid? TenantId { get; set; }
        public string Title { get; set; }
        public string Code { get; private set; }//code地址编码，用于快速检索
        /// <summary>
        /// This is the only way to change Code, since its setter is private. It stores the value as
        /// given, with no check for null or duplicates.
        /// </summary>
        public virtual void SetCode(string code)
        {
            Code = code;
        }

        /// <summary>
        /// 计划使用日期
        /// </summary>
        public DateTime PlanUseDate { get; set; }
        /// <summary>
        /// 业务类型
        /// </summary>
        public int? BusinessType { get; set; }
        /// <summary>
        /// 申请人Guid
        /// </summary>
        public Guid? RequestUserId { get; set; }
        /// <summary>
        /// 申请人姓名冗余
        /// </summary>
        public string RequestUserName { get; set; }
        /// <summary>
        /// 申请人部门Guid
        /// </summary>
        public Guid? RequestOrganizationUnitId { get; set; }
        /// <summary>
        /// 申请人部门名称冗余
        /// </summary>
        public string RequestOrganizationUnitName { get; set; }


        /// <summary>
        /// 需要使用的工作流模板id
        /// </summary>
        [StringLength(200)]
        public string WorkflowTemplateId { get; set; }

        /// <summary>
        /// 工作流实例id
        /// </summary>
        [StringLength(200)]
        public string WorkflowTemplateInstanceId { get; set; }

        /// <summary>
        /// 表单状态
        /// </summary>
        public ApplyProductPlanStateEnum State { get; set; }

        /// <summary>
        /// 使用地点，冗余
        /// </summary>
        public string UserPlace { get; set; }

        public string CancelRemark { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }


        #region 外键
        /// <summary>
        /// 记录项集合
        /// </summary>
        [ForeignKey(nameof(ApplyProductPlanItem.RequestProductFormId))]
        public virtual ICollection<ApplyProductPlanItem> RequestProductFormItems { get; set; }

        #endregion

    }
}
