/*
 * Declares factory creation: two CreateIfNotContainsAsync overloads take either a full entity or
 * just a name, and CreateAsync takes an entity.
 */
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Services;

namespace Jalrinix.SparePart.Factories
{
    public interface IFactoryManager : IDomainService, ITransientDependency
    {
        Task<FactoryEntity> CreateIfNotContainsAsync(FactoryEntity entity);
        Task<FactoryEntity> CreateIfNotContainsAsync(string name);
        Task<FactoryEntity> CreateAsync(FactoryEntity entity);
    }
}
