/*
 * Repository for product warning settings with a lookup by product and room. A null room is
 * compared as IS NULL, so it never falls back to a room-specific row. No ordering is applied, and
 * null comes back when nothing matches.
 */
using System;
using System.Threading.Tasks;
using Jalrinix.SparePart.Products.ProductWarnings;
using Microsoft.Extensions.Options;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.Uow;

namespace Jalrinix.SparePart.EntityFrameworkCore
{
    public class EfCoreProductWarningSettingRepository : EfCoreRepository<SparePartDbContext, ProductWarningSetting, Guid>,
        IProductWarningSettingRepository, ITransientDependency
    {
        public EfCoreProductWarningSettingRepository(IUnitOfWorkManager unitOfWorkManager, IOptions<AbpEntityOptions> entityOptions)
            : base(unitOfWorkManager, entityOptions)
        {
        }

        /// <summary>
        /// A null room matches only the setting without a room.
        /// </summary>
        public async Task<ProductWarningSetting> FindAsync(Guid productId, Guid? roomId)
        {
            return await FirstOrDefaultAsync(x => x.ProductId == productId && x.RoomId == roomId);
        }
    }
}
