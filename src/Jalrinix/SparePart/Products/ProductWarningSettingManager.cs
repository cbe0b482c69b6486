/*
 * Manages warning settings keyed by product and optional room. Each write first looks up the
 * existing pair through the repository, then inserts it, updates it or leaves it as it is. New
 * settings take their id from GuidGenerator and their tenant from CurrentTenant.
 */
using System;
using System.Threading.Tasks;
using Jalrinix.SparePart.Products;
using Volo.Abp.Domain.Services;
using Volo.Abp.Linq;

namespace Jalrinix.SparePart.Products
{
    public class ProductWarningSettingManager : DomainService, IProductWarningSettingManager
    {
        private readonly IProductWarningSettingRepository _productWarningSettingRepository;
        public ProductWarningSettingManager(IProductWarningSettingRepository productWarningSettingRepository)
        {
            _productWarningSettingRepository = productWarningSettingRepository;
        }
        public virtual async Task<ProductWarningSetting> CreateAsync(Guid productId, int maxLimit, int minLimit, Guid? roomId = null)
        {
            // Insert-only: an existing setting is returned as found, and the limits passed in are
            // ignored.
            var setting = await _productWarningSettingRepository.FindAsync(productId, roomId);//先查询该物品是否已存在
            if (setting == null)
            {
                setting = new ProductWarningSetting(GuidGenerator.Create(), productId, maxLimit, minLimit, roomId, CurrentTenant.Id);
                return await _productWarningSettingRepository.InsertAsync(setting);
            }

            return setting;
        }
        public virtual async Task<ProductWarningSetting> CreateOrUpdateAsync(Guid productId, int maxLimit, int minLimit, Guid? roomId = null)
        {
            var setting = await _productWarningSettingRepository.FindAsync(productId, roomId);//先查询该物品是否已存在
            if (setting == null)
            {
                setting = new ProductWarningSetting(GuidGenerator.Create(), productId, maxLimit, minLimit, roomId, CurrentTenant.Id);
                return await _productWarningSettingRepository.InsertAsync(setting);
            }

            // The existing setting keeps its id, room and tenant; only the two limits change
            // before it is saved.
            setting.MaxLimit = maxLimit;
            setting.MinLimit = minLimit;
            return await _productWarningSettingRepository.UpdateAsync(setting);
        }

        public virtual async Task DeleteAsync(Guid productId, Guid? roomId = null)
        {
            // Deletes by predicate, so every setting that matches the product and room is removed;
            // a null roomId compares equal only to settings stored without a room.
            await _productWarningSettingRepository.DeleteAsync(x => x.ProductId == productId && x.RoomId == roomId);
        }

        public virtual async Task<ProductWarningSetting> UpdateAsync(Guid productId, int maxLimit, int minLimit, Guid? roomId = null)
        {
            var setting = await _productWarningSettingRepository.FindAsync(productId, roomId);//先查询该物品是否已存在
            // Update-only: returns null when no setting exists for the pair, so callers must
            // handle a null result.
            if (setting != null)
            {
                setting.MaxLimit = maxLimit;
                setting.MinLimit = minLimit;
                return await _productWarningSettingRepository.UpdateAsync(setting);
            }
            return null;
        }
    }
}
