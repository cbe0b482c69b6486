/*
 * Wires the module's persistence: it connects SparePartDbContext to PostgreSQL and registers
 * detail loading for five aggregates. The connection string is the module's own, or "Default" when
 * that one is absent. The Npgsql switch is set before the context is registered, so every context
 * created later follows the legacy timestamp mapping.
 */
using Jalrinix.SparePart.Products.Products;
using Jalrinix.SparePart.RequestProductForms;
using Jalrinix.SparePart.StoreFroms;
using Jalrinix.SparePart.StoreRoomAreas;
using Jalrinix.SparePart.StoreRooms;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.Modularity;

namespace Jalrinix.SparePart.EntityFrameworkCore
{
    /// <summary>
    /// 库存持久层 (PostgreSQL)
    /// </summary>
    [DependsOn(
        typeof(SparePartDomainModule),
        typeof(AbpEntityFrameworkCoreModule))]
    public class SparePartEntityFrameworkCoreModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            // The entities hold DateTime.Now values (unspecified kind): keep Npgsql's timestamp mapping for them.
            AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
            var configuration = context.Services.GetConfiguration();
            // When neither name is configured, connectionString is null and UseNpgsql receives
            // null.
            var connectionString = configuration.GetConnectionString(SparePartConsts.ConnectionStringName)
                                   ?? configuration.GetConnectionString("Default");
            // Every context instance resolved from the container uses this provider and connection
            // string.
            context.Services.AddAbpDbContext<SparePartDbContext>((_, options) => options.UseNpgsql(connectionString));

            // These entries set what WithDetailsAsync loads. GetFilteredQueryAsync in the product
            // repository relies on this when details are asked for.
            Configure<AbpEntityOptions>(options =>
            {
                options.Entity<StoreProductEntity>(query => query.IncludeDetails());
                options.Entity<StoreFormEntity>(query => query.IncludeDetails());
                options.Entity<RequestProductFormEntity>(query => query.IncludeDetails());
                options.Entity<StoreRoomArea>(query => query.IncludeDetails());
                options.Entity<StoreRoom>(query => query.IncludeDetails());
            });
        }
    }
}
