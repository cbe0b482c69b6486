/*
 * Exercises requisition forms and their lines against a database that the whole class shares, with
 * each step in its own unit of work. Through the manager, forms are created and edited, move stock
 * between rooms, take signatures and state changes, and get daily codes. Through the repository,
 * lines are listed, counted, filtered and sorted. When a saved form publishes, the event is
 * observed through the singleton EventRecorder.
 */
using Jalrinix.SparePart.Products.Products;
using Jalrinix.SparePart.Products.ProductSkus;
using Jalrinix.SparePart.Purchase;
using Jalrinix.SparePart.RequestProductForms;
using SparePart.Core;
using Volo.Abp.Domain.Repositories;
using Xunit;

namespace Jalrinix.SparePart.Tests;

/// <summary>Requisitions and their lines.</summary>
public class RequestFormTests(SparePartDatabase db) : IClassFixture<SparePartDatabase>
{
    private readonly SparePartDatabase _db = db;

    [Fact]
    public async Task Move_takes_each_line_outstanding_quantity_from_the_room_lots_into_the_target_room()
    {
        Guid fromRoom = Guid.NewGuid(), toRoom = Guid.NewGuid(), pump = Guid.NewGuid(), belt = Guid.NewGuid();
        var skus = _db.Get<IRepository<ProductSku, Guid>>();
        await _db.InUowAsync(async () =>
        {
            // The source room holds 4 + 5 = 9 pump across two lots and 3 belt in one lot.
            await skus.InsertAsync(Lot(fromRoom, pump, 4));
            await skus.InsertAsync(Lot(fromRoom, pump, 5));
            await skus.InsertAsync(Lot(fromRoom, belt, 3));
        });
        var manager = _db.Get<IRequestProductFormManager>();
        var formId = await _db.InUowAsync(() => manager.CreateOrEditRequestProductForm(Guid.Empty,
            new RequestProductFormEntity { Title = "领用", RoomId = fromRoom },
            new[]
            {
                new RequestProductFormItemEntity { ProductId = pump, Num = 7 },
                new RequestProductFormItemEntity { ProductId = belt, Num = 2, CompletedNum = 1 }
            }));

        await _db.InUowAsync(async () =>
        {
            var form = await _db.Get<IRepository<RequestProductFormEntity, Guid>>().FindAsync(formId);
            form.ToRoomId = toRoom;
            // Move takes each line's outstanding quantity, Num minus CompletedNum: 7 - 0 = 7 for
            // the pump and 2 - 1 = 1 for the belt.
            await manager.MoveAsync(form);
        });

        var lots = await _db.InUowAsync(() => skus.GetListAsync(x => true));
        decimal Stock(Guid room, Guid product) => lots.Where(x => x.RoomId == room && x.ProductId == product).Sum(x => x.Num);
        // The source keeps 9 - 7 = 2 pump and 3 - 1 = 2 belt, and the target receives 7 pump and 1
        // belt.
        Assert.Equal((2m, 7m, 2m, 1m), (Stock(fromRoom, pump), Stock(toRoom, pump), Stock(fromRoom, belt), Stock(toRoom, belt)));
        // 7 pump is more than either source lot holds, so both lots are drawn from and the target
        // gets one lot for each.
        Assert.Equal(2, lots.Count(x => x.RoomId == toRoom && x.ProductId == pump));
        Assert.All(lots.Where(x => x.RoomId == toRoom), x => Assert.Equal(("件", "厂", null), (x.Unit, x.FactoryName, x.ShelfId)));
        var saved = await _db.InUowAsync(() => _db.Get<IRepository<RequestProductFormEntity, Guid>>().FindAsync(formId));
        Assert.True(saved.IsCompleted());
        // Each line's CompletedNum is raised to its Num, which makes the form complete.
        Assert.Equal(new[] { 7m, 2m }, saved.RequestProductFormItems.OrderBy(x => x.Id).Select(x => x.CompletedNum));
    }

