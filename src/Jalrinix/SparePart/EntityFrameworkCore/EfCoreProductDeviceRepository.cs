/*
 * EF Core repository for product devices. It adds no queries of its own to ABP's generic
 * repository, and ITransientDependency lets it be resolved through IProductDeviceRepository.
 */
using System;
using Jalrinix.SparePart.Products.ProductDevices;
using Microsoft.Extensions.Options;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.Uow;

namespace Jalrinix.SparePart.EntityFrameworkCore
{
    public class EfCoreProductDeviceRepository : EfCoreRepository<SparePartDbContext, ProductDevice, Guid>, IProductDeviceRepository, ITransientDependency
    {
        public EfCoreProductDeviceRepository(IUnitOfWorkManager unitOfWorkManager, IOptions<AbpEntityOptions> entityOptions)
            : base(unitOfWorkManager, entityOptions)
        {
        }
    }
}
