using Volo.Abp.Domain.Entities.Auditing;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Volo.Abp.MultiTenancy;

namespace SparePart.Core
{
    /// <summary>
    /// 备件在机房内的预警值
    /// </summary>
    public class StoreRoomWarning : AuditedEntity<Guid>, IMultiTenant
    {
        /// <summary>
        /// Per-room bounds for one product, with CurrentNum as the quantity there.
        /// </summary>
        public StoreRoomWarning() { }
        public StoreRoomWarning(Guid id) : base(id) { }

        /// <summary>
        /// 备件Id
        /// </summary>
        public Guid ProductId { get; set; }

        /// <summary>
        /// 冗余，方便关联显示
        /// </summary>
        public string ProductName { get; set; }
        /// <summary>
        /// 机房Id
        /// </summary>
        public Guid RoomId { get; set; }

        /// <summary>
        /// 当前数量
        /// </summary>
        public decimal CurrentNum { get; set; }

        /// <summary>
        /// 安全上限
        /// </summary>
        public int MaxLimit { get; set; }
        /// <summary>
        /// 安全下限
        /// </summary>
        public int MinLimit { get; set; }

        /// <summary>
        /// Tenant scope for this warning row.
        /// </summary>
        public Guid? TenantId { get; set; }
    }
}
