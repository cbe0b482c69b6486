/*
 * Exercises the store-product domain services and repositories against one database that every
 * test in the class shares, with each step wrapped in _db.InUowAsync. Factories and products
 * receive running codes. Lots are picked to cover a requested count. Warning settings are keyed by
 * product plus an optional room. Repository searches combine text, category, tags and store-form
 * stock for a room and date span. The product-code checks read the existing count first, so rows
 * left by other tests do not break them.
 */
using Jalrinix.SparePart.Factories;
using Jalrinix.SparePart.Products.Products;
using Jalrinix.SparePart.Products.ProductSkus;
using Jalrinix.SparePart.Products.ProductWarnings;
using Jalrinix.SparePart.StoreFroms;
using Jalrinix.SparePart.Tags;
using SparePart.Core;
using SparePart.StoreFrom.Dtos.Inventory;
using Volo.Abp.Domain.Repositories;
using Xunit;

namespace Jalrinix.SparePart.Tests;

/// <summary>Store products, factories, lots, warning settings, search and category stock.</summary>
public class ProductTests(SparePartDatabase db) : IClassFixture<SparePartDatabase>
{
    /// <summary>
    /// IClassFixture keeps this one instance for the whole class, so rows saved by one test remain
    /// visible to the others.
    /// </summary>
    private readonly SparePartDatabase _db = db;

    [Fact]
    public async Task Factories_are_created_once_by_name_with_running_codes_and_linked_to_a_property_once()
    {
        var factories = _db.Get<IFactoryManager>();
        var products = _db.Get<IStoreProductManager>();

        // Creating the same name twice, or passing an entity with that name, resolves to the first
        // factory instead of adding another.
        var first = await _db.InUowAsync(() => factories.CreateIfNotContainsAsync("上海电机厂"));
        var again = await _db.InUowAsync(() => factories.CreateIfNotContainsAsync("上海电机厂"));
        var byEntity = await _db.InUowAsync(() => products.CreateOrEditFactoryAndGetId(new FactoryEntity { FactoryName = "上海电机厂" }));
        var input = new CreateFactoryInputDto { FactoryName = "南京阀门厂", PropertyId = "material", PropertyType = 1 };
        var second = await _db.InUowAsync(() => products.CreatFactoryAndGetId(input));
        // Calling CreatFactoryAndGetId again with the same input returns the same id, and the
        // property link checked below stays a single row.
        Assert.Equal(second, await _db.InUowAsync(() => products.CreatFactoryAndGetId(input)));

        // Factory codes are three-digit running numbers: the first factory here gets "001" and the
        // next gets "002".
        Assert.Equal(("001", first.Id, first.Id), (first.FactoryCode, again.Id, byEntity));
        var saved = await _db.InUowAsync(() => _db.Get<IRepository<FactoryEntity, Guid>>().FindAsync(second));
        Assert.Equal(("南京阀门厂", "002"), (saved.FactoryName, saved.FactoryCode));
        var links = await _db.InUowAsync(() => _db.Get<IRepository<FactoryPropertyEntity, Guid>>().GetListAsync(x => x.FactoryId == second));
        Assert.Equal(("material", 1), (links.Single().PropertyId, links.Single().PropertyType));

        // Deleting the first factory does not lower the next number. With "001" and "002" already
        // issued, the next code is "003".
        await _db.InUowAsync(() => _db.Get<IRepository<FactoryEntity, Guid>>().DeleteAsync(x => x.Id == first.Id));
        Assert.Equal("003", (await _db.InUowAsync(() => factories.CreateIfNotContainsAsync("杭州泵厂"))).FactoryCode);
    }

