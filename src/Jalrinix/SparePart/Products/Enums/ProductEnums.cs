/*
 * Product warning levels from None through Level1 to Level5 (values 0 to 5), and device states.
 */
namespace Jalrinix.SparePart.Products
{
    /// <summary>
    /// 预警等级
    /// </summary>
    public enum ProductWarningLevel
    {
        None,
        Level1,
        Level2,
        Level3,
        Level4,
        Level5
    }

    /// <summary>
    /// 设备状态
    /// </summary>
    public enum ProductDeviceState
    {
        Offline
    }
}
