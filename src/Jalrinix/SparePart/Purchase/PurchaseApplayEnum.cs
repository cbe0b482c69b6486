namespace Jalrinix.SparePart.Purchase
{
    /// <summary>
    /// 流程状态
    /// </summary>
    public enum PurchaseApplayEnum
    {
    }
}
