// Plain stand-ins for the ABP modules that SparePartDomainModule depends on and that are whole services
// (identity, identity server, permission, feature, setting and tenant management, audit logging,
// background jobs, emailing). They are not rebuilt here: each is an empty module so the stack boots.
using Volo.Abp.Modularity;

namespace Volo.Abp.AuditLogging { public class AbpAuditLoggingDomainModule : AbpModule { } }
namespace Volo.Abp.BackgroundJobs { public class AbpBackgroundJobsDomainModule : AbpModule { } }
namespace Volo.Abp.FeatureManagement { public class AbpFeatureManagementDomainModule : AbpModule { } }
namespace Volo.Abp.Identity { public class AbpIdentityDomainModule : AbpModule { } }
namespace Volo.Abp.IdentityServer { public class AbpIdentityServerDomainModule : AbpModule { } }
namespace Volo.Abp.PermissionManagement.Identity { public class AbpPermissionManagementDomainIdentityModule : AbpModule { } }
namespace Volo.Abp.PermissionManagement.IdentityServer { public class AbpPermissionManagementDomainIdentityServerModule : AbpModule { } }
namespace Volo.Abp.SettingManagement { public class AbpSettingManagementDomainModule : AbpModule { } }
namespace Volo.Abp.TenantManagement { public class AbpTenantManagementDomainModule : AbpModule { } }
namespace Volo.Abp.Emailing { public class AbpEmailingModule : AbpModule { } }
