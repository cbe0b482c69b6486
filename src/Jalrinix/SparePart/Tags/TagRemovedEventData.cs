/*
 * Local event payload naming a tag whose use ended; TagEventHandler lowers that tag's count.
 */
using System;
using Volo.Abp.EventBus;

namespace Jalrinix.SparePart.Tags
{
    [EventName("Jalrinix.SparePart.Tags.TagRemoved")]
    public class TagRemovedEventData
    {
        public TagRemovedEventData(Guid tagId)
        {
            TagId = tagId;
        }

        public Guid TagId { get; set; }
    }
}
