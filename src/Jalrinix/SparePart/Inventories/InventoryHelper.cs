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
        /// Creates up to three levels, each with the previous name as its parent, and returns the
        /// code of the deepest level given. Empty names are skipped. If category2 is empty,
        /// category3 still looks up category2 as its parent.
        /// </summary>
        public async Task<string> CreateProductCategoryIfNotIn(string category1, string category2 = "", string category3 = "")
        {
            var code = await AddDicnaryCategory(category1);
            if (!category2.IsNullOrEmpty())
            {
                code = await AddDicnaryCategory(category2, category1);
            }
            if (!category3.IsNullOrEmpty())
            {
                code = await AddDicnaryCategory(category3, category2);
            }
            return code;
        }
        /// <summary>
        /// Walks the names from root to leaf, creating any that are missing under the previous
        /// name, and returns the last code. With no names it returns an empty string.
        /// </summary>
        public async Task<string> CreateProductCategoryIfNotIn(params string[] categories)
        {
            var code = "";
            var parent = "";
            foreach (var category in categories)
            {
                // Lookup is by name only. If the same name exists under another parent, its code
                // is reused.
                var d = await _dataDictionaryManager.FindByCategoryAndName(ProductCategoryCode, category);
                if(d is null)
                    code = await AddDicnaryCategory(category,parent);
                else
                    code = d.Code;
                parent = category;
            }
            return code;
        }
        /// <summary>
        /// The parent is found by name. If it is not found, parentCode becomes null and the entry
        /// is checked and added with no parent code.
        /// </summary>
        private async Task<string> AddDicnaryCategory(string name, string parent = "")
        {
            var parentCode = "";
            if (!parent.IsNullOrEmpty())
            {
                var d = await _dataDictionaryManager.FindByCategoryAndName(ProductCategoryCode, parent);
                parentCode = d?.Code;
            }

            if (!await _dataDictionaryManager.DictionaryHasInAsync(ProductCategoryCode, name, parentCode))
            {
                return await _dataDictionaryManager.AddDictionaryAndGetCodeAsync(ProductCategoryCode, name, "", "", true,false, parentCode);
            }
            // The entry already exists, so its code is looked up by name alone, which may not be
            // the one under this parent.
            return (await _dataDictionaryManager.FindByCategoryAndName(ProductCategoryCode, name))?.Code;
        }
    }
}
