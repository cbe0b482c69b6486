using System;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.SparePart.Products.ProductDevices
{
    /// <summary>
    /// 执行器
    /// </summary>
    public interface IProductDeviceRepository : IRepository<ProductDevice, Guid>
    {
    }
}
