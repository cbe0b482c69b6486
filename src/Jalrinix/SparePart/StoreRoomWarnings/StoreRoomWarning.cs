using System;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.StoreRoomWarnings
{
    /// <summary>
    /// 库存预警
    /// </summary>
    public class StoreRoomWarning: AuditedEntity<Guid>, IMultiTenant
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public StoreRoomWarning(){}
        /// <summary>
        /// 构造函数
        /// </summary>
        public StoreRoomWarning(Guid id)
            : base(id)
        {
        }

        /// <summary>
        /// 多租户id
        /// </summary>
        public Guid? TenantId { get; set; }

        /// <summary>
        /// 备件Id
        /// </summary>
        public Guid ProductId { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 存放位置
        /// </summary>
        public Guid RoomId { get; set; }

        /// <summary>
        /// 现有数量
        /// </summary>
        public decimal CurrentNum { get; set; }

        /// <summary>
        /// 有可能被锁定的数量
        /// </summary>
        public decimal LockNum { get; set; }

        /// <summary>
        /// 最高限额
        /// </summary>
        public int MaxLimit { get; set; }

        /// <summary>
        /// 最低限额
        /// </summary>
        public int MinLimit { get; set; }
    }

}
