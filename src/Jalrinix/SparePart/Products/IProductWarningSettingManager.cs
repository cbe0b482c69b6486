/*
 * Declares create, update, upsert and delete of a product's warning limits, each scoped by product
 * id plus an optional room id that defaults to null.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Services;

namespace Jalrinix.SparePart.Products
{
    public interface IProductWarningSettingManager : IDomainService
    {
        Task<ProductWarningSetting> CreateAsync(Guid productId, int maxLimit, int minLimit, Guid? roomId = null);
        Task<ProductWarningSetting> UpdateAsync(Guid productId, int maxLimit, int minLimit, Guid? roomId = null);
        Task<ProductWarningSetting> CreateOrUpdateAsync(Guid productId, int maxLimit, int minLimit, Guid? roomId = null);
        Task DeleteAsync(Guid productId, Guid? roomId = null);
    }
}
