// Stand-in for ABP's entity base classes (Volo.Abp.Ddd.Domain): keys, aggregate events, auditing, soft delete.
namespace Volo.Abp.Domain.Entities
{
    public interface IEntity
    {
        object[] GetKeys();
    }

    public interface IEntity<TKey> : IEntity
    {
        TKey Id { get; }
    }

    public abstract class Entity : IEntity
    {
        public abstract object[] GetKeys();
    }

    public abstract class Entity<TKey> : Entity, IEntity<TKey>
    {
        protected Entity() { }
        protected Entity(TKey id) { Id = id; }

        public virtual TKey Id { get; protected set; }

        public override object[] GetKeys() => new object[] { Id };
    }

    /// <summary>Lets the DbContext take the events an aggregate queued, to raise them on save.</summary>
    public interface IGeneratesDomainEvents
    {
        List<object> TakeLocalEvents();
        List<object> TakeDistributedEvents();
    }

    public abstract class AggregateRoot<TKey> : Entity<TKey>, IGeneratesDomainEvents
    {
        private readonly List<object> _localEvents = new();
        private readonly List<object> _distributedEvents = new();

        protected AggregateRoot() { }
        protected AggregateRoot(TKey id) : base(id) { }

        protected virtual void AddLocalEvent(object eventData) => _localEvents.Add(eventData);
        protected virtual void AddDistributedEvent(object eventData) => _distributedEvents.Add(eventData);

        /// <summary>
        /// Take copies the queue and empties it in one call, while ABP's interface offers separate
        /// GetLocalEvents and ClearLocalEvents methods.
        /// </summary>
        List<object> IGeneratesDomainEvents.TakeLocalEvents() => Take(_localEvents);
        List<object> IGeneratesDomainEvents.TakeDistributedEvents() => Take(_distributedEvents);

        private static List<object> Take(List<object> events)
        {
            var taken = events.ToList();
            events.Clear();
            return taken;
        }
    }
}

namespace Volo.Abp.Domain.Entities.Auditing
{
    public interface IHasCreationTime
    {
        DateTime CreationTime { get; set; }
    }

    /// <summary>
    /// Carries only the creation time and creator, while ABP's AuditedEntity also has the last
    /// modification time and modifier.
    /// </summary>
    public abstract class AuditedEntity<TKey> : Entity<TKey>, IHasCreationTime
    {
        protected AuditedEntity() { }
        protected AuditedEntity(TKey id) : base(id) { }

        public virtual DateTime CreationTime { get; set; }
        public virtual Guid? CreatorId { get; set; }
    }

    /// <summary>
    /// Adds only IsDeleted, while ABP's version also records the deletion time and the deleter.
    /// </summary>
    public abstract class FullAuditedEntity<TKey> : AuditedEntity<TKey>, ISoftDelete
    {
        protected FullAuditedEntity() { }
        protected FullAuditedEntity(TKey id) : base(id) { }

        public virtual bool IsDeleted { get; set; }
    }

    public abstract class AuditedAggregateRoot<TKey> : AggregateRoot<TKey>, IHasCreationTime
    {
        protected AuditedAggregateRoot() { }
        protected AuditedAggregateRoot(TKey id) : base(id) { }

        public virtual DateTime CreationTime { get; set; }
        public virtual Guid? CreatorId { get; set; }
    }

    public abstract class FullAuditedAggregateRoot<TKey> : AuditedAggregateRoot<TKey>, ISoftDelete
    {
        protected FullAuditedAggregateRoot() { }
        protected FullAuditedAggregateRoot(TKey id) : base(id) { }

        public virtual bool IsDeleted { get; set; }
    }
}
