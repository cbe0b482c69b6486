/*
 * Extends the generic repository for request forms with queries over form items. These return
 * RequestProductFormItemModel rows and can be filtered by form, product, business type and planned
 * use time range.
 */
using Jalrinix.SparePart.Products.ProductCategories;
using System;
using System.Collections.Generic;
using Volo.Abp.Domain.Repositories;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Jalrinix.SparePart.RequestProductForms
{
    public interface IRequestProductFormRepository : IRepository<RequestProductFormEntity, Guid>
    {
        Task<List<RequestProductFormItemModel>> GetRequestFormItemListAsync(
            string filter,
            Guid? requestProductFormId = null,
            Guid? productId = null,
            int? businessType = null,
            DateTime? planUseBeginTime = null,
            DateTime? planUseEndTime = null,
            string sorting = null,
            int skipCount = 0,
            int maxResultCount = int.MaxValue);

        /// <summary>
        /// Takes the same filters as the item list query, minus sorting and paging, and returns an
        /// int. Together the two queries support a paged item view.
        /// </summary>
        Task<int> GetRequestFormItemCountAsync(
            string filter,
            Guid? requestProductFormId = null,
            Guid? productId = null,
            int? businessType = null,
            DateTime? planUseBeginTime = null,
            DateTime? planUseEndTime = null);
    }
}
