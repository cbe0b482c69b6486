/*
 * Declares a single operation that refreshes stock warning records for a batch of product Ids,
 * passed as any IEnumerable.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Services;

namespace Jalrinix.SparePart.StoreRoomWarnings
{
    public interface IStoreRoomWarningManager : IDomainService, ITransientDependency
    {
        /// <summary>
        /// 依据当前产品库存更新预警记录表
        /// </summary>
        Task UpdateAsync(IEnumerable<Guid> productIds);
    }
}
