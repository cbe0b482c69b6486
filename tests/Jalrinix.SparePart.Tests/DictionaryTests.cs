/*
 * Checks the data dictionary and the two product-category import helpers against one
 * SparePartDatabase fixture. Each test first inserts a DataDictionaryCategory whose LevelRule sets
 * the digit width of each code level. The helpers file a path of names and return the code of its
 * last level, reusing codes of names already under the same parent. The category manager reads
 * back the rows the helpers filed. Every call that reaches a repository goes through
 * _db.InUowAsync, because EfCoreRepository throws when no unit of work is current.
 */
using Extension.DataManager;
using Jalrinix.SparePart.Inventories;
using ImportingInventoryHelper = SparePart.Application.Importing.InventoryHelper;
using Jalrinix.SparePart.Products.ProductCategories;
using Volo.Abp;
using Volo.Abp.Domain.Repositories;
using Xunit;

namespace Jalrinix.SparePart.Tests;

/// <summary>The data dictionary, the category import and the category lookup.</summary>
public class DictionaryTests(SparePartDatabase db) : IClassFixture<SparePartDatabase>
{
    private readonly SparePartDatabase _db = db;

    [Fact]
    public async Task Import_files_a_name_under_each_parent_and_the_category_manager_finds_what_it_filed()
    {
        // Rule 3-3-3 adds three digits per level, so a second-level code has six characters and a
        // third-level code has nine.
        await AddRuleAsync(InventoryHelper.ProductCategoryCode, "3-3-3");
        var helper = _db.Get<InventoryHelper>();

        // 机械 and 电气 are new roots, each given 轴承 as its first child, so one name gets two codes,
        // each being its parent's code plus 001.
        var machineBearing = await _db.InUowAsync(() => helper.CreateProductCategoryIfNotIn("机械", "轴承"));
        var electricBearing = await _db.InUowAsync(() => helper.CreateProductCategoryIfNotIn("电气", "轴承"));

        var categories = _db.Get<IProductCategoryManager>();
        var machine = await _db.InUowAsync(() => _db.Get<IDataDictionaryManager>().FindByCategoryAndName(InventoryHelper.ProductCategoryCode, "机械"));
        var electric = await _db.InUowAsync(() => _db.Get<IDataDictionaryManager>().FindByCategoryAndName(InventoryHelper.ProductCategoryCode, "电气"));
        Assert.Equal(machine.Code + "001", machineBearing);
        Assert.Equal(electric.Code + "001", electricBearing);
        // Asking again, whether with the array overload or through the importing helper, returns
        // the existing code rather than filing a second 轴承.
        Assert.Equal(electricBearing, await _db.InUowAsync(() => helper.CreateProductCategoryIfNotIn("电气", "轴承")));
        Assert.Equal(electricBearing, await _db.InUowAsync(() => helper.CreateProductCategoryIfNotIn(new[] { "电气", "轴承" })));
        Assert.Equal(electricBearing, await _db.InUowAsync(() => _db.Get<ImportingInventoryHelper>().CreateProductCategoryIfNotIn(new[] { "电气", "轴承" })));
        // The blank middle name is passed over, so 电机 lands under 电气 as its second child, 002.
        Assert.Equal(electric.Code + "002", await _db.InUowAsync(() => helper.CreateProductCategoryIfNotIn("电气", "", "电机")));
        var found = await _db.InUowAsync(() => categories.FindByCodeAsync(electricBearing));
        Assert.Equal(("轴承", electric.Code), (found.Name, found.ParentCode));
        Assert.Equal(found.Id, (await _db.InUowAsync(() => categories.FindAsync(found.Id))).Id);
        var filed = await _db.InUowAsync(() => _db.Get<IDataDictionaryManager>().QueryDictionary(InventoryHelper.ProductCategoryCode));
        // Compared by sorted Id: the category manager lists exactly the dictionary rows under the
        // product category code.
        Assert.Equal(filed.Select(x => x.Id).Order(), (await _db.InUowAsync(() => categories.GetAllAsync())).Select(x => x.Id).Order());
    }

