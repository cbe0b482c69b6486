/*
 * Declares inventory operations: saving one InventoryEntity, plus two decimal totals, one keyed by
 * product Id and one computed from a supplied entity list.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Services;

namespace Jalrinix.SparePart.Inventories
{
    public interface IInventoryManager : IDomainService,ITransientDependency
    {
        Task CreateOrEditInventory(InventoryEntity input);
        Task<decimal> GetInventoryByProductId(Guid input);
        Task<decimal> GetInventoryByInventory(List<InventoryEntity> input);
    }
}
