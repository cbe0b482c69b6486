/*
 * Mirrors the factory manager's shape: two create-if-absent overloads, one taking an entity and
 * one a bare name, plus a plain create. Each returns the Supplier.
 */
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Services;

namespace Jalrinix.SparePart.Suppliers
{
    public interface ISupplierManager:IDomainService, ITransientDependency
    {
        /// <summary>
        /// 不存在则创建
        /// </summary>
        Task<Supplier> CreateIfNotContainsAsync(Supplier entity);
        /// <summary>
        /// 不存在则创建
        /// </summary>
        Task<Supplier> CreateIfNotContainsAsync(string name);
        /// <summary>
        /// 创建
        /// </summary>
        Task<Supplier> CreateAsync(Supplier entity);
    }
}
