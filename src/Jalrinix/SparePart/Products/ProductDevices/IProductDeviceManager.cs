/*
 * Declares product-to-device link management. One call creates or updates the link for a product
 * together with an integer period, and another deletes by product Id.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Services;

namespace Jalrinix.SparePart.Products.ProductDevices
{
    public interface IProductDeviceManager : IDomainService, ITransientDependency
    {
        /// <summary>
        /// 创建产品和设备的关联关系，如果存在，就删除修改，不存在则创建
        /// </summary>
        Task<ProductDevice> CreateIfNotContains(Guid productId,int period);
        /// <summary>
        /// 根据产品Id删除
        /// </summary>
        Task DeleteByProductAsync(Guid productId);
    }
}
