/*
 * Exercises store forms, the inventory ledger and per-category stock against the shared database.
 * Each test builds products, requisitions and forms through the private helpers, and every helper
 * commits in its own unit of work. Results are then read back through managers or repositories in
 * further units of work. CreateFormAsync is the common path: it builds a form titled "入库" with a
 * random batch unless one is given, adds a one-line item when no lines are passed, and saves
 * through CreateOrEditStoreForm.
 */
using Extension.DataManager;
using Jalrinix.SparePart.Inventories;
using Jalrinix.SparePart.Products.ProductCategories;
using Jalrinix.SparePart.Products.Products;
using Jalrinix.SparePart.RequestProductForms;
using Jalrinix.SparePart.StoreFroms;
using SparePart.Core;
using Volo.Abp.Domain.Repositories;
using Xunit;

namespace Jalrinix.SparePart.Tests;

/// <summary>Category stock, store forms and the inventory ledger.</summary>
public class StoreFormTests(SparePartDatabase db) : IClassFixture<SparePartDatabase>
{
    private readonly SparePartDatabase _db = db;

    [Fact]
    public async Task Form_titles_are_numbered_per_date_and_type()
    {
        // Numbering restarts for each date. The 2025-11-14 form gets 000. The first 2025-12-14
        // form also gets 000, and the 17:00 form on that day gets 001.
        var ids = new[]
        {
            await CreateFormAsync(StoreFormOperateTypeEnum.In, new DateTime(2025, 11, 14, 9, 0, 0)),
            await CreateFormAsync(StoreFormOperateTypeEnum.In, new DateTime(2025, 12, 14, 9, 0, 0)),
            await CreateFormAsync(StoreFormOperateTypeEnum.In, new DateTime(2025, 12, 14, 17, 0, 0))
        };

        var forms = await _db.InUowAsync(() => _db.Get<IRepository<StoreFormEntity, Guid>>().GetListAsync(x => ids.Contains(x.Id)));
        // Each title is looked up by id in creation order, so the check does not depend on the
        // order the query returns rows in.
        Assert.Equal(new[] { "入库-000", "入库-000", "入库-001" }, ids.Select(id => forms.Single(x => x.Id == id).Title));
    }

    [Fact]
    public async Task In_out_and_check_forms_book_the_ledger_and_the_counted_figure_becomes_the_stock()
    {
        var product = await SaveProductAsync("齿轮", Guid.NewGuid());
        // Passing Guid.Empty creates the requisition and returns its id. That id, as a string,
        // becomes the batch of the out form, and it moves the requisition from Accept to YlqCgck.
        var requisition = await _db.InUowAsync(() => _db.Get<IRequestProductFormManager>().CreateOrEditRequestProductForm(Guid.Empty,
            new RequestProductFormEntity { Title = "领用", State = RequestProductFormStateEnum.Accept }, new List<RequestProductFormItemEntity>()));
        var inventory = _db.Get<IInventoryManager>();
        var room = Guid.NewGuid();

        // Stock trace: the in form adds 20, giving 20. The out form takes 5, giving 15. The check
        // form counts 12, so the stock becomes 12.
        await CreateFormAsync(StoreFormOperateTypeEnum.In, DateTime.Now, Line(room, null, product, 20));
        var afterIn = await _db.InUowAsync(() => inventory.GetInventoryByProductId(product));
        await CreateFormAsync(StoreFormOperateTypeEnum.Out, DateTime.Now, requisition.ToString(), Line(room, null, product, 5));
        var afterOut = await _db.InUowAsync(() => inventory.GetInventoryByProductId(product));
        var tenant = Guid.NewGuid();
        // The check form goes straight through the manager so it can carry a tenant. The only
        // unaccounted ledger row, the PD row, is expected to take that tenant.
        await _db.InUowAsync(() => _db.Get<IStoreFormManager>().CreateOrEditStoreForm(new StoreFormEntity
            { Title = "盘点", FormType = StoreFormOperateTypeEnum.PD, OperationTime = DateTime.Now, Batch = "PD1", TenantId = tenant }, new[] { Line(room, null, product, 12) }));

        Assert.Equal((20m, 15m, 12m), (afterIn, afterOut, await _db.InUowAsync(() => inventory.GetInventoryByProductId(product))));
        Assert.Equal(RequestProductFormStateEnum.YlqCgck, (await _db.InUowAsync(() => _db.Get<IRequestProductFormManager>().GetRequestProductFormById(requisition))).State);
        var rows = await _db.InUowAsync(() => _db.Get<IRepository<InventoryEntity, Guid>>().GetListAsync(x => x.ProductId == product));
        // Expected ledger in creation order: In 20, Out 5, then a LossFactor row of 3 (15 counted
        // down to 12) and a PD row of 12 with IsAccounOf false.
        Assert.Equal(new[] { (InventoryOperateTypeEnum.In, 20m, true), (InventoryOperateTypeEnum.Out, 5m, true), (InventoryOperateTypeEnum.LossFactor, 3m, true), (InventoryOperateTypeEnum.PD, 12m, false) },
            rows.OrderBy(x => x.CreationTime).Select(x => (x.OperateType, x.Num, x.IsAccounOf)));
        // Lines are built with ProductName "?", yet every ledger row is expected to carry the
        // product's name "齿轮".
        Assert.All(rows, x => Assert.Equal("齿轮", x.ProductName));
        Assert.Equal(tenant, rows.Single(x => !x.IsAccounOf).TenantId);
        // Summing these four rows with GetInventoryByInventory is expected to give 27, not the 12
        // that GetInventoryByProductId reports.
        Assert.Equal(27m, await inventory.GetInventoryByInventory(rows));
    }