    [Fact]
    public async Task Requisitions_are_created_edited_signed_and_published()
    {
        var manager = _db.Get<IRequestProductFormManager>();
        Guid pump = Guid.NewGuid(), belt = Guid.NewGuid(), sku = Guid.NewGuid(), room = Guid.NewGuid();
        var id = await _db.InUowAsync(() => manager.CreateOrEditRequestProductForm(Guid.Empty,
            new RequestProductFormEntity { Title = "领用", RoomId = room, AcceptUser = "张三", State = RequestProductFormStateEnum.Save },
            new[] { new RequestProductFormItemEntity { ProductId = pump, ProductSkuId = sku, Num = 3 }, new RequestProductFormItemEntity { ProductId = belt, Num = 4 } }));
        // The form carries an existing id, so this call edits it. The title change is not applied,
        // the accept user is, and the room stays the same.
        await _db.InUowAsync(() => manager.CreateOrEditRequestProductForm(Guid.Empty,
            new RequestProductFormEntity(id) { Title = "改了", AcceptUser = "李四" },
            new[] { new RequestProductFormItemEntity { ProductId = pump, ProductSkuId = sku, Num = 5 }, new RequestProductFormItemEntity { ProductId = belt, Num = 0 }, new RequestProductFormItemEntity { ProductId = Guid.NewGuid(), Num = 2 } }));
        await _db.InUowAsync(() => manager.CreateOrEditRequestProductFormItem(new RequestProductFormItemEntity { RequestProductFormId = id, ProductId = Guid.NewGuid(), Num = 1 }));

        var form = await FindAsync(id);
        Assert.Equal(("领用", "李四", room), (form.Title, form.AcceptUser, form.RoomId));
        // The pump line is replaced by 5, and the belt's Num of 0 leaves its 4 in place. The new
        // product adds 2, and the single-line call adds 1.
        Assert.Equal(new[] { 5m, 4m, 2m, 1m }, form.RequestProductFormItems.OrderBy(x => x.Id).Select(x => x.Num));

        await _db.InUowAsync(() => manager.UpdateRequestProductFormSignFileId(id, "签名0"));
        // A sign file is not stored while the form is still in Save state.
        Assert.Null((await FindAsync(id)).SignFileId);
        await _db.InUowAsync(() => manager.UpdateRequestProductFormState(id, RequestProductFormStateEnum.LENDING));
        await _db.InUowAsync(() => manager.UpdateRequestProductFormSignFileId(id, "签名1"));
        // In LENDING state a sign file is stored, and the form moves to RETURN.
        Assert.Equal(RequestProductFormStateEnum.RETURN, (await FindAsync(id)).State);
        await _db.InUowAsync(() => manager.UpdateRequestProductFormState(id, RequestProductFormStateEnum.LENDING));
        await _db.InUowAsync(() => manager.UpdateRequestProductFormSignFileId(id, "签名2"));
        // Once a sign file is set, a later one is ignored and the state no longer changes.
        Assert.Equal(("签名1", RequestProductFormStateEnum.LENDING), ((await FindAsync(id)).SignFileId, (await FindAsync(id)).State));
        // An unknown id throws, and ThrowsAsync matches the base Exception type exactly, not a
        // subclass.
        await Assert.ThrowsAsync<Exception>(() => _db.InUowAsync(() => manager.GetRequestProductFormById(Guid.NewGuid())));

        var recorder = _db.Get<EventRecorder>();
        await _db.InUowAsync(async () =>
        {
            var repository = _db.Get<IRepository<RequestProductFormEntity, Guid>>();
            var saved = await repository.FindAsync(id);
            saved.PublishDistributedEventData("R1", "一号库房");
            await repository.UpdateAsync(saved);
            // A form with no lines publishes no event, so the recorder ends up holding exactly one
            // ReceiveApplayEto, carrying the saved form's four lines.
            var empty = new RequestProductFormEntity(Guid.NewGuid()) { RequestProductFormItems = new List<RequestProductFormItemEntity>() };
            empty.PublishDistributedEventData("R1", "一号库房");
            await repository.InsertAsync(empty);
        });
        var published = Assert.Single(recorder.Events.OfType<ReceiveApplayEto>());
        Assert.Equal((id, "R1", 4), (published.Id, published.RoomCode, published.Items.Count));
    }

    [Fact]
    public async Task Daily_codes_are_counted_per_form_type_with_its_prefix()
    {
        var manager = _db.Get<IRequestProductFormManager>();
        var today = DateTime.Now.ToString("yyyyMMdd");
        foreach (var (type, prefix) in new[] { (RequestFormTypeEnum.OUT_STOCK, "WLSL"), (RequestFormTypeEnum.RETURN, "YKSL"), (RequestFormTypeEnum.BORROW, "JYSL") })
        {
            // The count of today's forms of this type sets the next number: a count of 3 makes the
            // first code end in _0004.
            var count = await _db.InUowAsync(() => manager.GetCountByCurrentDateAsync(type));
            var first = new RequestProductFormEntity(Guid.NewGuid()) { FormType = type };
            await _db.InUowAsync(async () =>
            {
                await manager.SetCodeAsync(first);
                await _db.Get<IRepository<RequestProductFormEntity, Guid>>().InsertAsync(first);
            });
            var second = new RequestProductFormEntity(Guid.NewGuid()) { FormType = type };
            // The second form is never saved, yet its code is count + 2 because the first form,
            // which it counts, was saved.
            await _db.InUowAsync(() => manager.SetCodeAsync(second));

            Assert.Equal($"{prefix}_{today}_{count + 1:D4}", first.Code);
            Assert.Equal($"{prefix}_{today}_{count + 2:D4}", second.Code);
        }
    }

