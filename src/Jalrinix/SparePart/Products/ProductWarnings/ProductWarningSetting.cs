/*
 * Stores stock limits for a product, optionally scoped to a store room, together with a domain
 * service that creates, updates and deletes these settings by product and room. Each manager
 * method except DeleteAsync first looks up the setting through the repository with the same
 * productId and roomId pair. New settings are inserted only when that lookup finds none. New
 * settings take their tenant from the current tenant rather than from a parameter.
 */
using System;

using System.ComponentModel.DataAnnotations;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.Products.ProductWarnings
{
    public class ProductWarningSetting : FullAuditedAggregateRoot<Guid>, IMultiTenant
    {
        /// <summary>
        ///超限预警设置.
        /// </summary>
        /// <param name="id"> 设置标识Id.</param>
        /// <param name="productId"> 产品标识Id.</param>
        /// <param name="maxLimit">上限量.</param>
        /// <param name="minLimit">最低量.</param>
        /// <param name="roomId">库房标识</param>
        /// <param name="tenantId">租户标识.</param>
        public ProductWarningSetting(Guid id, Guid productId, int maxLimit, int minLimit, Guid? roomId,
            Guid? tenantId = null) : base(id)
        {
            ProductId = productId;
            MaxLimit = maxLimit;
            MinLimit = minLimit;
            RoomId = roomId;
            TenantId = tenantId;
        }

        protected ProductWarningSetting()
        {
        }

        public virtual Guid? TenantId { get; set; }

        public virtual Guid ProductId { get; set; }

        public virtual int MaxLimit { get; set; }

        public virtual int MinLimit { get; set; }

        public virtual Guid? RoomId { get; set; }
    }

    public class ProductWarningSettingManager : DomainService, IProductWarningSettingManager
    {
        private readonly IProductWarningSettingRepository _productWarningSettingRepository;

        public ProductWarningSettingManager(IProductWarningSettingRepository productWarningSettingRepository)
        {
            _productWarningSettingRepository = productWarningSettingRepository;
        }

        public async System.Threading.Tasks.Task<ProductWarningSetting> CreateAsync(Guid productId, int maxLimit,
            int minLimit, Guid? roomId = null)
        {
            // When a setting already exists, CreateAsync returns it as is and leaves its limits
            // untouched; CreateOrUpdateAsync is the method that overwrites them.
            var exist = await _productWarningSettingRepository.FindAsync(productId, roomId);
            if (exist == null)
            {
                // TenantId comes from the ambient CurrentTenant, so a setting created outside any
                // tenant context gets a null TenantId.
                var entity = new ProductWarningSetting(GuidGenerator.Create(), productId, maxLimit, minLimit, roomId,
                    CurrentTenant.Id);
                return await _productWarningSettingRepository.InsertAsync(entity);
            }

            return exist;
        }

        public async System.Threading.Tasks.Task<ProductWarningSetting> CreateOrUpdateAsync(Guid productId,
            int maxLimit,
            int minLimit, Guid? roomId = null)
        {
            var exist = await _productWarningSettingRepository.FindAsync(productId, roomId);
            if (exist == null)
            {
                var entity = new ProductWarningSetting(GuidGenerator.Create(), productId, maxLimit, minLimit, roomId,
                    CurrentTenant.Id);
                return await _productWarningSettingRepository.InsertAsync(entity);
            }
            else
            {
                // Only the two limits are overwritten, since productId and roomId already match
                // the lookup.
                exist.MaxLimit = maxLimit;
                exist.MinLimit = minLimit;
                return await _productWarningSettingRepository.UpdateAsync(exist);
            }
        }

        public async System.Threading.Tasks.Task DeleteAsync(Guid productId, Guid? roomId = null)
        {
            // This deletes by predicate instead of going through the lookup, so every setting
            // whose ProductId and RoomId compare equal to the given values is removed, not just
            // one.
            await _productWarningSettingRepository.DeleteAsync(x => x.ProductId == productId && x.RoomId == roomId);
        }

        /// <summary>
        /// 修改设置.
        /// </summary>
        public async System.Threading.Tasks.Task<ProductWarningSetting> UpdateAsync(Guid productId, int maxLimit, int minLimit,
            Guid? roomId = null)
        {
            var exist = await _productWarningSettingRepository.FindAsync(productId, roomId);
            if (exist != null)
            {
                exist.MaxLimit = maxLimit;
                exist.MinLimit = minLimit;
                return await _productWarningSettingRepository.UpdateAsync(exist);
            }
            // Returns null when no setting exists for the pair; unlike CreateOrUpdateAsync, this
            // method never inserts.
            return null;

        }
    }
}
