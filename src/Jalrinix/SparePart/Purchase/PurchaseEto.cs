/*
 * Defines the flat transfer objects that PurchaseApplay.PublishDistributedEventData fills and
 * queues as one distributed event: the application header, its business links and its product
 * lines. They hold copied values only and have no behavior. Handlers in other services can
 * therefore read the whole application from the event.
 */
using System;
using System.Collections.Generic;
using Volo.Abp.Domain.Entities.Events.Distributed;

namespace Jalrinix.SparePart.Purchase
{
    /// <summary>
    /// 供流程引擎使用
    /// </summary>
    public class PurchaseApplayEto: EntityEto
    {
        public PurchaseApplayEto()
        {
        }

        /// <summary>
        /// Id and TenantId are declared here and filled by the publisher; the EntityEto base
        /// members are not set by PublishDistributedEventData.
        /// </summary>
        public Guid Id { get; set; }
        public Guid? TenantId { get; set; }
        public string ApplayNo { get; set; }
        public string ApplayName { get; set; }
        public int BusinessType { get; set; }
        public DateTime? PlanUseTime { get; set; }
        public Guid DepartmentId { get; set; }
        public string DepartmentName { get; set; }
        public decimal TotalAmount { get; set; }
        public string UrgencyLevel { get; set; }
        /// <summary>
        /// Filled from the application's CreatorId, while ApplayUserName comes from the caller.
        /// </summary>
        public Guid? ApplayUserId { get; set; }
        public string ApplayUserName { get; set; }
        public string Remark { get; set; }

        /// <summary>
        /// Empty, not null, when the application had no loaded orders. Items is never empty in a
        /// sent event, because the publisher skips applications without lines.
        /// </summary>
        public ICollection<PurchaseApplayBusinessEto> Orders { get; set; }
        public ICollection<PurchaseApplayItemEto> Items { get; set; }
    }

    public class PurchaseApplayBusinessEto : EntityEto
    {
        public string BusinessNo { get; set; }
        public string BusinessName { get; set; }

        public PurchaseApplayBusinessEto()
        {
        }
    }

    public class PurchaseApplayItemEto : EntityEto
    {
        public Guid ProductId { get; set; }
        public string ProductNo { get; set; }
        public string ProductName { get; set; }
        public string ProductSpec { get; set; }
        public decimal ApplayNumber { get; set; }
        public decimal ProductPrice { get; set; }
        public decimal TotalAmount { get; set; }
        public Guid? DeviceId { get; set; }
        public string DeviceNo { get; set; }
        public string DeviceName { get; set; }
        public string Remark { get; set; }

        public PurchaseApplayItemEto()
        {
        }
    }
}
