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
        /// non-empty level. Each level is created under the code of the level before it, so with
        /// category2 empty, category3 goes under category1.
        /// </summary>
        public async Task<string> CreateProductCategoryIfNotIn(string category1,string category2 = "",string category3 = "")
        {
            // The first level always goes through AddDictionaryCategory, so an empty category1 is
            // still passed on as a name.
            var returnCode = await AddDictionaryCategory(category1);

            if (!category2.IsNullOrEmpty())
            {
                returnCode = await AddDictionaryCategory(category2, returnCode);
            }
            if (!category3.IsNullOrEmpty())
            {
                returnCode = await AddDictionaryCategory(category3, returnCode);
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
            foreach (var category in categories)
            {
                // Lookup is by name under the previous level's code, so a name already used under
                // another parent is not reused.
                var partsCategory = (await _dataDictionaryManager.QueryDictionaryByParentCode(ProductCategoryCode, returnCode)).FirstOrDefault(x => x.Name == category);
                if(partsCategory == null)
                { 
                  returnCode=  await AddDictionaryCategory(category,returnCode);
                }else
                {
                    returnCode = partsCategory.Code;
                }
            }
            return returnCode;
        }
        /// <summary>
        /// 向字典表中添加分类
        /// </summary>
        /// <param name="name">分类名称</param>
        /// <param name="parentCode">上一级的编码，上一级分类没有可以不填</param>
        /// <returns></returns>
        private async Task<string> AddDictionaryCategory(string name,string parentCode="")
        {
            // An entry of this name under this parent is reused, else one is added there.
            var partsCategory = (await _dataDictionaryManager.QueryDictionaryByParentCode(ProductCategoryCode, parentCode)).FirstOrDefault(x => x.Name == name);
            if (partsCategory == null)
            {
                return await _dataDictionaryManager.AddDictionaryAndGetCodeAsync(ProductCategoryCode, name, "", "", true, false,
                    parentCode);
            }
            return partsCategory.Code;
        }
    }
}
