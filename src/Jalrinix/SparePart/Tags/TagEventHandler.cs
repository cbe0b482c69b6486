/*
 * Keeps Tag.UsageCount in step with local events. TagUsedEventData raises the tag's count by one
 * and TagRemovedEventData lowers it by one, never below zero. Each handler loads the tag by id and
 * saves it through the repository inside a unit of work.
 */
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Volo.Abp.DependencyInjection;
using Volo.Abp.EventBus;
using Volo.Abp.Uow;

namespace Jalrinix.SparePart.Tags
{
    public class TagEventHandler
        : ILocalEventHandler<TagUsedEventData>,
        ILocalEventHandler<TagRemovedEventData>,
        ITransientDependency
    {
        private readonly ITagRepository _tagRepository;

        public TagEventHandler(ITagRepository tagRepository)
        {
            _tagRepository = tagRepository;
        }

        [UnitOfWork]
        public virtual async Task HandleEventAsync(TagUsedEventData eventData)
        {
            var tag = await _tagRepository.FindAsync(eventData.TagId);
            // An id with no matching tag is ignored rather than failing the event.
            if (tag != null)
            {
                tag.IncreaseUsageCount();
                await _tagRepository.UpdateAsync(tag);
            }
        }

        [UnitOfWork]
        public virtual async Task HandleEventAsync(TagRemovedEventData eventData)
        {
            var tag = await _tagRepository.FindAsync(eventData.TagId);
            if (tag != null)
            {
                tag.DecreaseUsageCount();
                await _tagRepository.UpdateAsync(tag);
            }
        }
    }
}
