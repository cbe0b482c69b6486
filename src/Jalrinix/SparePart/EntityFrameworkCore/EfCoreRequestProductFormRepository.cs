/*
 * Request-form line queries for EF Core. GetItemQueryAsync joins each line to its form and its
 * product and applies the optional filters. The list and count methods share that query, so page
 * counts agree with the pages. Sorting strings refer to the model's paths, for example
 * "RequestProductForm.PlanUseTime desc".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using Jalrinix.SparePart.Products.Products;
using Jalrinix.SparePart.RequestProductForms;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.Uow;

namespace Jalrinix.SparePart.EntityFrameworkCore
{
    public class EfCoreRequestProductFormRepository : EfCoreRepository<SparePartDbContext, RequestProductFormEntity, Guid>,
        IRequestProductFormRepository, ITransientDependency
    {
        public EfCoreRequestProductFormRepository(IUnitOfWorkManager unitOfWorkManager, IOptions<AbpEntityOptions> entityOptions)
            : base(unitOfWorkManager, entityOptions)
        {
        }

        public async Task<List<RequestProductFormItemModel>> GetRequestFormItemListAsync(string filter, Guid? requestProductFormId = null,
            Guid? productId = null, int? businessType = null, DateTime? planUseBeginTime = null, DateTime? planUseEndTime = null,
            string sorting = null, int skipCount = 0, int maxResultCount = int.MaxValue)
        {
            var query = await GetItemQueryAsync(filter, requestProductFormId, productId, businessType, planUseBeginTime, planUseEndTime);
            // The default order is by line id, which keeps paging deterministic.
            query = sorting.IsNullOrWhiteSpace() ? query.OrderBy(x => x.RequestProductFormItem.Id) : query.OrderBy(sorting);
            return await query.PageBy(skipCount, maxResultCount).ToListAsync();
        }

        public async Task<int> GetRequestFormItemCountAsync(string filter, Guid? requestProductFormId = null, Guid? productId = null,
            int? businessType = null, DateTime? planUseBeginTime = null, DateTime? planUseEndTime = null)
        {
            // The query is unsorted and unpaged, so this counts every matching line.
            return await (await GetItemQueryAsync(filter, requestProductFormId, productId, businessType, planUseBeginTime, planUseEndTime)).CountAsync();
        }

        /// <summary>
        /// Each line with its form and product. The filter matches the line's product name or code, or the
        /// form's title or code.
        /// </summary>
        private async Task<IQueryable<RequestProductFormItemModel>> GetItemQueryAsync(string filter, Guid? requestProductFormId,
            Guid? productId, int? businessType, DateTime? planUseBeginTime, DateTime? planUseEndTime)
        {
            var dbContext = await GetDbContextAsync();
            // Inner joins drop any line whose form or product row is absent.
            return (from item in dbContext.Set<RequestProductFormItemEntity>()
                    join form in dbContext.Set<RequestProductFormEntity>() on item.RequestProductFormId equals form.Id
                    join product in dbContext.Set<StoreProductEntity>() on item.ProductId equals product.Id
                    select new RequestProductFormItemModel { RequestProductFormItem = item, RequestProductForm = form, Product = product })
                .WhereIf(!filter.IsNullOrWhiteSpace(), x => x.RequestProductFormItem.ProductName.Contains(filter)
                    || x.RequestProductFormItem.ProductCode.Contains(filter)
                    || x.RequestProductForm.Title.Contains(filter)
                    || x.RequestProductForm.Code.Contains(filter))
                .WhereIf(requestProductFormId.HasValue, x => x.RequestProductFormItem.RequestProductFormId == requestProductFormId)
                .WhereIf(productId.HasValue, x => x.RequestProductFormItem.ProductId == productId)
                .WhereIf(businessType.HasValue, x => x.RequestProductForm.BusinessType == businessType)
                .WhereIf(planUseBeginTime.HasValue, x => x.RequestProductForm.PlanUseTime >= planUseBeginTime)
                .WhereIf(planUseEndTime.HasValue, x => x.RequestProductForm.PlanUseTime <= planUseEndTime);
        }
    }
}