    [Fact]
    public async Task Form_helpers_find_the_target_room_split_strings_and_tell_the_direction()
    {
        var storeForms = _db.Get<IStoreFormManager>();
        Guid source = Guid.NewGuid(), room = Guid.NewGuid();
        // The SHUsein form stores the source id as its batch. It is inserted through the
        // repository, and GetToRoomIdByStoreFromId(source) is expected to find the room of its
        // line.
        var form = new StoreFormEntity(Guid.NewGuid()) { FormType = StoreFormOperateTypeEnum.SHUsein, Batch = source.ToString() };
        form.StoreFormItems.Add(Line(room, null, Guid.NewGuid(), 1));
        await _db.InUowAsync(() => _db.Get<IRepository<StoreFormEntity, Guid>>().InsertAsync(form));

        Assert.Equal(room, await _db.InUowAsync(() => storeForms.GetToRoomIdByStoreFromId(source)));
        // With no separators given, the string is split only on ',', so "b;c" stays whole. Passing
        // ',' and ';' splits on both. Empty and null input both give an empty result.
        Assert.Equal(new[] { "a", "b;c" }, storeForms.GetStringArr("a,b;c"));
        Assert.Equal(new[] { "a", "b", "c" }, storeForms.GetStringArr("a,b;c", ',', ';'));
        Assert.Empty(storeForms.GetStringArr(""));
        Assert.Empty(storeForms.GetStringArr(null));
        // Refund counts as an inbound form and Scrap as an outbound one.
        Assert.Equal((true, false), (new StoreFormEntity { FormType = StoreFormOperateTypeEnum.Refund }.IsInStore(), new StoreFormEntity { FormType = StoreFormOperateTypeEnum.Refund }.IsOutStore()));
        Assert.Equal((false, true), (new StoreFormEntity { FormType = StoreFormOperateTypeEnum.Scrap }.IsInStore(), new StoreFormEntity { FormType = StoreFormOperateTypeEnum.Scrap }.IsOutStore()));
    }

