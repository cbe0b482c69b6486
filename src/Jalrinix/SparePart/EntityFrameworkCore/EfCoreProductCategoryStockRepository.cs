/*
 * EF Core repository for product category stock rows. It adds nothing to ABP's generic repository,
 * and ITransientDependency lets it be resolved through IProductCategoryStockRepository.
 */
using System;
using Jalrinix.SparePart.Products.ProductCategories;
using Microsoft.Extensions.Options;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.Uow;

namespace Jalrinix.SparePart.EntityFrameworkCore
{
    public class EfCoreProductCategoryStockRepository : EfCoreRepository<SparePartDbContext, ProductCategoryStock, Guid>, IProductCategoryStockRepository, ITransientDependency
    {
        public EfCoreProductCategoryStockRepository(IUnitOfWorkManager unitOfWorkManager, IOptions<AbpEntityOptions> entityOptions)
            : base(unitOfWorkManager, entityOptions)
        {
        }
    }
}
