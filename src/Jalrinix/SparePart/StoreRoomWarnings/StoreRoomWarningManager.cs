/*
 * Recomputes per-room stock totals for the given products and stores them as StoreRoomWarning
 * rows. UpdateAsync loads every SKU of the requested products in one query, groups them by product
 * and then by room, and sums Num within each group. For each product-room pair it updates the
 * matching warning or inserts a new one, with one lookup per pair. Products without SKUs are left
 * as they were, and so are warnings for rooms where a product no longer has any SKUs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalrinix.SparePart.Products.ProductSkus;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;

namespace Jalrinix.SparePart.StoreRoomWarnings
{
    public class StoreRoomWarningManager : DomainService, IStoreRoomWarningManager
    {
        private readonly IRepository<StoreRoomWarning, Guid> _storeRoomWarningRepository;
        private readonly IRepository<ProductSku, Guid> _productSkuRepository;

        public StoreRoomWarningManager(IRepository<StoreRoomWarning, Guid> storeRoomWarningRepository, 
            IRepository<ProductSku, Guid> productSkuRepository)
        {
            _storeRoomWarningRepository = storeRoomWarningRepository;
            _productSkuRepository = productSkuRepository;
        }

        public async Task UpdateAsync(IEnumerable<Guid> productIds)
        {
            var productSkus = await _productSkuRepository.GetListAsync(x => productIds.Contains(x.ProductId));
            var groups = productSkus.GroupBy(x => x.ProductId);
            foreach (var product in groups)
            {
                var roomGroups = product.GroupBy(x => x.RoomId);
                foreach (var room in roomGroups)
                {
                    var entity =
                        await _storeRoomWarningRepository.FirstOrDefaultAsync(x =>
                            x.ProductId == product.Key && x.RoomId == room.Key);
                    if (entity != null)
                    {
                        // For example, two SKUs of one product in one room with Num 5 and 3 set
                        // CurrentNum to 8.
                        entity.CurrentNum = room.Sum(x => x.Num);
                        await _storeRoomWarningRepository.UpdateAsync(entity);
                    }
                    else
                    {
                        // Product name and tenant come from the group's first SKU, and the id
                        // comes from ABP's GuidGenerator.
                        entity = new StoreRoomWarning(GuidGenerator.Create())
                        {
                            ProductId = product.Key,
                            ProductName = room.FirstOrDefault().ProductName,
                            TenantId = room.FirstOrDefault().TenantId,
                            RoomId = room.Key,
                            CurrentNum = room.Sum(x => x.Num)
                        };
                        await _storeRoomWarningRepository.InsertAsync(entity);
                    }
                }
            }
        }
    }
}
