/*
 * Models a spare-part requisition as a multi-tenant, fully audited aggregate root. It owns its
 * product lines through an ApplayId foreign key on ReceiveApplayItem. It records the business it
 * serves, planned use time, room, department, workflow instance, queue number and a nullable
 * integer status. Unlike PurchaseApplay, it queues no events and carries no amounts. The
 * constructor takes no room or queue arguments, so RoomId, RoomName and DockNo must be set through
 * their properties after construction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.Receive
{
    /// <summary>
    /// 领用申请单
    /// </summary>
    public class ReceiveApplay : FullAuditedAggregateRoot<Guid>, IMultiTenant
    {
        /// <summary>
        /// 租户Id
        /// </summary>
        public virtual Guid? TenantId { get; set; }

        /// <summary>
        /// 申请编号
        /// </summary>
        [MaxLength(50)]
        public virtual string ApplayNo { get; set; }

        /// <summary>
        /// 申请主题
        /// </summary>
        public virtual string ApplayName { get; set; }

        /// <summary>
        /// 业务类型
        /// </summary>
        public virtual int BusinessType { get; set; }

        /// <summary>
        /// 业务编号
        /// </summary>
        public virtual string BusinessNo { get; set; }

        /// <summary>
        /// 业务名称
        /// </summary>
        public virtual string BusinessName { get; set; }

        /// <summary>
        /// 计划使用时间
        /// </summary>
        public virtual DateTime? PlanUseTime { get; set; }

        /// <summary>
        /// 机房ID
        /// </summary>
        public virtual Guid RoomId { get; set; }

        /// <summary>
        /// 机房
        /// </summary>
        public virtual string RoomName { get; set; }

        /// <summary>
        /// 科室ID
        /// </summary>
        public virtual Guid DepartmentId { get; set; }

        /// <summary>
        /// 申请科室
        /// </summary>
        public virtual string DepartmentName { get; set; }

        /// <summary>
        /// 流程Id
        /// </summary>
        [MaxLength(200)]
        public virtual string WorkflowInstanceId { get; set; }

        /// <summary>
        /// 流程名字
        /// </summary>
        [MaxLength(200)]
        public virtual string WorkflowInstanceName { get; set; }

        /// <summary>
        /// 排号
        /// </summary>
        public virtual string DockNo { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public virtual int? Status { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public virtual string Remark { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public virtual string CreatorName { get; set; }

        /// <summary>
        /// 明细
        /// </summary>
        [ForeignKey("ApplayId")]
        public virtual ICollection<ReceiveApplayItem> Items { get; set; }

        /// <summary>
        /// Used by the ORM only.
        /// </summary>
        protected ReceiveApplay() { }

        /// <summary>
        /// Copies the arguments as given. RoomId is left as Guid.Empty and RoomName and DockNo as
        /// null. Status may be null because it is an int?, and the items collection is stored by
        /// reference.
        /// </summary>
        public ReceiveApplay(
            Guid id,
            Guid? tenantId,
            string applayNo,
            string applayName,
            int businessType,
            string businessNo,
            string businessName,
            DateTime? planUseTime,
            Guid departmentId,
            string departmentName,
            string workflowInstanceId,
            string workflowInstanceName,
            int? status,
            string remark,
            string creatorName,
            ICollection<ReceiveApplayItem> items
        ) : base(id)
        {
            TenantId = tenantId;
            ApplayNo = applayNo;
            ApplayName = applayName;
            BusinessType = businessType;
            BusinessNo = businessNo;
            BusinessName = businessName;
            PlanUseTime = planUseTime;
            DepartmentId = departmentId;
            DepartmentName = departmentName;
            WorkflowInstanceId = workflowInstanceId;
            WorkflowInstanceName = workflowInstanceName;
            Status = status;
            Remark = remark;
            CreatorName = creatorName;
            Items = items;
        }
    }
}
