using Extension.DataManager;
using Jalrinix.SparePart.Inventories;
using Jalrinix.SparePart.Products.ProductCategories;
using Volo.Abp.Domain.Repositories;
using Xunit;

namespace Jalrinix.SparePart.Tests;

/// <summary>Jobs 2, 3 and 4: the data dictionary, the category import and the category lookup.</summary>
public class DictionaryTests : IClassFixture<SparePartDatabase>
{
    private readonly SparePartDatabase _db;

    public DictionaryTests(SparePartDatabase db)
    {
        _db = db;
    }

    [Fact]
    public async Task Import_files_a_name_under_each_parent_and_the_category_manager_finds_what_it_filed()
    {
        await AddRuleAsync(InventoryHelper.ProductCategoryCode, "3-3-3");
        var helper = _db.Get<InventoryHelper>();

        var machineBearing = await _db.InUowAsync(() => helper.CreateProductCategoryIfNotIn("机械", "轴承"));
        var electricBearing = await _db.InUowAsync(() => helper.CreateProductCategoryIfNotIn("电气", "轴承"));

        var categories = _db.Get<IProductCategoryManager>();
        var machine = await _db.InUowAsync(() => _db.Get<IDataDictionaryManager>().FindByCategoryAndName(InventoryHelper.ProductCategoryCode, "机械"));
        var electric = await _db.InUowAsync(() => _db.Get<IDataDictionaryManager>().FindByCategoryAndName(InventoryHelper.ProductCategoryCode, "电气"));
        Assert.Equal(machine.Code + "001", machineBearing);
        Assert.Equal(electric.Code + "001", electricBearing);
        var found = await _db.InUowAsync(() => categories.FindByCodeAsync(electricBearing));
        Assert.Equal(("轴承", electric.Code), (found.Name, found.ParentCode));
        Assert.Equal(found.Id, (await _db.InUowAsync(() => categories.FindAsync(found.Id))).Id);
        Assert.Equal(4, (await _db.InUowAsync(() => categories.GetAllAsync())).Count);
    }

    private Task AddRuleAsync(string categoryCode, string levelRule) => _db.InUowAsync(() =>
        _db.Get<IRepository<DataDictionaryCategory, Guid>>().InsertAsync(new DataDictionaryCategory(Guid.NewGuid())
            { CategoryCode = categoryCode, Name = categoryCode, LevelRule = levelRule, Enabled = true }));
}
