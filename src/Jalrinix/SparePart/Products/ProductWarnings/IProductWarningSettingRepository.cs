using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.SparePart.Products.ProductWarnings
{
    /// <summary>
    /// 产品警告
    /// </summary>
    public interface IProductWarningSettingRepository : IRepository<ProductWarningSetting, Guid>
    {
        /// <summary>
        /// 查询
        /// </summary>
        Task<ProductWarningSetting> FindAsync(Guid productId, Guid? roomId);
    }
}
