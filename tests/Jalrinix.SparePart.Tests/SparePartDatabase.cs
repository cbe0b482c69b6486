/*
 * Boots the spare-part module stack against a PostgreSQL database created for this fixture alone,
 * migrates its schema, and drops it again on teardown. Test classes receive it as an xUnit class
 * fixture, so every test in one class shares the same database and sees the rows earlier tests
 * left behind. Tests resolve services through Get and wrap each step in InUowAsync, so every step
 * is committed before the next one reads.
 */
using Jalrinix.SparePart.Data;
using Jalrinix.SparePart.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Npgsql;
using Volo.Abp;
using Volo.Abp.Modularity;
using Volo.Abp.Uow;
using Xunit;

namespace Jalrinix.SparePart.Tests;

[DependsOn(typeof(SparePartEntityFrameworkCoreModule))]
public class SparePartTestModule : AbpModule
{
}

/// <summary>
/// The booted module stack on a database of its own (made by the schema migrator, dropped after).
/// </summary>
public class SparePartDatabase : IAsyncLifetime
{
    public IAbpApplicationWithInternalServiceProvider Application { get; private set; }

    public async Task InitializeAsync()
    {
        // The server comes from the ConnectionStrings__SparePart environment variable or a local
        // default. The database name gets a fresh GUID suffix so that several fixtures never share
        // or clash over a database.
        var connection = new NpgsqlConnectionStringBuilder(Environment.GetEnvironmentVariable("ConnectionStrings__SparePart")
            ?? "Host=localhost;Port=5432;Username=postgres;Password=postgres") { Database = "sparepart_test_" + Guid.NewGuid().ToString("N") };
        // This in-memory configuration replaces the application's configuration, so the connection
        // string built above is the one the module stack uses.
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
        {
            ["ConnectionStrings:SparePart"] = connection.ConnectionString,
            ["Abp:Telemetry:IsEnabled"] = "false",
            ["AbpFlowable:IsFlowableRequired"] = "true"
        }).Build();
        Application = await AbpApplicationFactory.CreateAsync<SparePartTestModule>(options => options.Services.ReplaceConfiguration(configuration));
        await Application.InitializeAsync();
        // Migration runs only after InitializeAsync, because the migrator is resolved from the
        // initialized container.
        await Get<ISparePartDbSchemaMigrator>().MigrateAsync();
    }

    public async Task DisposeAsync()
    {
        // The DbContext is resolved from its own scope. The database is deleted before
        // ShutdownAsync, while the container can still provide the context.
        using (var scope = Application.ServiceProvider.CreateScope())
        {
            await scope.ServiceProvider.GetRequiredService<SparePartDbContext>().Database.EnsureDeletedAsync();
        }
        await Application.ShutdownAsync();
        Application.Dispose();
    }

    public T Get<T>() => Application.ServiceProvider.GetRequiredService<T>();

    /// <summary>Runs the action in a unit of work of its own and completes it.</summary>
    public async Task<T> InUowAsync<T>(Func<Task<T>> action)
    {
        // requiresNew keeps the action out of any surrounding unit of work. If the action throws,
        // CompleteAsync is skipped and the unit of work is disposed without being completed.
        using var uow = Get<IUnitOfWorkManager>().Begin(requiresNew: true);
        var result = await action();
        await uow.CompleteAsync();
        return result;
    }

    /// <summary>
    /// Adapts an action with no result to the generic overload by returning a dummy true.
    /// </summary>
    public Task InUowAsync(Func<Task> action) => InUowAsync(async () => { await action(); return true; });
}
