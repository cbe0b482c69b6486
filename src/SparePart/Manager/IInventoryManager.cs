/*
 * Declares inventory saving and two stock totals as decimals: one for a product id and one over a
 * supplied inventory list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SparePart.Core;
using Volo.Abp.Domain.Services;

namespace SparePart.Manager {
    public interface IInventoryManager:IDomainService {
        Task CreateOrEditInventory(InventoryEntity input);
        Task<decimal> GetInventoryByProductId( Guid input);
        Task<decimal> GetInventoryByInventory(List<InventoryEntity> input);
    }
}
