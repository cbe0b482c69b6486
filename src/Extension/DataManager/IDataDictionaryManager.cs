/*
 * Declares a dictionary-entry service grouped by category code, with lookup and add operations. As
 * an ABP domain service marked ITransientDependency, a new instance is supplied each time it is
 * resolved.
 */
using System.Collections.Generic;
using System;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Services;

namespace Extension.DataManager
{
    public interface IDataDictionaryManager : IDomainService, ITransientDependency
    {
        /// <summary>
        /// The only synchronous member; it returns an IList directly rather than a Task.
        /// </summary>
        IList<DataDictionary> GetByCategory(string categoryCode);
        Task<bool> DictionaryHasInAsync(string categoryCode, string name, string parentCode = "");
        Task AddDicnaryAsync(string categoryCode, string name, Guid? tenantId, string value = "", bool isDefault = false, string parentCode = "");
        /// <summary>
        /// 添加分类并且获取Code
        /// </summary>
        Task<string> AddDictionaryAndGetCodeAsync(string categoryCode, string name, string code = "", string value = "", bool isEditable = true, bool isDefault = false, string parentCode = "");
        Task<List<DataDictionary>> QueryDictionary(string categoryCode);
        Task<List<DataDictionary>> QueryDictionaryByParentCode(string categoryCode, string parentCode);
        Task<DataDictionary> FindByCategoryAndName(string categoryCode, string name);
        Task<DataDictionary> FindByCode(string categoryCode, string code);
    }
}
