/*
 * Covers running supplier codes and create-if-new lookup by name, store-room warnings built from
 * product lot totals, and the events raised when a purchase application is saved. Every step
 * commits in its own unit of work through the shared fixture. Published events are checked through
 * the EventRecorder resolved from the container.
 */
using Jalrinix.SparePart.Products.Products;
using Jalrinix.SparePart.Products.ProductSkus;
using Jalrinix.SparePart.Purchase;
using Jalrinix.SparePart.StoreRoomWarnings;
using Jalrinix.SparePart.Suppliers;
using Volo.Abp.Domain.Repositories;
using Xunit;

namespace Jalrinix.SparePart.Tests;

/// <summary>Suppliers, store-room warnings and purchase applications.</summary>
public class SupplyTests(SparePartDatabase db) : IClassFixture<SparePartDatabase>
{
    private readonly SparePartDatabase _db = db;

    [Fact]
    public async Task Suppliers_get_running_codes_and_are_created_only_when_the_name_is_new()
    {
        var suppliers = _db.Get<ISupplierManager>();

        // The first supplier gets code 001. Creating with the same name returns that supplier
        // unchanged: same id, and address 上海 rather than 南京.
        var first = await _db.InUowAsync(() => suppliers.CreateAsync(new Supplier(Guid.NewGuid(), "华东五金", "上海", "王五", "021")));
        var sameName = await _db.InUowAsync(() => suppliers.CreateIfNotContainsAsync(new Supplier(Guid.NewGuid(), "华东五金", "南京", null, null)));
        var second = await _db.InUowAsync(() => suppliers.CreateIfNotContainsAsync(new Supplier(Guid.NewGuid(), "华南机电", null, null, null)));
        // A new name gets 003. Calling again with the same name returns the same supplier instead
        // of creating another.
        var byName = await _db.InUowAsync(() => suppliers.CreateIfNotContainsAsync("华北轴承"));
        var byNameAgain = await _db.InUowAsync(() => suppliers.CreateIfNotContainsAsync("华北轴承"));

        Assert.Equal(("001", first.Id, "上海"), (first.SupplierCode, sameName.Id, sameName.SupplierAddress));
        Assert.Equal(("002", "003", byName.Id), (second.SupplierCode, byName.SupplierCode, byNameAgain.Id));
        // The count of 3 relies on this being the only test in the class that creates suppliers,
        // since the database is shared across the class.
        Assert.Equal(3, await _db.InUowAsync(() => _db.Get<IRepository<Supplier, Guid>>().GetCountAsync()));
        await _db.InUowAsync(() => _db.Get<IRepository<Supplier, Guid>>().DeleteAsync(x => x.Id == first.Id));
        // After the 001 supplier is deleted the next code is 004, not 003, so the code is not
        // derived from the number of remaining suppliers.
        Assert.Equal("004", (await _db.InUowAsync(() => suppliers.CreateIfNotContainsAsync("西南阀门"))).SupplierCode);
    }

