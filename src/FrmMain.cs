/*
 * Main window that loads its fields from ConfigHelper.Config on Load, copies them back through
 * SaveFormValues before each action and on closing, and then writes the config file. It has three
 * actions. The first converts script files in batches through FileBatchConvert, with one button
 * that both starts and stops a run. The second logs in to SQL Server through one shared DBLinkObj,
 * then lists its databases and the chosen database's objects. The third writes the scripts of the
 * checked objects into the script import folder, which is the folder the batch conversion reads
 * from.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace TSQL2PLSQL
{
    public partial class FrmMain : Form
    {
        /// <summary>
        /// Non-null only while a batch run exists; btnConvert_Click uses it to decide between
        /// starting and stopping, and StopConvertStatus clears it.
        /// </summary>
        private FileBatchConvert m_FileBatchConvert = null;
        /// <summary>
        /// One connection for the whole life of the form: btnConnect_Click logs in,
        /// cbDatabase_SelectedIndexChanged switches database, btnExport_Click reads scripts through
        /// it, and closing disposes it.
        /// </summary>
        private DBLinkObj m_DBLink = new DBLinkObj();
        /// <summary>
        /// 对象列表中各对象的类型，与 clbObjects 的项一一对应
        /// </summary>
        private List<string> m_ObjectTypes = new List<string>();

        public FrmMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 在日志窗口中按指定颜色显示一行信息
        /// </summary>
        public void ShowLog(Color clr, String msg)
        {
            // An empty selection at the end of the text makes SelectionColor apply to the text
            // appended next, so earlier lines keep their own colours.
            rtbLog.SelectionStart = rtbLog.TextLength;
            rtbLog.SelectionLength = 0;
            rtbLog.SelectionColor = clr;
            rtbLog.AppendText(msg + "\n");
            rtbLog.ScrollToCaret();
        }

        /// <summary>
        /// 转换结束后恢复按钮状态
        /// </summary>
        public void StopConvertStatus()
        {
            // Dropping the converter makes the next click on btnConvert start a new run instead of
            // calling Stop.
            btnConvert.Text = "开始转换";
            m_FileBatchConvert = null;
        }

        private void FrmMain_Load(object sender, EventArgs e)
        {
            txtUserName.Text = ConfigHelper.Config.ConvertPara.UserName;
            txtUserPassword.Text = ConfigHelper.Config.ConvertPara.UserPassword;
            // The list index is the offset of ToDBType from DBTYPE.ForOracle, so ForOracle+2
            // selects the third item; Math.Max turns values below ForOracle into index 0.
            cbToDBType.SelectedIndex = Math.Max(0, ConfigHelper.Config.ConvertPara.ToDBType - DBTYPE.ForOracle);
            txtScriptImportFloder.Text = ConfigHelper.Config.ScriptImportFloder;
            txtScriptImportFileExt.Text = ConfigHelper.Config.ScriptImportFileExt;
            ckbScriptImportIncludeSubFloder.Checked = ConfigHelper.Config.ScriptImportIncludeSubFloder;
            txtScriptExportFloder.Text = ConfigHelper.Config.ScriptExportFloder;
            txtScriptExportFileExt.Text = ConfigHelper.Config.ScriptExportFileExt;
            txtDBServerAddress.Text = ConfigHelper.Config.DBServerAddress;
            txtDBServerPort.Text = ConfigHelper.Config.DBServerPort.ToString();
            txtDBLoginUserName.Text = ConfigHelper.Config.DBLoginUserName;
            txtDBLoginUserPassword.Text = ConfigHelper.Config.DBLoginUserPassword;
        }

        /// <summary>
        /// 将窗口中的参数保存到配置中
        /// </summary>
        private void SaveFormValues()
        {
            ConfigHelper.Config.ConvertPara.UserName = txtUserName.Text;
            ConfigHelper.Config.ConvertPara.UserPassword = txtUserPassword.Text;
            // Inverse of the mapping in FrmMain_Load, so the order of cbToDBType's items must
            // follow consecutive DBTYPE values that start at ForOracle.
            ConfigHelper.Config.ConvertPara.ToDBType = DBTYPE.ForOracle + cbToDBType.SelectedIndex;
            ConfigHelper.Config.ScriptImportFloder = txtScriptImportFloder.Text;
            ConfigHelper.Config.ScriptImportFileExt = txtScriptImportFileExt.Text;
            ConfigHelper.Config.ScriptImportIncludeSubFloder = ckbScriptImportIncludeSubFloder.Checked;
            ConfigHelper.Config.ScriptExportFloder = txtScriptExportFloder.Text;
            ConfigHelper.Config.ScriptExportFileExt = txtScriptExportFileExt.Text;
            ConfigHelper.Config.DBServerAddress = txtDBServerAddress.Text;
            ConfigHelper.Config.DBServerPort = Tools.ToInt32(txtDBServerPort.Text);
            ConfigHelper.Config.DBLoginUserName = txtDBLoginUserName.Text;
            ConfigHelper.Config.DBLoginUserPassword = txtDBLoginUserPassword.Text;
        }

        private void btnConfig_Click(object sender, EventArgs e)
        {
            using (FrmConfig frm = new FrmConfig())
            {
                frm.ShowDialog(this);
            }
        }

        private void btnConvert_Click(object sender, EventArgs e)
        {
            // A second click while a run exists only asks it to stop; the button text comes back
            // only through StopConvertStatus.
            if (m_FileBatchConvert != null)
            {
                m_FileBatchConvert.Stop();
                return;
            }

            // Saving first makes the pack and the folder arguments below use what is currently
            // typed, not the values loaded at startup.
            SaveFormValues();
            HTTPScriptPack pack = new HTTPScriptPack();
            pack.ConvertPara = ConfigHelper.Config.ConvertPara;
            m_FileBatchConvert = new FileBatchConvert(this, pack);
            // A run starts only when CheckEnabledExec returns more than zero; otherwise the
            // converter is dropped so the button stays in its start state.
            if (m_FileBatchConvert.CheckEnabledExec(ConfigHelper.Config.ScriptImportFloder, ConfigHelper.Config.ScriptImportFileExt,
                ConfigHelper.Config.ScriptImportIncludeSubFloder, ConfigHelper.Config.ScriptExportFloder, ConfigHelper.Config.ScriptExportFileExt) > 0)
            {
                btnConvert.Text = "停止转换";
                m_FileBatchConvert.Start();
            }
            else
            {
                m_FileBatchConvert = null;
            }
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            SaveFormValues();
            // SQL Server takes the port after a comma, so "dbhost" with port 1433 becomes
            // "dbhost,1433"; a blank address is passed on as an empty string with no port.
            string sServer = ConfigHelper.Config.DBServerAddress.Trim();
            if (sServer.Length > 0)
                sServer += "," + ConfigHelper.Config.DBServerPort;

            // Cleared before the login so that a failed login leaves no databases or objects from
            // an earlier server.
            cbDatabase.Items.Clear();
            clbObjects.Items.Clear();
            m_ObjectTypes.Clear();
            if (!m_DBLink.DBLogin(sServer, ConfigHelper.Config.DBLoginUserName, ConfigHelper.Config.DBLoginUserPassword))
            {
                ShowLog(Color.Red, m_DBLink.GetLastErrorMessage());
                return;
            }
            ShowLog(Color.Black, "连接数据库服务器 " + sServer + " 成功。");

            // A null table ends the method and leaves the database list empty.
            DataTable dt = m_DBLink.GetDataTable("select name from sys.databases order by name");
            if (dt == null) return;
            foreach (DataRow dr in dt.Rows)
            {
                cbDatabase.Items.Add(Tools.ToString(dr["name"]));
            }
        }

        private void cbDatabase_SelectedIndexChanged(object sender, EventArgs e)
        {
            // clbObjects and m_ObjectTypes are cleared and filled together because the export
            // matches them by index.
            clbObjects.Items.Clear();
            m_ObjectTypes.Clear();
            if (!m_DBLink.ChangeCurrentDatabase(cbDatabase.Text))
            {
                ShowLog(Color.Red, m_DBLink.GetLastErrorMessage());
                return;
            }

            // These sys.objects type codes cover tables (U), views (V), procedures (P), the
            // scalar, inline and table-valued functions (FN, IF, TF) and triggers (TR).
            DataTable dt = m_DBLink.GetDataTable("select name, type from sys.objects where type in ('U','V','P','FN','IF','TF','TR') order by type, name");
            if (dt == null) return;
            foreach (DataRow dr in dt.Rows)
            {
                clbObjects.Items.Add(Tools.ToString(dr["name"]));
                // sys.objects.type is char(2), so a one-letter code such as U comes back padded
                // with a space; without Trim the cases in btnExport_Click would not match.
                m_ObjectTypes.Add(Tools.ToString(dr["type"]).Trim());
            }
            ShowLog(Color.Black, string.Format("数据库 {0} 中共有 {1} 个对象。", cbDatabase.Text, m_ObjectTypes.Count));
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            SaveFormValues();
            string sFloder = ConfigHelper.Config.ScriptImportFloder;
            // Removing "*." turns a pattern such as "*.sql" into the bare extension "sql", which
            // is used in the file names below.
            string sExt = ConfigHelper.Config.ScriptImportFileExt.Replace("*.", "");
            if (string.IsNullOrWhiteSpace(sFloder))
            {
                ShowLog(Color.Blue, "导入文件夹 不能为空！");
                return;
            }
            if (!Directory.Exists(sFloder))
                Directory.CreateDirectory(sFloder);

            // CheckedIndices are positions in clbObjects, and the same position in m_ObjectTypes
            // holds that object's type.
            foreach (int i in clbObjects.CheckedIndices)
            {
                string sName = clbObjects.Items[i].ToString();
                string sScript;
                // FN, IF and TF all fall to the default case and are scripted as functions.
                switch (m_ObjectTypes[i])
                {
                    case "U": sScript = m_DBLink.GetDBTableScript(sName); break;
                    case "V": sScript = m_DBLink.GetDBNotTableScript(sName, "view"); break;
                    case "P": sScript = m_DBLink.GetDBNotTableScript(sName, "procedure"); break;
                    case "TR": sScript = m_DBLink.GetDBNotTableScript(sName, "trigger"); break;
                    default: sScript = m_DBLink.GetDBNotTableScript(sName, "function"); break;
                }
                // The file name is only the object name plus the extension, so checked objects
                // with the same name write to one file, and the later one in check order replaces
                // the earlier one.
                string sFile = Path.Combine(sFloder, sName + "." + sExt);
                File.WriteAllText(sFile, sScript, Encoding.UTF8);
                ShowLog(Color.Black, "导出对象 " + sName + " 的脚本到 " + sFile);
            }
        }

        private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A running conversion is asked to stop before the settings are saved, the config file
            // is written and the connection is disposed.
            if (m_FileBatchConvert != null)
                m_FileBatchConvert.Stop();
            SaveFormValues();
            ConfigHelper.SaveToFile(Program.ConfigFile);
            m_DBLink.Dispose();
        }
    }
}
