/*
 * Builds a readable path for a store room area from a flat list. It collects the ancestors in the
 * same room whose LevelCode is a prefix of the area's own, orders them by level and joins their
 * names with slashes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SparePart.Core;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.SparePart.StoreForms;

/// <summary>
/// 库区相关扩展
/// </summary>
public static class StoreRoomAreaExtensions
{
     public static string GetRoomAreaName(this List<StoreRoomArea> areas, Guid id)
     {
         // An id that is not in the list gives an empty string rather than an exception.
         if (areas.FirstOrDefault(x => x.Id == id) == null)
         {
             return string.Empty;
         }

         // Ordering by Level puts the root first, so the path reads from the outermost area to the
         // target area.
         return areas
             .GetParents(id)
             .OrderBy(x => x.Level)
             .Select(x => x.AreaName)
             .JoinAsString("/");
     }

     /// <summary>
     /// 获取父级库区
     /// </summary>
     /// <returns></returns>
     public static IEnumerable<StoreRoomArea> GetParents(this IEnumerable<StoreRoomArea> areas, Guid id)
     {
         var area = areas.FirstOrDefault(x => x.Id == id);
         if (area == null)
         {
             return new List<StoreRoomArea>();
         }

         // The target area is a prefix of itself, so it is included. For "001002" this picks "001"
         // and "001002" in the same room.
         return areas.Where(x => x.RoomId == area.RoomId && area.LevelCode.StartsWith(x.LevelCode));
     }
 }
