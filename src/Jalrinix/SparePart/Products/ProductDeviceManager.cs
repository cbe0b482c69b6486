/*
 * Keeps one device record per product. It looks the record up by ProductId and either creates it
 * or refreshes its next maintenance time from a period in days. A separate method removes the
 * record when one exists.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;

namespace Jalrinix.SparePart.Products;

public class ProductDeviceManager : DomainService, IProductDeviceManager
{
    private readonly IProductDeviceRepository _productDeviceRepository;

    public ProductDeviceManager(IProductDeviceRepository productDeviceRepository)
    {
        _productDeviceRepository = productDeviceRepository;
    }

    public async Task<ProductDevice> CreateIfNotContains(Guid productId, int period)
    {
        // A new record starts in the Normal state with no last maintenance time. A period of 30
        // sets the next maintenance to Clock.Now plus 30 days, and a period of zero or less leaves
        // it null.
        var product = await _productDeviceRepository.FindAsync(x => x.ProductId == productId);
        if (product == null)
        {
            product = new ProductDevice(GuidGenerator.Create(), productId, ProductDeviceState.Normal, null, null,
                CurrentTenant.Id);
            if (period > 0)
            {
                product.NextMaintenanceTime = Clock.Now.AddDays(period);
            }

            product = await _productDeviceRepository.InsertAsync(product);
        }
        else if (period > 0)
        {
            product.NextMaintenanceTime = Clock.Now.AddDays(period);
            await _productDeviceRepository.UpdateAsync(product);
        }

        return product;
    }

    public async Task DeleteByProductAsync(Guid productId)
    {
        // When the product has no record, nothing happens.
        var item = await _productDeviceRepository.FindAsync(x => x.ProductId == productId);
        if (item != null)
        {
            await _productDeviceRepository.DeleteAsync(item);
        }
    }
}
