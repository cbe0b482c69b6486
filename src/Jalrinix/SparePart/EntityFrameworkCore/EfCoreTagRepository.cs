/*
 * EF Core repository for tags that adds a lookup by exact name. It returns the first matching tag
 * or null. It is resolved through ITagRepository because of ITransientDependency.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Jalrinix.SparePart.Tags;
using Microsoft.Extensions.Options;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.Uow;

namespace Jalrinix.SparePart.EntityFrameworkCore
{
    public class EfCoreTagRepository : EfCoreRepository<SparePartDbContext, Tag, Guid>, ITagRepository, ITransientDependency
    {
        public EfCoreTagRepository(IUnitOfWorkManager unitOfWorkManager, IOptions<AbpEntityOptions> entityOptions)
            : base(unitOfWorkManager, entityOptions)
        {
        }

        public async Task<Tag> FindAsync(string name, CancellationToken cancellationToken = default)
        {
            return await FirstOrDefaultAsync(x => x.Name == name, cancellationToken);
        }
    }
}
