using System;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.SparePart.Products.ProductCategories
{
    /// <summary>
    /// 类别库存
    /// </summary>
    public interface IProductCategoryStockRepository : IRepository<ProductCategoryStock, Guid>
    {
    }
}
