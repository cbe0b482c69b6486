/*
 * Pairs a product with stock quantities. The two-argument constructor sets only CurrentCount, so
 * InCount and OutCount stay at zero until they are assigned.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Entities.Auditing;

namespace Jalrinix.SparePart.Products.Products
{
    public class ProductWithStock
    {
        public ProductWithStock()
        {
        }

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
