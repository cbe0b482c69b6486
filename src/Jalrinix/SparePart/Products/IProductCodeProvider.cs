/*
 * Declares async generation of the next code string for a product; registered as transient, so
 * each resolution gets a new instance.
 */
using System.Threading.Tasks;
using SparePart.Core;
using Volo.Abp.DependencyInjection;

namespace Jalrinix.SparePart.Products
{
    public interface IProductCodeProvider : ITransientDependency
    {
        Task<string> NextAsync(StoreProductEntity product);
    }
}