    [Fact]
    public async Task Category_stock_is_summed_per_shelf_and_per_room_for_a_category_all_categories_or_a_form()
    {
        // The product-category dictionary entry is set up before CategoryAsync creates the pump
        // and valve categories.
        await _db.InUowAsync(() => _db.Get<IRepository<DataDictionaryCategory, Guid>>().InsertAsync(new DataDictionaryCategory(Guid.NewGuid())
            { CategoryCode = InventoryHelper.ProductCategoryCode, Name = "产品分类", LevelRule = "3-3", Enabled = true }));
        var pumps = await CategoryAsync("泵");
        var valves = await CategoryAsync("阀");
        var pump = await SaveProductAsync("离心泵", pumps);
        var valve = await SaveProductAsync("截止阀", valves);
        var requisition = await _db.InUowAsync(() => _db.Get<IRequestProductFormManager>().CreateOrEditRequestProductForm(Guid.Empty,
            new RequestProductFormEntity { Title = "领用" }, new List<RequestProductFormItemEntity>()));
        Guid room = Guid.NewGuid(), shelf1 = Guid.NewGuid(), shelf2 = Guid.NewGuid();
        // Pump gets 10 on shelf1 and 4 on shelf2. Valve gets 6 on shelf1. The out form below then
        // takes 3 pumps from shelf1.
        await CreateFormAsync(StoreFormOperateTypeEnum.In, DateTime.Now, Line(room, shelf1, pump, 10), Line(room, shelf2, pump, 4), Line(room, shelf1, valve, 6));
        await CreateFormAsync(StoreFormOperateTypeEnum.Out, DateTime.Now, requisition.ToString(), Line(room, shelf1, pump, 3));
        var stocks = _db.Get<IProductCategoryStockManager>();

        // Only the pump category is computed: shelf1 10−3=7, shelf2 4, and a room-total row with
        // no shelf of 11. Valve rows do not exist yet.
        await _db.InUowAsync(() => stocks.CalculateStockAsync(pumps));
        Assert.Equal(new[] { (shelf1, 7m), (shelf2, 4m), (Guid.Empty, 11m) }.Order(), await StockRowsAsync(pumps, room));
        Assert.Empty(await StockRowsAsync(valves, room));

        // Without an argument every category is computed, which now gives valve shelf1 6 and room
        // total 6.
        await _db.InUowAsync(() => stocks.CalculateStockAsync());
        Assert.Equal(new[] { (shelf1, 6m), (Guid.Empty, 6m) }.Order(), await StockRowsAsync(valves, room));

        var formId = await CreateFormAsync(StoreFormOperateTypeEnum.In, DateTime.Now, Line(room, shelf2, pump, 5));
        // Recomputing for one form picks up its extra 5 on shelf2: shelf2 becomes 9 and the room
        // total 16, while shelf1 stays 7.
        await _db.InUowAsync(() => stocks.CalculateStockByFormIdAsync(formId));
        Assert.Equal(new[] { (shelf1, 7m), (shelf2, 9m), (Guid.Empty, 16m) }.Order(), await StockRowsAsync(pumps, room));
    }

    private Task<Guid> CategoryAsync(string name) => _db.InUowAsync(async () =>
    {
        var code = await _db.Get<InventoryHelper>().CreateProductCategoryIfNotIn(name);
        return (await _db.Get<IProductCategoryManager>().FindByCodeAsync(code)).Id;
    });

    /// <summary>
    /// A null RoomAreaId, which marks the room-total row, is mapped to Guid.Empty. The rows are
    /// sorted so they can be compared with the expected arrays sorted by Order.
    /// </summary>
    private async Task<IEnumerable<(Guid, decimal)>> StockRowsAsync(Guid categoryId, Guid roomId) =>
        (await _db.InUowAsync(() => _db.Get<IProductCategoryStockRepository>().GetListAsync(x => x.CategoryId == categoryId && x.RoomId == roomId)))
        .Select(x => (x.RoomAreaId ?? Guid.Empty, x.Stock)).Order();

    private Task<Guid> SaveProductAsync(string name, Guid categoryId) => _db.InUowAsync(async () =>
        (await _db.Get<IRepository<StoreProductEntity, Guid>>().InsertAsync(new StoreProductEntity(Guid.NewGuid()) { ProductName = name, CategoryId = categoryId })).Id);

    private static StoreFormItemEntity Line(Guid room, Guid? shelf, Guid product, decimal num) =>
        new() { RoomId = room, ShelfId = shelf, ProductId = product, Num = num, ProductName = "?" };

    /// <summary>
    /// A fresh GUID batch keeps forms from sharing a batch unless the caller passes one.
    /// </summary>
    private Task<Guid> CreateFormAsync(StoreFormOperateTypeEnum type, DateTime time, params StoreFormItemEntity[] lines) =>
        CreateFormAsync(type, time, Guid.NewGuid().ToString(), lines);

    private Task<Guid> CreateFormAsync(StoreFormOperateTypeEnum type, DateTime time, string batch, params StoreFormItemEntity[] lines)
    {
        var form = new StoreFormEntity { Title = "入库", FormType = type, OperationTime = time, Batch = batch };
        // A form with no lines is saved with a single item for a new product and room, with
        // quantity 1.
        lines = lines.Length > 0 ? lines : new[] { new StoreFormItemEntity { ProductId = Guid.NewGuid(), RoomId = Guid.NewGuid(), Num = 1 } };
        return _db.InUowAsync(() => _db.Get<IStoreFormManager>().CreateOrEditStoreForm(form, lines));
    }
}
