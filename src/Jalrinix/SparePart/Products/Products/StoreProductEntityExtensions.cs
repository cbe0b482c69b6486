/*
 * Adds an opt-in eager-load step for product queries that pulls in warning settings, tags with
 * their tag records, and storeroom warnings.
 */
using Microsoft.EntityFrameworkCore;

namespace Jalrinix.SparePart.Products.Products
{
    public static class StoreProductEntityExtensions
    {
        public static IQueryable<StoreProductEntity> IncludeDetails(this IQueryable<StoreProductEntity> query, bool includeDetails = true)
        {
            // With false the query passes through unchanged, so the related collections stay
            // unloaded.
            if (!includeDetails)
            {
                return query;
            }

            return query
                   .Include(x => x.WarningSettings)
                   .Include(x => x.Tags)
                   .ThenInclude(x => x.Tag)
                   .Include(x => x.StoreRoomWarnings);
        }


    }
}
