/*
 * Checks that changing a saved product's tags drives the tag usage counts and the creation or
 * removal of device records through event handlers. Each product change loads, mutates and updates
 * the product in its own unit of work, so the handlers' effects are committed before the next
 * read.
 */
using Jalrinix.SparePart.Products.ProductDevices;
using Jalrinix.SparePart.Products.Products;
using Jalrinix.SparePart.Tags;
using Volo.Abp.Domain.Repositories;
using Xunit;

namespace Jalrinix.SparePart.Tests;

/// <summary>Tag usage counts and devices follow a saved product's tags through the event handlers.</summary>
public class TagDeviceEventTests(SparePartDatabase db) : IClassFixture<SparePartDatabase>
{
    private readonly SparePartDatabase _db = db;

    [Fact]
    public async Task Tagging_a_saved_product_counts_tag_usage_and_makes_it_a_device_until_untagged()
    {
        var tags = _db.Get<ITagManager>();
        var device = await _db.InUowAsync(() => tags.FindOrCreateAsync("设备"));
        var spare = await _db.InUowAsync(() => tags.FindOrCreateAsync("备用"));
        // The usage count is read as a baseline, since the other test in this shared database also
        // uses the "设备" tag.
        var usage = await UsageAsync(device.Id);
        // Finding the same name again returns the same tag and leaves its usage count unchanged.
        Assert.Equal(device.Id, (await _db.InUowAsync(() => tags.FindOrCreateAsync("设备"))).Id);
        Assert.Equal(usage, await UsageAsync(device.Id));
        var productId = await SaveProductAsync("水泵", 30);

        // Tagging the product as "设备" raises that tag's count by one and creates a device. With a
        // maintenance period of 30, the device's next maintenance is 30 days from now.
        await ChangeProductAsync(productId, p => p.AddTag(device.Id).AddTag(spare.Id));
        Assert.Equal(usage + 1, await UsageAsync(device.Id));
        var created = await FindDeviceAsync(productId);
        Assert.NotNull(created);
        Assert.Equal(DateTime.Now.AddDays(30).Date, created.NextMaintenanceTime?.Date);

        // Adding a tag the product already has leaves the count unchanged.
        await ChangeProductAsync(productId, p => p.AddTag(device.Id));
        Assert.Equal(usage + 1, await UsageAsync(device.Id));

        // Removing the tag restores the count and removes the device.
        await ChangeProductAsync(productId, p => p.RemoveTag(device.Id));
        Assert.Equal(usage, await UsageAsync(device.Id));
        Assert.Null(await FindDeviceAsync(productId));

        await ChangeProductAsync(productId, p => p.AddTag(device.Id));
        // Re-tagging and then removing both tags in one change also leaves no device.
        await ChangeProductAsync(productId, p => p.RemoveTag(device.Id).RemoveTag(spare.Id));
        Assert.Null(await FindDeviceAsync(productId));
    }

    [Fact]
    public async Task Deleting_a_device_product_removes_its_device()
    {
        var device = await _db.InUowAsync(() => _db.Get<ITagManager>().FindOrCreateAsync("设备"));
        var productId = await SaveProductAsync("电机", 0);
        await ChangeProductAsync(productId, p => p.AddTag(device.Id));
        var saved = await FindDeviceAsync(productId);
        // A maintenance period of 0 leaves the device with no next maintenance time.
        Assert.Null(saved.NextMaintenanceTime);

        await _db.InUowAsync(async () =>
        {
            var products = _db.Get<IRepository<StoreProductEntity, Guid>>();
            // Deleting the product through the repository is expected to remove its device as
            // well.
            await products.DeleteAsync(await products.FindAsync(productId));
        });

        Assert.Null(await FindDeviceAsync(productId));
    }

    private Task<Guid> SaveProductAsync(string name, int maintenancePeriod) => _db.InUowAsync(async () =>
        (await _db.Get<IRepository<StoreProductEntity, Guid>>().InsertAsync(
            new StoreProductEntity(Guid.NewGuid()) { ProductName = name, MaintenancePeriod = maintenancePeriod })).Id);

    /// <summary>
    /// Load, change and update all happen in one unit of work. The handlers' results are read
    /// afterwards in separate ones.
    /// </summary>
    private Task ChangeProductAsync(Guid productId, Action<StoreProductEntity> change) => _db.InUowAsync(async () =>
    {
        var products = _db.Get<IRepository<StoreProductEntity, Guid>>();
        var product = await products.FindAsync(productId);
        change(product);
        await products.UpdateAsync(product);
    });

    private Task<int> UsageAsync(Guid tagId) => _db.InUowAsync(async () => (await _db.Get<ITagRepository>().FindAsync(tagId)).UsageCount);

    /// <summary>
    /// Returns null when no device exists for the product, which the removal checks rely on.
    /// </summary>
    private Task<ProductDevice> FindDeviceAsync(Guid productId) =>
        _db.InUowAsync(() => _db.Get<IProductDeviceRepository>().FindAsync(x => x.ProductId == productId));
}
