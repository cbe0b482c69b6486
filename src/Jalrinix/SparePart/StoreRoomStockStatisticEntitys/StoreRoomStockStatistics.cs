/*
 * Holds one stock figure for a room on a date, with the room name copied alongside. The full
 * constructor sets Id directly and defaults Stock to zero and TenantId to null. As an audited
 * aggregate root it has no soft delete.
 */
using System;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.StoreRoomStockStatisticEntitys;

public class StoreRoomStockStatistics : AuditedAggregateRoot<Guid>, IMultiTenant
{
    public StoreRoomStockStatistics()
    {
    }
    
    public StoreRoomStockStatistics(Guid id, Guid roomId, string roomName, DateTime date, decimal stock = 0m,
        Guid? tenantId = default)
    {
        Id = id;
        RoomId = roomId;
        RoomName = roomName;
        Date = date;
        Stock = stock;
        TenantId = tenantId;
    }
    
    public virtual Guid? TenantId { get; set; }
    
    public virtual Guid RoomId { get; set; }

    public virtual string RoomName { get; set; }

    public virtual DateTime Date { get; set; }

    public virtual decimal Stock { get; set; }
}
