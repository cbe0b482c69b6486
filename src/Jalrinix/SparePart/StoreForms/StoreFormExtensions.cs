/*
 * Provides query helpers for store forms and store rooms, and checks that sort a form's type into
 * stock coming in or going out. The two IncludeDetails overloads optionally eager-load a form's
 * items or a room's administrators. IsInStore and IsOutStore compare FormType against fixed sets
 * of enum values. The two sets share no value, so a form is never both in and out; a type in
 * neither set makes both checks return false.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;
using SparePart.Core;

namespace Jalrinix.SparePart.StoreForms
{
    public static class StoreFormExtensions
    {
        /// <summary>
        /// 表单IncludeDetails
        /// </summary>
        /// <param name="query"></param>
        /// <param name="includeDetails"></param>
        /// <returns></returns>
        public static IQueryable<StoreFormEntity> IncludeDetails(this IQueryable<StoreFormEntity> query, bool includeDetails = true)
        {
            if (!includeDetails)
            {
                return query;
            }

            // Only the StoreFormItems collection is loaded, without navigations nested inside the
            // items.
            return query.Include(x => x.StoreFormItems)
                ;
        }

        /// <summary>
        /// 库房IncludeDetails
        /// </summary>
        /// <param name="query"></param>
        /// <param name="includeDetails"></param>
        /// <returns></returns>
        public static IQueryable<StoreRoom> IncludeDetails(this IQueryable<StoreRoom> query, bool includeDetails = true)
        {
            if (!includeDetails)
            {
                return query;
            }

            // Only each room's administrators collection is loaded.
            return query.Include(x => x.StoreRoomAdministrators)
                ;
        }

        /// <summary>
        /// 返回当前表单类型是否为入库
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public static bool IsInStore(this StoreFormEntity form)
        {
            // Into, Receive and Back count as stock coming into a room.
            return form.FormType == StoreFormOperateTypeEnum.Into ||
                   form.FormType == StoreFormOperateTypeEnum.Receive ||
                   form.FormType == StoreFormOperateTypeEnum.Back;
        }

        /// <summary>
        /// 返回当前表单类型是否为出库
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public static bool IsOutStore(this StoreFormEntity form)
        {
            // Out, ToScrape, Lend and Loss count as stock leaving a room.
            return form.FormType == StoreFormOperateTypeEnum.Out ||
                   form.FormType == StoreFormOperateTypeEnum.ToScrape ||
                   form.FormType == StoreFormOperateTypeEnum.Lend ||
                   form.FormType == StoreFormOperateTypeEnum.Loss;
        }
    }
}
