// Stand-in for ABP's domain services and the small services they use (Volo.Abp.Ddd.Domain, Volo.Abp.Data,
// Volo.Abp.Timing, Volo.Abp.Guids, Volo.Abp.MultiTenancy, Volo.Abp.Linq).
using Microsoft.EntityFrameworkCore;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Guids;
using Volo.Abp.Linq;
using Volo.Abp.MultiTenancy;
using Volo.Abp.Timing;

namespace Volo.Abp.Domain.Services
{
    public interface IDomainService
    {
    }

    /// <summary>
    /// The container has no property injection: the EF Core stand-in module sets
    /// <see cref="LazyServiceProvider"/> when the container creates a domain service.
    /// </summary>
    public abstract class DomainService : IDomainService
    {
        public IAbpLazyServiceProvider LazyServiceProvider { get; set; }

        protected IGuidGenerator GuidGenerator => LazyServiceProvider.LazyGetRequiredService<IGuidGenerator>();
        protected IClock Clock => LazyServiceProvider.LazyGetRequiredService<IClock>();
        protected ICurrentTenant CurrentTenant => LazyServiceProvider.LazyGetRequiredService<ICurrentTenant>();
        protected IAsyncQueryableExecuter AsyncExecuter => LazyServiceProvider.LazyGetRequiredService<IAsyncQueryableExecuter>();
    }
}

namespace Volo.Abp.Data
{
    public interface IDataFilter<TFilter> where TFilter : class
    {
        bool IsEnabled { get; }
        /// <summary>Turns the filter off until the returned object is disposed.</summary>
        IDisposable Disable();
    }

    public class DataFilter<TFilter> : IDataFilter<TFilter> where TFilter : class
    {
        private readonly AsyncLocal<bool?> _isEnabled = new();

        public bool IsEnabled => _isEnabled.Value ?? true;

        public IDisposable Disable()
        {
            var previous = _isEnabled.Value;
            _isEnabled.Value = false;
            return new DisposeAction(() => _isEnabled.Value = previous);
        }
    }
}

namespace Volo.Abp.Timing
{
    public interface IClock
    {
        DateTime Now { get; }
    }

    public class Clock : IClock, ISingletonDependency
    {
        public DateTime Now => DateTime.Now;
    }
}

namespace Volo.Abp.Guids
{
    public interface IGuidGenerator
    {
        Guid Create();
    }

    public class GuidGenerator : IGuidGenerator, ISingletonDependency
    {
        public Guid Create() => Guid.NewGuid();
    }
}

namespace Volo.Abp.MultiTenancy
{
    public interface IMultiTenant
    {
        Guid? TenantId { get; }
    }

    public interface ICurrentTenant
    {
        Guid? Id { get; }
    }

    /// <summary>No tenant resolver runs in this stand-in: the code runs as the host (tenant id null).</summary>
    public class CurrentTenant : ICurrentTenant, ISingletonDependency
    {
        public Guid? Id => null;
    }

    public class AbpMultiTenancyOptions
    {
        public bool IsEnabled { get; set; }
    }
}

namespace Volo.Abp.Linq
{
    public interface IAsyncQueryableExecuter
    {
        Task<int> CountAsync<T>(IQueryable<T> queryable, CancellationToken cancellationToken = default);
        Task<List<T>> ToListAsync<T>(IQueryable<T> queryable, CancellationToken cancellationToken = default);
    }

    public class AsyncQueryableExecuter : IAsyncQueryableExecuter, ISingletonDependency
    {
        public Task<int> CountAsync<T>(IQueryable<T> queryable, CancellationToken cancellationToken = default)
            => queryable.CountAsync(cancellationToken);

        public Task<List<T>> ToListAsync<T>(IQueryable<T> queryable, CancellationToken cancellationToken = default)
            => queryable.ToListAsync(cancellationToken);
    }
}
