/*
 * Creates the device record for a product on first use and moves its next maintenance date
 * forward, and deletes the device when asked by product. Both methods find the device by ProductId
 * alone.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Services;

namespace Jalrinix.SparePart.Products.ProductDevices
{
    public class ProductDeviceManager : DomainService, IProductDeviceManager
    {
        private readonly IProductDeviceRepository _productDeviceRepository;

        public ProductDeviceManager( IProductDeviceRepository productDeviceRepository)
        {
            _productDeviceRepository = productDeviceRepository;
        }

        /// <summary>
        /// 创建或更新保养下次保养时间
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="period">单位：天</param>
        /// <returns></returns>
        public async Task<ProductDevice> CreateIfNotContains(Guid productId, int period)
        {
            var device = await _productDeviceRepository.FindAsync(x=>x.ProductId==productId);
            if (device == null)
            {
                 // New devices start Offline, with no last maintenance time and under the current
                 // tenant.
                 device = new ProductDevice(GuidGenerator.Create(), productId, ProductDeviceState.Offline,null,null, CurrentTenant.Id);
                // A period of zero or less leaves the next maintenance time empty; for example, a
                // period of 30 on the 1st sets it to the 31st.
                if (period > 0)
                {
                    device.NextMaintenanceTime=Clock.Now.AddDays(period);
                }
                device = await _productDeviceRepository.InsertAsync(device);
            }
            else if (period > 0)
            {
                // For an existing device only the next time changes, counted from now rather than
                // from the last maintenance; when the period is not above zero, the device is
                // returned untouched and not updated.
                device.NextMaintenanceTime = Clock.Now.AddDays(period);
                await _productDeviceRepository.UpdateAsync(device);
            }
      
            return device;
        }


        /// <summary>
        /// 根据产品删除执行器
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public async Task DeleteByProductAsync(Guid productId)
        {
            var device = await _productDeviceRepository.FindAsync(x => x.ProductId == productId);
            if (device != null)
            {
                await _productDeviceRepository.DeleteAsync(device);
            }
        }
    }
}
