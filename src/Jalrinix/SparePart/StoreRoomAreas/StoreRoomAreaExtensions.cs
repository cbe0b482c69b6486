/*
 * Helpers for walking the room-area tree by LevelCode prefixes. SetLevelCode keeps Level in step
 * with the code. GetParent and GetFullName climb one segment at a time through an in-memory list,
 * while GetParents and GetRoomAreaName collect every prefix match within the same room.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;

namespace Jalrinix.SparePart.StoreRoomAreas;

public static class StoreRoomAreaExtensions
{
    public static IQueryable<StoreRoomArea> IncludeDetails(
        this IQueryable<StoreRoomArea> query,
        bool includeDetails = true)
    {
        if (!includeDetails)
        {
            return query;
        }

        return query
            .Include(x => x.ProductCategories);
    }

    /// <summary>
    /// Level is derived from code length; e.g. "001002003" with length 3 gives level 3.
    /// </summary>
    public static void SetLevelCode(this StoreRoomArea entity, string code, int codeLength = StoreRoomArea.LevelCodeLength)
    {
        entity.LevelCode = code;
        entity.Level = code.Length / codeLength;
    }

    public static string GetFullName(this StoreRoomArea entity, List<StoreRoomArea> list, string name = null)
    {
        name = name ?? entity.AreaName;
        // For codes 001, 001002 and 001002003 named A, B and C, GetFullName(C) first yields "B/C".
        // It then recurses on B to give "A/B/C" and stops at level 1. If a parent is missing, it
        // returns the path built so far.
        if (entity.LevelCode.Length / StoreRoomArea.LevelCodeLength <= 1) return name;
        var parent = entity.GetParent(list);
        if (parent == null)
        {
            return name;
        }

        name = string.Join('/', parent.AreaName, name);
        if (parent.LevelCode.Length / StoreRoomArea.LevelCodeLength <= 1) return name;
        return GetFullName(parent, list, name);
    }

    public static StoreRoomArea GetParent(this StoreRoomArea entity, List<StoreRoomArea> list)
    {
        string parentCode = GetParentCode(entity.LevelCode, StoreRoomArea.LevelCodeLength);
        // Matches on LevelCode alone and takes the first hit, unlike GetParents, which also
        // requires the same RoomId.
        return list.FirstOrDefault(x => x.LevelCode == parentCode);
    }

    public static string GetParentCode(this string code, int levelLength = StoreRoomArea.LevelCodeLength)
    {
        // Drops the last segment, so "001002" becomes "001". A code shorter than levelLength makes
        // Substring throw.
        return code.Substring(0, code.Length - levelLength);
    }

    public static string GetRoomAreaName(this List<StoreRoomArea> areas, Guid id)
    {
        if (areas.FirstOrDefault(x => x.Id == id) == null) return string.Empty;
        return areas.GetParents(id).OrderBy(x => x.Level).Select(x => x.AreaName).JoinAsString("/");
    }

    public static IEnumerable<StoreRoomArea> GetParents(this IEnumerable<StoreRoomArea> areas, Guid id)
    {
        var area = areas.FirstOrDefault(x => x.Id == id);
        if (area ==  null) return new List<StoreRoomArea>();
        // The area is a prefix of itself, so it is in the result, and the query is deferred until
        // it is enumerated.
        return areas.Where(x => x.RoomId == area.RoomId && area.LevelCode.StartsWith(x.LevelCode));
    }
}
