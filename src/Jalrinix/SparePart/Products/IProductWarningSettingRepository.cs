/*
 * Repository for warning settings that adds a lookup by the pair of product id and optional room
 * id.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.SparePart.Products
{
    public interface IProductWarningSettingRepository : IRepository<ProductWarningSetting, Guid>
    {
        Task<ProductWarningSetting> FindAsync(Guid productId, Guid? roomId);
    }
}
