// Boots the module stack as an ABP host would, applies the schema, and runs a few jobs on its own data.
using Extension.DataManager;
using Jalrinix.SparePart.Data;
using Jalrinix.SparePart.EntityFrameworkCore;
using Jalrinix.SparePart.Inventories;
using Jalrinix.SparePart.Products.Products;
using Jalrinix.SparePart.StoreFroms;
using Jalrinix.SparePart.StoreRooms;
using Microsoft.Extensions.DependencyInjection;
using SparePart.Core;
using Volo.Abp;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Modularity;
using Volo.Abp.Uow;

// SparePartExampleModule only pulls in the EF Core module, and that module pulls in the domain
// module; configuration files such as the connection string source are read from the executable's
// folder.
using var application = await AbpApplicationFactory.CreateAsync<SparePartExampleModule>(
    options => options.Configuration.BasePath = AppContext.BaseDirectory);
// Modules must be initialized before any service below is resolved.
await application.InitializeAsync();
var services = application.ServiceProvider;
// EnsureCreated builds the database and schema only when they are missing, so it runs before any
// unit of work touches a table.
await services.GetRequiredService<ISparePartDbSchemaMigrator>().MigrateAsync();

// Declared outside the first unit of work so the later ones can reuse the id.
Guid productId;
using (var uow = services.GetRequiredService<IUnitOfWorkManager>().Begin())
{
    // The dictionary rule that product category codes follow: three digits a level.
    var rules = services.GetRequiredService<IRepository<DataDictionaryCategory, Guid>>();
    // The rule is inserted only when absent, so a second run does not add a duplicate.
    if (!await rules.AnyAsync(x => x.CategoryCode == InventoryHelper.ProductCategoryCode))
    {
        // autoSave writes the row at once, inside this unit of work, before the category codes
        // below are produced.
        await rules.InsertAsync(new DataDictionaryCategory(Guid.NewGuid())
            { CategoryCode = InventoryHelper.ProductCategoryCode, Name = "产品分类", LevelRule = "3-3-3", Enabled = true }, autoSave: true);
    }

    // The returned code is looked up next in the dictionary under the product category code.
    var categoryCode = await services.GetRequiredService<InventoryHelper>().CreateProductCategoryIfNotIn("机械", "泵", "离心泵");
    var category = await services.GetRequiredService<IDataDictionaryManager>().FindByCode(InventoryHelper.ProductCategoryCode, categoryCode);
    Console.WriteLine($"Category 机械/泵/离心泵: code {categoryCode}, id {category.Id}");

    productId = await services.GetRequiredService<IStoreProductManager>().CreateOrEditStoreProductGetId(new StoreProductEntity
        { ProductName = "离心泵", CategoryId = category.Id, CategoryName = category.Name, SpecificationName = "IS50-32-125" });
    // Completing commits the category and product; the next unit of work reads the product back.
    await uow.CompleteAsync();
}

using (var uow = services.GetRequiredService<IUnitOfWorkManager>().Begin())
{
    // Ids go in as a string; Single throws unless exactly one product comes back.
    var product = (await services.GetRequiredService<IStoreProductManager>().GetStoreProductsByIdsAsync(productId.ToString())).Single();
    Console.WriteLine($"Product {product.ProductName}: code {product.ProductCode}, id {productId}");

    var rooms = services.GetRequiredService<IRepository<StoreRoom, Guid>>();
    // Room R001 is reused when present, so repeated runs keep a single room.
    var room = await rooms.FirstOrDefaultAsync(x => x.RoomCode == "R001")
               ?? await rooms.InsertAsync(new StoreRoom(Guid.NewGuid()) { RoomCode = "R001", RoomName = "一号库房", IsUse = true });
    var form = new StoreFormEntity { Title = "入库单", FormType = StoreFormOperateTypeEnum.In, Batch = "example", OperationTime = DateTime.Now };
    // Two lines for the same product and room, 10 and 5; each run adds another such form.
    var formId = await services.GetRequiredService<IStoreFormManager>().CreateOrEditStoreForm(form, new List<StoreFormItemEntity>
    {
        new() { RoomId = room.Id, ProductId = productId, Num = 10 },
        new() { RoomId = room.Id, ProductId = productId, Num = 5 }
    });
    Console.WriteLine($"Stock-in form {form.Title} into {room.RoomName}: id {formId}, 2 lines (10 + 5)");
    await uow.CompleteAsync();
}

// This unit of work only reads, so it is never completed.
using (services.GetRequiredService<IUnitOfWorkManager>().Begin())
{
    Console.WriteLine($"Stock of the product: {await services.GetRequiredService<IInventoryManager>().GetInventoryByProductId(productId)}");
}

await application.ShutdownAsync();

/// <summary>
/// The module exists only to declare the dependency chain that the factory boots.
/// </summary>
[DependsOn(typeof(SparePartEntityFrameworkCoreModule))]
public class SparePartExampleModule : AbpModule
{
}
