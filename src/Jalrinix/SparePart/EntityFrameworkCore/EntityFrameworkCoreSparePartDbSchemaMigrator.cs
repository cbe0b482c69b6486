/*
 * Creates the SparePart database and schema through EnsureCreatedAsync. The DbContext is taken
 * from a fresh scope, so it is disposed when the call ends. An existing database is left as it is:
 * no migrations run and later model changes are not applied.
 */
using System;
using System.Threading.Tasks;
using Jalrinix.SparePart.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.DependencyInjection;

namespace Jalrinix.SparePart.EntityFrameworkCore
{
    /// <summary>
    /// Creates the database and its schema when they are missing.
    /// </summary>
    public class EntityFrameworkCoreSparePartDbSchemaMigrator : ISparePartDbSchemaMigrator, ITransientDependency
    {
        private readonly IServiceProvider _serviceProvider;

        public EntityFrameworkCoreSparePartDbSchemaMigrator(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public async Task MigrateAsync()
        {
            using var scope = _serviceProvider.CreateScope();
            await scope.ServiceProvider.GetRequiredService<SparePartDbContext>().Database.EnsureCreatedAsync();
        }
    }
}
