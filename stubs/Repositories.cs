// Stand-in for ABP's repositories (Volo.Abp.Ddd.Domain, Volo.Abp.EntityFrameworkCore): IRepository and
// its EF Core implementation over the DbContext of the current unit of work.
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using Volo.Abp.Domain.Entities;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.Uow;

namespace Volo.Abp.Domain.Repositories
{
    /// <summary>
    /// Declares fewer members than ABP's IRepository. Among others, GetAsync (which throws when
    /// nothing matches), the many-entity methods and the paged list are absent.
    /// </summary>
    public interface IRepository<TEntity, TKey> where TEntity : class, IEntity<TKey>
    {
        Task<IQueryable<TEntity>> GetQueryableAsync();
        /// <summary>The query with the entity's default details (see <see cref="AbpEntityOptions"/>).</summary>
        Task<IQueryable<TEntity>> WithDetailsAsync();
        Task<IQueryable<TEntity>> WithDetailsAsync(params Expression<Func<TEntity, object>>[] propertySelectors);
        Task<TEntity> InsertAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default);
        Task<TEntity> UpdateAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default);
        Task DeleteAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default);
        Task DeleteAsync(Expression<Func<TEntity, bool>> predicate, bool autoSave = false, CancellationToken cancellationToken = default);
        Task<TEntity> FindAsync(TKey id, bool includeDetails = true, CancellationToken cancellationToken = default);
        Task<TEntity> FindAsync(Expression<Func<TEntity, bool>> predicate, bool includeDetails = true, CancellationToken cancellationToken = default);
        Task<TEntity> FirstOrDefaultAsync(Expression<Func<TEntity, bool>> predicate, CancellationToken cancellationToken = default);
        Task<List<TEntity>> GetListAsync(Expression<Func<TEntity, bool>> predicate, bool includeDetails = false, CancellationToken cancellationToken = default);
        Task<long> GetCountAsync(CancellationToken cancellationToken = default);
        Task<bool> AnyAsync(Expression<Func<TEntity, bool>> predicate, CancellationToken cancellationToken = default);
        Task<List<TEntity>> ToListAsync(CancellationToken cancellationToken = default);
    }
}

namespace Volo.Abp.Domain.Repositories.EntityFrameworkCore
{
    public class EfCoreRepository<TDbContext, TEntity, TKey> : IRepository<TEntity, TKey>
        where TDbContext : AbpDbContext<TDbContext>
        where TEntity : class, IEntity<TKey>
    {
        private readonly IUnitOfWorkManager _unitOfWorkManager;
        private readonly AbpEntityOptions _entityOptions;

        public EfCoreRepository(IUnitOfWorkManager unitOfWorkManager, IOptions<AbpEntityOptions> entityOptions)
        {
            _unitOfWorkManager = unitOfWorkManager;
            _entityOptions = entityOptions.Value;
        }

        protected Task<TDbContext> GetDbContextAsync()
        {
            if (_unitOfWorkManager.Current is not UnitOfWork uow)
            {
                throw new AbpException($"A repository of {typeof(TEntity).Name} was used outside a unit of work: begin one with IUnitOfWorkManager.Begin().");
            }
            return Task.FromResult(uow.GetDbContext<TDbContext>());
        }

        protected async Task<DbSet<TEntity>> GetDbSetAsync() => (await GetDbContextAsync()).Set<TEntity>();

        public async Task<IQueryable<TEntity>> GetQueryableAsync() => await GetDbSetAsync();

        public async Task<IQueryable<TEntity>> WithDetailsAsync()
        {
            IQueryable<TEntity> query = await GetDbSetAsync();
            var details = _entityOptions.GetDefaultWithDetails<TEntity>();
            return details == null ? query : details(query);
        }

        public async Task<IQueryable<TEntity>> WithDetailsAsync(params Expression<Func<TEntity, object>>[] propertySelectors)
        {
            IQueryable<TEntity> query = await GetDbSetAsync();
            return propertySelectors.Aggregate(query, (q, selector) => q.Include(selector));
        }

        public async Task<TEntity> InsertAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default)
        {
            var dbContext = await GetDbContextAsync();
            // No key is generated here, while ABP's InsertAsync assigns a new Guid to an entity
            // whose Guid Id is still empty.
            var saved = (await dbContext.Set<TEntity>().AddAsync(entity, cancellationToken)).Entity;
            await SaveAsync(dbContext, autoSave, cancellationToken);
            return saved;
        }

