/*
 * Product queries for EF Core. Every list and count starts from GetFilteredQueryAsync, which
 * applies the text filter, the tag filter and an optional category. GetListWithStockAsync first
 * pages the products, then loads all their store-form lines in one query and sums the in and out
 * quantities in memory for each product. Its count companion counts products only, because room
 * and dates narrow the lines, not the products.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading;
using System.Threading.Tasks;
using Jalrinix.SparePart.Products.Products;
using Jalrinix.SparePart.Products.ProductTags;
using Jalrinix.SparePart.StoreFroms;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.Uow;

namespace Jalrinix.SparePart.EntityFrameworkCore
{
    public class EfCoreProductRepository : EfCoreRepository<SparePartDbContext, StoreProductEntity, Guid>, IProductRepository, ITransientDependency
    {
        public EfCoreProductRepository(IUnitOfWorkManager unitOfWorkManager, IOptions<AbpEntityOptions> entityOptions)
            : base(unitOfWorkManager, entityOptions)
        {
        }

        public async Task<long> GetCountAsync(string filter = null, Guid? categoryId = null, string tags = null,
            CancellationToken cancellationToken = default)
        {
            // Details are not loaded for a count.
            return await (await GetFilteredQueryAsync(filter, categoryId, tags, false)).LongCountAsync(cancellationToken);
        }

        public async Task<List<StoreProductEntity>> GetListAsync(string filter = null, Guid? categoryId = null, string tags = null,
            string sorting = null, int skipCount = 0, int maxResultCount = int.MaxValue, CancellationToken cancellationToken = default)
        {
            var query = await GetFilteredQueryAsync(filter, categoryId, tags, true);
            // With no sorting the order is by product code; otherwise sorting is a Dynamic LINQ
            // string such as "ProductName desc".
            query = sorting.IsNullOrWhiteSpace() ? query.OrderBy(x => x.ProductCode) : query.OrderBy(sorting);
            return await query.PageBy(skipCount, maxResultCount).ToListAsync(cancellationToken);
        }

        public async Task<List<StoreProductEntity>> GetListByCategoryAsync(Guid categoryId)
        {
            // Loaded without details, and with no paging.
            return await (await GetQueryableAsync()).Where(x => x.CategoryId == categoryId).ToListAsync();
        }

        /// <summary>
        /// The products under the filters, each with the quantities of its store-form lines in the room and
        /// date span: in through in-store forms, out through out-store forms, current = in - out.
        /// </summary>
        public async Task<List<ProductWithStock>> GetListWithStockAsync(DateTime? begin = null, DateTime? end = null,
            string filter = null, Guid? roomId = null, Guid? categoryId = null, string tags = null, int skipCount = 0,
            int maxResultCount = int.MaxValue, bool includeDetails = true, CancellationToken cancellationToken = default)
        {
            // Ordering by code before paging keeps pages stable between calls.
            var products = await (await GetFilteredQueryAsync(filter, categoryId, tags, includeDetails))
                .OrderBy(x => x.ProductCode).PageBy(skipCount, maxResultCount).ToListAsync(cancellationToken);
            var productIds = products.Select(x => x.Id).ToList();
            // StoreForm is included because IsInStore, IsOutStore and the date bounds all read the
            // form. Both date bounds are inclusive, and a null room or date leaves that bound off.
            var lines = await (await GetDbContextAsync()).Set<StoreFormItemEntity>().Include(x => x.StoreForm)
                .Where(x => productIds.Contains(x.ProductId))
                .WhereIf(roomId.HasValue, x => x.RoomId == roomId)
                .WhereIf(begin.HasValue, x => x.StoreForm.OperationTime >= begin)
                .WhereIf(end.HasValue, x => x.StoreForm.OperationTime <= end)
                .ToListAsync(cancellationToken);
            return products.Select(product =>
            {
                // A product with no matching lines gets zero in, zero out and zero stock.
                var productLines = lines.Where(x => x.ProductId == product.Id).ToList();
                // Lines whose form is neither in-store nor out-store count toward neither sum. For
                // example, in lines of 10 and 5 and one out line of 3 give InCount 15, OutCount 3
                // and stock 12.
                var inCount = productLines.Where(x => x.StoreForm.IsInStore()).Sum(x => x.Num);
                var outCount = productLines.Where(x => x.StoreForm.IsOutStore()).Sum(x => x.Num);
                return new ProductWithStock(product, inCount - outCount) { InCount = inCount, OutCount = outCount };
            }).ToList();
        }

        public async Task<long> GetListWithStockCountAsync(DateTime? begin = null, DateTime? end = null, string filter = null,
            Guid? roomId = null, Guid? categoryId = null, string tags = null, CancellationToken cancellationToken = default)
        {
            // room, begin and end are ignored: they filter lines, so the product count is the same
            // with or without them.
            return await GetCountAsync(filter, categoryId, tags, cancellationToken);
        }

        public async Task<bool> CheckTagOrCategoryAsync(List<Guid> productIds, string tagName)
        {
            // True when any listed product carries a tag with that exact name or has that category
            // name; an empty id list gives false.
            return await (await GetQueryableAsync()).AnyAsync(x => productIds.Contains(x.Id)
                && (x.Tags.Any(t => t.Tag.Name == tagName) || x.CategoryName == tagName));
        }

        private async Task<IQueryable<StoreProductEntity>> GetFilteredQueryAsync(string filter, Guid? categoryId, string tags, bool includeDetails)
        {
            // includeDetails chooses between WithDetailsAsync and the plain queryable. The
            // category check is added only when an id is given.
            return (includeDetails ? await WithDetailsAsync() : await GetQueryableAsync())
                .Where(new ProductFilterSpecification(filter).ToExpression())
                .Where(new ProductTagsSpecification(tags).ToExpression())
                .WhereIf(categoryId.HasValue, x => x.CategoryId == categoryId);
        }
    }
}
