// Stand-in for ABP's EF Core integration (Volo.Abp.EntityFrameworkCore): the DbContext base (creation time,
// soft delete, the soft-delete filter, events raised on save), default repositories, per-entity default
// details, and the module that registers the DDD runtime of these stubs.
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;
using Volo.Abp.Data;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.Domain.Entities.Events;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.Domain.Services;
using Volo.Abp.EventBus;
using Volo.Abp.EventBus.Distributed;
using Volo.Abp.Modularity;
using Volo.Abp.Timing;

namespace Volo.Abp.EntityFrameworkCore
{
    public abstract class AbpDbContext<TDbContext> : DbContext where TDbContext : DbContext
    {
        protected AbpDbContext(DbContextOptions<TDbContext> options) : base(options)
        {
        }

        /// <summary>The scope this context was created in (set by <see cref="AbpDbContextServiceCollectionExtensions.AddAbpDbContext{TDbContext}"/>).</summary>
        public IServiceProvider ServiceProvider { get; set; }

        protected bool IsSoftDeleteFilterEnabled => ServiceProvider.GetRequiredService<IDataFilter<ISoftDelete>>().IsEnabled;

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            var configure = typeof(AbpDbContext<TDbContext>).GetMethod(nameof(ConfigureSoftDeleteFilter), BindingFlags.NonPublic | BindingFlags.Instance)!;
            foreach (var entityType in modelBuilder.Model.GetEntityTypes().Where(t => t.BaseType == null && typeof(ISoftDelete).IsAssignableFrom(t.ClrType)).ToList())
            {
                configure.MakeGenericMethod(entityType.ClrType).Invoke(this, new object[] { modelBuilder });
            }
        }

        private void ConfigureSoftDeleteFilter<TEntity>(ModelBuilder modelBuilder) where TEntity : class
        {
            modelBuilder.Entity<TEntity>().HasQueryFilter(e => !IsSoftDeleteFilterEnabled || !EF.Property<bool>(e, nameof(ISoftDelete.IsDeleted)));
        }

        /// <summary>
        /// Saves, then hands the entity-changed and local events to the local handlers and the distributed
        /// events to the distributed handlers; what the handlers change is saved the same way, until quiet.
        /// </summary>
        public override async Task<int> SaveChangesAsync(bool acceptAllChangesOnSuccess, CancellationToken cancellationToken = default)
        {
            var count = 0;
            while (true)
            {
                var events = ApplyConceptsAndTakeEvents();
                if (events.Count == 0 && !ChangeTracker.HasChanges())
                {
                    return count;
                }
                // Handlers run straight after each database save inside SaveChangesAsync, while in
                // ABP the unit of work collects these events and publishes them when it completes.
                count += await base.SaveChangesAsync(acceptAllChangesOnSuccess, cancellationToken);
                var handlers = ServiceProvider.GetRequiredService<IOptions<AbpEventHandlerOptions>>().Value;
                foreach (var (handlerInterface, eventData) in events)
                {
                    await handlers.PublishAsync(ServiceProvider, handlerInterface, eventData);
                }
            }
        }

