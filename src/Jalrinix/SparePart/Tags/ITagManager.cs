/*
 * Declares a single name-based tag operation, FindOrCreateAsync, which returns a Tag; it is
 * registered as a transient domain service.
 */
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Services;

namespace Jalrinix.SparePart.Tags
{
    public interface ITagManager : IDomainService, ITransientDependency
    {
        /// <summary>
        /// 依据名称查找
        /// </summary>
        /// <param name="name">名字</param>
        Task<Tag> FindOrCreateAsync(string name);
    }
}
