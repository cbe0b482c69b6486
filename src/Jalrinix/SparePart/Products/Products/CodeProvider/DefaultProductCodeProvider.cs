using System;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Data;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.SparePart.Products.Products.CodeProvider
{
   public class DefaultProductCodeProvider : IProductCodeProvider,ITransientDependency
    {
        private readonly IRepository<StoreProductEntity, Guid> _repository;
        private readonly IDataFilter<ISoftDelete> _softDeleteDataFilter;

        public DefaultProductCodeProvider(IRepository<StoreProductEntity, Guid> repository, IDataFilter<ISoftDelete> softDeleteDataFilter)
        {
            _repository = repository;
            _softDeleteDataFilter = softDeleteDataFilter;
        }


        /// <summary>
        /// The code is the current product count, deleted products included so that no code is
        /// given twice, padded to six digits, e.g. 41 products give "000041"; counts of a million
        /// or more give longer codes.
        /// </summary>
        public async Task<string> NextAsync(StoreProductEntity product)
        {
            using (_softDeleteDataFilter.Disable())
            {
                var count = await _repository.GetCountAsync();
                return count.ToString().PadLeft(6, '0');
            }
        }

       
    }
}
