/*
 * Declares a static settings holder whose only member is a private "SparePart" prefix.
 */
using Volo.Abp.Settings;

namespace Jalrinix.SparePart.Settings;

public static class SparePartSettings
{
    private const string Prefix = "SparePart";
}
