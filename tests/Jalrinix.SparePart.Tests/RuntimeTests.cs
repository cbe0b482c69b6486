using Jalrinix.SparePart.ApplyProductPlans;
using Jalrinix.SparePart.EntityFrameworkCore;
using Jalrinix.SparePart.Inventories;
using Jalrinix.SparePart.StoreFroms;
using Jalrinix.SparePart.Suppliers;
using Microsoft.Extensions.Options;
using SparePart.Core;
using Volo.Abp.Domain.Repositories;
using Xunit;

namespace Jalrinix.SparePart.Tests;

/// <summary>Job 1 and the runtime the jobs rest on: soft delete and its filter, rollback of a failed unit of work.</summary>
public class RuntimeTests : IClassFixture<SparePartDatabase>
{
    private readonly SparePartDatabase _db;

    public RuntimeTests(SparePartDatabase db)
    {
        _db = db;
    }

    [Fact]
    public async Task Module_stack_boots_binds_its_options_and_has_its_schema()
    {
        Assert.True(_db.Get<IOptions<SparePartOptions>>().Value.IsFlowableRequired);
        Assert.Equal(0, await _db.InUowAsync(() => _db.Get<IRepository<InventoryEntity, Guid>>().GetCountAsync()));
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

        await Assert.ThrowsAsync<ArgumentException>(() => _db.InUowAsync(async () =>
        {
            await _db.Get<ISupplierManager>().CreateIfNotContainsAsync("先保存的供应商");
            return await _db.Get<IStoreFormManager>().CreateOrEditStoreForm(form, new[] { line });
        }));

        Assert.Equal(0, await _db.InUowAsync(() => _db.Get<IRepository<Supplier, Guid>>().GetCountAsync()));
        Assert.Equal(0, await _db.InUowAsync(() => _db.Get<IRepository<StoreFormEntity, Guid>>().GetCountAsync()));
        Assert.Equal(0, await _db.InUowAsync(() => _db.Get<IRepository<StoreFormItemEntity, long>>().GetCountAsync()));
        Assert.Equal(0, await _db.InUowAsync(() => _db.Get<IRepository<InventoryEntity, Guid>>().GetCountAsync()));
    }
}
