using Jalrinix.SparePart.StoreFroms;
using SparePart.Core;
using Xunit;

namespace Jalrinix.SparePart.Tests;

/// <summary>Jobs 14 and 15: store forms and the inventory ledger.</summary>
public class StoreFormTests : IClassFixture<SparePartDatabase>
{
    private readonly SparePartDatabase _db;

    public StoreFormTests(SparePartDatabase db)
    {
        _db = db;
    }

    [Fact]
    public async Task Form_titles_are_numbered_per_date_and_type()
    {
        var november = await CreateFormAsync(StoreFormOperateTypeEnum.In, new DateTime(2026, 11, 14, 9, 0, 0));
        var december = await CreateFormAsync(StoreFormOperateTypeEnum.In, new DateTime(2026, 12, 14, 9, 0, 0));
        var decemberAgain = await CreateFormAsync(StoreFormOperateTypeEnum.In, new DateTime(2026, 12, 14, 17, 0, 0));

        Assert.Equal(new[] { "入库-000", "入库-000", "入库-001" }, new[] { november.Title, december.Title, decemberAgain.Title });
    }

    private async Task<StoreFormEntity> CreateFormAsync(StoreFormOperateTypeEnum type, DateTime time, params StoreFormItemEntity[] lines)
    {
        var form = new StoreFormEntity { Title = "入库", FormType = type, OperationTime = time, Batch = Guid.NewGuid().ToString() };
        lines = lines.Length > 0 ? lines : new[] { new StoreFormItemEntity { ProductId = Guid.NewGuid(), RoomId = Guid.NewGuid(), Num = 1 } };
        await _db.InUowAsync(() => _db.Get<IStoreFormManager>().CreateOrEditStoreForm(form, lines));
        return form;
    }
}
