using System;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.Purchase
{
    /// <summary>
    /// 工作流入参
    /// </summary>
    public class PurchaseFlowableEventData: IMultiTenant
    {
        /// <summary>
        /// Implements IMultiTenant so handlers can tell which tenant the event belongs to.
        /// </summary>
        public Guid? TenantId { get; set; }
        public Guid Id { get; set; }

        /// <summary>
        /// 采购申请单号
        /// </summary>
        public string ApplayNo { get; set; }

        /// <summary>
        /// 采购申请单主题
        /// </summary>
        public string ApplayName { get; set; }

        /// <summary>
        /// 业务类型
        /// </summary>
        public int BusinessType { get; set; }

        /// <summary>
        /// 科室ID
        /// </summary>
        public Guid DepartmentId { get; set; }

        /// <summary>
        /// 申请科室
        /// </summary>
        public string DepartmentName { get; set; }
    }
}