    [Fact]
    public async Task Dictionary_codes_follow_the_level_rule_and_keep_a_given_code_only_when_it_fits()
    {
        // Rule 3-2-2 gives codes of 3, 5 and 7 characters for the three levels.
        await AddRuleAsync("a", "3-2-2");
        var dictionary = _db.Get<IDataDictionaryManager>();

        // Trace: 根 gets 001, and 子 gets 00101 as the first child of 001. The given 00199 has the
        // child length of 5 and is kept. The given 0019 has length 4, and 00101 is already taken,
        // so these two come back as generated codes 00103 and 00104, while 00102 stays unused.
        var codes = await _db.InUowAsync(async () => new[]
        {
            await dictionary.AddDictionaryAndGetCodeAsync("a", "根"),
            await dictionary.AddDictionaryAndGetCodeAsync("a", "子", parentCode: "001"),
            await dictionary.AddDictionaryAndGetCodeAsync("a", "给定", "00199", parentCode: "001"),
            await dictionary.AddDictionaryAndGetCodeAsync("a", "长度不符", "0019", parentCode: "001"),
            await dictionary.AddDictionaryAndGetCodeAsync("a", "重复", "00101", parentCode: "001")
        });
        await _db.InUowAsync(() => dictionary.AddDicnaryAsync("a", "根二", null));

        Assert.Equal(new[] { "001", "00101", "00199", "00103", "00104" }, codes);
        var rows = await _db.InUowAsync(() => dictionary.QueryDictionary("a"));
        // The second root is expected as 006 rather than 002, with five rows already in category
        // a.
        Assert.Equal(("006", "根二"), rows.Where(x => x.Name == "根二").Select(x => (x.Code, x.Value)).Single());
        Assert.True(await _db.InUowAsync(() => dictionary.DictionaryHasInAsync("a", "子", "001")));
        Assert.True(await _db.InUowAsync(() => dictionary.DictionaryHasInAsync("a", "子")));
        // A parent code that is not 子's parent gives false, and with no parent given, the name
        // alone is checked.
        Assert.False(await _db.InUowAsync(() => dictionary.DictionaryHasInAsync("a", "子", "005")));
        Assert.Equal("00199", (await _db.InUowAsync(() => dictionary.FindByCategoryAndName("a", "给定"))).Code);
        Assert.Equal("长度不符", (await _db.InUowAsync(() => dictionary.FindByCode("a", "00103"))).Name);
        Assert.Null(await _db.InUowAsync(() => dictionary.FindByCode("a", "0019")));
        Assert.Equal(6, await _db.InUowAsync(() => Task.FromResult(dictionary.GetByCategory("a").Count)));
        Assert.Equal(4, (await _db.InUowAsync(() => dictionary.QueryDictionaryByParentCode("a", "001"))).Count);
        // 0010101 is a third-level code under rule 3-2-2. A child below it comes back as the
        // parent plus 001, and the given 0010102 is not kept.
        Assert.Equal("0010101001", await _db.InUowAsync(() => dictionary.AddDictionaryAndGetCodeAsync("a", "末级", "0010102", parentCode: "0010101")));
        // Category z has no DataDictionaryCategory row and so no rule, which makes the manager
        // throw.
        await Assert.ThrowsAsync<UserFriendlyException>(() => _db.InUowAsync(() => dictionary.AddDictionaryAndGetCodeAsync("z", "无规则")));
    }

    [Fact]
    public async Task Both_import_helpers_create_a_path_once_and_reuse_the_codes_of_names_met_again()
    {
        await AddRuleAsync(InventoryHelper.ProductCategoryCode, "3-3-3");
        var helper = _db.Get<InventoryHelper>();
        var importing = _db.Get<ImportingInventoryHelper>();

        var pointer = await _db.InUowAsync(() => importing.CreateProductCategoryIfNotIn("仪表", "压力表", "指针式"));
        var again = await _db.InUowAsync(() => helper.CreateProductCategoryIfNotIn(new[] { "仪表", "压力表", "指针式" }));
        var digital = await _db.InUowAsync(() => importing.CreateProductCategoryIfNotIn(new[] { "仪表", "压力表", "数字式" }));
        var gauge = await _db.InUowAsync(() => helper.CreateProductCategoryIfNotIn("仪表", "压力表"));

        Assert.Equal(9, pointer.Length);
        Assert.Equal(pointer, again);
        // The first six characters are the 压力表 code, so 数字式 was filed beside 指针式 under the
        // existing 压力表.
        Assert.Equal((gauge, gauge), (pointer[..6], digital[..6]));
        Assert.Equal(new[] { "指针式", "数字式" }, (await _db.InUowAsync(() =>
            _db.Get<IDataDictionaryManager>().QueryDictionaryByParentCode(InventoryHelper.ProductCategoryCode, gauge))).Select(x => x.Name).Order());
    }

    private Task AddRuleAsync(string categoryCode, string levelRule) => _db.InUowAsync(() =>
        _db.Get<IRepository<DataDictionaryCategory, Guid>>().InsertAsync(new DataDictionaryCategory(Guid.NewGuid())
            { CategoryCode = categoryCode, Name = categoryCode, LevelRule = levelRule, Enabled = true }));
}
