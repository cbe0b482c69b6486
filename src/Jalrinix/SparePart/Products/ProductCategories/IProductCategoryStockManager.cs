/*
 * Declares stock recalculation entry points for products. One recalculates a category by its Guid,
 * a parameterless overload covers all products, and a third is keyed by a form Id; none returns a
 * value.
 */
using System;
using System.Threading.Tasks;
using Jalrinix.SparePart.Products.Products;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Services;

namespace Jalrinix.SparePart.Products.ProductCategories
{
    /// <summary>
    /// 类别库存计算
    /// </summary>
    public interface IProductCategoryStockManager : IDomainService, ITransientDependency
    {
        /// <summary>
        /// 计算类别下产品的库存
        /// </summary>
        Task CalculateStockAsync(Guid categoryId);

        /// <summary>
        /// 计算所有产品库存
        /// </summary>
        Task CalculateStockAsync();

        Task CalculateStockByFormIdAsync(Guid formId);
    }
}
