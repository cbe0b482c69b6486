/*
 * Links a user to a storage room as an administrator and keeps the admin name and room code beside
 * the ids. IsDefaultAdmin flags a default administrator, and full auditing adds soft delete.
 */
using System;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.StoreRooms
{
    public class StoreRoomAdministrator : FullAuditedEntity<Guid>, IMultiTenant
    {
        public StoreRoomAdministrator()
        {
        }

        public StoreRoomAdministrator(
            Guid id
        )
            : base(id)
        {
        }


        /// <summary>
        /// 租户Id
        /// </summary>
        public Guid? TenantId { get; set; }

        public Guid RoomId { get; set; }

        public string RoomCode { get; set; }
        public Guid UserId { get; set; }

        public string AdminName { get; set; }

        public bool IsDefaultAdmin { get; set; }
    }
}
