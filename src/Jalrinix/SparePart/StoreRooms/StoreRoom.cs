/*
 * Describes a storage room: its code, name, position, load limit text, in-use flag, optional
 * department and administrators. It derives from plain Entity, so it has no audit or soft-delete
 * data, while IMultiTenant lets ABP filter it by TenantId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.StoreRooms
{
    public class StoreRoom : Entity<Guid>, IMultiTenant
    {
        public StoreRoom()
        {
        }

        public StoreRoom(Guid id) : base(id)
        {
        }

        /// <summary>
        /// 租户Id
        /// </summary>
        public Guid? TenantId { get; set; }

        /// <summary>
        /// 仓房编码
        /// </summary>
        [StringLength(200)]
        public string RoomCode { get; set; }

        /// <summary>
        /// 仓房名称
        /// </summary>
        [StringLength(200)]
        public string RoomName { get; set; }

        /// <summary>
        /// 仓房位置 
        /// </summary>
        [StringLength(1000)]
        public string RoomPosition { get; set; }

        /// <summary>
        /// 最大承重
        /// </summary>
        [StringLength(1000)]
        public string MaxLimit { get; set; }

        /// <summary>
        /// 仓房状态
        /// </summary>
        public bool IsUse { get; set; }

        public Guid? DepartmentId { get; set; }

        /// <summary>
        /// Names StoreRoomAdministrator.RoomId as the foreign key. Neither constructor creates this
        /// collection, so it holds only what is loaded or assigned.
        /// </summary>
        [ForeignKey("RoomId")]
        public virtual ICollection<StoreRoomAdministrator> StoreRoomAdministrators { get; set; }
    }
}