        public async Task<TEntity> UpdateAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default)
        {
            var dbContext = await GetDbContextAsync();
            var updated = dbContext.Update(entity).Entity;
            await SaveAsync(dbContext, autoSave, cancellationToken);
            return updated;
        }

        public async Task DeleteAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default)
        {
            var dbContext = await GetDbContextAsync();
            dbContext.Remove(entity);
            await SaveAsync(dbContext, autoSave, cancellationToken);
        }

        public async Task DeleteAsync(Expression<Func<TEntity, bool>> predicate, bool autoSave = false, CancellationToken cancellationToken = default)
        {
            var dbContext = await GetDbContextAsync();
            dbContext.RemoveRange(await dbContext.Set<TEntity>().Where(predicate).ToListAsync(cancellationToken));
            await SaveAsync(dbContext, autoSave, cancellationToken);
        }

        /// <summary>
        /// Always runs a query through the predicate overload. ABP's FindAsync without details goes
        /// through DbSet.FindAsync, which looks in the change tracker first, so an entity that was
        /// added but not yet saved is found there and not here.
        /// </summary>
        public async Task<TEntity> FindAsync(TKey id, bool includeDetails = true, CancellationToken cancellationToken = default)
        {
            var entity = Expression.Parameter(typeof(TEntity));
            var idEquals = Expression.Lambda<Func<TEntity, bool>>(
                Expression.Equal(Expression.Property(entity, nameof(IEntity<TKey>.Id)), Expression.Constant(id, typeof(TKey))), entity);
            return await FindAsync(idEquals, includeDetails, cancellationToken);
        }

        public async Task<TEntity> FindAsync(Expression<Func<TEntity, bool>> predicate, bool includeDetails = true, CancellationToken cancellationToken = default)
        {
            var query = includeDetails ? await WithDetailsAsync() : await GetQueryableAsync();
            return await query.Where(predicate).SingleOrDefaultAsync(cancellationToken);
        }

        public async Task<TEntity> FirstOrDefaultAsync(Expression<Func<TEntity, bool>> predicate, CancellationToken cancellationToken = default)
            => await (await GetQueryableAsync()).FirstOrDefaultAsync(predicate, cancellationToken);

        public async Task<List<TEntity>> GetListAsync(Expression<Func<TEntity, bool>> predicate, bool includeDetails = false, CancellationToken cancellationToken = default)
        {
            var query = includeDetails ? await WithDetailsAsync() : await GetQueryableAsync();
            return await query.Where(predicate).ToListAsync(cancellationToken);
        }

        public async Task<long> GetCountAsync(CancellationToken cancellationToken = default)
            => await (await GetQueryableAsync()).LongCountAsync(cancellationToken);

        public async Task<bool> AnyAsync(Expression<Func<TEntity, bool>> predicate, CancellationToken cancellationToken = default)
            => await (await GetQueryableAsync()).AnyAsync(predicate, cancellationToken);

        public async Task<List<TEntity>> ToListAsync(CancellationToken cancellationToken = default)
            => await (await GetQueryableAsync()).ToListAsync(cancellationToken);

        private static async Task SaveAsync(TDbContext dbContext, bool autoSave, CancellationToken cancellationToken)
        {
            if (autoSave)
            {
                await dbContext.SaveChangesAsync(cancellationToken);
            }
        }
    }
}
