using Jalrinix.SparePart.Products.ProductSkus;
using Jalrinix.SparePart.RequestProductForms;
using Volo.Abp.Domain.Repositories;
using Xunit;

namespace Jalrinix.SparePart.Tests;

/// <summary>Jobs 16 and 17: requisitions and their lines.</summary>
public class RequestFormTests : IClassFixture<SparePartDatabase>
{
    private readonly SparePartDatabase _db;

    public RequestFormTests(SparePartDatabase db)
    {
        _db = db;
    }

    [Fact]
    public async Task Move_takes_each_line_outstanding_quantity_from_the_room_lots_into_the_target_room()
    {
        Guid fromRoom = Guid.NewGuid(), toRoom = Guid.NewGuid(), pump = Guid.NewGuid(), belt = Guid.NewGuid();
        var skus = _db.Get<IRepository<ProductSku, Guid>>();
        await _db.InUowAsync(async () =>
        {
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
            await manager.MoveAsync(form);
        });

        var lots = await _db.InUowAsync(() => skus.GetListAsync(x => true));
        decimal Stock(Guid room, Guid product) => lots.Where(x => x.RoomId == room && x.ProductId == product).Sum(x => x.Num);
        Assert.Equal((2m, 7m, 2m, 1m), (Stock(fromRoom, pump), Stock(toRoom, pump), Stock(fromRoom, belt), Stock(toRoom, belt)));
        Assert.Equal(2, lots.Count(x => x.RoomId == toRoom && x.ProductId == pump));
        Assert.All(lots.Where(x => x.RoomId == toRoom), x => Assert.Equal(("件", "厂", null), (x.Unit, x.FactoryName, x.ShelfId)));
        var saved = await _db.InUowAsync(() => _db.Get<IRepository<RequestProductFormEntity, Guid>>().FindAsync(formId));
        Assert.True(saved.IsCompleted());
        Assert.Equal(new[] { 7m, 2m }, saved.RequestProductFormItems.OrderBy(x => x.Id).Select(x => x.CompletedNum));
    }

    private static ProductSku Lot(Guid roomId, Guid productId, decimal num) => new(Guid.NewGuid())
        { RoomId = roomId, ProductId = productId, Num = num, Unit = "件", FactoryName = "厂", ShelfId = Guid.NewGuid() };
}