    [Fact]
    public async Task Products_are_created_then_edited_by_name_and_category_and_found_in_every_way()
    {
        var manager = _db.Get<IStoreProductManager>();
        var category = Guid.NewGuid();
        // Product codes come from the number of products already saved, so that count is read
        // before anything is created.
        var before = await _db.InUowAsync(() => _db.Get<IRepository<StoreProductEntity, Guid>>().GetCountAsync());

        var bolt = await _db.InUowAsync(() => manager.CreateOrEditStoreProductGetId(new StoreProductEntity
            { ProductName = "螺栓", CategoryId = category, CategoryName = "紧固件", SpecificationName = "M8", Remark = "旧" }));
        // A second save with the same name and category returns the same id. It overwrites the
        // specification and remark instead of adding a product.
        var edited = await _db.InUowAsync(() => manager.CreateOrEditStoreProductGetId(new StoreProductEntity
            { ProductName = "螺栓", CategoryId = category, CategoryName = "紧固件", SpecificationName = "M10", Remark = "新" }));
        var nut = await _db.InUowAsync(() => manager.CreateOrEditStoreProductGetId(new StoreProductEntity
            { ProductName = "螺母", CategoryId = category, CategoryName = "紧固件", SpecificationName = "M10" }));

        Assert.Equal(bolt, edited);
        var found = await _db.InUowAsync(() => manager.Find("螺栓", "紧固件", "M10"));
        // The bolt's code is `before` as six digits, so a count of 7 gives "000007". The nut's
        // code is `before + 1`.
        Assert.Equal((bolt, before.ToString("D6"), "新"), (found.Id, found.ProductCode, found.Remark));
        Assert.Equal((before + 1).ToString("D6"), (await _db.InUowAsync(() => manager.Find("螺母", "紧固件", "M10"))).ProductCode);
        Assert.True(await _db.InUowAsync(() => manager.HasProduct("螺栓", "紧固件", "M10")));
        // The edit replaced the M8 specification, so the old name, category and specification no
        // longer match.
        Assert.False(await _db.InUowAsync(() => manager.HasProduct("螺栓", "紧固件", "M8")));
        Assert.Equal(2, (await _db.InUowAsync(() => manager.GetStoreProductsByIdsAsync($"{bolt},{nut}"))).Count);
        // Ids may be separated by commas or semicolons. The random id matches no product and is
        // skipped, which leaves two results.
        Assert.Equal(2, (await _db.InUowAsync(() => manager.GetStoreProductsByIdsAsync($"{bolt};{nut};{Guid.NewGuid()}"))).Count);
        var all = await _db.InUowAsync(() => manager.All());
        Assert.Contains(all, x => x.Id == nut);
        // Page(0, 1) followed by Page(1, all.Count) must return every product exactly once, in id
        // order.
        var pages = await _db.InUowAsync(async () => (await manager.Page(0, 1)).Concat(await manager.Page(1, all.Count)).ToList());
        Assert.Equal(all.Select(x => x.Id).Order(), pages.Select(x => x.Id));

        await _db.InUowAsync(() => _db.Get<IRepository<StoreProductEntity, Guid>>().DeleteAsync(x => x.Id == bolt));
        var codes = await _db.InUowAsync(async () => new[]
        {
            await manager.CreateOrEditStoreProductGetId(new StoreProductEntity { ProductName = "垫圈", CategoryId = category }),
            await manager.CreateOrEditStoreProductGetId(new StoreProductEntity { ProductName = "弹簧", CategoryId = category })
        });
        var saved = await _db.InUowAsync(() => _db.Get<IRepository<StoreProductEntity, Guid>>().GetListAsync(x => codes.Contains(x.Id)));
        // The new products get before + 2 and before + 3, not before + 1, because the deleted bolt
        // still counts toward the next code. With before = 5: bolt "000005", nut "000006", then
        // "000007" and "000008".
        Assert.Equal(new[] { (before + 2).ToString("D6"), (before + 3).ToString("D6") }, saved.Select(x => x.ProductCode).Order());
    }

