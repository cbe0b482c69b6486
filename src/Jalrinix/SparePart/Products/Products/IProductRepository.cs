/*
 * Extends the generic ABP repository for store products with filtered paging, listing by category,
 * stock listing and a tag-or-category check. Each filtered list method has a count method that
 * takes the same filter parameters. A paged view can therefore call both with identical arguments
 * to get one page and the overall total.
 */
using Jalrinix.SparePart.Factories;
using Jalrinix.SparePart.Products.ProductCategories;
using Jalrinix.SparePart.Tags;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.SparePart.Products.Products
{
    public interface IProductRepository : IRepository<StoreProductEntity, Guid>
    {
        /// <summary>
        /// Takes the same filter, categoryId and tags as GetListAsync but without sorting or
        /// paging, so it gives the total behind a paged list.
        /// </summary>
        Task<long> GetCountAsync(string filter = null, Guid? categoryId = null, string tags = null,
            CancellationToken cancellationToken = default(CancellationToken));
        /// <summary>
        /// With the defaults of skipCount 0 and maxResultCount int.MaxValue, a call that passes no
        /// paging arguments requests every matching product.
        /// </summary>
        Task<List<StoreProductEntity>> GetListAsync(
            string filter = null, 
            Guid? categoryId = null, 
            string tags = null,
            string sorting = null,
            int skipCount = 0,
            int maxResultCount = int.MaxValue,
            CancellationToken cancellationToken = default(CancellationToken)
            );

        /// <summary>
        /// Requires a category Guid, unlike the optional categoryId filter of GetListAsync.
        /// </summary>
        Task<List<StoreProductEntity>> GetListByCategoryAsync(Guid categoryId);


        /// <summary>
        /// 获取产品库存列表
        /// </summary>
        /// <param name="begin">开始时间(入库时间)</param>
        /// <param name="end">结束时间(入库时间)</param>
        Task<List<ProductWithStock>> GetListWithStockAsync(
            DateTime? begin = null,
            DateTime? end = null,
            string filter = null,
            Guid? roomId = null,
            Guid? categoryId = null,
            string tags = null,
            int skipCount = 0,
            int maxResultCount = int.MaxValue,
            bool includeDetails = true,
            CancellationToken cancellationToken = default(CancellationToken)
        );
        /// <summary>
        /// 获取产品库存列表总数
        /// </summary>
        Task<long> GetListWithStockCountAsync(
            DateTime? begin = null,
            DateTime? end = null,
            string filter = null,
            Guid? roomId = null,
            Guid? categoryId = null,
            string tags = null,
            CancellationToken cancellationToken = default(CancellationToken)
        );
        /// <summary>
        /// 查询产品是否有相应的Tag或类别
        /// </summary>
        /// <param name="productIds">产品Id List</param>
        /// <param name="tagName">预警Tag</param>
        Task<bool> CheckTagOrCategoryAsync(List<Guid> productIds, string tagName);
    }
}
