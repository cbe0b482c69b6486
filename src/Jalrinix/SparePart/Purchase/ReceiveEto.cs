using System;
using System.Collections.Generic;
using Volo.Abp.Domain.Entities.Events.Distributed;

namespace Jalrinix.SparePart.Purchase
{
    /// <summary>
    /// Distributed event payload for a requisition. It is declared in the Purchase namespace even
    /// though it lives under Receive.
    /// </summary>
    public class ReceiveApplayEto : EntityEto
    {
        public ReceiveApplayEto()
        {
        }

        public Guid Id { get; set; }

        public Guid? TenantId { get; set; }
        /// <summary>
        /// 领用申请号
        /// </summary>
        public string ApplayNo { get; set; }
        /// <summary>
        /// 领用申请主题
        /// </summary>
        public string ApplayName { get; set; }

        /// <summary>
        /// 机房ID
        /// </summary>
        public Guid? RoomId { get; set; }

        /// <summary>
        /// 机房编码
        /// </summary>
        public string RoomCode { get; set; }

        /// <summary>
        /// 机房
        /// </summary>
        public string RoomName { get; set; }

        /// <summary>
        /// 科室ID
        /// </summary>
        public Guid? DepartmentId { get; set; }

        /// <summary>
        /// 申请科室
        /// </summary>
        public string DepartmentName { get; set; }

        /// <summary>
        /// 申领日期
        /// </summary>
        public DateTime ApplayDate { get; set; }

        /// <summary>
        /// 计划耗材使用日期
        /// </summary>
        public DateTime? PlanUseTime { get; set; }

        /// <summary>
        /// 使用地点
        /// </summary>
        public string UserPlace { get; set; }

        /// <summary>
        /// 业务类型
        /// </summary>
        public int? BusinessType { get; set; }

        /// <summary>
        /// 业务编码
        /// </summary>
        public string BusinessNo { get; set; }

        /// <summary>
        /// 业务名称
        /// </summary>
        public string BusinessName { get; set; }

        /// <summary>
        /// 申请人ID
        /// </summary>
        public Guid? ApplayUserId { get; set; }

        /// <summary>
        /// 申领人
        /// </summary>
        public string ApplayUserName { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 领用申请订单明细
        /// </summary>
        public ICollection<ReceiveApplayItemEto> Items { get; set; }
    }

    /// <summary>
    /// Carries no shelf fields, unlike ReceiveApplayItem.
    /// </summary>
    public class ReceiveApplayItemEto : EntityEto
    {
        /// <summary>
        /// 耗材商品ID
        /// </summary>
        public Guid ProductId { get; set; }

        /// <summary>
        /// 耗材商品编码
        /// </summary>
        public string ProductNo { get; set; }

        /// <summary>
        /// 耗材商品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 耗材商品规格
        /// </summary>
        public string ProductSpec { get; set; }

        /// <summary>
        /// 申请数量
        /// </summary>
        public decimal ApplayNumber { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        public ReceiveApplayItemEto()
        {
        }
    }
}
