/*
 * Holds the application's settings in one static instance, Config, which is read from and written
 * to a JSON file with JavaScriptSerializer. LoadFromFile fills Config either from the file or with
 * defaults, and it must run before other code reads ConfigHelper.Config. SaveToFile and
 * LoadFromFile pass the two password fields through Encrypt and Decrypt, so the file holds Base64
 * AES text while the in-memory object keeps plain text. Encrypt and Decrypt share the static Key
 * and IV, so Decrypt can only read back text that Encrypt produced with them.
 */
using System;
using System.Text;
using System.Web.Script.Serialization;
using System.IO;
using System.Security.Cryptography;

namespace TSQL2PLSQL
{
    public class ConfigHelper
    {
        /// <summary>
        /// 配置参数 转换参数
        /// </summary>
        public DBObjectConvertPara ConvertPara;
        /// <summary>
        /// 配置参数 脚本转换服务器地址
        /// </summary>
        public string ServerUrl = "http://www.converter.example:8000";
        /// <summary>
        /// 本地用户数据库服务器
        /// </summary>
        public string DBServerAddress;
        /// <summary>
        /// 本地用户数据库服务器端口
        /// </summary>
        public int DBServerPort = 1433;

        /// <summary>
        /// 本地用户数据库连接登录名
        /// </summary>
        public string DBLoginUserName;

        /// <summary>
        /// 本地用户数据库连接密码
        /// </summary>
        public string DBLoginUserPassword;

        /// <summary>
        /// 脚本导入目录
        /// </summary>
        public string ScriptImportFloder;

        /// <summary>
        /// 导入脚本文件格式
        /// </summary>
        public string ScriptImportFileExt;

        /// <summary>
        /// 导入包括子目录
        /// </summary>
        public bool ScriptImportIncludeSubFloder;

        /// <summary>
        /// 脚本导出目录
        /// </summary>
        public string ScriptExportFloder;

        /// <summary>
        /// 导出脚本文件格式
        /// </summary>
        public string ScriptExportFileExt;

        /// <summary>
        /// 配置参数
        /// </summary>
        public static ConfigHelper Config = null;

        /// <summary>
        /// 加载配置文件
        /// </summary>
        /// <param name="sFileName"></param>
        public static void LoadFromFile(string sFileName, bool bReLoad = false)
        {
            // Loads only when nothing is loaded yet or bReLoad is set. If Config is already
            // present and bReLoad is false, the call changes nothing, whether or not the file
            // exists.
            if (File.Exists(sFileName) && (Config == null || bReLoad))
            {
                JavaScriptSerializer jss = new JavaScriptSerializer() { MaxJsonLength = int.MaxValue };
                string sRet = File.ReadAllText(sFileName);
                // Fields missing from the JSON keep the values from the default constructor. A
                // password absent from the file arrives as null, and Decrypt turns it into an
                // empty string.
                Config = jss.Deserialize<ConfigHelper>(sRet);
                Config.DBLoginUserPassword = ConfigHelper.Decrypt(ConfigHelper.Config.DBLoginUserPassword);
                // Decrypt throws if the stored text is not valid Base64 or was not made with the
                // same Key and IV, and that exception propagates out of LoadFromFile.
                Config.ConvertPara.UserPassword = ConfigHelper.Decrypt(ConfigHelper.Config.ConvertPara.UserPassword);
            }
            else if (Config == null || bReLoad)
            {
                //赋初值
                Config = new ConfigHelper();
                // Assigning through ConvertPara works because it is a field holding a struct, so
                // the change lands in the stored value. Were ConvertPara a property, this
                // assignment would not compile.
                Config.ConvertPara.DropDDLRemark = true;
                Config.ConvertPara.IncludeDropDDL = true;
            }
        }

        /// <summary>
        /// 将配置参数保存到文件中
        /// </summary>
        /// <param name="sFileName"></param>
        public static void SaveToFile(string sFileName)
        {
            if (File.Exists(sFileName))
            {
                File.Delete(sFileName);
            }
            // The plain values are kept aside because Encrypt overwrites the same fields that the
            // serializer reads next.
            string sDBLoginUserPassword = Config.DBLoginUserPassword, sUserPassword = Config.ConvertPara.UserPassword;
            Config.DBLoginUserPassword = ConfigHelper.Encrypt(ConfigHelper.Config.DBLoginUserPassword);
            Config.ConvertPara.UserPassword = ConfigHelper.Encrypt(ConfigHelper.Config.ConvertPara.UserPassword);
            string sData;
            JavaScriptSerializer jss = new JavaScriptSerializer() { MaxJsonLength = int.MaxValue };
            sData = jss.Serialize(Config);
            //内存中的配置保留明文密码
            Config.DBLoginUserPassword = sDBLoginUserPassword;
            Config.ConvertPara.UserPassword = sUserPassword;
            File.WriteAllText(sFileName, sData);
        }

        /// <summary>
        /// Key must come to 16, 24 or 32 bytes under Encoding.Default, and IV to exactly 16 bytes,
        /// or the Key and IV assignments in Encrypt and Decrypt throw.
        /// </summary>
        private static readonly byte[] Key = Encoding.Default.GetBytes("<AES-KEY-16BYTE>"); // 128位密钥
        private static readonly byte[] IV = Encoding.Default.GetBytes("<AES-IV-16BYTES>"); // 128位初始化向量
        
        /// <summary>
        /// AES加密方法
        /// </summary>
        /// <param name="plainText"></param>
        /// <returns></returns>
        public static string Encrypt(string plainText)
        {
            // Null and empty input both give an empty string rather than ciphertext, matching
            // Decrypt, so an empty password round-trips as empty.
            if (string.IsNullOrEmpty(plainText))
                return string.Empty;

            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                aes.IV = IV;

                ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);

                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
                    {
                        // Disposing the writer flushes it and closes the CryptoStream, which
                        // writes the final padded block. ms is read only after that, because
                        // reading it earlier would drop that block. MemoryStream.ToArray still
                        // works once the stream is closed.
                        using (StreamWriter sw = new StreamWriter(cs))
                            sw.Write(plainText);

                        return Convert.ToBase64String(ms.ToArray());
                    }
                }
            }
        }
        public static string Decrypt(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
                return string.Empty;

            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                aes.IV = IV;

                ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

                // Malformed Base64 throws FormatException here. Text not made with this Key and IV
                // usually fails with a CryptographicException when the padding is checked.
                using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(cipherText)))
                {
                    using (CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
                    {
                        // StreamReader decodes as UTF-8 by default, matching the StreamWriter
                        // default used in Encrypt.
                        using (StreamReader sr = new StreamReader(cs))
                            return sr.ReadToEnd();
                    }
                }
            }
        }
    }
}
