/*
 * Holds one stock figure for a store room on a given date as a tenant-scoped, audited aggregate
 * root. The room's name is stored alongside its id. The parameterized constructor assigns the id
 * directly and defaults stock to zero and tenant to none.
 */
using System;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.StoreRooms;

public class StoreRoomStockStatistics : AuditedAggregateRoot<Guid>, IMultiTenant
{
    public StoreRoomStockStatistics()
    {
    }

    public StoreRoomStockStatistics(Guid id, Guid roomId, string roomName, DateTime date, decimal stock = default,
        Guid? tenantId = default)
    {
        Id = id;
        RoomId = roomId;
        RoomName = roomName;
        // The date is stored exactly as passed, including any time part.
        Date = date;
        Stock = stock;
        TenantId = tenantId;
    }

    /// <summary>
    /// 匹配租户
    /// </summary>
    public virtual Guid? TenantId { get; set; }

    /// <summary>
    /// 库房ID
    /// </summary>
    public virtual Guid RoomId { get; set; }
    
    /// <summary>
    /// 库房名称
    /// </summary>
    public virtual string RoomName { get; set; }
    
    /// <summary>
    /// 日期
    /// </summary>
    public virtual DateTime Date { get; set; }

    /// <summary>
    /// 库存数
    /// </summary>
    public virtual decimal Stock { get; set; }
}
