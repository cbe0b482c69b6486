using Volo.Abp.Modularity;

namespace Jalrinix.SparePart
{
    /// <summary>
    /// 库存共享层
    /// </summary>
    public class SparePartDomainSharedModule : AbpModule
    {
    }
}
