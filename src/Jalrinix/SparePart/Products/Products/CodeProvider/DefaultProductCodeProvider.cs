using System;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.SparePart.Products.Products.CodeProvider
{
   public class DefaultProductCodeProvider : IProductCodeProvider,ITransientDependency
    {
        private readonly IRepository<StoreProductEntity, Guid> _repository;

        public DefaultProductCodeProvider(IRepository<StoreProductEntity, Guid> repository)
        {
            _repository = repository;
        }


        /// <summary>
        /// The code is the current product count padded to six digits, e.g. 41 products give
        /// "000041"; counts of a million or more give longer codes.
        /// </summary>
        public async Task<string> NextAsync(StoreProductEntity product)
        {
            var count = await _repository.GetCountAsync();
            return count.ToString().PadLeft(6, '0');
        }

       
    }
}
