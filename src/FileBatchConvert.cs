/*
 * Converts a batch of script files on a background thread. Each file is posted, together with the
 * conversion parameters, as JSON to ConfigHelper.Config.ServerUrl, and the returned script is
 * saved under the export folder. CheckEnabledExec must run first, because it fills the file list
 * and folder fields that the worker reads. Start launches the worker, which logs to the main form
 * through BeginInvoke and notifies the form when it ends. Stop clears m_bIsRunning and waits for
 * the worker. One HTTPScriptPack is reused across files and is replaced by every server reply with
 * status OK.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;
using TSQL2PLSQL;

namespace TSQL2PLSQL
{
    public class FileBatchConvert
    {
        private FrmMain m_MainForm;
        private delegate void ShowLogMethod(Color clr, String msg);
        private delegate void StopConvertStatus();
        /// <summary>
        /// The worker reads this only between files, so a stop request takes effect after the file
        /// in progress, including its HTTP call, has finished.
        /// </summary>
        private bool m_bIsRunning = false;
        private string[] m_Files;
        /// <summary>
        /// Start launches a worker only while this is null. Stop clears it only while the thread is
        /// alive, so a worker that ends on its own leaves it set, and a later Start on the same
        /// instance does nothing.
        /// </summary>
        private Thread m_thrConvert = null;
        readonly private ShowLogMethod m_ShowLog;
        readonly private StopConvertStatus m_NoticeStopConvert;
        public string m_ScriptImportFloder;
        private string m_ScriptExportFloder;
        private string m_ScriptExportFileExt;
        private HTTPScriptPack m_pack;

        public FileBatchConvert(FrmMain mForm, HTTPScriptPack pack)
        {
            m_MainForm = mForm;
            m_pack = pack;
            m_ShowLog = new ShowLogMethod(m_MainForm.ShowLog);
            m_NoticeStopConvert = new StopConvertStatus(m_MainForm.StopConvertStatus);
        }
        
        private void WriteLog(string sMessage, Color clr)
        {
            // BeginInvoke queues the log call on the form's thread without waiting, so the worker
            // never blocks on the UI. A blocking Invoke would deadlock if Stop's Join runs on that
            // thread.
            m_MainForm.BeginInvoke(m_ShowLog, new object[] { clr, sMessage });
        }

        /// <summary>
        /// Returns the ConvertSuccessed flag of the server's reply. The pack is serialized before
        /// ConvertSuccessed is cleared. On an OK status the ref parameter is replaced by the
        /// deserialized reply, which then holds the converted script and counters. On any
        /// exception, the message goes into SQLScriptContext, which the caller logs as the failure
        /// reason.
        /// </summary>
        private bool ConvertScriptFile(ref HTTPScriptPack pack)
        {
            JavaScriptSerializer jss = new JavaScriptSerializer() { MaxJsonLength = int.MaxValue };
            string sRet = jss.Serialize(pack);
            pack.ConvertSuccessed = false;
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(ConfigHelper.Config.ServerUrl);
            try
            {
                byte[] data = Encoding.Default.GetBytes(sRet);
                httpWebRequest.ContentLength = data.Length;
                httpWebRequest.Method = "POST";
                httpWebRequest.Timeout = 60000;
                httpWebRequest.ContentType = "application/json; charset=gb2312";
                Stream newStream = httpWebRequest.GetRequestStream();

                //写入参数
                newStream.Write(data, 0, data.Length);
                newStream.Flush();
                newStream.Close();

                //获得响应
                HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse();

                StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.Default);
                sRet = sr.ReadToEnd();

                // A 2xx status other than OK leaves the pack unreplaced, so ConvertSuccessed stays
                // false and the file counts as failed.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    pack = jss.Deserialize<HTTPScriptPack>(sRet);
                }
                response.Close();
                httpWebRequest.Abort();
            }
            catch (Exception e)
            {
                pack.ConvertSuccessed = false;
                pack.SQLScriptContext = e.Message;
            }
            return pack.ConvertSuccessed;
        }

        private void ThreadExecute()
        {
            int nConvertFiles = 0;
            int nFailedConvertFiles = 0;
            int nConvertObjects = 0;
            int nConvertStatments = 0;
            int nChargePoint = 0;

            foreach (string sFile in m_Files)
            {
                m_pack.ConvertSuccessed = false;
                Encoding encoding;
                try
                {
                    // The detected encoding is reused when writing the result, unless UTF8Format
                    // is set.
                    encoding = Tools.DetectFileEncoding(sFile);
                    m_pack.SQLScriptContext = File.ReadAllText(sFile, encoding);
                }
                catch (Exception exRead)
                {
                    nFailedConvertFiles++;
                    WriteLog("文件 " + sFile + " 读取失败:\n" + exRead.Message, Color.Red);
                    continue;
                }
                if (ConvertScriptFile(ref m_pack) == true)
                {
                    // Counters and charges are added before saving, so a file whose save fails
                    // still counts as converted.
                    nConvertFiles++;
                    nConvertObjects += m_pack.ConvertObjects;
                    nConvertStatments += m_pack.ConvertStatments;
                    nChargePoint += m_pack.ChargePoint;

                    // Example: with import C:\in, export D:\out and extension sql, the file
                    // C:\in\sub\a.txt becomes D:\out\sub\a.sql, keeping the subfolder layout.
                    string sTargetFile = Path.ChangeExtension(sFile.Replace(m_ScriptImportFloder, m_ScriptExportFloder), m_ScriptExportFileExt);
                    string sTargetFloder = Path.GetDirectoryName(sTargetFile);
                    try
                    {
                        if (!Directory.Exists(sTargetFloder))
                        {
                            Directory.CreateDirectory(sTargetFloder);
                        }
                        File.WriteAllText(sTargetFile, m_pack.SQLScriptContext, ConfigHelper.Config.ConvertPara.UTF8Format ? Encoding.UTF8 : encoding);
                        // ChargePoint is scaled by 0.01 and shown with two decimals, so 250 prints
                        // as 2.50.
                        WriteLog(string.Format("转换 {0} 成功，共 {1} 个对象 {2} 条语句，费用 {3:N2} 元，\n\t保存到 {4}.", sFile, m_pack.ConvertObjects, m_pack.ConvertStatments, m_pack.ChargePoint * 0.01, sTargetFile), Color.Black);
                    }
                    catch (Exception exSave)
                    {
                        WriteLog("转换 " + sFile + " 成功，保存到 " + sTargetFile + " 出错：" + exSave.Message, Color.Red);
                        // A save error ends the whole batch, but the summary lines after the loop
                        // are still written.
                        break;
                    }
                }
                else
                {
                    nFailedConvertFiles++;
                    WriteLog("文件 " + sFile + " 转换失败:\n" + m_pack.SQLScriptContext, Color.Red);
                }
                if (m_bIsRunning == false) break;
            }
            WriteLog(string.Format("本次共转换成功 {0} 文件，转换失败 {1} 个文件.", nConvertFiles, nFailedConvertFiles), Color.Green);
            WriteLog(string.Format("共转换 {0} 个对象，{1} 个脚本语句，总费用 {2:N2} 元.", nConvertObjects, nConvertStatments, nChargePoint * 0.01), Color.Green);
            // Tells the form to reset its running state once the loop ends, whether the batch
            // finished, was stopped or broke on a save error.
            m_MainForm.BeginInvoke(this.m_NoticeStopConvert);
        }

        /// <summary>
        /// 检查导入导出目录并获取待转换的脚本文件列表
        /// </summary>
        /// <param name="ScriptImportFloder"></param>
        /// <param name="ScriptImportFileExt"></param>
        /// <param name="ScriptImportIncludeSubFloder"></param>
        /// <param name="ScriptExportFloder"></param>
        /// <param name="ScriptExportFileExt"></param>
        /// <returns></returns>
        public int CheckEnabledExec(string ScriptImportFloder, string ScriptImportFileExt, bool ScriptImportIncludeSubFloder, string ScriptExportFloder, string ScriptExportFileExt)
        {
            // Returns -1 when the import folder is missing and -2 when the export folder is empty.
            // Otherwise it returns the number of files found, which may be 0.
            if (!Directory.Exists(ScriptImportFloder))
            {
                WriteLog("文件夹 " + ScriptImportFloder + " 不存在！", Color.Blue);
                return -1;
            }
            if (string.IsNullOrEmpty(ScriptExportFloder))
            {
                WriteLog("保存文件夹 " + ScriptImportFloder + " 不能为空！", Color.Blue);
                return -2;
            }
            // Normalizes the import pattern, so "sql" becomes "*.sql". The export extension goes
            // the other way, from "*.sql" to "sql", for Path.ChangeExtension.
            if (!ScriptImportFileExt.StartsWith("*.")) ScriptImportFileExt = "*." + ScriptImportFileExt;
            m_Files = Directory.GetFiles(ScriptImportFloder, ScriptImportFileExt, ScriptImportIncludeSubFloder == true ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
            m_ScriptExportFloder = ScriptExportFloder;
            m_ScriptImportFloder = ScriptImportFloder;
            m_ScriptExportFileExt = ScriptExportFileExt.Replace("*.", "");

            WriteLog(string.Format("文件夹中共有 {0} 个脚本文件需要转换.", m_Files.Length), Color.Blue);
            return m_Files.Length;
        }

        /// <summary>
        /// 启动执行线程
        /// </summary>
        public void Start()
        {
            if (m_thrConvert == null)
            {
                m_thrConvert = new Thread(new ThreadStart(ThreadExecute));
                m_thrConvert.Priority = ThreadPriority.BelowNormal;
                m_bIsRunning = true;
                m_thrConvert.Start();
            }
        }

        public void Stop()
        {
            if (m_thrConvert != null && m_thrConvert.IsAlive == true)
            {
                m_bIsRunning = false;
                // A suspended worker is resumed so that it can reach the m_bIsRunning check;
                // otherwise Join would wait forever.
                if (m_thrConvert.ThreadState == ThreadState.Suspended)
                {
                    m_thrConvert.Resume();
                }
                // Blocks the caller until the worker finishes its current file and queues its
                // summary.
                m_thrConvert.Join();
                m_thrConvert = null;
            }
        }
    }
}
