using Extension.DataManager;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.DependencyInjection;

namespace SparePart.Application.Importing
{
    //待更新的产品分类 s(string)
     public class InventoryHelper : ITransientDependency
    {
        private readonly IDataDictionaryManager _dataDictionaryManager;        
        public const string ProductCategoryCode = "s";
        public InventoryHelper(IDataDictionaryManager dataDictionaryManager)
        {
            _dataDictionaryManager = dataDictionaryManager;
        }

        /// <summary>
        /// Walks the chain of one to three levels top-down and returns the code of the deepest
        /// non-empty level. Each level is created under the name before it, so category3 is ignored
        /// as a child of an empty category2 only if category3 itself is empty.
        /// </summary>
        public async Task<string> CreateProductCategoryIfNotIn(string category1,string category2 = "",string category3 = "")
        {
            // The first level always goes through AddDicnaryCategory, so an empty category1 is
            // still passed on as a name.
            var returnCode = await AddDicnaryCategory(category1);

            if (!category2.IsNullOrEmpty())
            {
                returnCode = await AddDicnaryCategory(category2, category1);
            }
            if (!category3.IsNullOrEmpty())
            {
                // Parent is looked up by category2's name, so if category2 is empty, category3 is
                // added at the top level.
                returnCode = await AddDicnaryCategory(category3, category2);
            }
            return returnCode;
        }

        /// <summary>
        /// 如果不存在就新建
        /// </summary>
        /// <param name="categories">各类名字</param>
        /// <returns></returns>
        public async Task<string> CreateProductCategoryIfNotIn(params string[] categories)
        {
            var returnCode = "";
            var nextParent = "";
            foreach (var category in categories)
            {
                // Lookup is by name within the category only and does not check the parent, so a
                // name already used under another parent is reused, not created again.
                var partsCategory = await _dataDictionaryManager.FindByCategoryAndName(ProductCategoryCode, category);
                if(partsCategory == null)
                { 
                  returnCode=  await AddDicnaryCategory(category,nextParent);
                }else
                {
                    returnCode = partsCategory.Code;
                }
                // The parent is passed on by name, not by code, and the lookup depends on
                // dictionary names being unique.
                nextParent = category;
            }
            return returnCode;
        }
        /// <summary>
        /// 向字典表中添加分类
        /// </summary>
        /// <param name="name">分类名称</param>
        /// <param name="parent">上一级的名称，如{大类}/小类，上一级分类名称没有可以不填。字典里名称必须是uniq</param>
        /// <returns></returns>
        private async Task<string> AddDicnaryCategory(string name,string parent="")
        {
            var parentCode = "";
            if (!parent.IsNullOrEmpty()) { 
            var parentCategory = await _dataDictionaryManager.FindByCategoryAndName(ProductCategoryCode, parent);
                parentCode = parentCategory?.Code;
            }
            // The existence check is scoped to the parent code, but the fallback lookup below is
            // by name alone.
            if (!await _dataDictionaryManager.DictionaryHasInAsync(ProductCategoryCode, name, parentCode))
            {
                return await _dataDictionaryManager.AddDictionaryAndGetCodeAsync(ProductCategoryCode, name, "", "", true, false,
                    parentCode);
            }
            var partsCategory = await _dataDictionaryManager.FindByCategoryAndName(ProductCategoryCode, name);
            return partsCategory?.Code;
        }
    }
}
