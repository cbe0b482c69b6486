/*
 * Adds optional eager loading of a request form's item collection to a form query. One flag lets
 * callers get forms with or without their items.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;
using SparePart.Core;

namespace Jalrinix.SparePart.SparePart;

/// <summary>
/// 领料单
/// </summary>
public static class RequestProductFormEntityExtensions
{
    /// <summary>
    /// 表单IncludeDetails
    /// </summary>
    /// <param name="query"></param>
    /// <param name="includeDetails"></param>
    /// <returns></returns>
    public static IQueryable<RequestProductFormEntity> IncludeDetails(
        this IQueryable<RequestProductFormEntity> query, bool includeDetails = true)
    {
        if (!includeDetails)
        {
            return query;
        }

        // Only the RequestProductFormItems collection is loaded; navigations inside each item are
        // not included.
        return query.Include(x => x.RequestProductFormItems);
    }
}
