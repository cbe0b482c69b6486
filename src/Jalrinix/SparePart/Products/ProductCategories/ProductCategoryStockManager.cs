/*
 * Recomputes stored stock totals per product category from store-form items. For one category it
 * gathers the form items of all its products and nets In against Out quantities. It then writes
 * one stock row per shelf and one per room, updating an existing row or inserting a new one. The
 * full-run method and the per-form method only call that per-category method once for each
 * category involved.
 */
using Jalrinix.SparePart.Products.Products;
using Jalrinix.SparePart.StoreFroms;
using SparePart.Core;
using System;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;
using Volo.Abp.Uow;

namespace Jalrinix.SparePart.Products.ProductCategories
{
    /// <summary>
    /// 产品分类 管理
    /// </summary>
    public class ProductCategoryStockManager : DomainService, IProductCategoryStockManager
    {
        private readonly IProductCategoryStockRepository _productCategoryStockRepository;
        private readonly IRepository<StoreFormEntity, Guid> _storeFormRepository;
        private readonly IRepository<StoreFormItemEntity, long> _storeFormItemEntityRepository;
        private readonly IProductCategoryManager _productCategoryManager;
        private readonly IProductRepository _productRepository;

        public ProductCategoryStockManager(
            IProductCategoryStockRepository productCategoryStockRepository,
            IRepository<StoreFormEntity, Guid> storeFormRepository,
            IRepository<StoreFormItemEntity, long> storeFormItemEntityRepository,
            IProductCategoryManager productCategoryManager,
            IProductRepository productRepository)
        {
            _productCategoryStockRepository = productCategoryStockRepository;
            _storeFormRepository = storeFormRepository;
            _storeFormItemEntityRepository = storeFormItemEntityRepository;
            _productCategoryManager = productCategoryManager;
            _productRepository = productRepository;
        }


        /// <summary>
        /// 计算所有分类库存
        /// </summary>
        /// <returns></returns>
        [UnitOfWork]
        public async Task CalculateStockAsync()
        {
            // Categories are recalculated one after another, each reading and writing through the
            // same repositories.
            var productCategories = await _productCategoryManager.GetAllAsync();
            foreach (var category in productCategories)
            {
                await CalculateStockAsync(category.Id);
            }
        }


        /// <summary>
        /// 计算指定分类库存
        /// </summary>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        [UnitOfWork]
        public async Task CalculateStockAsync(Guid categoryId)
        {
            var products = await _productRepository.GetListByCategoryAsync(categoryId);
            // A category with no products, or whose products have no form items, returns early, so
            // any stock rows it already has stay as they were and are not zeroed.
            if (products.IsNullOrEmpty())
                return;

            // StoreForm is loaded with each item because the form's FormType decides whether the
            // item's Num adds or subtracts.
            var formItems = await AsyncExecuter.ToListAsync((await _storeFormItemEntityRepository.WithDetailsAsync(x => x.StoreForm))
                .Where(x => products.Select(p => p.Id).Contains(x.ProductId))
                );
            if (formItems.IsNullOrEmpty())
                return;
            //根据库架统计
            var shelfList = formItems.Where(x => x.ShelfId != null).GroupBy(x => x.ShelfId.Value).ToList();
            // Items without a ShelfId are left out of the shelf totals but still count in the room
            // totals below.
            foreach (var shelf in shelfList)
            {
                // The room for a shelf row is taken from the first item in that shelf's group.
                var roomId = shelf.FirstOrDefault().RoomId;
                var inNum = shelf.Where(x => x.StoreForm.FormType == StoreFormOperateTypeEnum.In).Sum(x => x.Num);
                var outNum = shelf.Where(x => x.StoreForm.FormType == StoreFormOperateTypeEnum.Out).Sum(x => x.Num);
                // Example: In items 20 and Out items 8 give 12. Items on forms of any other type
                // count toward neither sum, and the result can go negative.
                var stock = inNum - outNum;

                // A shelf row is found by category, room and a RoomAreaId equal to the shelf id. A
                // non-null RoomAreaId is what separates shelf rows from room rows.
                var productCategoryStock = await _productCategoryStockRepository.FirstOrDefaultAsync(x =>
                    x.CategoryId == categoryId && x.RoomId == roomId &&
                    x.RoomAreaId != null && x.RoomAreaId.Value == shelf.Key);

                if (productCategoryStock != null)
                {
                    productCategoryStock.SetStock(stock);
                    await _productCategoryStockRepository.UpdateAsync(productCategoryStock);
                }
                else
                {
                    // A new shelf row stores the shelf id as its RoomAreaId and takes the current
                    // tenant's id.
                    productCategoryStock = new(GuidGenerator.Create(), roomId, categoryId, shelf.Key, stock, CurrentTenant.Id);
                    await _productCategoryStockRepository.InsertAsync(productCategoryStock);
                }
            }

            //根据库房统计
            var roomList = formItems.GroupBy(x => x.RoomId).ToList();
            // Every item is grouped by its room, whether or not it has a shelf, so a room's total
            // covers all of its shelves and also its unshelved items.
            foreach (var room in roomList)
            {
                var roomId = room.Key;
                var inNum = room.Where(x => x.StoreForm.FormType == StoreFormOperateTypeEnum.In).Sum(x => x.Num);
                var outNum = room.Where(x => x.StoreForm.FormType == StoreFormOperateTypeEnum.Out).Sum(x => x.Num);
                var stock = inNum - outNum;

                // The room-level row is the one whose RoomAreaId is null.
                var productCategoryStock = await _productCategoryStockRepository.FirstOrDefaultAsync(x =>
                    x.CategoryId == categoryId && x.RoomId == roomId &&
                    x.RoomAreaId == null );

                if (productCategoryStock != null)
                {
                    productCategoryStock.SetStock(stock);
                    await _productCategoryStockRepository.UpdateAsync(productCategoryStock);
                }
                else
                {
                    // A null RoomAreaId is passed so the inserted row is matched by the room-level
                    // lookup on later runs.
                    productCategoryStock = new(GuidGenerator.Create(), roomId, categoryId,null, stock, CurrentTenant.Id);
                    await _productCategoryStockRepository.InsertAsync(productCategoryStock);
                }
            }
        }


        /// <summary>
        /// 计算出库单涉及的库存
        /// </summary>
        /// <param name="formId"></param>
        /// <returns></returns>
        [UnitOfWork]
        public async Task CalculateStockByFormIdAsync(Guid formId)
        {
            var form = await _storeFormRepository.FindAsync(formId);
            // The form's products are grouped by category, so each category touched by the form is
            // recalculated once, however many of its products the form lists.
            var categories = (await _productRepository.GetListAsync(x => form.StoreFormItems.Select(s => s.ProductId).Contains(x.Id))).GroupBy(x=>x.CategoryId).ToList();
            foreach (var category in categories)
            {
                // The whole category is recomputed from all of its form items, not only from the
                // items on this form.
                await CalculateStockAsync(category.Key);
            }
            
        }
    }
}