    [Fact]
    public async Task Store_room_warnings_hold_the_lot_total_of_each_product_and_room()
    {
        var pump = await _db.InUowAsync(async () => (await _db.Get<IRepository<StoreProductEntity, Guid>>().InsertAsync(new StoreProductEntity(Guid.NewGuid()) { ProductName = "水泵" })).Id);
        Guid roomA = Guid.NewGuid(), roomB = Guid.NewGuid();
        var lots = _db.Get<IRepository<ProductSku, Guid>>();
        // Lots: roomA holds 3 and 5, roomB holds 2. The last lot is returned so its quantity can
        // be changed later.
        var lot = await _db.InUowAsync(async () =>
        {
            await lots.InsertAsync(new ProductSku(Guid.NewGuid()) { RoomId = roomA, ProductId = pump, ProductName = "水泵", Num = 3 });
            await lots.InsertAsync(new ProductSku(Guid.NewGuid()) { RoomId = roomB, ProductId = pump, ProductName = "水泵", Num = 2 });
            return await lots.InsertAsync(new ProductSku(Guid.NewGuid()) { RoomId = roomA, ProductId = pump, ProductName = "水泵", Num = 5 });
        });
        var warnings = _db.Get<IStoreRoomWarningManager>();

        // An id with no lots is passed alongside the pump. The pump gets one warning per room:
        // roomA 3+5=8, roomB 2.
        await _db.InUowAsync(() => warnings.UpdateAsync(new[] { pump, Guid.NewGuid() }));
        var first = await WarningsAsync(pump);
        await _db.InUowAsync(async () =>
        {
            // Cutting the lot from 5 to 1 makes roomA 3+1=4 after the next update, with roomB
            // still 2. The existing warnings are updated rather than duplicated.
            lot.Num = 1;
            await lots.UpdateAsync(lot);
        });
        await _db.InUowAsync(() => warnings.UpdateAsync(new[] { pump }));

        Assert.Equal(new[] { (roomA, 8m, "水泵"), (roomB, 2m, "水泵") }.Order(), first);
        Assert.Equal(new[] { (roomA, 4m, "水泵"), (roomB, 2m, "水泵") }.Order(), await WarningsAsync(pump));
    }

    [Fact]
    public async Task A_saved_purchase_application_delivers_its_workflow_event_and_its_distributed_event()
    {
        var id = Guid.NewGuid();
        // The application carries two business orders and one item, and its own id is passed to
        // each child.
        var application = new PurchaseApplay(id, null, "CG001", "采购水泵", 1, null, Guid.NewGuid(), "设备科", 0, 0, 0, 500, null, "高", null, null, null, default, null,
            new List<PurchaseApplayBusiness> { new(Guid.NewGuid(), null, id, Guid.NewGuid(), "YW01", "检修", null), new(Guid.NewGuid(), null, id, Guid.NewGuid(), "YW02", "改造", null) },
            new List<PurchaseApplayItem> { new(Guid.NewGuid(), null, id, Guid.NewGuid(), "P01", "水泵", "IS50", 2, 250, 500, null, null, null, null) });
        // Both child lists are null here.
        var withoutItems = new PurchaseApplay(Guid.NewGuid(), null, "CG002", "空单", 1, null, Guid.NewGuid(), "设备科", 0, 0, 0, 0, null, null, null, null, null, default, null, null, null);
        var recorder = _db.Get<EventRecorder>();

        await _db.InUowAsync(async () =>
        {
            // Events are raised on the entities before they are inserted, inside one unit of work.
            // They are read only after that unit of work has completed.
            application.PublishLocalFlowableEventData();
            application.PublishDistributedEventData("张三");
            withoutItems.PublishDistributedEventData("张三");
            await _db.Get<IRepository<PurchaseApplay, Guid>>().InsertAsync(application);
            await _db.Get<IRepository<PurchaseApplay, Guid>>().InsertAsync(withoutItems);
        });

        Assert.Equal(("CG001", "设备科"), recorder.Events.OfType<PurchaseFlowableEventData>().Select(x => (x.ApplayNo, x.DepartmentName)).Single());
        // Two distributed events are raised, but exactly one PurchaseApplayEto is expected: the
        // one from the application with items.
        var published = recorder.Events.OfType<PurchaseApplayEto>().Single();
        Assert.Equal((id, "张三", "水泵"), (published.Id, published.ApplayUserName, published.Items.Single().ProductName));
        // The business names are sorted, because the order of the published orders is not relied
        // on.
        Assert.Equal(new[] { "改造", "检修" }, published.Orders.Select(x => x.BusinessName).Order());
    }

    /// <summary>
    /// Rows are reduced to room, current quantity and name, and sorted for comparison with sorted
    /// expected arrays.
    /// </summary>
    private async Task<IEnumerable<(Guid, decimal, string)>> WarningsAsync(Guid productId) =>
        (await _db.InUowAsync(() => _db.Get<IRepository<StoreRoomWarning, Guid>>().GetListAsync(x => x.ProductId == productId)))
        .Select(x => (x.RoomId, x.CurrentNum, x.ProductName)).Order();
}
