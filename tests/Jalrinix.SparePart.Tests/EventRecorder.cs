/*
 * Collects every flowable, purchase-apply and receive-apply event delivered to it, whether local
 * or distributed, into one list that tests read after saving. It is a singleton in the container,
 * so the list keeps growing for as long as that container lives.
 */
using Jalrinix.SparePart.Purchase;
using Volo.Abp.DependencyInjection;
using Volo.Abp.EventBus;
using Volo.Abp.EventBus.Distributed;

namespace Jalrinix.SparePart.Tests;

/// <summary>Registered by the test module only to observe the events that saved aggregates deliver.</summary>
public class EventRecorder : ILocalEventHandler<PurchaseFlowableEventData>, IDistributedEventHandler<PurchaseApplayEto>,
    IDistributedEventHandler<ReceiveApplayEto>, ISingletonDependency
{
    public List<object> Events { get; } = new();

    public Task HandleEventAsync(PurchaseFlowableEventData eventData) => Record(eventData);
    public Task HandleEventAsync(PurchaseApplayEto eventData) => Record(eventData);
    public Task HandleEventAsync(ReceiveApplayEto eventData) => Record(eventData);

    private Task Record(object eventData)
    {
        Events.Add(eventData);
        return Task.CompletedTask;
    }
}
