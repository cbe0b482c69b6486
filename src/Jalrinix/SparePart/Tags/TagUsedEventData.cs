/*
 * Local event payload naming a tag that was used; TagEventHandler raises that tag's count.
 */
using System;
using Volo.Abp.EventBus;

namespace Jalrinix.SparePart.Tags
{
    [EventName("Jalrinix.SparePart.Tags.TagUsed")]
    public class TagUsedEventData
    {
        public TagUsedEventData(Guid tagId)
        {
            TagId = tagId;
        }

        public Guid TagId { get; set; }
    }
}
