/*
 * Checks domain rules on plain objects, with no database involved. A product warning turns a count
 * outside its max/min band into an overtop amount and a level. Store-room areas derive their
 * level, parent and full name from level codes. The product text and tag specifications filter
 * products. The private helpers set codes through the entities' setters and wire tag navigations
 * by hand, so the specifications can be compiled and run over in-memory lists.
 */
using Jalrinix.SparePart.Products;
using Jalrinix.SparePart.Products.Products;
using Jalrinix.SparePart.Products.ProductTags;
using Jalrinix.SparePart.Products.ProductWarnings;
using Jalrinix.SparePart.StoreRoomAreas;
using Jalrinix.SparePart.Tags;
using Xunit;

namespace Jalrinix.SparePart.Tests;

/// <summary>Warning grading, store-room areas and the product specifications: rules that need no database.</summary>
public class InMemoryRuleTests
{
    [Theory]
    [InlineData(61, 11, ProductWarningLevel.Level2)]   // 11/50 = 0.22 above the maximum
    [InlineData(100, 50, ProductWarningLevel.Level5)]  // 50/50 = 1.00
    [InlineData(3, 7, ProductWarningLevel.Level4)]     // 7/10 = 0.70 below the minimum
    [InlineData(9, 1, ProductWarningLevel.Level1)]     // 1/10 = 0.10
    [InlineData(30, 0, ProductWarningLevel.None)]      // inside the band
    public void Warning_grades_the_distance_outside_the_limits(int count, int overtop, ProductWarningLevel level)
    {
        var warning = new ProductWarning(Guid.NewGuid(), Guid.NewGuid(), "阀门", "000001", 50, 10, count);

        Assert.Equal(overtop, warning.Overtop);
        Assert.Equal(level, warning.Level);
    }

    [Fact]
    public void Warning_grades_again_on_update_a_count_just_outside_a_large_limit()
    {
        Guid id = Guid.NewGuid(), productId = Guid.NewGuid();
        var warning = new ProductWarning(id, productId, "阀门", "000001", 50, 10, 100);

        // A count of 1004 against a maximum of 1000 is 4 over, and 4/1000 = 0.004 still grades
        // Level1 rather than None. The next update puts the count at 3, below a minimum of 10,
        // which is Level4. The last update has 996 against a minimum of 1000, again 0.004, and
        // must grade back to Level1 instead of keeping the earlier level.
        Assert.Equal(ProductWarningLevel.Level1, warning.Update(id, productId, "阀门", "000001", 1000, 10, 1004).Level);
        warning.Update(id, productId, "阀门", "000001", 50, 10, 3);
        Assert.Equal(ProductWarningLevel.Level1, warning.Update(id, productId, "阀门", "000001", 5000, 1000, 996).Level);
    }

    [Fact]
    public void Store_room_areas_build_levels_parents_and_names()
    {
        var roomId = Guid.NewGuid();
        var a = Area(roomId, "A", "001");
        var b = Area(roomId, "B", "001002");
        var c = Area(roomId, "C", "001002003");
        // This area has the same code "001" as A but sits in another room. C's full name still
        // resolves through A, so parent lookup stays within the area's own room.
        var other = Area(Guid.NewGuid(), "X", "001");
        var areas = new List<StoreRoomArea> { a, b, c, other };

        // "001002003" holds three three-character segments, so the level is 3 and the parent code
        // drops the last segment.
        Assert.Equal(3, c.Level);
        Assert.Equal("001002", c.LevelCode.GetParentCode());
        Assert.Same(b, c.GetParent(areas));
        Assert.Equal("A/B/C", c.GetFullName(areas));
        Assert.Equal("A", a.GetFullName(areas));
        Assert.Equal("A/B/C", areas.GetRoomAreaName(c.Id));
        // An id with no matching area yields an empty string rather than null.
        Assert.Equal(string.Empty, areas.GetRoomAreaName(Guid.NewGuid()));

        // AddProductCategory returns the area for chaining. The repeated "001" is stored once, and
        // each category row takes the area's id.
        c.AddProductCategory("001").AddProductCategory("001").AddProductCategory("002");
        Assert.Equal(new[] { "001", "002" }, c.ProductCategories.Select(x => x.CategoryCode));
        Assert.All(c.ProductCategories, x => Assert.Equal(c.Id, x.RoomAreaId));
    }

    [Fact]
    public void Product_specifications_filter_by_text_and_by_every_tag()
    {
        var pump = Product("水泵", "000001", "泵类", "设备", "进口");
        var valve = Product("阀门", "000002", null, "设备");
        var belt = Product("皮带", "000003", "传动件");
        var products = new[] { pump, valve, belt };

        // A filter of a single space matches all three products. "传动" matches the belt only
        // through its category name.
        Assert.Equal(3, products.Count(new ProductFilterSpecification(" ").ToExpression().Compile()));
        Assert.Equal(new[] { valve }, products.Where(new ProductFilterSpecification("阀").ToExpression().Compile()));
        Assert.Equal(new[] { belt }, products.Where(new ProductFilterSpecification("传动").ToExpression().Compile()));
        // Comma-separated tags must all be present. The valve carries 设备 but not 进口, so only the
        // pump passes.
        Assert.Equal(new[] { pump }, products.Where(new ProductTagsSpecification("设备,进口").ToExpression().Compile()));
        Assert.Equal(new[] { pump, valve }, products.Where(new ProductTagsSpecification("设备").ToExpression().Compile()));
    }

    private static StoreRoomArea Area(Guid roomId, string name, string code)
    {
        var area = new StoreRoomArea(Guid.NewGuid()) { RoomId = roomId, AreaName = name };
        area.SetLevelCode(code);
        return area;
    }

    private static StoreProductEntity Product(string name, string code, string category, params string[] tags)
    {
        var product = new StoreProductEntity(Guid.NewGuid()) { ProductName = name, CategoryName = category };
        product.SetProductCode(code);
        foreach (var tag in tags)
        {
            var tagEntity = new Tag(Guid.NewGuid(), tag);
            product.AddTag(tagEntity.Id);
            // AddTag is given only the tag id, so the Tag navigation is filled here because
            // nothing loads it in memory.
            product.Tags.Single(x => x.TagId == tagEntity.Id).Tag = tagEntity;
        }
        return product;
    }
}
