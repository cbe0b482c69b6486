/*
 * Reads data dictionary rows in the product category group: by id, by code within that group, or
 * the whole group. FindByCodeAsync and GetAllAsync both filter on the static
 * ProductCategoryDictionaryCategoryName, so its value decides which rows those two calls see.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Extension.DataManager;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;

namespace Jalrinix.SparePart.Products;

public class ProductCategoryManager : IProductCategoryManager
{
    private readonly IRepository<DataDictionary, Guid> _categoryRepository;

    public ProductCategoryManager(
        IRepository<DataDictionary, Guid> categoryRepository)
    {
        _categoryRepository = categoryRepository;
    }

    /// <summary>
    /// Looks up by id alone, with no group filter, so it can return a dictionary row from any
    /// category group. It returns null when no row has that id.
    /// </summary>
    public async Task<DataDictionary> FindAsync(Guid id)
    {
        return await _categoryRepository.FindAsync(id);
    }

    public async Task<DataDictionary> FindByCodeAsync(string code)
    {
        return await _categoryRepository.FirstOrDefaultAsync(x =>
            x.Code == code && x.CategoryCode == ProductCategoryDictionaryCategoryName);
    }

    public async Task<List<DataDictionary>> GetAllAsync()
    {
        return await _categoryRepository.GetListAsync(x => x.CategoryCode == ProductCategoryDictionaryCategoryName);
    }

   /// <summary>
   /// The field is public, static and writable, so reassigning it changes the group filter for
   /// every instance at once.
   /// </summary>
   public static string ProductCategoryDictionaryCategoryName = "s";
}
