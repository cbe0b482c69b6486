namespace SparePart.Core
{
    /// <summary>
    /// 保修类型（月/年）
    /// </summary>
    public enum WarrantyTypeEnum
    {
        Month,
        Year
    }

    /// <summary>
    /// 库存操作类型. Storage, OutForm and RappingIn name the rows that StoreFormManager writes as In, Out
    /// and PD, so InventoryManager's sums count them and a stock check's counted figure is the new stock.
    /// </summary>
    public enum InventoryOperateTypeEnum
    {
        In,
        Out,
        PD,
        Error,
        LossFactor,
        InFormCancl,
        OutFormCancl,
        Storage = In,
        OutForm = Out,
        RappingIn = PD
    }

    /// <summary>
    /// 出入库类型
    /// </summary>
    public enum StoreFormOperateTypeEnum
    {
        In,
        Out,
        PD,
        AllocationIn,
        AllocationOut,
        Refund,
        Use,
        Scrap,
        Borrow,
        SHUsein
    }

    /// <summary>
    /// 领用单状态
    /// </summary>
    public enum RequestProductFormStateEnum
    {
        Save,
        Accept,
        LENDING,
        RETURN,
        YlqCgck
    }

    /// <summary>
    /// 单据类型
    /// </summary>
    public enum RequestFormTypeEnum
    {
        OUT_STOCK,
        RETURN,
        BORROW
    }

    /// <summary>
    /// 请领计划状态
    /// </summary>
    public enum ApplyProductPlanStateEnum
    {
    }
}
