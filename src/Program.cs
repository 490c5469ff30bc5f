/*
 * Starts the program: it loads the JSON config that sits beside the executable into ConfigHelper
 * before it creates FrmMain, so that the form's Load handler fills its fields from the saved
 * values.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace TSQL2PLSQL
{
    static class Program
    {
        /// <summary>
        /// 程序配置文件，与程序放在同一目录下
        /// </summary>
        public static readonly string ConfigFile = Path.Combine(Application.StartupPath, "TSQL2PLSQL.json");

        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            ConfigHelper.LoadFromFile(ConfigFile);
            Application.Run(new FrmMain());
        }
    }
}
