/*
 * Keeps a product's device record in step with the product whenever a change event for
 * StoreProductEntity is published locally. A deleted product loses its record. Otherwise the
 * product's tag ids are resolved to tags, and a match on the name literal creates or refreshes the
 * record using the product's MaintenancePeriod. Every other case deletes the record, and deleting
 * is a no-op when none exists.
 */
using System.Linq;
using System.Threading.Tasks;
using Jalrinix.SparePart.Tags;
using Volo.Abp.Domain.Entities.Events;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.EventBus;
using Volo.Abp.Uow;
using Volo.Abp.DependencyInjection;

using SparePart.Core;

namespace Jalrinix.SparePart.Products;

public class ProductEntityChangedEventHandler : ILocalEventHandler<EntityChangedEventData<StoreProductEntity>>,
    ITransientDependency
{
    private readonly ITagRepository _tagRepository;
    private readonly IProductDeviceManager _productDeviceManager;

    public ProductEntityChangedEventHandler(
        IProductDeviceManager productDeviceManager, ITagRepository tagRepository)
    {
        _tagRepository = tagRepository;
        _productDeviceManager = productDeviceManager;
    }

    [UnitOfWork]
    public virtual async Task HandleEventAsync(EntityChangedEventData<StoreProductEntity> eventData)
    {
        // Deletion is checked first, so a deleted product never gets a record created, whatever
        // its tags.
        if (eventData.Entity.IsDeleted)
        {
            await _productDeviceManager.DeleteByProductAsync(eventData.Entity.Id);
            return;
        }

        // A product without the device tag, or with no tags at all, has its device record removed.
        if (eventData.Entity.Tags.Any())
        {
            // The product only holds tag ids through its join entries, so the tags are fetched to
            // compare their names.
            var tags = await _tagRepository.GetListAsync(x => eventData.Entity.Tags.Select(t => t.TagId).Contains(x.Id));
            if (tags.Select(x => x.Name).Contains("设备"))
            {
                // MaintenancePeriod is passed as the number of days; an existing record's next
                // maintenance time changes only when it is positive.
                await _productDeviceManager.CreateIfNotContains(eventData.Entity.Id,
                    eventData.Entity.MaintenancePeriod);
                return;
            }

            await _productDeviceManager.DeleteByProductAsync(eventData.Entity.Id);
        }
        else
        {
            await _productDeviceManager.DeleteByProductAsync(eventData.Entity.Id);
        }
    }
}
