// Stand-in for ABP's unit of work (Volo.Abp.Uow): one DI scope, DbContext and database transaction per
// unit of work; complete = save + commit, dispose without complete = roll back.
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.Uow
{
    public interface IUnitOfWork : IDisposable
    {
        Task CompleteAsync(CancellationToken cancellationToken = default);
    }

    public interface IUnitOfWorkManager
    {
        IUnitOfWork Current { get; }

        /// <summary>Joins the current unit of work, or starts one of its own if there is none or <paramref name="requiresNew"/>.</summary>
        IUnitOfWork Begin(bool requiresNew = false);
    }

    /// <summary>
    /// Marks a method that runs inside a unit of work. Nothing intercepts calls here: callers begin the
    /// unit of work, as ABP application services do.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Class)]
    public class UnitOfWorkAttribute : Attribute
    {
    }

    public class UnitOfWorkManager : IUnitOfWorkManager, ISingletonDependency
    {
        private static readonly AsyncLocal<UnitOfWork> CurrentUow = new();
        private readonly IServiceScopeFactory _scopeFactory;

        public UnitOfWorkManager(IServiceScopeFactory scopeFactory)
        {
            _scopeFactory = scopeFactory;
        }

        public IUnitOfWork Current => CurrentUow.Value;

        public IUnitOfWork Begin(bool requiresNew = false)
        {
            var outer = CurrentUow.Value;
            if (outer != null && !requiresNew)
            {
                return new ChildUnitOfWork();
            }
            var uow = new UnitOfWork(_scopeFactory.CreateScope(), () => CurrentUow.Value = outer);
            CurrentUow.Value = uow;
            return uow;
        }

        /// <summary>An inner unit of work that joins the outer one: the outer one completes or rolls back.</summary>
        private class ChildUnitOfWork : IUnitOfWork
        {
            public Task CompleteAsync(CancellationToken cancellationToken = default) => Task.CompletedTask;
            public void Dispose() { }
        }
    }

    public class UnitOfWork : IUnitOfWork
    {
        private readonly IServiceScope _scope;
        private readonly Action _onDisposed;
        private readonly Dictionary<Type, DbContext> _dbContexts = new();

        public UnitOfWork(IServiceScope scope, Action onDisposed)
        {
            _scope = scope;
            _onDisposed = onDisposed;
        }

        public TDbContext GetDbContext<TDbContext>() where TDbContext : DbContext
        {
            if (!_dbContexts.TryGetValue(typeof(TDbContext), out var dbContext))
            {
                dbContext = _scope.ServiceProvider.GetRequiredService<TDbContext>();
                dbContext.Database.BeginTransaction();
                _dbContexts[typeof(TDbContext)] = dbContext;
            }
            return (TDbContext)dbContext;
        }

        public async Task CompleteAsync(CancellationToken cancellationToken = default)
        {
            foreach (var dbContext in _dbContexts.Values)
            {
                await dbContext.SaveChangesAsync(cancellationToken);
                await dbContext.Database.CommitTransactionAsync(cancellationToken);
            }
        }

        /// <summary>Disposing the scope disposes the DbContexts; an uncommitted transaction rolls back.</summary>
        public void Dispose()
        {
            _scope.Dispose();
            _onDisposed();
        }
    }
}
