/*
 * Query and type helpers for stock forms. IncludeDetails eager-loads the item lines, and IsInStore
 * and IsOutStore sort a form's type into an inbound group and an outbound group.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;
using SparePart.Core;

namespace Jalrinix.SparePart.StoreFroms;

public static class StoreFormExtensions
{
    public static IQueryable<StoreFormEntity> IncludeDetails(
        this IQueryable<StoreFormEntity> query,
        bool includeDetails = true)
    {
        if (!includeDetails)
        {
            return query;
        }

        return query
            .Include(x => x.StoreFormItems);
    }

    /// <summary>
    /// In, AllocationIn and Refund count as inbound, and the four types in IsOutStore count as
    /// outbound. A type listed in neither method makes both return false.
    /// </summary>
    public static bool IsInStore(this StoreFormEntity form)
    {
        return form.FormType == StoreFormOperateTypeEnum.In
               || form.FormType == StoreFormOperateTypeEnum.AllocationIn
               || form.FormType == StoreFormOperateTypeEnum.Refund;
    }

    public static bool IsOutStore(this StoreFormEntity form)
    {
        return form.FormType == StoreFormOperateTypeEnum.Use
               || form.FormType == StoreFormOperateTypeEnum.AllocationOut
               || form.FormType == StoreFormOperateTypeEnum.Scrap
               || form.FormType == StoreFormOperateTypeEnum.Borrow;
    }
}
