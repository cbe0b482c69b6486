/*
 * Declares plan operations: counting plans for the current date, assigning a code to an
 * ApplyProductPlan, and moving it.
 */
using System.Threading.Tasks;
using Volo.Abp.Domain.Services;

namespace SparePart.Core.Manager
{
    public interface IApplyProductPlanManager : IDomainService
    {
        /// <summary>
        /// 获取已经分配的计划
        /// </summary>
        /// <returns></returns>
        Task<int> GetCountByCurrentDateAsync();
        Task SetCodeAsync(ApplyProductPlan entity);
        Task MoveAsync(ApplyProductPlan entity);
    }
}
