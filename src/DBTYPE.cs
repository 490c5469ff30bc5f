namespace TSQL2PLSQL
{
    /// <summary>
    /// Values are fixed integers, with -1 meaning all kinds, so stored or compared numbers must not
    /// be renumbered.
    /// </summary>
    public enum DBTYPE
    {
        /// <summary>
        /// 所有类型
        /// </summary>
        ForAll = -1,

        /// <summary>
        /// 为SQLSERVER获取数据库信息
        /// </summary>
        ForSQLServer = 0,

        /// <summary>
        /// 为ORACLE获取数据库信息
        /// </summary>
        ForOracle = 1,

        /// <summary>
        /// 为达梦获取数据库信息
        /// </summary>
        ForDaMeng = 2,

        /// <summary>
        /// 为金仓获取数据库信息
        /// </summary>
        ForKingBase = 3,

        /// <summary>
        /// 为OpenGauss获取数据库信息在openGauss上PLSQL也是执行不了的,需要用T-SQL执行.
        /// </summary>
        ForOpenGS = 4
    }
}
