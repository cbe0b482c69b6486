using Volo.Abp.DependencyInjection;

namespace Extension.DataManager
{
    /// <summary>
    /// 字典编码设置
    /// </summary>
    public class DataDictionarySetting : IDataDictionarySetting, ISingletonDependency
    {
        /// <summary>
        /// 分类编码规则
        /// </summary>
        public string Rule4Code { get; set; }

        /// <summary>
        /// 等级规则的分隔符
        /// </summary>
        public char LevelRuleSplit { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public DataDictionarySetting()
        {
            // Defaults to '-', the same separator DataDictionaryHelper hard-codes when it splits
            // LevelRule.
            LevelRuleSplit = '-';
        }
    }
}
