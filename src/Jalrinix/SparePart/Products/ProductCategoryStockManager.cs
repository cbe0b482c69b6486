/*
 * Recomputes stock levels per product category from the receipt and delivery form items of the
 * category's products. The results are saved as ProductCategoryStock rows: one per shelf, and one
 * per room with no RoomAreaId. The parameterless overload walks every category, and
 * CalculateStockByFormIdAsync picks the categories of a form's products. Both funnel into
 * CalculateStockAsync(categoryId), so the same category rows are updated in place, or inserted
 * when missing.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using SparePart.Core;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;
using Volo.Abp.Uow;

namespace Jalrinix.SparePart.Products;

public class ProductCategoryStockManager : DomainService, IProductCategoryStockManager
{
    private readonly IProductCategoryStockRepository _productCategoryStockRepository;
    private readonly IRepository<StoreFormEntity, Guid> _storeFormRepository;
    private readonly IRepository<StoreFormItemEntity, long> _storeFormItemEntityRepository;
    private readonly IProductCategoryManager _productCategoryManager;
    private readonly IProductRepository _productRepository;

    public ProductCategoryStockManager(IProductCategoryStockRepository productCategoryStockRepository,
        IRepository<StoreFormEntity, Guid> storeFormRepository,
        IRepository<StoreFormItemEntity, long> storeFormItemEntityRepository,
        IProductCategoryManager productCategoryManager, IProductRepository productRepository)
    {
        _productCategoryStockRepository = productCategoryStockRepository;
        _storeFormRepository = storeFormRepository;
        _storeFormItemEntityRepository = storeFormItemEntityRepository;
        _productCategoryManager = productCategoryManager;
        _productRepository = productRepository;
    }

    [UnitOfWork]
    public async Task CalculateStockAsync()
    {
        // Categories are recalculated one after another, each through the per-category overload,
        // which carries its own UnitOfWork attribute.
        var productCategories = await _productCategoryManager.GetAllAsync();
        foreach (var category in productCategories)
        {
            await CalculateStockAsync(category.Id);
        }
    }

    [UnitOfWork]
    public async Task CalculateStockAsync(Guid categoryId)
    {
        var products = await _productRepository.GetListByCategoryAsync(categoryId);
        // A category with no products returns early, so any stock rows it already has keep their
        // old values rather than being zeroed.
        if (products.IsNullOrEmpty())
        {
            return;
        }

        var formItemsQueryable =
            await _storeFormItemEntityRepository.WithDetailsAsync(x => x.StoreForm);
        // Items are loaded with their StoreForm included, because FormType is read in memory below
        // to split receipts from deliveries.
        var formItems = await AsyncExecuter.ToListAsync(formItemsQueryable.Where(x =>
            products.Select(p => p.Id).Contains(x.ProductId)));
        // As with no products, no form items means no rows are touched.
        if (formItems.IsNullOrEmpty())
        {
            return;
        }

        // Items without a ShelfId are skipped for shelf totals but still counted in the room
        // totals below.
        var formItemsByRoomShelves = formItems.Where(x => x.ShelfId.HasValue).GroupBy(x => x.ShelfId!.Value)
            .ToList();
        foreach (var shelf in formItemsByRoomShelves)
        {
            // The room comes from the first item of the shelf group, so if one shelf's items
            // carried different RoomIds, only that first room is used.
            var roomId = shelf.FirstOrDefault()!.RoomId;
            var inStock = shelf.Where(x => x.StoreForm.FormType == StoreFormOperateTypeEnum.Receipt).Sum(x => x.Num);
            var outStock = shelf.Where(x => x.StoreForm.FormType == StoreFormOperateTypeEnum.Delivery).Sum(x => x.Num);
            // Forms of any other type add nothing. Receipts of 10 and 5 and a delivery of 4 give
            // 11; more deliveries than receipts give a negative stock.
            var stock = inStock - outStock;
            // The shelf key is matched against RoomAreaId, so a shelf row is the one for this
            // category and room whose RoomAreaId equals the shelf id.
            var category =
                await _productCategoryStockRepository.FirstOrDefaultAsync(x =>
                    x.CategoryId == categoryId && x.RoomId == roomId && x.RoomAreaId.HasValue &&
                    x.RoomAreaId.Value == shelf.Key);
            if (category != null)
            {
                category.SetStock(stock);
                await _productCategoryStockRepository.UpdateAsync(category);
            }
            else
            {
                category = new ProductCategoryStock(GuidGenerator.Create(), roomId, categoryId,
                    shelf.Key, stock, CurrentTenant.Id);
                await _productCategoryStockRepository.InsertAsync(category);
            }
        }

        // Room totals cover every item of the room, shelved or not.
        var formItemsByRoom = formItems.GroupBy(x => x.RoomId).ToList();
        foreach (var room in formItemsByRoom)
        {
            var inStock = room.Where(x => x.StoreForm.FormType == StoreFormOperateTypeEnum.Receipt).Sum(x => x.Num);
            var outStock = room.Where(x => x.StoreForm.FormType == StoreFormOperateTypeEnum.Delivery).Sum(x => x.Num);
            var stock = inStock - outStock;
            // The room-level row is told apart from shelf rows by having no RoomAreaId.
            var category =
                await _productCategoryStockRepository.FirstOrDefaultAsync(x =>
                    x.CategoryId == categoryId && x.RoomId == room.Key && !x.RoomAreaId.HasValue);
            if (category != null)
            {
                category.SetStock(stock);
                await _productCategoryStockRepository.UpdateAsync(category);
            }
            else
            {
                category = new ProductCategoryStock(GuidGenerator.Create(), room.Key, categoryId,
                    null, stock, CurrentTenant.Id);
                await _productCategoryStockRepository.InsertAsync(category);
            }
        }
    }

    [UnitOfWork]
    public async Task CalculateStockByFormIdAsync(Guid formId)
    {
        var form = await _storeFormRepository.FindAsync(formId);
        // Products are grouped by CategoryId, so each category touched by the form is recalculated
        // once, however many of its products the form lists.
        var products = (await _productRepository.GetListAsync(x => form.StoreFormItems.Select(s => s.ProductId).Contains(x.Id))).GroupBy(x => x.CategoryId)
            .ToList();
        foreach (var group in products)
        {
            var categoryId = group.Key;
            await CalculateStockAsync(categoryId);
        }
    }
}
