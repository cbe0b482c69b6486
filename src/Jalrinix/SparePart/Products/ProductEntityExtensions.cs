/*
 * Adds eager loading of a product's warning settings, tag links with their tags, and store room
 * warnings to a query; passing false returns the query as it is.
 */
using System.Linq;
using Jalrinix.SparePart.Tags;
using Microsoft.EntityFrameworkCore;

using SparePart.Core;

namespace Jalrinix.SparePart.Products;

public static class ProductEntityExtensions
{
    public static IQueryable<StoreProductEntity> IncludeDetails(
        this IQueryable<StoreProductEntity> query,
        bool includeDetails = true)
    {
        if (!includeDetails)
        {
            return query;
        }

        return query
            .Include(x => x.WarningSettings)
            .Include(x => x.Tags).ThenInclude(x => x.Tag)
            .Include(x => x.StoreRoomWarnings);
    }
}