        private List<(Type, object)> ApplyConceptsAndTakeEvents()
        {
            var events = new List<(Type, object)>();
            foreach (var entry in ChangeTracker.Entries().ToList())
            {
                if (entry.State == EntityState.Added && entry.Entity is IHasCreationTime audited)
                {
                    // Overwrites any creation time already set and leaves CreatorId unset, while
                    // ABP sets the creation time only when it is still default and also fills the
                    // creator.
                    audited.CreationTime = ServiceProvider.GetRequiredService<IClock>().Now;
                }
                if (entry.State == EntityState.Deleted && entry.Entity is ISoftDelete)
                {
                    entry.State = EntityState.Modified;
                    entry.Property(nameof(ISoftDelete.IsDeleted)).CurrentValue = true;
                }
                if (entry.State is EntityState.Added or EntityState.Modified or EntityState.Deleted)
                {
                    // Only EntityChangedEventData is raised here, while ABP also raises
                    // EntityCreatedEventData, EntityUpdatedEventData or EntityDeletedEventData for
                    // the matching change.
                    var changed = Activator.CreateInstance(typeof(EntityChangedEventData<>).MakeGenericType(entry.Entity.GetType()), entry.Entity)!;
                    events.Add((typeof(ILocalEventHandler<>), changed));
                }
                if (entry.Entity is IGeneratesDomainEvents aggregate)
                {
                    events.AddRange(aggregate.TakeLocalEvents().Select(e => (typeof(ILocalEventHandler<>), e)));
                    events.AddRange(aggregate.TakeDistributedEvents().Select(e => (typeof(IDistributedEventHandler<>), e)));
                }
            }
            return events;
        }
    }

    /// <summary>Per-entity default details: what <c>WithDetailsAsync()</c> and <c>FindAsync</c> include.</summary>
    public class AbpEntityOptions
    {
        private readonly Dictionary<Type, object> _defaultWithDetails = new();

        /// <summary>
        /// Takes the details function itself, while ABP's Entity method takes an action that sets
        /// DefaultWithDetailsFunc on per-entity options.
        /// </summary>
        public void Entity<TEntity>(Func<IQueryable<TEntity>, IQueryable<TEntity>> defaultWithDetails)
            => _defaultWithDetails[typeof(TEntity)] = defaultWithDetails;

        public Func<IQueryable<TEntity>, IQueryable<TEntity>> GetDefaultWithDetails<TEntity>()
            => _defaultWithDetails.GetValueOrDefault(typeof(TEntity)) as Func<IQueryable<TEntity>, IQueryable<TEntity>>;
    }

    public static class AbpDbContextServiceCollectionExtensions
    {
        /// <summary>Registers the DbContext and an <see cref="IRepository{TEntity,TKey}"/> for each of its DbSets.</summary>
        public static IServiceCollection AddAbpDbContext<TDbContext>(this IServiceCollection services, Action<IServiceProvider, DbContextOptionsBuilder> optionsAction)
            where TDbContext : AbpDbContext<TDbContext>
        {
            services.AddDbContext<TDbContext>(optionsAction);
            services.Replace(ServiceDescriptor.Scoped(sp =>
            {
                var dbContext = ActivatorUtilities.CreateInstance<TDbContext>(sp);
                dbContext.ServiceProvider = sp;
                return dbContext;
            }));
            // A repository is registered for every DbSet whose entity implements IEntity<>,
            // without being asked. ABP adds default repositories only when AddDefaultRepositories
            // is called, and then only for aggregate roots unless all entities are requested.
            foreach (var property in typeof(TDbContext).GetProperties().Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(DbSet<>)))
            {
                var entityType = property.PropertyType.GenericTypeArguments[0];
                var keyType = entityType.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEntity<>))?.GenericTypeArguments[0];
                if (keyType != null)
                {
                    services.AddTransient(typeof(IRepository<,>).MakeGenericType(entityType, keyType),
                        typeof(EfCoreRepository<,,>).MakeGenericType(typeof(TDbContext), entityType, keyType));
                }
            }
            return services;
        }
    }

    /// <summary>
    /// Registers the DDD runtime of these stubs: the data filters, the event handlers found in the container,
    /// and the members of each domain service (the container has no property injection).
    /// </summary>
    public class AbpEntityFrameworkCoreModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddSingleton(typeof(IDataFilter<>), typeof(DataFilter<>));
        }

        public override void PostConfigureServices(ServiceConfigurationContext context)
        {
            var services = context.Services;
            var handlers = new List<Type>();
            for (var i = 0; i < services.Count; i++)
            {
                var descriptor = services[i];
                if (descriptor.IsKeyedService || descriptor.ImplementationType is not { } type)
                {
                    continue;
                }
                if (type.GetInterfaces().Any(IsEventHandler))
                {
                    handlers.Add(type);
                }
                if (typeof(DomainService).IsAssignableFrom(type))
                {
                    services[i] = ServiceDescriptor.Describe(descriptor.ServiceType, sp =>
                    {
                        var domainService = (DomainService)ActivatorUtilities.CreateInstance(sp, type);
                        domainService.LazyServiceProvider = sp.GetRequiredService<IAbpLazyServiceProvider>();
                        return domainService;
                    }, descriptor.Lifetime);
                }
            }
            services.Configure<AbpEventHandlerOptions>(options => options.Handlers.UnionWith(handlers));
        }

        private static bool IsEventHandler(Type type)
            => type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(ILocalEventHandler<>) || type.GetGenericTypeDefinition() == typeof(IDistributedEventHandler<>));
    }
}
