/*
 * Declares the product aggregate's repository with queries beyond the generic ones: a filtered
 * count with a matching paged list, a per-category list, a stock-annotated list with its own
 * count, and a tag-or-category check over a set of product ids.
 */
using SparePart.Core;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.SparePart.Products
{
    public interface IProductRepository : IRepository<StoreProductEntity, Guid>
    {
        /// <summary>
        /// Takes the same filter, categoryId and tags as GetListAsync, so a caller can pair the two
        /// to get paging totals.
        /// </summary>
        Task<long> GetCountAsync(string filter = null,
          Guid? categoryId = null,
          string tags = null,
          CancellationToken cancellationToken = default);

        Task<List<StoreProductEntity>> GetListAsync(string filter = null
            , Guid? categoryId = null
            , string tags = null
            , string sorting = null
            , int skipCount = 0
            , int maxResultCount = int.MaxValue
            , CancellationToken cancellationToken = default);

        Task<List<StoreProductEntity>> GetListByCategoryAsync(Guid categoryId);
        /// <summary>
        /// The defaults of skipCount 0 and maxResultCount int.MaxValue ask for every row;
        /// GetListWithStockCountAsync takes the same filters without paging or includeDetails, to
        /// give the total.
        /// </summary>
        Task<List<ProductWithStock>> GetListWithStockAsync(DateTime? begin = null,
            DateTime? end = null,
            string filter = null,
             Guid? roomId = null,
          Guid? categoryId = null,
          string tags = null,
          int skipCount = 0,
          int maxResultCount = int.MaxValue,
          bool includeDetails = true,
          CancellationToken cancellationToken = default);

        Task<long> GetListWithStockCountAsync(DateTime? begin = null,
            DateTime? end = null,
            string filter = null,
            Guid? roomId = null,
            Guid? categoryId = null,
            string tags = null,
            CancellationToken cancellationToken = default);

        Task<bool> CheckTagOrCategoryAsync(List<Guid> productIds, string tagName);
    }
}