    [Fact]
    public async Task Lots_are_split_from_one_lot_that_covers_the_count_or_across_several()
    {
        // Three lots totalling 4 + 3 + 5 = 12 go into the tested room. A lot of 50 goes into
        // another room; it must be ignored even though it alone could cover either request.
        Guid room = Guid.NewGuid(), product = Guid.NewGuid();
        await _db.InUowAsync(async () =>
        {
            foreach (var num in new[] { 4m, 3m, 5m })
            {
                await _db.Get<IRepository<ProductSku, Guid>>().InsertAsync(new ProductSku(Guid.NewGuid()) { RoomId = room, ProductId = product, Num = num });
            }
            await _db.Get<IRepository<ProductSku, Guid>>().InsertAsync(new ProductSku(Guid.NewGuid()) { RoomId = Guid.NewGuid(), ProductId = product, Num = 50 });
        });
        var manager = _db.Get<IStoreProductManager>();
        var lots = await _db.InUowAsync(() => _db.Get<IRepository<ProductSku, Guid>>().GetListAsync(x => x.RoomId == room));

        // A count of 4 fits inside one lot (the 4 or the 5), so a single allocation of 4 comes
        // back.
        var one = await _db.InUowAsync(() => manager.GetSkusAsync(room, product, 4));
        // 10 exceeds every single lot, so the allocation spans all three lots. The parts sum to
        // 10, and none exceeds its lot.
        var several = await _db.InUowAsync(() => manager.GetSkusAsync(room, product, 10));

        Assert.Equal(4, one.Single().Count);
        Assert.True(lots.Single(x => x.Id == one.Single().SkuId).Num >= 4);
        Assert.Equal((3, 10m), (several.Select(x => x.SkuId).Distinct().Count(), several.Sum(x => x.Count)));
        Assert.All(several, x => Assert.True(x.Count <= lots.Single(l => l.Id == x.SkuId).Num));
    }

    [Fact]
    public async Task Warning_settings_are_kept_per_product_and_room_with_no_room_as_a_key_of_its_own()
    {
        var product = await SaveProductAsync("压力表", "仪表");
        Guid room = Guid.NewGuid();
        var settings = _db.Get<IProductWarningSettingManager>();
        var repository = _db.Get<IProductWarningSettingRepository>();

        var created = await _db.InUowAsync(() => settings.CreateAsync(product, 50, 10, room));
        // CreateAsync for a product and room that already have a setting returns the existing
        // setting unchanged, and the limits 99/1 are dropped.
        var kept = await _db.InUowAsync(() => settings.CreateAsync(product, 99, 1, room));
        Assert.Equal((created.Id, 50, 10), (kept.Id, kept.MaxLimit, kept.MinLimit));
        // UpdateAsync for a room with no setting returns null instead of creating one.
        Assert.Null(await _db.InUowAsync(() => settings.UpdateAsync(product, 60, 5, Guid.NewGuid())));
        await _db.InUowAsync(() => settings.UpdateAsync(product, 60, 5, room));
        await _db.InUowAsync(() => settings.CreateOrUpdateAsync(product, 70, 20, room));
        // Without a room, the setting is a separate row from the room-specific one.
        var productWide = await _db.InUowAsync(() => settings.CreateOrUpdateAsync(product, 30, 3));

        var saved = await _db.InUowAsync(() => repository.FindAsync(product, room));
        Assert.Equal((created.Id, 70, 20), (saved.Id, saved.MaxLimit, saved.MinLimit));
        Assert.NotEqual(created.Id, productWide.Id);
        // DeleteAsync(product) removes only the room-less setting; the room setting survives.
        await _db.InUowAsync(() => settings.DeleteAsync(product));
        Assert.Null(await _db.InUowAsync(() => repository.FindAsync(product, null)));
        Assert.NotNull(await _db.InUowAsync(() => repository.FindAsync(product, room)));
    }

