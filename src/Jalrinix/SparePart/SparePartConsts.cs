namespace Jalrinix.SparePart
{
    /// <summary>
    /// Table prefix and connection name shared by the persistence mapping.
    /// </summary>
    public static class SparePartConsts
    {
        /// <summary>
        /// 数据表前缀
        /// </summary>
        public const string DbTablePrefix = "SP_";
        /// <summary>
        /// 数据库连接符
        /// </summary>
        public const string DbSchema = null;
        /// <summary>
        /// 数据库连接名
        /// </summary>
        public const string ConnectionStringName = "SparePart";
    }
}
