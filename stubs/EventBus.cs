// Stand-in for ABP's event bus (Volo.Abp.EventBus, Volo.Abp.Ddd.Domain's entity events): the handler
// contracts and the in-process delivery that AbpDbContext runs on save. Distributed events are delivered
// in process too, standing in for the message broker.
using Microsoft.Extensions.DependencyInjection;

namespace Volo.Abp.EventBus
{
    public interface ILocalEventHandler<in TEvent>
    {
        Task HandleEventAsync(TEvent eventData);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class EventNameAttribute : Attribute
    {
        public EventNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>The event handler classes found in the container (filled by the EF Core stand-in module).</summary>
    public class AbpEventHandlerOptions
    {
        public HashSet<Type> Handlers { get; } = new();

        /// <summary>Hands the event to every handler of <paramref name="handlerInterface"/> (open generic) for its type.</summary>
        public async Task PublishAsync(IServiceProvider serviceProvider, Type handlerInterface, object eventData)
        {
            var handlerType = handlerInterface.MakeGenericType(eventData.GetType());
            var handle = handlerType.GetMethod("HandleEventAsync")!;
            foreach (var type in Handlers.Where(handlerType.IsAssignableFrom))
            {
                await (Task)handle.Invoke(serviceProvider.GetRequiredService(type), new[] { eventData })!;
            }
        }
    }
}

namespace Volo.Abp.EventBus.Distributed
{
    public interface IDistributedEventHandler<in TEvent>
    {
        Task HandleEventAsync(TEvent eventData);
    }
}

namespace Volo.Abp.Domain.Entities.Events
{
    /// <summary>Raised on save for each inserted, updated or (soft-)deleted entity.</summary>
    public class EntityChangedEventData<TEntity>
    {
        public EntityChangedEventData(TEntity entity)
        {
            Entity = entity;
        }

        public TEntity Entity { get; }
    }
}

namespace Volo.Abp.Domain.Entities.Events.Distributed
{
    /// <summary>Base of the event transfer objects that go out as distributed events.</summary>
    public class EntityEto
    {
    }
}
