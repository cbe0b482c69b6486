/*
 * Links a store room area to a category code through a composite key made of both values, so each
 * area and code pair identifies one row.
 */
using System;
using Volo.Abp.Domain.Entities;

namespace Jalrinix.SparePart.SparePart;

public class StoreRoomAreaCategory : Entity
{
    public StoreRoomAreaCategory()
    {
    }

    public StoreRoomAreaCategory(Guid roomAreaId, string categoryCode)
    {
        RoomAreaId = roomAreaId;
        CategoryCode = categoryCode;
    }

    public Guid RoomAreaId { get; set; }
    public string CategoryCode { get; set; }
    /// <summary>
    /// The key order is area id first, then category code.
    /// </summary>
    public override object[] GetKeys()
    {
        return new object[]
        {
            RoomAreaId,
            CategoryCode
        };
    }
}
