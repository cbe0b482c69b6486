/*
 * Describes a tenant-scoped storage room with its code, name, position, a capacity kept as a
 * string, an in-use flag and a maintaining department. Its administrators are
 * StoreRoomAdministrator rows, linked through their RoomId by the ForeignKey attribute on the
 * collection. It derives from Entity rather than an audited base, so it has no audit or
 * soft-delete fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace SparePart.Core
{
    /// <summary>
    /// 机房
    /// </summary>
    public class StoreRoom : Entity<Guid>, IMultiTenant
    {
        public StoreRoom() { }
        public StoreRoom(Guid id) : base(id) { }

        public Guid? TenantId { get; set; }

        /// <summary>
        /// 机房编码
        /// </summary>
        [StringLength(200)]
        public string RoomCode { get; set; }
        /// <summary>
        /// 机房名称
        /// </summary>
        [StringLength(200)]
        public string RoomName { get; set; }

        /// <summary>
        /// 机房位置
        /// </summary>
        [StringLength(1000)]
        public string RoomPosition { get; set; }

        /// <summary>
        /// 机房最大值
        /// </summary>
        [StringLength(1000)]
        public string MaxLimit { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        public bool IsUse { get; set; }

        /// <summary>
        /// 维护部门Guid
        /// </summary>
        public Guid? DepartmentId { get; set; }


        #region 外键
        /// <summary>
        /// 机房管理员用户集合
        /// </summary>
        [ForeignKey(nameof(StoreRoomAdministrator.RoomId))]
        public virtual ICollection<StoreRoomAdministrator> StoreRoomAdministrators { get; set; }

        #endregion
    }
}
