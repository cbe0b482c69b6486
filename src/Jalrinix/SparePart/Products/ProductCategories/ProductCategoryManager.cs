/*
 * Looks up the data dictionary entries that stand for product categories, all through one
 * DataDictionary repository. Lookups by code and the full list only see entries whose CategoryCode
 * equals the shared category name, while lookup by id does not apply that filter.
 */
using Extension.DataManager;
using Jalrinix.SparePart.Inventories;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;

namespace Jalrinix.SparePart.Products.ProductCategories
{
    public class ProductCategoryManager  : IProductCategoryManager
    {
        /// <summary>
        /// Category code that every code lookup and list query filters on; it is a writable static,
        /// so changing it affects all instances.
        /// </summary>
        public static string ProductCategoryDictionaryCategoryName = InventoryHelper.ProductCategoryCode;
         private readonly IRepository<DataDictionary, Guid> _categoryRepository;


        public ProductCategoryManager(IRepository<DataDictionary, Guid> categoryRepository)
        {
            _categoryRepository = categoryRepository;
        }

        public async Task<DataDictionary> FindAsync(Guid id)
        {
            return await _categoryRepository.FindAsync(id);
        }

        public async Task<DataDictionary> FindByCodeAsync(string code)
        {
            return await _categoryRepository.FirstOrDefaultAsync(x => x.Code == code && x.CategoryCode == ProductCategoryDictionaryCategoryName);
        }

        public async Task<List<DataDictionary>> GetAllAsync()
        {
            return await _categoryRepository.GetListAsync(x => x.CategoryCode == ProductCategoryDictionaryCategoryName);
        }
    }
}
