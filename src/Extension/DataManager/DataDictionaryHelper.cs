using System;
using System.Linq;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories;
using Volo.Abp;

namespace Extension.DataManager
{
    /// <summary>
    /// 类型业务助手类
    /// </summary>
    public class DataDictionaryHelper : ITransientDependency
    {
        /// <summary>
        /// Both repositories are read through blocking calls (GetQueryableAsync().Result), so the
        /// public methods here are synchronous.
        /// </summary>
        private readonly IRepository<DataDictionary, System.Guid> _dictionaryRepository;
        private readonly IRepository<DataDictionaryCategory, System.Guid> _categoryRepository;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="dictionaryRepository"></param>
        /// <param name="categoryRepository"></param>
        public DataDictionaryHelper(IRepository<DataDictionary, System.Guid> dictionaryRepository, IRepository<DataDictionaryCategory, System.Guid> categoryRepository)
        {
            _dictionaryRepository = dictionaryRepository;
            _categoryRepository = categoryRepository;
        }

        /// <summary>
        /// 默认code编码长度（如：000）
        /// </summary>
        private const int DefaultLevelLen = 3;

        /// <summary>
        /// 获取编码
        /// </summary>
        /// <param name="categoryCode">字典类别编码</param>
        /// <param name="parentCode">父级编码</param>
        /// <returns></returns>
        public string GetCode(string categoryCode, string parentCode = "")
        {
            // The category is matched only by CategoryCode; when several categories share a code,
            // the first row returned wins.
            var category = _categoryRepository.GetQueryableAsync().Result.FirstOrDefault(m => m.CategoryCode == categoryCode);
            if (category == null)
            {
                throw new UserFriendlyException("未找到类别分类，请先添加类别规则分类！");
            }
            //编码编规则
            var levelRule = category.LevelRule;
            //等级数
            var level = levelRule.Split('-').Length;
            //数据条数
            var rowCount = _dictionaryRepository.GetQueryableAsync().Result
                .Where(m => m.CategoryCode == categoryCode)
                .WhereIf(!parentCode.IsNullOrEmpty(), m => m.ParentCode == parentCode).Count();

            string code = "";
            //新建父节点编码，则生成类别下树节点的编码
            if (parentCode.IsNullOrEmpty())
            {
                int.TryParse(levelRule.Split('-')[0], out int lenLevel);
                // The root code is the row count plus one, padded to the first level length. For
                // rule "3-2-2" with 4 rows this gives "005". A length of 0 or one that cannot be
                // parsed falls back to 3.
                code = (rowCount + 1).ToString().PadLeft(lenLevel == 0 ? DefaultLevelLen : lenLevel, '0');
            }
            else //如果选择了父节点，则生成子级节点的编码
            {
                var parentLength = 0;
                var parentLevel = 0;
                // This finds which level the parent code fills by summing level lengths until they
                // equal its length. For "3-2-2", a parent of length 5 gives parentLevel 2.
                for (int i = 1; i <= level; i++)
                {
                    int.TryParse(levelRule.Split('-')[i - 1], out int levelLength);
                    parentLength += levelLength;

                    if (parentCode.Length == parentLength)
                    {
                        parentLevel = i;
                        break;
                    }
                }
                //生成字典类编码
                // Under a parent that fills the last level there is no next length, so the
                // default length is used.
                int.TryParse(levelRule.Split('-').ElementAtOrDefault(parentLevel), out int lenLevel);
                // The child code is the parent plus the padded count of rows under that parent.
                // With parent "00102" and 1 existing child under rule "3-2-2", this gives
                // "0010202".
                code = parentCode + (rowCount + 1).ToString().PadLeft(lenLevel == 0 ? DefaultLevelLen : lenLevel, '0');
            }
            return code;
        }

        /// <summary>
        /// 验证字典编码是否存在(存在则返回false)
        /// </summary>
        /// <param name="categoryCode">字典类别编码</param>
        /// <param name="code">字典编码</param>
        /// <param name="parentCode">父级编码</param>
        /// <returns></returns>
        public bool CheckCode(string categoryCode, string code, string parentCode = "")
        {
            // Returns false (meaning "not usable") when the category, the code, or the rule length
            // check fails, not only when the code already exists.
            var category = _categoryRepository.GetQueryableAsync().Result.FirstOrDefault(m => m.CategoryCode == categoryCode);
            if (category == null)
                return false;
            var levelRule = category.LevelRule;
            var level = levelRule.Split('-').Length;
            if (code.IsNullOrEmpty())
            {
                return false;
            }
            //判断code是否已存在
            if (_dictionaryRepository.GetQueryableAsync().Result.Any(m => m.CategoryCode == categoryCode && m.Code == code))
            {
                return false;
            }
            //父节点为空的情况
            if (parentCode.IsNullOrEmpty())
            {
                int.TryParse(levelRule.Split('-')[0], out int lenLevel);
                // A root code must match the first level length exactly, so a value of 0 from a
                // failed parse accepts no non-empty code.
                return code.Length == lenLevel;
            }
            //父节点不为空的情况
            int levelNum = GetCodeLevel(parentCode, levelRule);
            // The child segment must have the length of the level after the parent's level. For
            // parent length 3 under "3-2-2", that is 2. Past the last level there is no length, and
            // no given code fits.
            int.TryParse(levelRule.Split('-').ElementAtOrDefault(levelNum), out int lenLevelInt);

            return lenLevelInt > 0 && (code.Length - parentCode.Length) == lenLevelInt;
        }

        /// <summary>
        /// 根据编码规则判断code的位置
        /// </summary>
        /// <param name="code">编码</param>
        /// <param name="levelRule">编码规则</param>
        /// <returns></returns>
        private static int GetCodeLevel(string code, string levelRule)
        {
            //本次累加的长度
            var len = 0;
            // Stays 0 when the code length matches no cumulative level sum, so the caller then
            // reads the first level's length.
            var returnLevel = 0;
            string[] levels = levelRule.Split('-');
            var levelNum = levels.Length;
            for (int i = 1; i <= levelNum; i++)
            {
                int.TryParse(levels[i - 1], out int levelLength);
                len += levelLength;

                if (code.Length == len)
                {
                    returnLevel = i;
                    break;
                }
            }
            return returnLevel;
        }

    }
}
