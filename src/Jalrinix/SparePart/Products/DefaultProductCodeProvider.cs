using System;
using System.Threading.Tasks;
using SparePart.Core;
using Volo.Abp;
using Volo.Abp.Data;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.SparePart.Products;

public class DefaultProductCodeProvider : IProductCodeProvider, ITransientDependency
{
    private readonly IRepository<StoreProductEntity, Guid> _repository;
    private readonly IDataFilter<ISoftDelete> _softDeleteDataFilter;

    public DefaultProductCodeProvider(IRepository<StoreProductEntity, Guid> repository, IDataFilter<ISoftDelete> softDeleteDataFilter)
    {
        _repository = repository;
        _softDeleteDataFilter = softDeleteDataFilter;
    }

    public async Task<string> NextAsync(StoreProductEntity product)
    {
        // The new code is the current row count, deleted rows included so that no code is given
        // twice, padded to six digits. With 41 products, it gives "000041". Counts past 999999
        // give longer codes.
        using (_softDeleteDataFilter.Disable())
        {
            var nextCode = (await _repository.GetCountAsync() ).ToString();
            return nextCode.PadLeft(6, '0');
        }
    }
}
