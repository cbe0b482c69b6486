/*
 * Assigns a user as administrator of a room, identified by both RoomId and RoomCode, with the
 * user's name copied into AdminName. IsDefaultAdmin singles out the default administrator among a
 * room's administrators. The entity is full-audited, so it is soft-deleted, and it is
 * tenant-filtered through TenantId.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace SparePart.Core
{

    /// <summary>
    /// 机房和机房管理员
    /// </summary>
    public class StoreRoomAdministrator : FullAuditedEntity<Guid>, IMultiTenant
    {
        public StoreRoomAdministrator()
        {

        }

        public StoreRoomAdministrator(Guid id) : base(id)
        {

        }

        /// <summary>
        /// 机房的Guid
        /// </summary>

        public Guid RoomId { get; set; }
        /// <summary>
        /// 关联机房id
        /// </summary>
        public string RoomCode { get; set; }
        /// <summary>
        /// 机房管理员，关联用户id
        /// </summary>
        public Guid UserId { get; set; }

        /// <summary>
        /// 机房管理员名（冗余键）
        /// </summary>
        public string AdminName { get; set; }

        /// <summary>
        /// 是否为默认管理员（如果是默认管理员则自动添加为确认人）
        /// </summary>
        public bool IsDefaultAdmin { get; set; }

        public Guid? TenantId { get; set; }
    }
}
