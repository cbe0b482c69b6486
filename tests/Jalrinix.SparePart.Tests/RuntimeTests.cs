/*
 * Checks the module stack as a whole on the shared fixture database. It covers the bound options
 * and the schema, and the details loaded by default for store rooms and areas. It covers
 * supply-plan codes, which keep counting deleted plans. It also covers a unit of work that leaves
 * nothing behind, including a supplier saved earlier in it, when a store-form save throws.
 */
using Jalrinix.SparePart.ApplyProductPlans;
using Jalrinix.SparePart.EntityFrameworkCore;
using Jalrinix.SparePart.Inventories;
using Jalrinix.SparePart.StoreFroms;
using Jalrinix.SparePart.StoreRoomAreas;
using Jalrinix.SparePart.StoreRooms;
using Jalrinix.SparePart.Suppliers;
using Microsoft.Extensions.Options;
using SparePart.Core;
using Volo.Abp.Domain.Repositories;
using Xunit;

namespace Jalrinix.SparePart.Tests;

/// <summary>Start, supply-plan numbering, and the runtime the rest relies on: default details, soft delete and its filter, rollback.</summary>
public class RuntimeTests(SparePartDatabase db) : IClassFixture<SparePartDatabase>
{
    private readonly SparePartDatabase _db = db;

    [Fact]
    public async Task Module_stack_boots_binds_its_options_and_has_its_schema()
    {
        Assert.True(_db.Get<IOptions<SparePartOptions>>().Value.IsFlowableRequired);
        // A count of zero from the inventory table shows that the table exists and starts empty.
        Assert.Equal(0, await _db.InUowAsync(() => _db.Get<IRepository<InventoryEntity, Guid>>().GetCountAsync()));
    }

    [Fact]
    public async Task Store_rooms_and_areas_are_found_with_their_details()
    {
        var room = new StoreRoom(Guid.NewGuid()) { RoomCode = "R1", StoreRoomAdministrators = new List<StoreRoomAdministrator> { new(Guid.NewGuid()) { AdminName = "管理员" } } };
        var area = new StoreRoomArea(Guid.NewGuid()) { RoomId = room.Id, AreaName = "A区" };
        area.SetLevelCode("001");
        area.AddProductCategory("001").AddProductCategory("002");
        await _db.InUowAsync(async () =>
        {
            await _db.Get<IRepository<StoreRoom, Guid>>().InsertAsync(room);
            await _db.Get<IRepository<StoreRoomArea, Guid>>().InsertAsync(area);
        });

        var savedRoom = await _db.InUowAsync(() => _db.Get<IRepository<StoreRoom, Guid>>().FindAsync(room.Id));
        var savedArea = await _db.InUowAsync(() => _db.Get<IRepository<StoreRoomArea, Guid>>().FindAsync(area.Id));

        Assert.Equal("管理员", savedRoom.StoreRoomAdministrators.Single().AdminName);
        Assert.Equal(new[] { "001", "002" }, savedArea.ProductCategories.Select(x => x.CategoryCode).Order());
        // With includeDetails: false the product categories are not loaded, even though two were
        // saved.
        Assert.Empty((await _db.InUowAsync(() => _db.Get<IRepository<StoreRoomArea, Guid>>().FindAsync(area.Id, includeDetails: false))).ProductCategories);
    }

    [Fact]
    public async Task Plan_codes_count_plans_deleted_today_that_queries_no_longer_return()
    {
        var plans = _db.Get<IRepository<ApplyProductPlan, Guid>>();
        var manager = _db.Get<IApplyProductPlanManager>();
        var deleted = await _db.InUowAsync(async () =>
        {
            var plan = new ApplyProductPlan(Guid.NewGuid()) { Title = "plan" };
            await manager.SetCodeAsync(plan);
            return await plans.InsertAsync(plan);
        });
        // Deleting hides the plan from FindAsync, yet the next code is "0002", so the count behind
        // plan codes still includes it.
        await _db.InUowAsync(() => plans.DeleteAsync(deleted));

        var next = new ApplyProductPlan(Guid.NewGuid());
        await _db.InUowAsync(() => manager.SetCodeAsync(next));

        Assert.Equal("0001", deleted.Code);
        Assert.Equal("0002", next.Code);
        Assert.Null(await _db.InUowAsync(() => plans.FindAsync(deleted.Id)));
    }

    [Fact]
    public async Task A_refused_store_form_leaves_no_form_line_or_inventory_row()
    {
        var form = new StoreFormEntity { Title = "调拨", FormType = StoreFormOperateTypeEnum.AllocationIn, OperationTime = DateTime.Now };
        var line = new StoreFormItemEntity { ProductId = Guid.NewGuid(), RoomId = Guid.NewGuid(), Num = 5 };

        // The AllocationIn store form is refused with ArgumentException, inside the same unit of
        // work that first creates a supplier.
        await Assert.ThrowsAsync<ArgumentException>(() => _db.InUowAsync(async () =>
        {
            await _db.Get<ISupplierManager>().CreateIfNotContainsAsync("先保存的供应商");
            return await _db.Get<IStoreFormManager>().CreateOrEditStoreForm(form, new[] { line });
        }));

        // Nothing from that unit of work remains: the supplier, the form, its line and any
        // inventory row are all absent.
        Assert.Equal(0, await _db.InUowAsync(() => _db.Get<IRepository<Supplier, Guid>>().GetCountAsync()));
        Assert.Equal(0, await _db.InUowAsync(() => _db.Get<IRepository<StoreFormEntity, Guid>>().GetCountAsync()));
        Assert.Equal(0, await _db.InUowAsync(() => _db.Get<IRepository<StoreFormItemEntity, long>>().GetCountAsync()));
        Assert.Equal(0, await _db.InUowAsync(() => _db.Get<IRepository<InventoryEntity, Guid>>().GetCountAsync()));
    }
}