    [Fact]
    public async Task Product_search_filters_counts_and_adds_stock_of_the_room_and_date_span()
    {
        var category = Guid.NewGuid();
        // Pump and valve share a category and the 设备 tag, while the belt sits in a category of its
        // own.
        var pump = await SaveProductAsync("离心泵", "泵类", category, "设备", "进口");
        var valve = await SaveProductAsync("截止阀", "阀门", category, "设备");
        var belt = await SaveProductAsync("三角带", "传动件", Guid.NewGuid());
        var repository = _db.Get<IProductRepository>();
        Guid room = Guid.NewGuid();
        var day = new DateTime(2026, 12, 1);
        await _db.InUowAsync(async () =>
        {
            var forms = _db.Get<IRepository<StoreFormEntity, Guid>>();
            // Within the room and one day either side of the operation time, In 10 plus Refund 2
            // give InCount 12 and Use 3 gives OutCount 3. CurrentCount is then 12 - 3 = 9. The In
            // of 100 in another room and the In a month earlier fall outside the span and add
            // nothing.
            await forms.InsertAsync(Form(StoreFormOperateTypeEnum.In, day, room, pump, 10));
            await forms.InsertAsync(Form(StoreFormOperateTypeEnum.Refund, day, room, pump, 2));
            await forms.InsertAsync(Form(StoreFormOperateTypeEnum.Use, day, room, pump, 3));
            await forms.InsertAsync(Form(StoreFormOperateTypeEnum.In, day, Guid.NewGuid(), pump, 100));
            await forms.InsertAsync(Form(StoreFormOperateTypeEnum.In, day.AddMonths(-1), room, pump, 100));
        });

        var tagged = await _db.InUowAsync(() => repository.GetListAsync(categoryId: category, tags: "设备,进口"));
        var inCategory = await _db.InUowAsync(() => repository.GetListAsync(categoryId: category, sorting: "CreationTime desc"));
        var byText = await _db.InUowAsync(() => repository.GetListAsync("阀"));
        Assert.Equal(new[] { pump }, tagged.Select(x => x.Id));
        Assert.Equal(2, tagged.Single().Tags.Count);
        // Sorting by CreationTime desc puts the valve first, because it was saved after the pump.
        Assert.Equal(new[] { valve, pump }, inCategory.Select(x => x.Id));
        Assert.Equal(new[] { valve }, byText.Select(x => x.Id));
        // The counts match the lists: one product carries both tags, two are in the category, and
        // one matches 离心 in the room.
        Assert.Equal(new long[] { 1, 2, 1 }, new[]
        {
            await _db.InUowAsync(() => repository.GetCountAsync(categoryId: category, tags: "设备,进口")),
            await _db.InUowAsync(() => repository.GetCountAsync(categoryId: category)),
            await _db.InUowAsync(() => repository.GetListWithStockCountAsync(filter: "离心", roomId: room))
        });
        Assert.Equal(new[] { pump, valve }.Order(), (await _db.InUowAsync(() => repository.GetListByCategoryAsync(category))).Select(x => x.Id).Order());

        var stock = (await _db.InUowAsync(() => repository.GetListWithStockAsync(day.AddDays(-1), day.AddDays(1), "离心", room))).Single();
        Assert.Equal((pump, 12m, 3m, 9m), (stock.Product.Id, stock.InCount, stock.OutCount, stock.CurrentCount));

        // The check is true when any listed product has the named tag or category. Here the valve
        // carries 设备 even though the belt does not.
        Assert.True(await _db.InUowAsync(() => repository.CheckTagOrCategoryAsync(new List<Guid> { belt, valve }, "设备")));
        Assert.True(await _db.InUowAsync(() => repository.CheckTagOrCategoryAsync(new List<Guid> { belt }, "传动件")));
        Assert.False(await _db.InUowAsync(() => repository.CheckTagOrCategoryAsync(new List<Guid> { belt }, "设备")));
    }

    /// <summary>
    /// The product name doubles as the product code, so each product saved here gets a distinct
    /// code. Each tag is resolved by name through ITagManager before AddTag takes its id.
    /// </summary>
    private Task<Guid> SaveProductAsync(string name, string categoryName, Guid categoryId = default, params string[] tags) => _db.InUowAsync(async () =>
    {
        var product = new StoreProductEntity(Guid.NewGuid()) { ProductName = name, CategoryName = categoryName, CategoryId = categoryId };
        product.SetProductCode(name);
        foreach (var tag in tags)
        {
            product.AddTag((await _db.Get<ITagManager>().FindOrCreateAsync(tag)).Id);
        }
        return (await _db.Get<IRepository<StoreProductEntity, Guid>>().InsertAsync(product)).Id;
    });

    /// <summary>
    /// Builds a store form with one line for the given room and product. The form type decides
    /// whether the line counts as stock in or out in the search above.
    /// </summary>
    private static StoreFormEntity Form(StoreFormOperateTypeEnum type, DateTime time, Guid room, Guid product, decimal num)
    {
        var form = new StoreFormEntity(Guid.NewGuid()) { FormType = type, OperationTime = time };
        form.StoreFormItems.Add(new StoreFormItemEntity { RoomId = room, ProductId = product, Num = num });
        return form;
    }
}
