/*
 * Declares stock recalculation for a single category id, with no argument at all, or for a single
 * form id.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Services;

namespace Jalrinix.SparePart.Products
{
    public interface IProductCategoryStockManager : IDomainService
    {
        Task CalculateStockAsync(Guid categoryId);
        Task CalculateStockAsync();
        Task CalculateStockByFormIdAsync(Guid formId);
    }
}
