/*
 * Creates the daily codes for apply-product-plan entities. SetCodeAsync counts the plans created
 * on today's date and gives the entity that count plus one, padded to four digits.
 * GetCountByCurrentDateAsync includes soft-deleted plans in that count. MoveAsync opens a new,
 * separate unit of work.
 */
using JetBrains.Annotations;
using System;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Data;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;
using Volo.Abp.Uow;

namespace SparePart.Core.Manager
{
    public class ApplyProductPlanManager : DomainService, IApplyProductPlanManager
    {
        private readonly IRepository<ApplyProductPlan, Guid> _applyPlanRepository;
        private readonly IRepository<ApplyProductPlanItem, long> _applyPlanItemRepository;
        private readonly IRepository<ProductSku, Guid> _skuRepository;
        private readonly IStoreProductManager _storeProductManager;
        private readonly IUnitOfWorkManager _unitOfWorkManager;

        /// <summary>
        /// This is resolved from the lazy service provider each time it is read. Disabling it
        /// inside a using block brings soft-deleted rows back into queries until the block ends.
        /// </summary>
        protected IDataFilter<ISoftDelete> SoftDeleteDataFilter => LazyServiceProvider.LazyGetRequiredService<IDataFilter<ISoftDelete>>();

        public ApplyProductPlanManager(IRepository<ApplyProductPlan, Guid> requestProductFormRepository,
            IRepository<ApplyProductPlanItem, long> requestProductFormItemRepository,
            IRepository<ProductSku, Guid> skuRepository, 
            IStoreProductManager storeProductManager, 
            IUnitOfWorkManager unitOfWorkManager)
        {
            _applyPlanRepository = requestProductFormRepository;
            _applyPlanItemRepository = requestProductFormItemRepository;
            _storeProductManager = storeProductManager;
            _unitOfWorkManager = unitOfWorkManager;
            _skuRepository = skuRepository;
        }

        public async Task<int> GetCountByCurrentDateAsync()
        {
            // Soft-deleted plans still count. A plan that was made and then deleted today keeps
            // its number taken, so the next code does not reuse it.
            using (SoftDeleteDataFilter.Disable())
            {
                return await AsyncExecuter.CountAsync(
                    (await _applyPlanRepository.GetQueryableAsync()).Where(m => m.CreationTime.Date == Clock.Now.Date));
            }
        }
        
        public async Task SetCodeAsync(ApplyProductPlan entity)
        {
            var codeNum = await GetCountByCurrentDateAsync();
            // For example, 7 plans today gives "0008". PadLeft only adds zeros, so a count of 9999
            // or more gives a code of five or more digits.
            var code = (codeNum+1).ToString().PadLeft(4, '0');
            entity.SetCode(code);
        }

        public virtual async Task MoveAsync(ApplyProductPlan entity)
        {
            using (var uow = _unitOfWorkManager.Begin(requiresNew: true))
            {
               
            }
        }
    }
}
