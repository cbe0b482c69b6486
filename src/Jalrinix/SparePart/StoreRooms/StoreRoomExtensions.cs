/*
 * Query helper that eager-loads each room's administrators unless includeDetails is false, so
 * StoreRoomAdministrators is filled on the returned rooms.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;

namespace Jalrinix.SparePart.StoreRooms
{
    public static class StoreRoomExtensions
    {
        public static IQueryable<StoreRoom> IncludeDetails(
            this IQueryable<StoreRoom> query,
            bool includeDetails = true)
        {
            if (!includeDetails)
            {
                return query;
            }

            return query
                .Include(x => x.StoreRoomAdministrators);
        }
    }
}
