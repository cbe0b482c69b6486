/*
 * Join row that links a room area to a product category code. It has no single Id; GetKeys reports
 * RoomAreaId and CategoryCode together as its composite key.
 */
using System;
using Volo.Abp.Domain.Entities;

namespace Jalrinix.SparePart.StoreRoomAreas;

/// <summary>
///仓库库区商品分类中间表
/// </summary>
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

    /// <summary>
    /// 库区Id
    /// </summary>
    public Guid RoomAreaId { get; set; }

    /// <summary>
    /// 商品分类编码
    /// </summary>
    public string CategoryCode { get; set; }

    public override object[] GetKeys()
    {
        return new object[] { RoomAreaId, CategoryCode };
    }
}
