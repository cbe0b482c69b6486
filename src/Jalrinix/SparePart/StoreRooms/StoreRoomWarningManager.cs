/*
 * Refreshes per-room warning records for a set of products from their SKUs. It loads every SKU of
 * those products and groups them by product, then by room. For each product and room pair it
 * either updates the first matching warning's CurrentNum or inserts a new warning. In both cases
 * the value written is the sum of that pair's SKU quantities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SparePart.Core;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;

namespace Jalrinix.SparePart.StoreRooms;

public class StoreRoomWarningManager : DomainService, IStoreRoomWarningManager
{
    private readonly IRepository<StoreRoomWarning, Guid> _storeRoomWarningRepository;
    private readonly IRepository<ProductSku, Guid> _productSkuRepository;

    public StoreRoomWarningManager(
        IRepository<StoreRoomWarning, Guid> storeRoomWarningRepository,
        IRepository<ProductSku, Guid> productSkuRepository
    )
    {
        _storeRoomWarningRepository = storeRoomWarningRepository;
        _productSkuRepository = productSkuRepository;
    }

    /// <summary>
    /// Products with no SKUs form no group, so their existing warnings keep their old CurrentNum
    /// rather than being reset to zero. An empty id set does nothing.
    /// </summary>
    public async Task UpdateAsync(IEnumerable<Guid> productIds)
    {
        var skus = await _productSkuRepository.GetListAsync(x => productIds.Contains(x.ProductId));
        foreach (var product in skus.GroupBy(x => x.ProductId)) // 匹配到对应物资
        {
            foreach (var room in product.GroupBy(x => x.RoomId)) // 匹配到对应库房
            {
                // Runs one lookup per product and room pair, so the number of queries grows with
                // the number of pairs.
                var warning = await _storeRoomWarningRepository.FirstOrDefaultAsync(x =>
                    x.ProductId == product.Key && x.RoomId == room.Key);
                if (warning != null) // 判断是否已存在，已存在则更新
                {
                    // For example, SKUs holding 5 and 3 in the same room set CurrentNum to 8.
                    warning.CurrentNum = room.Sum(x => x.Num);
                    await _storeRoomWarningRepository.UpdateAsync(warning);
                }
                else
                {
                    // Name and tenant are copied from the first SKU of the room group. A group
                    // always has at least one SKU, so FirstOrDefault here returns a SKU.
                    warning = new StoreRoomWarning(GuidGenerator.Create())
                    {
                        ProductId = product.Key,
                        ProductName = room.FirstOrDefault().ProductName,
                        TenantId = room.FirstOrDefault().TenantId,
                        RoomId = room.Key,
                        CurrentNum = room.Sum(x => x.Num),
                    };
                    await _storeRoomWarningRepository.InsertAsync(warning);
                }
            }
        }
    }
}
