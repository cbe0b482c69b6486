// Stand-in for small ABP contracts that src/ names: settings (Volo.Abp.Settings) and users (Volo.Abp.Users).
namespace Volo.Abp.Settings
{
    public interface ISettingDefinitionContext
    {
    }

    public abstract class SettingDefinitionProvider
    {
        public abstract void Define(ISettingDefinitionContext context);
    }
}

namespace Volo.Abp.Users
{
    public interface IUser
    {
    }
}
