/*
 * Exposes a single read-write string setting named Rule4Code.
 */
using Volo.Abp.Settings;

namespace Extension.DataManager
{
    public interface IDataDictionarySetting
    {
        string Rule4Code { get; set; }
    }
}
