namespace Extension.DataManager
{
    /// <summary>
    /// Holds category codes of one character, which matches the StringLength(1) limit on
    /// DataDictionaryCategory.CategoryCode.
    /// </summary>
    public class DictionaryCategoryStore
    {
        /// <summary>
        /// 时间限制
        /// </summary>
        public const string TimeLimit = "3";

        /// <summary>
        /// 严重等级
        /// </summary>
        public const string SeverityLevel = "1";

        /// <summary>
        /// 优先级
        /// </summary>
        public const string Priority = "2";

    }
}
