/*
 * Settings definition provider whose Define override registers nothing in the given context.
 */
using Volo.Abp.Localization;
using Volo.Abp.Settings;

namespace Jalrinix.SparePart.Settings;

public class SparePartSettingDefinitionProvider : SettingDefinitionProvider
{
    public override void Define(ISettingDefinitionContext context)
    {
    }
}
