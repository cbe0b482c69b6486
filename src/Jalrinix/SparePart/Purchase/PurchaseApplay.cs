/*
 * Models a purchase application as a multi-tenant, fully audited aggregate root. It owns its
 * business links (Orders) and its product lines (Items), both joined to it through an ApplayId
 * foreign key. Budget, used, usable and total amounts are stored as decimal(18,2) columns and are
 * set exactly as the constructor receives them; nothing here derives one from another. Two methods
 * queue events on the aggregate. PublishLocalFlowableEventData queues a local event that carries
 * only header fields. PublishDistributedEventData queues a distributed event that carries the
 * header plus flattened copies of the items and orders, so Items and Orders must be loaded before
 * that call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.Domain.Entities.Events.Distributed;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.Purchase
{
    /// <summary>
    /// 采购申请单
    /// </summary>
    public class PurchaseApplay : FullAuditedAggregateRoot<Guid>, IMultiTenant
    {
        /// <summary>
        /// 租户Id
        /// </summary>
        public virtual Guid? TenantId { get; set; }

        /// <summary>
        /// 采购申请单号
        /// </summary>
        [MaxLength(50)]
        public virtual string ApplayNo { get; set; }

        /// <summary>
        /// 采购申请主题
        /// </summary>
        public virtual string ApplayName { get; set; }

        /// <summary>
        /// 业务类型
        /// </summary>
        public virtual int BusinessType { get; set; }

        /// <summary>
        /// 计划使用时间
        /// </summary>
        public virtual DateTime? PlanUseTime { get; set; }

        /// <summary>
        /// 申请人科室ID
        /// </summary>
        public virtual Guid DepartmentId { get; set; }

        /// <summary>
        /// 申请科室
        /// </summary>
        public virtual string DepartmentName { get; set; }

        /// <summary>
        /// 科室预算
        /// </summary>
        [Column("BudgetAmount", TypeName = "decimal(18,2)")]
        public virtual decimal BudgetAmount { get; set; }

        /// <summary>
        /// 已使用金额
        /// </summary>
        [Column("UsedAmount", TypeName = "decimal(18,2)")]
        public virtual decimal UsedAmount { get; set; }

        /// <summary>
        /// 可用金额
        /// </summary>
        [Column("UsableAmount", TypeName = "decimal(18,2)")]
        public virtual decimal UsableAmount { get; set; }

        /// <summary>
        /// 总金额
        /// </summary>
        [Column("TotalAmount", TypeName = "decimal(18,2)")]
        public virtual decimal TotalAmount { get; set; }

        /// <summary>
        /// 排号
        /// </summary>
        public virtual string DockNo { get; set; }

        /// <summary>
        /// 紧急程度
        /// </summary>
        public virtual string UrgencyLevel { get; set; }

        /// <summary>
        /// 附件Id
        /// </summary>
        public virtual string AttachmentFiles { get; set; }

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
        /// 流程状态
        /// </summary>
        public virtual PurchaseApplayEnum Status { get; set; }

        /// <summary>
        /// 作废原因
        /// </summary>
        public virtual string CancelRemark { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public virtual string Remark { get; set; }

        /// <summary>
        /// 采购申请单订单一对多
        /// </summary>
        [ForeignKey("ApplayId")]
        public virtual ICollection<PurchaseApplayBusiness> Orders { get; set; }

        /// <summary>
        /// 采购申请单明细一对多
        /// </summary>
        [ForeignKey("ApplayId")]
        public virtual ICollection<PurchaseApplayItem> Items { get; set; }

        /// <summary>
        /// 工作流入参
        /// </summary>
        public void PublishLocalFlowableEventData()
        {
            // Queues the event on the aggregate rather than raising it at once; ABP dispatches
            // queued local events when the aggregate is saved. Only identity, numbering, business
            // type and department go into it, with no amounts, items, status or workflow fields.
            AddLocalEvent(
                new PurchaseFlowableEventData() {
                    Id =Id,
                    TenantId = TenantId,
                    ApplayNo = ApplayNo,
                    ApplayName = ApplayName,
                    BusinessType = BusinessType,
                    DepartmentId = DepartmentId,
                    DepartmentName = DepartmentName,
                }
                );
        }

        /// <summary>
        /// 采购申请入参 避免其他服务查询
        /// </summary>
        public void PublishDistributedEventData(string userName)
        {
            // Nothing at all is queued when Items is null or empty, which includes the case where
            // the collection was simply not loaded. As a result, distributed handlers never hear
            // about an application without lines.
            if (Items == null || Items.Count == 0)
            {
                return;
            }
            // Each line is copied into a plain transfer object so that other services get product,
            // quantity, price and device data without querying back. The line's ApplayId and
            // TenantId are not carried.
            var itemEtos= new List<PurchaseApplayItemEto>();
            foreach (var item in Items)
            {
                itemEtos.Add(new PurchaseApplayItemEto()
                {
                    ProductId = item.ProductId,
                    ProductNo = item.ProductNo,
                    ProductName = item.ProductName,
                    ProductSpec = item.ProductSpec,
                    ApplayNumber = item.ApplayNumber,
                    ProductPrice = item.ProductPrice,
                    TotalAmount = item.TotalAmount,
                    DeviceId = item.DeviceId,
                    DeviceNo = item.DeviceNo,
                    DeviceName = item.DeviceName,
                    Remark = item.Remark,
                });
            }
            var orderEtos= new List<PurchaseApplayBusinessEto>();
            // Unlike Items, a null Orders collection is not a reason to skip: it is treated as
            // empty, and the event goes out with an empty Orders list. Only BusinessNo and
            // BusinessName are copied; BusinessId is not.
            foreach (var order in Orders ?? new List<PurchaseApplayBusiness>())
            {
                orderEtos.Add(new PurchaseApplayBusinessEto()
                {
                    BusinessNo = order.BusinessNo,
                    BusinessName = order.BusinessName
                });
            }
            // ApplayUserId is the audit CreatorId, while ApplayUserName is whatever the caller
            // passes, and the two are not checked against each other. BudgetAmount, UsedAmount,
            // UsableAmount, Status, CancelRemark and the workflow fields are not sent.
            AddDistributedEvent(
                new PurchaseApplayEto()
                {
                    Id = Id,
                    TenantId = TenantId,
                    ApplayNo = ApplayNo,
                    ApplayName = ApplayName,
                    BusinessType = BusinessType,
                    PlanUseTime = PlanUseTime,
                    DepartmentId = DepartmentId,
                    DepartmentName = DepartmentName,
                    TotalAmount = TotalAmount,
                    UrgencyLevel = UrgencyLevel,
                    ApplayUserId = CreatorId,
                    ApplayUserName = userName,
                    Remark = Remark,
                    Orders = orderEtos,
                    Items=itemEtos
                }
                );
        }

        /// <summary>
        /// Parameterless constructor used by the ORM to materialize rows; application code goes
        /// through the full constructor.
        /// </summary>
        protected PurchaseApplay() { }

        /// <summary>
        /// Assigns every argument unchanged with no validation, so the amounts need not agree with
        /// each other or with the item totals. The orders and items collections are stored by
        /// reference. CancelRemark is not a parameter and starts null.
        /// </summary>
        public PurchaseApplay(
            Guid id,
            Guid? tenantId,
            string applayNo,
            string applayName,
            int businessType,
            DateTime? planUseTime,
            Guid departmentId,
            string departmentName,
            decimal budgetAmount,
            decimal usedAmount,
            decimal usableAmount,
            decimal totalAmount,
            string dockNo,
            string urgencyLevel,
            string attachmentFiles,            
            string workflowInstanceId,
            string workflowInstanceName,
            PurchaseApplayEnum status,
            string remark,
            ICollection<PurchaseApplayBusiness> orders,
            ICollection<PurchaseApplayItem> items
        ) : base(id)
        {
            TenantId = tenantId;
            ApplayNo = applayNo;
            ApplayName = applayName;
            BusinessType = businessType;
            PlanUseTime = planUseTime;
            DepartmentId = departmentId;
            DepartmentName = departmentName;
            BudgetAmount = budgetAmount;
            UsedAmount = usedAmount;
            UsableAmount = usableAmount;
            TotalAmount = totalAmount;
            DockNo = dockNo;
            UrgencyLevel = urgencyLevel;
            AttachmentFiles = attachmentFiles;
            WorkflowInstanceName = workflowInstanceName;
            WorkflowInstanceId = workflowInstanceId;
            Status = status;
            Remark = remark;
            Orders = orders;
            Items = items;
        }
    }
}
