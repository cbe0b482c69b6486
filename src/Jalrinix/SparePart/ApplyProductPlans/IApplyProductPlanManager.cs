/*
 * Declares daily plan counting and code assignment, registered as a transient domain service.
 */
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Services;

namespace Jalrinix.SparePart.ApplyProductPlans
{
    public interface IApplyProductPlanManager : IDomainService, ITransientDependency
    {
        Task<int> GetCountByCurrentDateAsync();
        Task SetCodeAsync(ApplyProductPlan entity);
    }
}
