/*
 * Assigns each new apply-product plan a daily sequence code. SetCodeAsync counts the plans created
 * on the current clock date and stores that count plus one, padded to four digits, on the entity.
 * The count runs with the soft-delete filter switched off.
 */
using Jalrinix.SparePart.Products.ProductSkus;
using Jalrinix.SparePart.Products.Products;
using System;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Data;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;
using Volo.Abp.Uow;

namespace Jalrinix.SparePart.ApplyProductPlans;

public class ApplyProductPlanManager : DomainService, IApplyProductPlanManager
{
    private readonly IRepository<ApplyProductPlan, Guid> _applyPlanRepository;
    private readonly IRepository<ApplyProductPlanItem, long> _applyPlanItemRepository;
    private readonly IRepository<ProductSku, Guid> _skuRepository;
    private readonly IStoreProductManager _storeProductManager;
    private readonly IUnitOfWorkManager _unitOfWorkManager;

    /// <summary>
    /// Resolved lazily from ABP's service provider when accessed, instead of being passed through
    /// the constructor.
    /// </summary>
    protected IDataFilter<ISoftDelete> SoftDeleteDataFilter => LazyServiceProvider.LazyGetRequiredService<IDataFilter<ISoftDelete>>();

    public ApplyProductPlanManager(
        IRepository<ApplyProductPlan, Guid> applyPlanRepository,
        IRepository<ApplyProductPlanItem, long> applyPlanItemRepository,
        IRepository<ProductSku, Guid> skuRepository,
        IStoreProductManager storeProductManager,
        IUnitOfWorkManager unitOfWorkManager)
    {
        _applyPlanRepository = applyPlanRepository;
        _applyPlanItemRepository = applyPlanItemRepository;
        _storeProductManager = storeProductManager;
        _unitOfWorkManager = unitOfWorkManager;
        _skuRepository = skuRepository;
    }

    /// <summary>
    /// 获取当天的请求单数量
    /// </summary>
    public async Task<int> GetCountByCurrentDateAsync()
    {

        // With the filter off, deleted plans still count, so their numbers stay taken; the filter
        // is restored when the using block ends.
        using (SoftDeleteDataFilter.Disable())
        {
            return await AsyncExecuter.CountAsync((await _applyPlanRepository.GetQueryableAsync()).Where(m => m.CreationTime.Date == Clock.Now.Date));
        }
    }

    /// <summary>
    /// 根据当天的请求单数量设置请求单编号
    /// </summary>
    public async Task SetCodeAsync(ApplyProductPlan entity)
    {
        // Example: 12 plans created today gives "0013". Past 9999, PadLeft adds no padding and the
        // code grows to five digits.
        var code = (await GetCountByCurrentDateAsync() + 1).ToString().PadLeft(4, '0');
        entity.SetCode(code);
    }
}
