using System;
using System.Threading.Tasks;
using Extension.DataManager;
using Volo.Abp.DependencyInjection;

namespace Jalrinix.SparePart.Inventories
{
    public class InventoryHelper : ITransientDependency
    {
        private readonly IDataDictionaryManager _dataDictionaryManager;

        /// <summary>
        /// Every product category is stored under this data-dictionary category code.
        /// </summary>
        public const string ProductCategoryCode = "s";
        public InventoryHelper(IDataDictionaryManager dataDictionaryManager)
        {
            _dataDictionaryManager= dataDictionaryManager;
        }
        /// <summary>
        /// Creates up to three levels, each under the code of the level before it, and returns the
        /// code of the deepest level given. Empty names are skipped, so with category2 empty,
        /// category3 goes under category1.
        /// </summary>
        public async Task<string> CreateProductCategoryIfNotIn(string category1, string category2 = "", string category3 = "")
        {
            var code = await AddDictionaryCategory(category1);
            if (!category2.IsNullOrEmpty())
            {
                code = await AddDictionaryCategory(category2, code);
            }
            if (!category3.IsNullOrEmpty())
            {
                code = await AddDictionaryCategory(category3, code);
            }
            return code;
        }
        /// <summary>
        /// Walks the names from root to leaf, creating any that are missing under the code of the
        /// previous level, and returns the last code. With no names it returns an empty string.
        /// </summary>
        public async Task<string> CreateProductCategoryIfNotIn(params string[] categories)
        {
            var code = "";
            foreach (var category in categories)
            {
                // Lookup is by name under the previous level's code, so the same name under
                // another parent is not reused.
                var entry = (await _dataDictionaryManager.QueryDictionaryByParentCode(ProductCategoryCode, code)).FirstOrDefault(x => x.Name == category);
                if(entry is null)
                    code = await AddDictionaryCategory(category,code);
                else
                    code = entry.Code;
            }
            return code;
        }
        /// <summary>
        /// The parent is given by its code; an empty one files the entry at the top level. An
        /// entry of this name under that parent is reused, else one is added there.
        /// </summary>
        private async Task<string> AddDictionaryCategory(string name, string parentCode = "")
        {
            var entry = (await _dataDictionaryManager.QueryDictionaryByParentCode(ProductCategoryCode, parentCode)).FirstOrDefault(x => x.Name == name);
            if (entry is null)
            {
                return await _dataDictionaryManager.AddDictionaryAndGetCodeAsync(ProductCategoryCode, name, "", "", true,false, parentCode);
            }
            return entry.Code;
        }
    }
}
