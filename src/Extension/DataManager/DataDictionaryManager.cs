/*
 * Adds and reads data dictionary entries, grouped by category code and optionally by parent code.
 * Codes for new entries come from DataDictionaryHelper. AddDicnaryAsync always asks GetCode for
 * the next code. AddDictionaryAndGetCodeAsync keeps the caller's code only when CheckCode accepts
 * it and otherwise falls back to GetCode. In both add methods an empty value is replaced by the
 * name. The query methods filter by category and then by parent, name or code, returning either
 * the matching list or the first match or null.
 */
using Volo.Abp.Domain.Services;
using Volo.Abp.Domain.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Uow;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.DependencyInjection;

namespace Extension.DataManager
{
    /// <summary>
    /// 数据字典管理
    /// </summary>
    public class DataDictionaryManager : DomainService, IDataDictionaryManager
    {
        /// <summary>
        /// 类型映射
        /// </summary>
        private readonly IRepository<DataDictionary, Guid> _dictionaryRepository;
        /// <summary>
        /// Generates codes (GetCode) and checks them (CheckCode) against the category's level rule,
        /// reading the category and dictionary repositories synchronously.
        /// </summary>
        private readonly DataDictionaryHelper _helper;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="dictionaryRepository"></param>
        /// <param name="helper"></param>
        public DataDictionaryManager(IRepository<DataDictionary, Guid> dictionaryRepository, DataDictionaryHelper helper)
        {
            _dictionaryRepository = dictionaryRepository;
            _helper = helper;
        }

        /// <summary>
        /// 添加字典
        /// </summary>
        /// <param name="categoryCode">类别编码</param>
        /// <param name="name">字典值名</param>
        /// <param name="tenantId">租户id</param>
        /// <param name="value">字典值</param>
        /// <param name="isDefault">是够是系统默认</param>
        /// <param name="parentCode">父级编码</param>
        public async Task AddDicnaryAsync(string categoryCode, string name, Guid? tenantId, string value = "", bool isDefault = false, string parentCode = "")
        {
            // GetCode throws UserFriendlyException when no category has this code, so nothing is
            // inserted. With no parent, the code is the category's total row count plus one,
            // padded to the first level length: four rows under "3-2-2" give "005". Under parent
            // "001" with two children it appends "03", giving "00103".
            var code = _helper.GetCode(categoryCode, parentCode);
            // The tenant comes from the tenantId argument rather than the current tenant, and
            // Editable is always true here.
            var insertInput = new DataDictionary(Guid.NewGuid())
            {
                Code = code,
                CategoryCode = categoryCode,
                ParentCode = parentCode,
                Name = name,
                Value = value.IsNullOrEmpty() ? name : value,
                Editable = true,
                IsDefault = isDefault,
                TenantId = tenantId
            };
            // Inserted without autoSave, so the row is written when the surrounding unit of work
            // saves.
            await _dictionaryRepository.InsertAsync(insertInput);
        }

        /// <summary>
        /// 添加字典，并返回编码(默认可编辑)
        /// </summary>
        /// <param name="categoryCode"></param>
        /// <param name="name"></param>
        /// <param name="code"></param>
        /// <param name="value"></param>
        /// <param name="isEditable">是否可编辑</param>
        /// <param name="isDefault">是否系统默认</param>
        /// <param name="parentCode">父级编码</param>
        /// <returns></returns>
        [UnitOfWork]
        public async Task<string> AddDictionaryAndGetCodeAsync(string categoryCode, string name, string code = "", string value = "", bool isEditable = true, bool isDefault = false, string parentCode = "")
        {
            // A caller's code is kept only when it is non-empty, not yet used in the category, and
            // as long as the level rule demands. Under "3-2-2" a root code must have 3 characters
            // and a child of "001" must have 5. If the category does not exist, CheckCode fails
            // and GetCode then throws.
            if (code.IsNullOrEmpty() || !_helper.CheckCode(categoryCode, code, parentCode))
            {
                //没有传code或者与规则不符的code时，根据规则生成code
                code = _helper.GetCode(categoryCode, parentCode);
            }
            var insertInput = new DataDictionary(GuidGenerator.Create())
            {
                Code = code,
                CategoryCode = categoryCode,
                ParentCode = parentCode,
                Name = name,
                Value = value.IsNullOrEmpty() ? name : value,
                Editable = isEditable,
                IsDefault = isDefault,
                TenantId = CurrentTenant.Id,
            };
            // autoSave true writes the row now, so a later GetCode in the same unit of work counts
            // it when numbering the next entry.
            await _dictionaryRepository.InsertAsync(insertInput,true);

            // Returns the code actually stored, which can differ from the one passed in.
            return code;
        }

