using System;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Services;

namespace Jalrinix.SparePart.Products.ProductWarnings
{
    /// <summary>
    /// Each setting is keyed by product and optional room. A null roomId stands for the setting
    /// that applies to no particular room.
    /// </summary>
    public interface IProductWarningSettingManager : IDomainService, ITransientDependency
    {
        /// <summary>
        /// 创建产品警告设置
        /// </summary>
        /// <param name="productId">产品Id</param>
        /// <param name="maxLimit">警告上限</param>
        /// <param name="minLimit">警告下限</param>
        /// <param name="roomId">库房ID</param>
        Task<ProductWarningSetting> CreateAsync(
            Guid productId,
            int maxLimit,
            int minLimit,
            Guid? roomId = null
        );

        /// <summary>
        /// 修改警告设置
        /// </summary>
        /// <param name="productId">产品Id</param>
        /// <param name="maxLimit">警告上限</param>
        /// <param name="minLimit">警告下限</param>
        /// <param name="roomId">库房ID</param>
        Task<ProductWarningSetting> UpdateAsync(
            Guid productId,
            int maxLimit,
            int minLimit,
            Guid? roomId = null
        );
        /// <summary>
        /// 创建或修改
        /// </summary>
        /// <param name="productId">产品Id</param>
        /// <param name="maxLimit">警告上限</param>
        /// <param name="minLimit">警告下限</param>
        /// <param name="roomId">库房ID</param>
        Task<ProductWarningSetting> CreateOrUpdateAsync(
            Guid productId,
            int maxLimit,
            int minLimit,
            Guid? roomId = null
        );

        /// <summary>
        /// 删除警告设置
        /// </summary>
        /// <param name="productId">产品Id</param>
        /// <param name="roomId">库房ID</param>
        Task DeleteAsync(
            Guid productId,
            Guid? roomId = null
        );
    }
}
