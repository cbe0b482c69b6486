/*
 * Keeps device records in step with products on every change event for a product. If the product
 * is soft-deleted, or none of its tags carries the device name checked below, its device records
 * are deleted. Otherwise a device record is made sure to exist, using the product's maintenance
 * period. Tag names are looked up in the tag repository using the tag ids from the product's Tags
 * collection.
 */
using Jalrinix.SparePart.Products.ProductDevices;
using Jalrinix.SparePart.Tags;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities.Events;
using Volo.Abp.EventBus;
using Volo.Abp.Uow;

namespace Jalrinix.SparePart.Products.Products
{
    public class ProductEntityChangedEventHandler : ILocalEventHandler<EntityChangedEventData<StoreProductEntity>>,
        ITransientDependency
    {
        private readonly ITagRepository _tagRepository;
        private readonly IProductDeviceManager _productDeviceManager;

        public ProductEntityChangedEventHandler(IProductDeviceManager productDeviceManager,
            ITagRepository tagRepository)
        {
            _tagRepository = tagRepository;
            _productDeviceManager = productDeviceManager;
        }

        /// <summary>
        /// ABP applies the UnitOfWork attribute through interception, which needs the method to be
        /// virtual. The tag query and the device changes then run in one unit of work.
        /// </summary>
        [UnitOfWork]
        public virtual async Task HandleEventAsync(EntityChangedEventData<StoreProductEntity> eventData)
        {
            if (eventData.Entity.IsDeleted)
            {
                //删除设备信息
                await _productDeviceManager.DeleteByProductAsync(eventData.Entity.Id);
            }
            else
            {
                //判断如果是设备就创建，否则就删除.
                if (eventData.Entity.Tags.Any())
                {
                    var tags = await _tagRepository.GetListAsync(x => eventData.Entity.Tags.Select(t => t.TagId).Contains(x.Id));
                    // The match is exact on the whole tag name, not a substring test as in the tag
                    // filter specification.
                    if (tags.Select(x => x.Name).Contains("设备"))
                    {
                        //确保创建
                        await _productDeviceManager.CreateIfNotContains(eventData.Entity.Id,
                            eventData.Entity.MaintenancePeriod);
                    }
                    else
                    {
                        await _productDeviceManager.DeleteByProductAsync(eventData.Entity.Id);
                    }
                }
                else
                {
                    await _productDeviceManager.DeleteByProductAsync(eventData.Entity.Id);
                }
            }
        }
    }
}