        /// <summary>
        /// 字典是否已存在
        /// </summary>
        /// <param name="categoryCode">字典类型编码</param>
        /// <param name="name">字典值名</param>
        /// <param name="parentCode">父级编码</param>
        /// <returns></returns>
        public async Task<bool> DictionaryHasInAsync(string categoryCode, string name, string parentCode = "")
        {
            // With a non-empty parentCode, only the rows under that parent are checked by name; an
            // empty one checks all rows in the category.
            return await (await _dictionaryRepository.GetQueryableAsync())
                .Where(m => m.CategoryCode == categoryCode)
                .WhereIf(!parentCode.IsNullOrEmpty(), m => m.ParentCode == parentCode)
                .AnyAsync(m => m.Name == name);
        }

        /// <summary>
        /// 根据类型编码和名称，获取字典
        /// </summary>
        /// <param name="categoryCode"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public async Task<DataDictionary> FindByCategoryAndName(string categoryCode, string name)
        {
            // Names are not restricted to one parent, so when several rows match, only the first
            // the query yields is returned; null when none match.
            return await _dictionaryRepository.FirstOrDefaultAsync(m => m.CategoryCode == categoryCode && m.Name == name);
        }

        /// <summary>
        /// 通过编码获取字典信息
        /// </summary>
        /// <param name="categoryCode"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public async Task<DataDictionary> FindByCode(string categoryCode, string code)
        {
            return await _dictionaryRepository.FirstOrDefaultAsync(m => m.CategoryCode == categoryCode && m.Code == code);
        }

        /// <summary>
        /// 根据类别编码，获取数据字典列表
        /// </summary>
        /// <param name="categoryCode">类别编码</param>
        /// <returns></returns>
        [UnitOfWork]
        public IList<DataDictionary> GetByCategory(string categoryCode)
        {
            // Loads every entry of the category at all levels, waiting synchronously on
            // GetQueryableAsync through Result.
            return _dictionaryRepository.GetQueryableAsync().Result.Where(m => m.CategoryCode == categoryCode).ToList();
        }

        /// <summary>
        /// 根据类别编码，获取字典信息
        /// </summary>
        /// <param name="categoryCode"></param>
        /// <returns></returns>
        public async Task<List<DataDictionary>> QueryDictionary(string categoryCode)
        {
            // Same filter as GetByCategory but asynchronous; the query runs only at ToListAsync.
            var list = (await _dictionaryRepository.GetQueryableAsync())
                .Where(m => m.CategoryCode == categoryCode);
            return await list.ToListAsync();
        }

        /// <summary>
        /// 根据类别编码，获取字典信息（有父级）
        /// </summary>
        /// <param name="categoryCode"></param>
        /// <param name="parentCode"></param>
        /// <returns></returns>
        public async Task<List<DataDictionary>> QueryDictionaryByParentCode(string categoryCode,string parentCode)
        {
            // Unlike DictionaryHasInAsync, the parent filter always applies. An empty parentCode
            // therefore matches only rows saved with an empty ParentCode, such as roots added with
            // the default argument.
            var list = (await _dictionaryRepository.GetQueryableAsync()).Where(m=>m.CategoryCode == categoryCode)
                .Where(m=>m.ParentCode == parentCode);
            return await list.ToListAsync();
        }

    }
}