    [Fact]
    public void A_requisition_is_completed_when_every_line_is()
    {
        // An empty list of lines counts as completed.
        var form = new RequestProductFormEntity { RequestProductFormItems = new List<RequestProductFormItemEntity>() };
        Assert.True(form.IsCompleted());
        form.RequestProductFormItems.Add(new RequestProductFormItemEntity { Num = 5, CompletedNum = 6 });
        form.RequestProductFormItems.Add(new RequestProductFormItemEntity { Num = 2, CompletedNum = 1 });
        // A line with CompletedNum above Num (6 of 5) counts as complete, but 1 of 2 does not, so
        // the form is not complete.
        Assert.False(form.IsCompleted());
    }

    [Fact]
    public async Task Lines_are_listed_and_counted_with_their_form_and_product_under_each_filter()
    {
        var bearing = await SaveProductAsync("轴承");
        var belt = await SaveProductAsync("皮带");
        var day = new DateTime(2026, 10, 1);
        var first = await SaveFormAsync("甲单", 1, day, (bearing, "轴承", 1), (belt, "皮带", 2));
        var second = await SaveFormAsync("乙单", 2, day.AddDays(10), (bearing, "轴承", 3));
        var repository = _db.Get<IRequestProductFormRepository>();

        // Runs the list and count queries with the same filters and checks that they agree. It
        // also checks that every row carries the form and product of its own line. It then returns
        // the line quantities sorted, so each filter is judged by which lines it keeps.
        async Task<int[]> Query(string filter, Guid? form = null, Guid? product = null, int? business = null, DateTime? begin = null, DateTime? end = null)
        {
            var list = await _db.InUowAsync(() => repository.GetRequestFormItemListAsync(filter, form, product, business, begin, end));
            Assert.Equal(list.Count, await _db.InUowAsync(() => repository.GetRequestFormItemCountAsync(filter, form, product, business, begin, end)));
            Assert.All(list, x => Assert.Equal((x.RequestProductFormItem.RequestProductFormId, x.RequestProductFormItem.ProductId), (x.RequestProductForm.Id, x.Product.Id)));
            return list.Select(x => (int)x.RequestProductFormItem.Num).Order().ToArray();
        }

        Assert.Equal(new[] { 1, 2, 3 }, await Query(null));
        Assert.Equal(new[] { 1, 2 }, await Query(null, form: first));
        Assert.Equal(new[] { 1, 3 }, await Query(null, product: bearing));
        Assert.Equal(new[] { 3 }, await Query(null, business: 2));
        // begin and end bound the form's PlanUseTime. Five days after the first form's date leaves
        // only the second form, dated ten days later.
        Assert.Equal(new[] { 3 }, await Query(null, begin: day.AddDays(5)));
        Assert.Equal(new[] { 1, 2 }, await Query(null, end: day.AddDays(5)));
        // Free text matches either a product name such as 皮带 or a form title such as 乙单.
        Assert.Equal(new[] { 2 }, await Query("皮带"));
        Assert.Equal(new[] { 3 }, await Query("乙单"));
        // Sorting by line quantity descending with one result returns the largest line, 3.
        Assert.Equal(new[] { 3 }, (await _db.InUowAsync(() => repository.GetRequestFormItemListAsync(null, sorting: "RequestProductFormItem.Num desc", maxResultCount: 1))).Select(x => (int)x.RequestProductFormItem.Num));
        Assert.NotEqual(first, second);
    }

    private Task<Guid> SaveProductAsync(string name) => _db.InUowAsync(async () =>
        (await _db.Get<IRepository<StoreProductEntity, Guid>>().InsertAsync(new StoreProductEntity(Guid.NewGuid()) { ProductName = name })).Id);

    /// <summary>
    /// Inserts straight through IRequestProductFormRepository with the lines attached to the form,
    /// bypassing the manager.
    /// </summary>
    private Task<Guid> SaveFormAsync(string title, int businessType, DateTime planUseTime, params (Guid Product, string Name, decimal Num)[] lines) => _db.InUowAsync(async () =>
    {
        var form = new RequestProductFormEntity(Guid.NewGuid())
        {
            Title = title, BusinessType = businessType, PlanUseTime = planUseTime,
            RequestProductFormItems = lines.Select(x => new RequestProductFormItemEntity { ProductId = x.Product, ProductName = x.Name, Num = x.Num }).ToList()
        };
        return (await _db.Get<IRequestProductFormRepository>().InsertAsync(form)).Id;
    });

    private Task<RequestProductFormEntity> FindAsync(Guid id) => _db.InUowAsync(() => _db.Get<IRepository<RequestProductFormEntity, Guid>>().FindAsync(id));

    /// <summary>
    /// Each lot carries its own unit, factory name and shelf, so the move test can see which
    /// details reach the target room.
    /// </summary>
    private static ProductSku Lot(Guid roomId, Guid productId, decimal num) => new(Guid.NewGuid())
        { RoomId = roomId, ProductId = productId, Num = num, Unit = "件", FactoryName = "厂", ShelfId = Guid.NewGuid() };
}
