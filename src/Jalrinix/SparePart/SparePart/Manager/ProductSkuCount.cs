using Jalrinix.SparePart.Products;
using System;

namespace Jalrinix.SparePart.SparePart.Manager
{
    /// <summary>
    /// SKU和领取数量匹配
    /// </summary>
    public class ProductSkuCount
    {
        /// <summary>
        /// SKUId
        /// </summary>
        public Guid SkuId { get; set; }

        /// <summary>
        /// 本出库kSKU从库房出多少
        /// </summary>
        public decimal Count { get; set; }
    }
}
