/*
 * Declares a transient provider that asynchronously produces the next code string for a given
 * product.
 */
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;

namespace Jalrinix.SparePart.Products.Products.CodeProvider
{
    public interface IProductCodeProvider : ITransientDependency
    {
        Task<string> NextAsync(StoreProductEntity product);
    }
}
