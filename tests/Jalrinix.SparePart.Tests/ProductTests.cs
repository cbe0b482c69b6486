using Jalrinix.SparePart.Factories;
using Jalrinix.SparePart.Products.Products;
using SparePart.StoreFrom.Dtos.Inventory;
using Volo.Abp.Domain.Repositories;
using Xunit;

namespace Jalrinix.SparePart.Tests;

/// <summary>Jobs 5, 6, 7, 10, 12 and 13: store products, factories, lots, warning settings, search and category stock.</summary>
public class ProductTests : IClassFixture<SparePartDatabase>
{
    private readonly SparePartDatabase _db;

    public ProductTests(SparePartDatabase db)
    {
        _db = db;
    }

    [Fact]
    public async Task Factories_are_created_once_by_name_with_running_codes_and_linked_to_a_property_once()
    {
        var factories = _db.Get<IFactoryManager>();
        var products = _db.Get<IStoreProductManager>();

        var first = await _db.InUowAsync(() => factories.CreateIfNotContainsAsync("上海电机厂"));
        var again = await _db.InUowAsync(() => factories.CreateIfNotContainsAsync("上海电机厂"));
        var byEntity = await _db.InUowAsync(() => products.CreateOrEditFactoryAndGetId(new FactoryEntity { FactoryName = "上海电机厂" }));
        var input = new CreateFactoryInputDto { FactoryName = "南京阀门厂", PropertyId = "material", PropertyType = 1 };
        var second = await _db.InUowAsync(() => products.CreatFactoryAndGetId(input));
        Assert.Equal(second, await _db.InUowAsync(() => products.CreatFactoryAndGetId(input)));

        Assert.Equal(("001", first.Id, first.Id), (first.FactoryCode, again.Id, byEntity));
        var saved = await _db.InUowAsync(() => _db.Get<IRepository<FactoryEntity, Guid>>().FindAsync(second));
        Assert.Equal(("南京阀门厂", "002"), (saved.FactoryName, saved.FactoryCode));
        var links = await _db.InUowAsync(() => _db.Get<IRepository<FactoryPropertyEntity, Guid>>().GetListAsync(x => x.FactoryId == second));
        Assert.Equal(("material", 1), (links.Single().PropertyId, links.Single().PropertyType));
    }
}
