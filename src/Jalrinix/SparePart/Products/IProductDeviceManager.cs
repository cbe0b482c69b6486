/*
 * Declares a domain service that returns a ProductDevice for a product and period, and deletes
 * device records by product id.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Services;

namespace Jalrinix.SparePart.Products
{
    public interface IProductDeviceManager : IDomainService
    {
        Task<ProductDevice> CreateIfNotContains(Guid productId, int period);
        Task DeleteByProductAsync(Guid productId);
    }
}
