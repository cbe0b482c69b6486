/*
 * Declares the spare-part domain module. DependsOn makes ABP load the shared module and the audit
 * logging, background job, feature, identity, permission, IdentityServer, setting, tenant
 * management and emailing modules first. During service configuration it binds SparePartOptions to
 * the configuration section named AbpFlowable and switches multi-tenancy on.
 */
using Volo.Abp.AuditLogging;
using Volo.Abp.BackgroundJobs;
using Volo.Abp.FeatureManagement;
using Volo.Abp.Identity;
using Volo.Abp.IdentityServer;
using Volo.Abp.SettingManagement;
using Volo.Abp.TenantManagement;
using Volo.Abp.PermissionManagement.Identity;
using Volo.Abp.PermissionManagement.IdentityServer;
using Volo.Abp.Modularity;
using Volo.Abp.MultiTenancy;
using Volo.Abp.Emailing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Jalrinix.SparePart
{
    /// <summary>
    /// 库存领域层
    /// </summary>
    [DependsOn(
        typeof(SparePartDomainSharedModule),
        typeof(AbpAuditLoggingDomainModule),
        typeof(AbpBackgroundJobsDomainModule),
        typeof(AbpFeatureManagementDomainModule),
        typeof(AbpIdentityDomainModule),
        typeof(AbpPermissionManagementDomainIdentityModule),
        typeof(AbpIdentityServerDomainModule),
        typeof(AbpPermissionManagementDomainIdentityServerModule),
        typeof(AbpSettingManagementDomainModule),
        typeof(AbpTenantManagementDomainModule),
        typeof(AbpEmailingModule))]
    public class SparePartDomainModule : AbpModule
    {
        /// <summary>
        /// 配置服务
        /// </summary>
        /// <param name="context">服务上下文</param>
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            var configuration = context.Services.GetConfiguration();
            // Only IsFlowableRequired is bound, so a missing section or key leaves it false.
            Configure<SparePartOptions>(configuration.GetSection("AbpFlowable"));
            Configure<AbpMultiTenancyOptions>(options =>
            {
                // Switches multi-tenancy on for any application that loads this module.
                options.IsEnabled = true;//开启多租户配置
            });
        }
    }

    /// <summary>
    /// 库存配置
    /// </summary>
    public class SparePartOptions
    {
        /// <summary>
        /// 是否需要Flowable服务
        /// </summary>
        public bool IsFlowableRequired { get; set; }
    }
}
