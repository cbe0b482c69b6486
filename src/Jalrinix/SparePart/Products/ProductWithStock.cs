/*
 * Pairs a product with its stock quantities for list results.
 */
using SparePart.Core;

namespace Jalrinix.SparePart.Products
{
    public class ProductWithStock
    {
        public ProductWithStock() { }
        /// <summary>
        /// Sets only Product and CurrentCount; InCount and OutCount stay 0 unless assigned.
        /// </summary>
        public ProductWithStock(StoreProductEntity product, decimal currentCount)
        {
            Product = product;
            CurrentCount = currentCount;
        }
        public StoreProductEntity Product { get; set; }
        public decimal InCount { get; set; }
        public decimal OutCount { get; set; }
        public decimal CurrentCount { get; set; }
    }
}
