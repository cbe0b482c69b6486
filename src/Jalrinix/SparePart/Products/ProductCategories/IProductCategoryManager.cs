/*
 * Declares product category lookups by code, by Guid Id, or all at once. Categories are
 * represented by the DataDictionary type from the Extension data manager rather than by a
 * dedicated category entity.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Extension.DataManager;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Services;

namespace Jalrinix.SparePart.Products.ProductCategories
{
    public interface IProductCategoryManager : IDomainService,ITransientDependency
    {
        /// <summary>
        /// 根据编码查找
        /// </summary>
        Task<DataDictionary> FindByCodeAsync(string code);

        /// <summary>
        /// 根据Id查找
        /// </summary>
        Task<DataDictionary> FindAsync(Guid id);

        /// <summary>
        /// 获取所有
        /// </summary>
        Task<List<DataDictionary>> GetAllAsync();
    }
}
