namespace Jalrinix.SparePart.SpareParts
{
    /// <summary>
    /// 校正类型
    /// </summary>
    public enum StoreAmendTypeEnum
    {
    }
}
