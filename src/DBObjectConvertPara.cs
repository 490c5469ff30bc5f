/*
 * Carries the conversion settings that travel with each script inside HTTPScriptPack, plus helpers
 * for schema-qualified names and for the database-to-schema mapping. ParserDBNameToSchemaNamePara
 * and GetDBNameToSchemaNamePara convert between that mapping and the text form
 * "db=schema;db=schema;". GetSchemaObjectName uses the mapping and SchemaName to qualify object
 * names. Because DBObjectConvertPara is a struct, copies of it share one DBNameToSchemaName
 * dictionary instance.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;

namespace TSQL2PLSQL
{
    /// <summary>
    /// 数据对象转换参数
    /// </summary>
    public struct DBObjectConvertPara
    {
        /// <summary>
        /// 数据库用户名
        /// </summary>
        public string UserName;

        /// <summary>
        /// 数据库连接密码
        /// </summary>
        public string UserPassword;

        /// <summary>
        /// 目标数据库类型
        /// </summary>
        public DBTYPE ToDBType;

        /// <summary>
        /// 数据库实例名称
        /// </summary>
        public string SchemaName;

        /// <summary>
        /// 删除对象时添加删除语句
        /// </summary>
        public bool IncludeDropDDL;

        /// <summary>
        /// 删除语句加注释
        /// </summary>
        public bool DropDDLRemark;

        /// <summary>
        /// 生成添加表字段备注属性语句
        /// </summary>
        public bool IncludePropertyDDL;

        /// <summary>
        /// 以@开头的变量名不被修改
        /// </summary>
        public bool SupportAlphaVarName;

        /// <summary>
        /// 关键字使用大写
        /// </summary>
        public bool KeyNameUpperCase;

        /// <summary>
        /// 脚本文件使用UTF-8格式
        /// </summary>
        public bool UTF8Format;

        /// <summary>
        /// 数据库名对应的架构名称
        /// </summary>
        public Dictionary<string, string> DBNameToSchemaName;

        /// <summary>
        /// 返回完整的脚本对象名称
        /// </summary>
        /// <param name="sObjectName"></param>
        /// <returns></returns>
        public string GetSchemaObjectName(string sObjectName)
        {
            // A name without a dot gets SchemaName prefixed, while a dotted name has its first
            // part swapped through DBNameToSchemaName. sObjectName must not be null, because Split
            // is called on it.
            string sRet = string.Empty;

            var parts = sObjectName.Split('.');
            if (parts.Length < 2)
            {
                // Example with SchemaName "HR" and name "Orders": DBTYPE.ForDaMeng gives
                // HR.Orders, and any other target gives "HR".Orders. When SchemaName is empty, the
                // name is returned unchanged.
                if (ToDBType == DBTYPE.ForDaMeng)
                {
                    sRet = string.IsNullOrEmpty(SchemaName) ? sObjectName : SchemaName + "." + sObjectName;
                }
                else
                {
                    sRet = string.IsNullOrEmpty(SchemaName) ? sObjectName : "\"" + SchemaName + "\"." + sObjectName;
                }
            }
            else
            {
                // Example: "Sales.dbo.Orders" with mapping Sales=SA gives SA.dbo.Orders for
                // DBTYPE.ForDaMeng and "SA".dbo.Orders otherwise. Without a mapping entry the
                // first part is kept, but it is still quoted for targets other than
                // DBTYPE.ForDaMeng.
                string newObjectName = parts[0];
                if (DBNameToSchemaName != null && DBNameToSchemaName.ContainsKey(newObjectName))
                {
                    newObjectName = DBNameToSchemaName[parts[0]].Trim();
                }

                if (ToDBType == DBTYPE.ForDaMeng)
                {
                    sRet = sObjectName.Replace(parts[0] + ".", newObjectName + ".");
                }
                else
                {
                    sRet = sObjectName.Replace(parts[0] + ".", "\"" + newObjectName + "\".");
                }
            }
            return sRet;
        }

        /// <summary>
        /// 解析以字符串格式的数据库到架构名称对应表
        /// </summary>
        /// <param name="sPara"></param>
        public void ParserDBNameToSchemaNamePara(string sPara)
        {
            // When the dictionary is null, the new one is stored in this struct value, so it
            // persists only if the method runs on a stored field such as
            // ConfigHelper.Config.ConvertPara, not on a copy. An existing dictionary is cleared,
            // so the text replaces the whole mapping rather than merging into it.
            if (DBNameToSchemaName == null) DBNameToSchemaName = new Dictionary<string, string>();
            else DBNameToSchemaName.Clear();

            var paraParts = sPara.Split(';');
            foreach (var pp in paraParts)
            {
                var subParts = pp.Split('=');
                // Segments without "=" are skipped, such as the empty one after a trailing ";".
                // "A=X=Z" keeps only X, and a repeated database name keeps its last value.
                if(subParts.Length >= 2)
                {
                    DBNameToSchemaName[subParts[0].Trim()] = subParts[1].Trim();
                }
            }
        }
        /// <summary>
        /// 从数据库到架构名称对应表中生成以字符串格式的描述
        /// </summary>
        public string GetDBNameToSchemaNamePara()
        {
            // Writes each pair as key=value followed by a semicolon, so {Sales: SA} becomes
            // "Sales=SA;", which ParserDBNameToSchemaNamePara reads back to the same mapping.
            if (DBNameToSchemaName == null) return string.Empty;
            StringBuilder sb = new StringBuilder();
            foreach(var key in DBNameToSchemaName.Keys)
            {
                sb.Append(key + "=" + DBNameToSchemaName[key]+";");
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// HTTP传输包
    /// </summary>
    public class HTTPScriptPack
    {
        /// <summary>
        /// 转换参数
        /// </summary>
        public DBObjectConvertPara ConvertPara;
        /// <summary>
        /// 脚本内容
        /// </summary>
        public string SQLScriptContext;
        /// <summary>
        /// 转换成功
        /// </summary>
        public bool ConvertSuccessed;
        /// <summary>
        /// 转换对象数
        /// </summary>
        public int ConvertObjects;
        /// <summary>
        /// 转换语句数
        /// </summary>
        public int ConvertStatments;
        /// <summary>
        /// 费用
        /// </summary>
        public int ChargePoint;
    }

    /// <summary>
    /// 用户基本信息
    /// </summary>
    public class UserInfoPack
    {
        /// <summary>
        /// 用户账户名称
        /// </summary>
        public string UserName;
        /// <summary>
        /// 用户密码
        /// </summary>
        public string Password;
        public string Operate;
        public string Message;
        /// <summary>
        /// 执行是否正确
        /// </summary>
        public bool ExecSucced;
    }
}
