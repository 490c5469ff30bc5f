/*
 * Wraps one SQL Server connection for a desktop tool. It logs in, runs statements and stored
 * procedures, reads their results into grids or tables, and builds T-SQL creation scripts for
 * tables and programmable objects from the server's own metadata. Each execute method closes the
 * previous reader and keeps its new SqlDataReader in one shared field, which the Fetch and
 * ReturnField methods then read, so results must be consumed before the next command runs. Server
 * messages, including user errors, reach a shared list and a highest-class counter through the
 * InfoMessage handler, and each command clears both first. While the transaction flag set by
 * StartTransaction is on, every command enlists in that transaction.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using System.Drawing;

namespace TSQL2PLSQL
{
    /// <summary>
    /// Holds at most one open connection and one open reader at a time. Callers run a command, then
    /// read its rows through the same instance before they issue the next command.
    /// </summary>
    public class DBLinkObj : IDisposable
    {
        /// <summary>
        /// Database name used in the connection string and to qualify the sys views in the metadata
        /// queries. ChangeCurrentDatabase updates it after a successful use statement.
        /// </summary>
        public string m_sDataBaseName = "";
        /// <summary>
        /// Null before DBLogin and after Dispose. Every command and read method tests it first and
        /// then returns -10 or false, or throws.
        /// </summary>
        private SqlConnection con = null;
        /// <summary>
        /// Highest severity class among the server messages collected since the last clear. Nonzero
        /// means at least one message had a class above 0, and CheckInfoHaveError returns it as the
        /// command result.
        /// </summary>
        private int m_iSqlErrorsClass = 0;
        /// <summary>
        /// Text of each server message that Get_InfoMessage collected, in arrival order. It is
        /// cleared at the start of each command, and GetInfoMessage returns the list itself.
        /// </summary>
        private List<string> m_SqlErrors = new List<string>();

        /// <summary>
        /// Applied in seconds as CommandTimeout to the commands. Opening the connection uses its
        /// own 10-second limit, set in the connection string.
        /// </summary>
        private int m_iTimeOut = 30;	//连接数据库的超时时间，默认为30s
        /// <summary>
        /// One queued procedure argument: its text, and whether it is spliced into the command as a
        /// literal or bound as a parameter.
        /// </summary>
        private struct PROC_PARA
        {
            public String sParaValue;			//参数的值
            public bool bIsNumber;    //是否为数字
        };
        /// <summary>
        /// Arguments queued by PushParam, in call order, for CallSQLProc(string, bool) and
        /// ExecProcResult(string). Nothing clears them after a call, so ClearParams must run before
        /// the next set is queued.
        /// </summary>
        private List<PROC_PARA> m_ReqParams;

        private string m_sServerName = "";
        private string m_sDBUser = "";
        private string m_sDBPassword = "";
        /// <summary>
        /// Static, so every instance shares it: a login or failed login on any instance changes it
        /// for all of them. The command methods refuse to run while it is false.
        /// </summary>
        public static bool m_bLogined = false;
        /// <summary>
        /// Window that gets a posted notice each time server messages arrive. Zero means no notice
        /// is sent.
        /// </summary>
        IntPtr m_hwndDBInfo = IntPtr.Zero;
        /// <summary>
        /// Message number posted to that window, with wParam 0 and lParam set to the number of
        /// messages in the event.
        /// </summary>
        public const int WM_DB_INFO_MESSAGE = 0xBA2;	//Sql消息

        /// <summary>
        /// Returns the text left by the most recent operation that set it. Failures set it, and
        /// ExecSQL sets a success text. Nothing clears it between calls, so it can describe an
        /// earlier call.
        /// </summary>
        public string GetLastErrorMessage()
        {
            return m_sLastErrorMsg;
        }

        /// <summary>
        /// PostMessage queues the message and returns without waiting for the receiving window to
        /// handle it.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "PostMessageA")]
        public static extern int PostMessage(IntPtr hwnd, Int32 wMsg, Int32 wParam, Int32 lParam);

        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

        public DBLinkObj()
        {
            m_ReqParams = new List<PROC_PARA>();
        }

        /// <summary>
        /// Returns the server name stored by the last DBLogin call, which is stored even when that
        /// login fails. It is empty before any login.
        /// </summary>
        public string GetConnectStatus()
        {
            return m_sServerName;
        }

        /// <summary>
        /// Re-escapes quoted literals in a comma-separated argument text. Each comma-separated
        /// piece is trimmed, and a piece that starts and ends with a single quote gets every inner
        /// quote doubled; other pieces pass unchanged. Pieces are joined again with bare commas, so
        /// spaces after commas are lost. Example: 'a'b', 3 becomes 'a''b',3.
        /// </summary>
        public static string CheckParaBySQL(string sPara)
        {
            // Empty input returns empty at once. Any other text is split even when it has no
            // comma, which gives a single piece.
            if (sPara == "")
                return "";

            string[] ss = sPara.Split(',');
            string sRet = "";
            string str;
            foreach (string s in ss)
            {
                str = s.Trim();
                // The length test keeps an empty piece, such as the one between two adjacent
                // commas, from being indexed.
                if (str.Length > 0 && str[0] == '\'' && str[str.Length - 1] == '\'')
                {
                    if (sRet.Length > 0)
                        sRet += ",'";
                    else
                        sRet = "'";

                    // Only the characters between the outer quotes are copied, so a piece made of
                    // a single quote becomes '' , an empty literal.
                    for (int i = 1; i < str.Length - 1; i++)
                    {
                        if (str[i] == '\'')
                            sRet += "''";
                        else
                            sRet += str[i].ToString();
                    }
                    sRet += "'";
                }
                else
                {
                    if (sRet.Length > 0)
                        sRet = sRet + "," + str;
                    else
                        sRet = str;
                }

            }
            return sRet;
        }

        //清除参数
        public void ClearParams()
        {
            // Call this before queuing the arguments for a new call, because the queue persists
            // across calls.
            m_ReqParams.Clear();
        }

        //链接参数
        public void PushParam(object vParam, bool bIsNumber)
        {
            // With bIsNumber true, the ToString text is spliced verbatim into the exec text.
            // Otherwise the value is bound as @pN, where N is its position among all queued
            // arguments. A null vParam throws on ToString.
            PROC_PARA pp = new PROC_PARA();
            pp.sParaValue = vParam.ToString();
            pp.bIsNumber = bIsNumber;
            m_ReqParams.Add(pp);
        }

        //缺省为字符串参数
        public void PushParam(object vParam)
        {
            // Same as PushParam(vParam, false), so the value is bound as a string parameter.
            PROC_PARA pp = new PROC_PARA();
            pp.sParaValue = vParam.ToString();
            pp.bIsNumber = false;
            m_ReqParams.Add(pp);
        }

        //取执行结果
        public int FetchResult()
        {
            // Advances the shared reader by one row within the current result set. It returns 1
            // when a row is now current, 0 when the set is used up, -10 with no connection and -11
            // with no open reader. Loops use while (FetchResult() > 0).
            if (con == null)
            {
                m_sLastErrorMsg = "没有连接到数据库服务器！";
                return -10;
            }
            if (m_pDataReader == null || m_pDataReader.IsClosed)
            {
                m_sLastErrorMsg = "没有执行命令！";
                return -11;
            }
            if (m_pDataReader.Read())
                return 1;
            else
            {
                m_sLastErrorMsg = "没有返回结果！";
                return 0;
            }
        }

        //第一个结果集执行完后，取下一个结果集
        public bool FetchNextResultSet()
        {
            // Moves the shared reader to its next result set and returns whether one exists. The
            // new set starts before its first row, so FetchResult must run before any fields are
            // read.
            if (con == null)
            {
                m_sLastErrorMsg = "没有连接到数据库服务器！";
                return false;
            }
            if (m_pDataReader == null || m_pDataReader.IsClosed)
            {
                m_sLastErrorMsg = "没有执行命令！";
                return false;
            }
            return m_pDataReader.NextResult();
        }

        /// <summary>
        /// Field numbers are 1-based, so 1 maps to the reader's column 0. Returns empty when there
        /// is no connection or no open reader.
        /// </summary>
        public string GetFieldName(int iIndex)
        {
            if (con == null)
            {
                m_sLastErrorMsg = "没有连接到数据库服务器！";
                return "";
            }
            if (m_pDataReader == null || m_pDataReader.IsClosed)
            {
                m_sLastErrorMsg = "没有执行命令！";
                return "";
            }
            return m_pDataReader.GetName(iIndex - 1);
        }

        //调用存储过程
        public int CallSQLProc(String sProcName, bool bIncludePassword)
        {
            // Runs a procedure that keeps a two-step result contract. Its first result set must
            // have exactly two columns, a status code and a message. Status 0 moves the reader to
            // the second set, the real data, and returns 0. A nonzero status is returned as is,
            // with the message as the last error. Other returns: -10 with no connection, -11 when
            // not logged in or when the column count is wrong, -12 with no rows, and a negative
            // ErrorCode on a SqlException.
            if (con == null)
            {
                m_sLastErrorMsg = "没有连接到数据库服务器！";
                return -10;
            }

            if (m_bLogined == false)
            {
                return -11;
            }

            int i;
            // Numeric parameters are appended as raw text. String parameters are passed as
            // @p0, @p1... by their position. Example: PushParam("O'Neil"), PushParam(5, true) with
            // proc "p" gives "exec p @p0, 5" with @p0 = "O'Neil".
            String sSQLCmd = "exec " + sProcName + " ";
            i = 0;
            foreach (PROC_PARA pp in m_ReqParams)
            {
                if (i > 0)
                    sSQLCmd += ", ";

                if (pp.bIsNumber == true)
                    sSQLCmd += pp.sParaValue;
                else
                    sSQLCmd += "@p" + i;

                i++;
            }

            // Messages are cleared before execution, so only those raised by this command are
            // collected.
            m_SqlErrors.Clear();
            m_iSqlErrorsClass = 0;

            SqlCommand com = new SqlCommand(sSQLCmd, con);
            // Only string arguments get a parameter, and i matches the placeholder position
            // written above. A numeric argument in the middle therefore leaves a gap, as in @p0
            // and @p2 with no @p1.
            for (i = 0; i < m_ReqParams.Count; i++)
                if (!m_ReqParams[i].bIsNumber)
                    com.Parameters.AddWithValue("@p" + i, m_ReqParams[i].sParaValue);
            com.CommandType = CommandType.Text;
            com.CommandTimeout = m_iTimeOut;

            // While a local transaction is pending on the connection, a command must carry that
            // transaction or it fails to execute.
            if (m_bIsTransaction && m_pTransaction != null)
                com.Transaction = m_pTransaction;

            // A connection allows one open reader, so the previous result is closed before
            // executing. Any of its rows not yet read are lost.
            if (m_pDataReader != null && !m_pDataReader.IsClosed)
                m_pDataReader.Close();

            try
            {
                m_pDataReader = com.ExecuteReader();
            }
            catch (SqlException e)
            {
                m_sLastErrorMsg = e.Message;
                // SqlException.ErrorCode is the exception's HRESULT, a negative number. This keeps
                // it apart from 0 and from the positive status codes, and callers test for >= 0 on
                // that basis.
                return e.ErrorCode;
            }

            // Read moves onto the status row. The rest of that set is not read, because NextResult
            // discards it.
            if (m_pDataReader.Read())
            {
                // 检查返回结果是否符合存储过程的参数规范
                if (m_pDataReader.FieldCount != 2)
                {
                    m_sLastErrorMsg = "存储过程没有返回标准结果集！";
                    m_pDataReader.Close();
                    return -11;
                }
                // 取返回状态码
                int iRet = Tools.ToInt32(m_pDataReader[0]);
                // 检查返回状态码，出错则报警
                if (iRet != 0)
                {
                    m_sLastErrorMsg = Tools.ToString(m_pDataReader[1]);
                    // The reader stays open on the status row here, and the next command or
                    // transaction call closes it.
                    return iRet;
                }
                // 指向下一个返回记录集（真正的返回结果）
                m_pDataReader.NextResult();
            }
            else
            {
                m_sLastErrorMsg = "没有返回结果！";
                m_pDataReader.Close();
                return -12;
            }

            // On success the reader sits before the first row of the second result set. Use
            // FetchResult or a table-loading method to read it.
            return 0;
        }

        //调用存储过程
        public int CallSQLProc(String sProcName, String sProcPara)
        {
            // Keeps the same status-set contract and return codes as the overload above. The
            // arguments come as one ready-made text placed after the procedure name and passed
            // through CheckParaBySQL, not as bound parameters, so the arguments queued by
            // PushParam are not used.
            if (con == null)
            {
                m_sLastErrorMsg = "没有连接到数据库服务器！";
                return -10;
            }

            if (m_bLogined == false)
            {
                return -11;
            }

            // Example: procedure p with arguments 1, 'x' gives exec p 1, 'x', which CheckParaBySQL
            // turns into exec p 1,'x'.
            String sSQLCmd = "exec " + sProcName + " " + sProcPara;
            SqlCommand com = new SqlCommand(CheckParaBySQL(sSQLCmd), con);
            com.CommandType = CommandType.Text;
            com.CommandTimeout = m_iTimeOut;
            m_SqlErrors.Clear();
            m_iSqlErrorsClass = 0;
            if (m_bIsTransaction && m_pTransaction != null)
                com.Transaction = m_pTransaction;

            if (m_pDataReader != null && !m_pDataReader.IsClosed)
                m_pDataReader.Close();

            try
            {
                m_pDataReader = com.ExecuteReader();
            }
            catch (SqlException e)
            {
                m_sLastErrorMsg = e.Message;
                return e.ErrorCode;
            }

            if (m_pDataReader.Read())
            {
                // 检查返回结果是否符合存储过程的参数规范
                if (m_pDataReader.FieldCount != 2)
                {
                    m_sLastErrorMsg = "存储过程没有返回标准结果集！";
                    m_pDataReader.Close();
                    return -11;
                }
                // 取返回状态码
                int iRet = Tools.ToInt32(m_pDataReader[0]);
                // 检查返回状态码，出错则报警
                if (iRet != 0)
                {
                    m_sLastErrorMsg = Tools.ToString(m_pDataReader[1]);
                    return iRet;
                }
                // 指向下一个返回记录集（真正的返回结果）
                m_pDataReader.NextResult();
            }
            else
            {
                m_sLastErrorMsg = "没有返回结果！";
                m_pDataReader.Close();
                return -12;
            }
            return 0;
        }

        //执行返回的SQL语句
        public int ExecSQLScript(string sSQLScript)
        {
            // Runs a statement after CheckParaBySQL and leaves the reader on its first result set
            // without reading it. It returns 0 on success without looking at the collected server
            // messages, or the negative ErrorCode of a SqlException. Unlike the other command
            // methods, it reopens a connection it finds Closed before executing.
            if (con == null)
            {
                m_sLastErrorMsg = "没有连接到数据库服务器！";
                return -10;
            }

            if (m_bLogined == false)
            {
                return -11;
            }

            SqlCommand com = new SqlCommand(CheckParaBySQL(sSQLScript), con);
            com.CommandType = CommandType.Text;
            com.CommandTimeout = m_iTimeOut;
            m_SqlErrors.Clear();
            m_iSqlErrorsClass = 0;
            if (m_bIsTransaction && m_pTransaction != null)
                com.Transaction = m_pTransaction;

            if (m_pDataReader != null && !m_pDataReader.IsClosed)
                m_pDataReader.Close();

            try
            {
                if (con.State == System.Data.ConnectionState.Closed)
                    con.Open();
                m_pDataReader = com.ExecuteReader();
            }
            catch (SqlException e)
            {
                m_sLastErrorMsg = e.Message;
                return e.ErrorCode;
            }
            return 0;
        }

        //调用存储过程
        public int ExecSQLProc(String sProcName, String sProcPara)
        {
            // Runs a procedure with a literal argument text. It returns 0, or 1 when any server
            // message was collected by the time ExecuteReader returned, with the first message as
            // the last error. Any message counts whatever its class, unlike CheckInfoHaveError.
            // GetSQLTableInfo reads sp_help through this, and the reader is left on the first
            // result set.
            if (con == null)
            {
                m_sLastErrorMsg = "没有连接到数据库服务器！";
                return -10;
            }

            if (m_bLogined == false)
            {
                return -11;
            }

            m_SqlErrors.Clear();

            String sSQLCmd = String.Format("exec {0} {1}", sProcName, sProcPara);
            SqlCommand com = new SqlCommand(CheckParaBySQL(sSQLCmd), con);
            com.CommandType = CommandType.Text;
            com.CommandTimeout = m_iTimeOut;
            m_SqlErrors.Clear();
            m_iSqlErrorsClass = 0;
            if (m_bIsTransaction && m_pTransaction != null)
                com.Transaction = m_pTransaction;

            if (m_pDataReader != null && !m_pDataReader.IsClosed)
                m_pDataReader.Close();

            try
            {
                m_pDataReader = com.ExecuteReader();
            }
            catch (SqlException e)
            {
                m_sLastErrorMsg = e.Message;
                return e.ErrorCode;
            }

            if (m_SqlErrors.Count > 0)
            {
                m_sLastErrorMsg = m_SqlErrors[0];
                return 1;
            }

            return 0;
        }

        //调用存储过程
        public bool ExecProcResult(String sProcName, String sPara)
        {
            // Returns true when the procedure's first result set has a row. The reader then sits
            // on that row, so ReturnField methods can read it without calling FetchResult. An
            // empty result and a SqlException both give false, and only the exception sets the
            // last error.
            if (con == null)
            {
                m_sLastErrorMsg = "没有连接到数据库服务器！";
                return false;
            }
            m_SqlErrors.Clear();
            m_iSqlErrorsClass = 0;
            String sSQLCmd = "exec " + sProcName + " " + sPara;
            SqlCommand com = new SqlCommand(CheckParaBySQL(sSQLCmd), con);
            com.CommandType = CommandType.Text;
            com.CommandTimeout = m_iTimeOut;
            if (m_bIsTransaction && m_pTransaction != null)
                com.Transaction = m_pTransaction;

            m_SqlErrors.Clear();
            m_iSqlErrorsClass = 0;

            if (m_pDataReader != null && !m_pDataReader.IsClosed)
                m_pDataReader.Close();

            try
            {
                m_pDataReader = com.ExecuteReader();
            }
            catch (SqlException e)
            {
                m_sLastErrorMsg = e.Message;
                return false;
            }
            return m_pDataReader.Read();
        }

        //调用存储过程
        public bool ExecProcResult(String sProcName)
        {
            // Builds the same exec text as CallSQLProc(string, bool) from the queued PushParam
            // arguments, then passes it through CheckParaBySQL. Placeholders carry no quotes, so
            // that step only trims spaces after commas: exec p @p0, 5 becomes exec p @p0,5.
            // Returns true when the first result set has a row and leaves the reader on it.
            if (con == null)
            {
                m_sLastErrorMsg = "没有连接到数据库服务器！";
                return false;
            }

            if (m_bLogined == false)
            {
                return false;
            }

            int i;
            String sSQLCmd = "exec " + sProcName + " ";
            i = 0;
            foreach (PROC_PARA pp in m_ReqParams)
            {
                if (i > 0)
                    sSQLCmd += ", ";

                if (pp.bIsNumber == true)
                    sSQLCmd += pp.sParaValue;
                else
                    sSQLCmd += "@p" + i;

                i++;
            }

            m_SqlErrors.Clear();
            SqlCommand com = new SqlCommand(CheckParaBySQL(sSQLCmd), con);
            for (i = 0; i < m_ReqParams.Count; i++)
                if (!m_ReqParams[i].bIsNumber)
                    com.Parameters.AddWithValue("@p" + i, m_ReqParams[i].sParaValue);
            com.CommandType = CommandType.Text;
            com.CommandTimeout = m_iTimeOut;
            m_SqlErrors.Clear();
            m_iSqlErrorsClass = 0;
            if (m_bIsTransaction && m_pTransaction != null)
                com.Transaction = m_pTransaction;

            if (m_pDataReader != null && !m_pDataReader.IsClosed)
                m_pDataReader.Close();

            try
            {
                m_pDataReader = com.ExecuteReader();
            }
            catch (SqlException e)
            {
                m_sLastErrorMsg = e.Message;
                return false;
            }
            return m_pDataReader.Read();
        }

        //执行SQL
        public int ExecSQL(String sSQLCmd)
        {
            // Runs the statement with a result set expected, leaving the reader open for the Fetch
            // and ReturnField calls.
            return ExecSQL(sSQLCmd, true);
        }

        //执行SQL
        public int ExecSQL(String sSQLCmd, bool bHaveReturnValue)
        {
            // Blanks batch-separator lines and runs the text as one batch. It returns 0 on
            // success, the highest message class when a user error arrived through InfoMessage, or
            // the negative ErrorCode of a SqlException; -10 and -11 mean no connection or not
            // logged in. With bHaveReturnValue false it uses ExecuteNonQuery and leaves no reader.
            if (con == null)
            {
                m_sLastErrorMsg = "没有连接到数据库服务器！";
                return -10;
            }

            if (m_bLogined == false)
            {
                return -11;
            }

            m_SqlErrors.Clear();
            m_iSqlErrorsClass = 0;
            // Lines holding only go or GO, with optional spaces or tabs, are blanked, since go is
            // a client-side separator the server does not accept. Multiline makes ^ and $ work per
            // line, and \r? covers CRLF text, where $ matches before the \n. Example: select
            // 1\r\nGO\r\nselect 2 becomes select 1\r\n\nselect 2. Mixed-case Go is not matched.
            sSQLCmd = Regex.Replace(sSQLCmd, @"^[ \t]*go[ \t]*\r?$", "", RegexOptions.Multiline);
            sSQLCmd = Regex.Replace(sSQLCmd, @"^[ \t]*GO[ \t]*\r?$", "", RegexOptions.Multiline);
            SqlCommand com = new SqlCommand(sSQLCmd, con);
            com.CommandType = CommandType.Text;
            com.CommandTimeout = m_iTimeOut;
            if (m_bIsTransaction && m_pTransaction != null)
                com.Transaction = m_pTransaction;

            m_SqlErrors.Clear();
            m_iSqlErrorsClass = 0;

            if (m_pDataReader != null && !m_pDataReader.IsClosed)
                m_pDataReader.Close();

            try
            {
                if (bHaveReturnValue)
                    m_pDataReader = com.ExecuteReader();
                else
                    com.ExecuteNonQuery();
            }
            catch (SqlException e)
            {
                m_sLastErrorMsg = e.Message;
                return e.ErrorCode;
            }
            // Set before the message check, so this text remains the last error only when
            // CheckInfoHaveError finds no message above class 0.
            m_sLastErrorMsg = "执行成功！";
            return CheckInfoHaveError();
        }

        //批量执行SQL命令
        public bool BatchExecSQL(List<string> sSQLs)
        {
            // Runs each statement as its own command inside one new transaction. It commits only
            // when every statement finishes with no SqlException and no collected message above
            // class 0; otherwise it rolls back and returns false. An empty list returns false
            // before the connection is touched.
            if (sSQLs.Count <= 0)
            {
                m_sLastErrorMsg = "函数调用错误，没有SQL批处理命令要发送!";
                return false;
            }
            if (con == null)
            {
                m_sLastErrorMsg = "没有连接到数据库服务器！";
                return false;
            }

            if (m_bLogined == false)
            {
                return false;
            }

            m_SqlErrors.Clear();
            m_iSqlErrorsClass = 0;

            bool bHaveError = false;

            // Starts the transaction the loop's command enlists in. StartTransaction also closes
            // any open reader, which ExecuteNonQuery needs.
            StartTransaction();

            try
            {
                SqlCommand sqlCommand = new SqlCommand();
                sqlCommand.Connection = con;
                sqlCommand.CommandType = CommandType.Text;
                sqlCommand.CommandTimeout = m_iTimeOut;
                sqlCommand.Transaction = m_pTransaction;
                m_SqlErrors.Clear();
                m_iSqlErrorsClass = 0;
                foreach (string sSQL in sSQLs)
                {
                    // 增加SQL批处理命令
                    sqlCommand.CommandText = sSQL;

                    // 执行sql
                    try
                    {
                        // Each statement is sent as its own command. User errors do not throw
                        // here, because they arrive through InfoMessage, so the messages collected
                        // so far are checked after each statement.
                        sqlCommand.ExecuteNonQuery();
                        if (CheckInfoHaveError() != 0)
                        {
                            bHaveError = true;
                            break;
                        }
                    }
                    catch (SqlException e)
                    {
                        m_sLastErrorMsg = e.Message;
                        // The exception text joins the message list, so GetInfoMessage shows it
                        // alongside the server messages.
                        m_SqlErrors.Add(e.Message);
                        bHaveError = true;
                        break;
                    }
                }
                if (!bHaveError)
                {
                    CommitTransaction();
                }
                else
                    RollbackTransaction();
                sqlCommand.Dispose();
            }
            catch (Exception e)
            {
                // Exceptions other than SqlException, such as an InvalidOperationException from a
                // command, land here. They roll the work back and report false.
                m_sLastErrorMsg = e.Message;
                bHaveError = true;
                RollbackTransaction();
            }
            return !bHaveError;
        }

        /// <summary>
        /// Copies up to iSize bytes of a binary field of the current row, starting at byte
        /// iGetOffset of the field, into uBuf from index 0, and returns the number copied. iColumn
        /// is 1-based. With a null uBuf, SqlDataReader.GetBytes returns the field's total length
        /// instead, which lets a caller size a buffer first. Throws when there is no connection or
        /// open reader.
        /// </summary>
        public long GetBinData(int iColumn, int iGetOffset, byte[] uBuf, int iSize)
        {

            if (con == null)
            {
                throw new Exception("没有连接到数据库服务器！");
            }

            if (m_pDataReader == null || m_pDataReader.IsClosed)
            {
                throw new Exception("没有执行命令！");
            }

            return m_pDataReader.GetBytes(iColumn - 1, iGetOffset, uBuf, 0, iSize);
        }

        ///得到结果集字符型字段值
        public String ReturnFieldValueByName(String sFieldName)
        {
            // Reads a named field of the current row as text with trailing spaces removed, which
            // strips the padding of char columns. Convert.ToString turns a NULL into empty. A
            // missing name makes GetOrdinal throw, and the exception is rethrown after the last
            // error is set. ShowResultToGrid fills cells through this method and its typed
            // siblings.
            if (con == null)
            {
                throw new Exception("没有连接到数据库服务器！");
            }

            if (m_pDataReader == null || m_pDataReader.IsClosed)
            {
                throw new Exception("没有执行命令！");
            }

            try
            {
                int iField = m_pDataReader.GetOrdinal(sFieldName);
                return Convert.ToString(m_pDataReader[iField]).TrimEnd();
            }
            catch (Exception m)
            {
                m_sLastErrorMsg = "字段名 " + sFieldName + " 不存在！";
                throw m;
            }
        }

        ///得到结果集整型字段值
        public int ReturnFieldInt32ValueByName(String sFieldName)
        {
            // Same lookup as above, converted with Convert.ToInt32. A NULL field throws
            // InvalidCastException, which is rethrown the same way.
            if (con == null)
            {
                throw new Exception("没有连接到数据库服务器！");
            }

            if (m_pDataReader == null || m_pDataReader.IsClosed)
            {
                throw new Exception("没有执行命令！");
            }

            try
            {
                int iField = m_pDataReader.GetOrdinal(sFieldName);
                return Convert.ToInt32(m_pDataReader[iField]);
            }
            catch (Exception m)
            {
                m_sLastErrorMsg = "字段名 " + sFieldName + " 不存在！";
                throw m;
            }
        }

        ///得到结果集整型字段值
        public Int64 ReturnFieldInt64ValueByName(String sFieldName)
        {
            // Int64 form of the named lookup. NULL and conversion failures are rethrown the same
            // way.
            if (con == null)
            {
                throw new Exception("没有连接到数据库服务器！");
            }

            if (m_pDataReader == null || m_pDataReader.IsClosed)
            {
                throw new Exception("没有执行命令！");
            }

            try
            {
                int iField = m_pDataReader.GetOrdinal(sFieldName);
                return Convert.ToInt64(m_pDataReader[iField]);
            }
            catch (Exception m)
            {
                m_sLastErrorMsg = "字段名 " + sFieldName + " 不存在！";
                throw m;
            }
        }

        ///得到结果集浮点数类型字段值
        public float ReturnFieldFloatValueByName(String sFieldName)
        {
            // Single-precision form of the named lookup, with the same error handling.
            if (con == null)
            {
                throw new Exception("没有连接到数据库服务器！");
            }

            if (m_pDataReader == null || m_pDataReader.IsClosed)
            {
                throw new Exception("没有执行命令！");
            }

            try
            {
                int iField = m_pDataReader.GetOrdinal(sFieldName);
                return Convert.ToSingle(m_pDataReader[iField]);
            }
            catch (Exception m)
            {
                m_sLastErrorMsg = "字段名 " + sFieldName + " 不存在！";
                throw m;
            }
        }

        ///得到结果集双精度类型字段值
        public double ReturnFieldDoubleValueByName(String sFieldName)
        {
            // Double form of the named lookup, with the same error handling.
            if (con == null)
            {
                throw new Exception("没有连接到数据库服务器！");
            }

            if (m_pDataReader == null || m_pDataReader.IsClosed)
            {
                throw new Exception("没有执行命令！");
            }

            try
            {
                int iField = m_pDataReader.GetOrdinal(sFieldName);
                return Convert.ToDouble(m_pDataReader[iField]);
            }
            catch (Exception m)
            {
                m_sLastErrorMsg = "字段名 " + sFieldName + " 不存在！";
                throw m;
            }
        }

        ///得到结果集小数类型字段值
        public Decimal ReturnFieldDecimalValueByName(String sFieldName)
        {
            // Decimal form of the named lookup. ShowResultToGrid uses it for Decimal columns.
            if (con == null)
            {
                throw new Exception("没有连接到数据库服务器！");
            }

            if (m_pDataReader == null || m_pDataReader.IsClosed)
            {
                throw new Exception("没有执行命令！");
            }

            try
            {
                int iField = m_pDataReader.GetOrdinal(sFieldName);
                return Convert.ToDecimal(m_pDataReader[iField]);
            }
            catch (Exception m)
            {
                m_sLastErrorMsg = "字段名 " + sFieldName + " 不存在！";
                throw m;
            }
        }

        ///得到结果集字段值
        public String ReturnFieldValue(int iFieldNo)
        {
            // Reads a field of the current row by its 1-based number as trimmed text. A number
            // above FieldCount returns empty and sets the last error instead of throwing.
            // GetSQLTableInfo reads the sp_help columns by these numbers.
            if (con == null)
            {
                throw new Exception("没有连接到数据库服务器！");
            }

            if (m_pDataReader == null || m_pDataReader.IsClosed)
            {
                throw new Exception("没有执行命令！");
            }

            if (iFieldNo <= m_pDataReader.FieldCount)
            {
                return Tools.ToString(m_pDataReader[iFieldNo - 1]).TrimEnd();
            }
            else
            {
                m_sLastErrorMsg = string.Format("字段号 {0} 对应的结果不存在！", iFieldNo);
                return "";
            }
        }

        //得到结果集整型字段值
        public int ReturnFieldInt32Value(int iFieldNo)
        {
            // Int32 read by number. An out-of-range number returns 0 with the last error set, so a
            // 0 result alone does not show that the field held 0.
            if (con == null)
            {
                throw new Exception("没有连接到数据库服务器！");
            }

            if (m_pDataReader == null || m_pDataReader.IsClosed)
            {
                throw new Exception("没有执行命令！");
            }

            if (iFieldNo <= m_pDataReader.FieldCount)
                return Tools.ToInt32(m_pDataReader[iFieldNo - 1]);
            else
            {
                m_sLastErrorMsg = string.Format("字段号 {0} 对应的结果不存在！", iFieldNo);
                return 0;
            }
        }

        //得到结果集整型字段值
        public Int64 ReturnFieldInt64Value(int iFieldNo)
        {
            // Int64 read by number. Out-of-range numbers return 0 and set the last error, and a
            // NULL makes Convert.ToInt64 throw.
            if (con == null)
            {
                throw new Exception("没有连接到数据库服务器！");
            }

            if (m_pDataReader == null || m_pDataReader.IsClosed)
            {
                throw new Exception("没有执行命令！");
            }

            if (iFieldNo <= m_pDataReader.FieldCount)
                return Convert.ToInt64(m_pDataReader[iFieldNo - 1]);
            else
            {
                m_sLastErrorMsg = string.Format("字段号 {0} 对应的结果不存在！", iFieldNo);
                return 0;
            }
        }

        //得到结果集双精度字段值
        public double ReturnFieldDoubleValue(int iFieldNo)
        {
            // Double read by number, with the same out-of-range rule returning 0.0.
            if (con == null)
            {
                throw new Exception("没有连接到数据库服务器！");
            }

            if (m_pDataReader == null || m_pDataReader.IsClosed)
            {
                throw new Exception("没有执行命令！");
            }

            if (iFieldNo <= m_pDataReader.FieldCount)
                return Convert.ToDouble(m_pDataReader[iFieldNo - 1]);
            else
            {
                m_sLastErrorMsg = string.Format("字段号 {0} 对应的结果不存在！", iFieldNo);
                return 0.0;
            }
        }

        //得到结果集Decimal字段值
        public Decimal ReturnFieldDecimalValue(int iFieldNo)
        {
            // Decimal read by number, with the same out-of-range rule returning 0.
            if (con == null)
            {
                throw new Exception("没有连接到数据库服务器！");
            }

            if (m_pDataReader == null || m_pDataReader.IsClosed)
            {
                throw new Exception("没有执行命令！");
            }

            if (iFieldNo <= m_pDataReader.FieldCount)
                return Convert.ToDecimal(m_pDataReader[iFieldNo - 1]);
            else
            {
                m_sLastErrorMsg = string.Format("字段号 {0} 对应的结果不存在！", iFieldNo);
                return 0;
            }
        }

        //将结果到到指定的表格控件中
        public int ShowResultToGrid(DataGridView dgv)
        {
            // Copies the remaining rows of the reader's current result set into a grid and returns
            // the grid's row count. A null grid returns 0, and any failure returns 0 after a
            // message box. Grid columns are filled by looking up the field of the same name, so
            // every grid column name must exist in the result.
            if (dgv == null)
                return 0;

            if (con == null)
            {
                throw new Exception("没有连接到数据库服务器！");
            }

            if (m_pDataReader == null || m_pDataReader.IsClosed)
            {
                throw new Exception("没有执行命令！");
            }

            DataGridViewColumn dgvc = null;

            try
            {
                DataTable dtSchema = m_pDataReader.GetSchemaTable();
                // Columns are built from the schema only when the counts differ. Matching counts
                // leave an already-built grid alone, including columns the caller set up, such as
                // checkbox columns.
                if (dgv.Columns.Count != dtSchema.Rows.Count)
                {
                    // 增加字段列
                    foreach (DataRow dr in dtSchema.Rows)
                    {
                        bool bAdd = true;
                        foreach (DataGridViewColumn ifc in dgv.Columns)
                        {
                            // Index 0 of a SqlClient schema row is ColumnName. A grid column with
                            // that name is reused rather than added.
                            if (ifc.Name == Tools.ToString(dr[0]))
                            {
                                dgvc = ifc;
                                bAdd = false;
                                break;
                            }
                        }
                        if (bAdd)
                        {
                            // New columns start hidden, and showing them is left to the caller.
                            dgvc = new DataGridViewTextBoxColumn();
                            dgvc.Name = Tools.ToString(dr[0]);
                            dgvc.Visible = false;
                            dgvc.SortMode = DataGridViewColumnSortMode.NotSortable;
                        }

                        // 增加字段值
                        DataGridViewTextBoxCell dgvtc = new DataGridViewTextBoxCell();

                        dgvtc.Style.BackColor = Color.White;
                        dgvc.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;

                        // Index 12 of a SqlClient schema row is DataType. Its text, such as
                        // System.Int32, is resolved with Type.GetType to type the column.
                        dgvc.ValueType = Type.GetType(Tools.ToString(dr[12]));
                        if (bAdd)
                        {
                            // Alignment is set only for newly added columns: Decimal and Int32 to
                            // the right, String to the left and DateTime centered. Other types
                            // keep the default.
                            if (dgvc.ValueType == Type.GetType("System.Decimal")
                                || dgvc.ValueType == Type.GetType("System.Int32"))
                            {
                                dgvtc.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
                            }
                            if (dgvc.ValueType == Type.GetType("System.String"))
                            {
                                dgvtc.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                            }
                            if (dgvc.ValueType == Type.GetType("System.DateTime"))
                            {
                                dgvtc.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                            }
                        }

                        dgvtc.ValueType = dgvc.ValueType;
                        if (dgvc.GetType().FullName == dgvtc.GetType().FullName)
                            dgvc.CellTemplate = dgvtc;
                        dgvc.SortMode = DataGridViewColumnSortMode.Automatic;
                        if (bAdd)
                            dgv.Columns.Add(dgvc);
                        dgvc.Dispose();
                    }
                }

                dtSchema.Dispose();
                dtSchema = null;

                // Existing rows are dropped. The reader continues from its current position, so
                // rows already consumed by FetchResult do not appear.
                dgv.Rows.Clear();
                while (m_pDataReader.Read())
                {
                    dgv.Rows.Add(1);
                    int iRow = dgv.Rows.Count - 1;

                    // 将记录集添加到表格中
                    for (int i = 0; i < dgv.Columns.Count; i++)
                    {
                        // Checkbox columns compare text: a field equal to the column's TrueValue
                        // text checks the box, and any other value clears it. Int32 and Decimal
                        // columns get typed values, and the rest get trimmed text.
                        if (dgv.Columns[i].CellType.Name == "DataGridViewCheckBoxCell")
                        {
                            string sValue = ReturnFieldValueByName(dgv.Columns[i].Name);
                            if (((DataGridViewCheckBoxColumn)dgv.Columns[i]).TrueValue.ToString() == sValue)
                                dgv.Rows[iRow].Cells[i].Value = true;
                            else
                                dgv.Rows[iRow].Cells[i].Value = false;
                        }
                        else if (dgv.Columns[i].ValueType == Type.GetType("System.Int32"))
                        {
                            dgv.Rows[iRow].Cells[i].Value = ReturnFieldInt32ValueByName(dgv.Columns[i].Name);
                        }
                        else if (dgv.Columns[i].ValueType == Type.GetType("System.Decimal"))
                        {
                            dgv.Rows[iRow].Cells[i].Value = ReturnFieldDecimalValueByName(dgv.Columns[i].Name);
                        }
                        else
                            dgv.Rows[iRow].Cells[i].Value = ReturnFieldValueByName(dgv.Columns[i].Name);
                    }
                }
            }
            catch (Exception e)
            {
                m_sLastErrorMsg = e.Message;
                ShowErrorMsg();
                return 0;
            }

            return dgv.Rows.Count;
        }

        /// <summary>
        /// 显示最后错误信息框
        /// </summary>
        public void ShowErrorMsg()
        {
            // 显示调用者出错的信息
            MessageBox.Show(m_sLastErrorMsg, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        /// <summary>
        /// Last error or status text. Most methods set it on failure, and ShowErrorMsg displays it.
        /// </summary>
        string m_sLastErrorMsg = "";
        /// <summary>
        /// The one reader shared by all execute and read methods. Only one can be open on the
        /// connection, so each execute closes it first.
        /// </summary>
        SqlDataReader m_pDataReader = null;

        //连接数据库
        public bool DBLogin(String sServerName, String sServerUser, String sServerPwd, String sDataBaseName = "master")
        {
            // Server name and user are required, and an empty password is accepted. The database
            // defaults to master.
            if (string.IsNullOrEmpty(sServerName) || string.IsNullOrEmpty(sServerUser))
            {
                m_sLastErrorMsg = "连接数据库的参数错误。";
                return false;
            }

            // The settings are stored before connecting, so ReDBLogin and GetConnectStatus see the
            // latest attempt even if it fails.
            m_sServerName = sServerName;
            m_sDBUser = sServerUser;
            m_sDBPassword = sServerPwd;
            m_sDataBaseName = sDataBaseName;

            // A previous connection is closed and disposed before a new one replaces it.
            if (con != null)
            {
                con.Close();
                con.Dispose();
            }

            // Connection Timeout=10 limits the open attempt to 10 seconds, apart from the command
            // timeout.
            String strCon = string.Format("Server={0};Database={1};User Id={2};pwd={3};Connection Timeout=10",
                                        m_sServerName, m_sDataBaseName, m_sDBUser, m_sDBPassword);
            con = new SqlConnection(strCon);

            // 建立与数据库的连接
            if (con.State == System.Data.ConnectionState.Closed
                || con.State == System.Data.ConnectionState.Broken)
            {
                try
                {
                    m_SqlErrors.Clear();
                    m_iSqlErrorsClass = 0;
                    con.Open();
                    // The handler is attached and FireInfoMessageEventOnUserErrors set right after
                    // opening. With that flag, SqlClient delivers errors of severity 16 or less as
                    // InfoMessage events instead of exceptions, which is why commands check the
                    // collected messages for errors.
                    con.InfoMessage += new SqlInfoMessageEventHandler(Get_InfoMessage);
                    con.FireInfoMessageEventOnUserErrors = true;
                    // True only if the connection actually reached Open.
                    m_bLogined = con.State == System.Data.ConnectionState.Open;
                }
                catch (SqlException e)
                {
                    m_sLastErrorMsg = e.Message;
                    m_bLogined = false;
                }
            }
            if (m_bLogined == false && sServerName.Contains("www."))
            {
                sServerName = sServerName.Replace("www.", "");
                m_bLogined = DBLogin(sServerName, sServerUser, sServerPwd, sDataBaseName);
            }

            return m_bLogined;
        }

        /// <summary>
        /// Reconnects with the stored settings only when the connection is Closed, as after Close,
        /// and returns true at once for any other state. Must follow a DBLogin call.
        /// </summary>
        public bool ReDBLogin()
        {
            if (con.State != ConnectionState.Closed)
                return true;

            return DBLogin(m_sServerName, m_sDBUser, m_sDBPassword, m_sDataBaseName);
        }

        // 改变当前数据库
        public bool ChangeCurrentDatabase(string sdbname)
        {
            // Switches database with a use statement through ExecSQL and records the new name only
            // when ExecSQL returns 0. Later metadata queries qualified with m_sDataBaseName then
            // follow the switch. An empty name returns false without running anything.
            if (string.IsNullOrEmpty(sdbname))
                return false;

            int iRet = ExecSQL("use " + sdbname + ";");
            if (iRet == 0)
            {
                m_sDataBaseName = sdbname;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Runs for each batch of server messages on the connection. It appends each message's
        /// text, raises the stored class to the highest seen and, when a window is set, posts
        /// WM_DB_INFO_MESSAGE with the batch's message count. Example: a PRINT of class 0 followed
        /// by an error of class 16 leaves two messages and class 16.
        /// </summary>
        private void Get_InfoMessage(object sender, SqlInfoMessageEventArgs e)
        {
            for (int i = 0; i < e.Errors.Count; i++)
            {
                m_SqlErrors.Add(e.Errors[i].Message);
                m_iSqlErrorsClass = Math.Max(m_iSqlErrorsClass, e.Errors[i].Class);
            }
            if (m_hwndDBInfo != IntPtr.Zero)
            {
                PostMessage(m_hwndDBInfo, WM_DB_INFO_MESSAGE, 0, e.Errors.Count);
            }
        }

        /// <summary>
        /// Returns the highest class collected since the last clear. A nonzero result copies the
        /// first collected message into the last error, and that message can be an earlier PRINT
        /// rather than the error itself. Messages of class 0 alone give 0, so PRINT output does not
        /// count as failure.
        /// </summary>
        private int CheckInfoHaveError()
        {
            if (m_SqlErrors.Count > 0 && m_iSqlErrorsClass > 0)
                m_sLastErrorMsg = m_SqlErrors[0];

            return m_iSqlErrorsClass;
        }

        /// <summary>
        /// Runs the procedure through CallSQLProc(string, bool), so its arguments must be queued
        /// with PushParam beforehand, and loads its data result set into a new table. With
        /// columnsName, the table gets those string columns, each filled from the result field of
        /// the same name. Without it, the columns copy the result's names and types. Returns null
        /// after a message box when the call or the load fails.
        /// </summary>
        public DataTable GetDataTable(string sProcName, string[] columnsName)
        {
            DataTable dataTable = null;

            // 待执行的SQL
            // 执行SQL同时返回结果集
            if (CallSQLProc(sProcName, true) == 0)
            {
                // 产生返回对像

                bool typeIsString = true;
                dataTable = new DataTable();

                if (columnsName != null)
                {
                    for (int i = 0; i < columnsName.Length; i++)
                    {
                        DataColumn column = new DataColumn(columnsName[i]);
                        column.DataType = System.Type.GetType("System.String");
                        dataTable.Columns.Add(column);
                    }
                    dataTable.AcceptChanges();
                    typeIsString = false;
                }
                else
                {
                    for (int i = 0; i < m_pDataReader.FieldCount; i++)
                    {
                        DataColumn column = new DataColumn(m_pDataReader.GetName(i), m_pDataReader.GetFieldType(i));
                        dataTable.Columns.Add(column);
                    }
                    typeIsString = true;
                }

                // 存入DataTable
                try
                {
                    // BeginLoadData suspends notifications, index maintenance and constraints
                    // during the load. LoadDataRow with true marks each row Unchanged, so the
                    // table reports no pending changes.
                    dataTable.BeginLoadData();
                    while (m_pDataReader.Read())
                    {
                        //创建查询需要的列集合
                        object[] row = new object[dataTable.Columns.Count];
                        if (typeIsString)
                        {
                            // GetValues fills the array in field order, which matches the columns
                            // created from the reader above.
                            m_pDataReader.GetValues(row);
                        }
                        else
                        {
                            for (int i = 0; i < dataTable.Columns.Count; i++)
                            {
                                // GetOrdinal throws for a name that is not in the result. That
                                // ends the load through the catch below, and the method returns
                                // null.
                                int iOrdinal = m_pDataReader.GetOrdinal(dataTable.Columns[i].ColumnName);
                                if (iOrdinal >= 0)
                                    row[i] = m_pDataReader[iOrdinal];
                            }
                        }
                        dataTable.LoadDataRow(row, true);
                    }
                    dataTable.EndLoadData();
                }
                catch (Exception e)
                {
                    m_sLastErrorMsg = e.Message;
                    dataTable.Dispose();
                    dataTable = null;
                    // 显示出错信息
                    ShowErrorMsg();
                }
            }
            else
            {
                // 显示出错信息
                ShowErrorMsg();
            }
            return dataTable;
        }

        /// <summary>
        /// Runs a query through ExecSQLScript, which passes it through CheckParaBySQL, and copies
        /// its first result set into a new table. The table's columns copy the result's names and
        /// .NET types. Returns null after a message box on failure.
        /// </summary>
        public DataTable GetDataTable(string sSQLScript)
        {
            DataTable dataTable = null;

            // 待执行的SQL
            // 执行SQL同时返回结果集
            if (ExecSQLScript(sSQLScript) == 0)
            {
                // 产生返回对像
                dataTable = new DataTable();

                for (int i = 0; i < m_pDataReader.FieldCount; i++)
                {
                    DataColumn column = new DataColumn(m_pDataReader.GetName(i), m_pDataReader.GetFieldType(i));
                    dataTable.Columns.Add(column);
                }

                // 存入DataTable
                try
                {
                    dataTable.BeginLoadData();
                    while (m_pDataReader.Read())
                    {
                        //创建查询需要的列集合
                        object[] row = new object[dataTable.Columns.Count];
                        m_pDataReader.GetValues(row);
                        dataTable.LoadDataRow(row, true);
                    }
                    dataTable.EndLoadData();
                }
                catch (Exception e)
                {
                    m_sLastErrorMsg = e.Message;
                    dataTable.Dispose();
                    dataTable = null;
                    // 显示出错信息
                    ShowErrorMsg();
                }
            }
            else
            {
                // 显示出错信息
                ShowErrorMsg();
            }
            return dataTable;
        }

        // 将结果集存储到数据表中
        public bool GetResultToDataTable(DataTable dt)
        {
            // Replaces the caller's columns and rows with the rest of the reader's current result
            // set, so it can follow CallSQLProc or FetchNextResultSet. Returns false after a
            // message box if loading fails, and throws when there is no connection or open reader.
            if (con == null)
            {
                throw new Exception("没有连接到数据库服务器！");
            }

            if (m_pDataReader == null || m_pDataReader.IsClosed)
            {
                throw new Exception("没有执行命令！");
            }

            dt.Columns.Clear();

            for (int i = 0; i < m_pDataReader.FieldCount; i++)
            {
                DataColumn column = new DataColumn(m_pDataReader.GetName(i), m_pDataReader.GetFieldType(i));
                dt.Columns.Add(column);
            }

            dt.Rows.Clear();

            try
            {
                dt.BeginLoadData();
                while (m_pDataReader.Read())
                {
                    //创建查询需要的列集合
                    object[] row = new object[dt.Columns.Count];
                    m_pDataReader.GetValues(row);
                    dt.LoadDataRow(row, true);
                }
                dt.EndLoadData();
            }
            catch (Exception e)
            {
                m_sLastErrorMsg = e.Message;
                // 显示出错信息
                ShowErrorMsg();
                return false;
            }
            return true;
        }

        //批量执行SQL命令
        public bool SendDataToSQLTable(string sTableName, string sFieldList, List<string> sSQLs)
        {
            // Inserts one row per list item, where each item is the text of a values list, through
            // ExecSQL without a result set. Example: table t, fields a,b and item 1,'x' run insert
            // t(a,b) values(1,'x'). It stops at the first item whose ExecSQL result is not 0.
            if (sSQLs.Count <= 0)
            {
                m_sLastErrorMsg = "函数调用错误，没有SQL批处理命令要发送!";
                return false;
            }

            string insertSql = string.Format("insert {0}({1}) values(", sTableName, sFieldList);

            bool bRet = true;
            // A transaction is started only when none is active. Inside a caller's transaction,
            // commit or rollback is left to the caller, even on failure.
            bool bOwnTransaction = !m_bIsTransaction;
            if (bOwnTransaction)
                StartTransaction();
            try
            {
                foreach (string sSQL in sSQLs)
                {
                    // 执行sql
                    bRet = ExecSQL(insertSql + sSQL + ")", false) == 0;
                    if (!bRet)
                        break;
                }

                if (bRet && bOwnTransaction)
                    CommitTransaction();
                else if (bOwnTransaction)
                    RollbackTransaction();
            }
            catch (Exception ex)
            {
                m_sLastErrorMsg = ex.Message;
                if (bOwnTransaction)
                    RollbackTransaction();
                bRet = false;
            }

            return bRet;
        }

        //获取索引的字段信息
        DataTable GetIndexColumnInfo(string sIndexname)
        {
            // Returns one row per key or included column of the indexes with this name: the column
            // name first, then every sys.index_columns field, including is_included_column.
            // Returns null if the query fails. Quotes in the name are doubled before it goes into
            // the literal.
            string sSQL = string.Format("SELECT c.name, ic.* FROM sys.indexes AS i " +
                                        "JOIN sys.index_columns AS ic ON(ic.index_id = CAST(i.index_id AS int) AND ic.object_id = i.object_id) " +
                                        "JOIN sys.columns c ON c.object_id = ic.object_id and c.column_id = ic.column_id " +
                                        "WHERE i.name = '{0}'", sIndexname.Replace("'", "''"));
            return GetDataTable(sSQL);
        }

        /// <summary>
        /// Reads a table's column and index definitions by walking sp_help's result sets in order
        /// on the shared reader, then adds included index columns and column descriptions through
        /// separate queries. dtTable gets one row per column, and dtIndex one row per index.
        /// Returns false only when sp_help fails or one of the first four result-set moves fails;
        /// later steps just leave their values empty.
        /// </summary>
        private bool GetSQLTableInfo(string sTableName, out DataTable dtTable, out DataTable dtIndex, bool bShowError = true)
        {
            dtTable = null;
            dtIndex = null;
            // A schema prefix is dropped, so dbo.T becomes T. With three parts the middle one is
            // kept.
            string[] ss = sTableName.Split('.');
            if (ss.Length > 1)
                sTableName = ss[1];
            //
            // 使用 sp_help 存储过程读取表结构，该过程一次返回多个结果集
            // 第一结果集是表字段的基本信息
            // 第二结果集是表的自增列信息
            // 第三结果集是表的主键和唯一索引信息
            // 第四结果集是表的索引基本信息
            //
            // 执行 sp_help 存储过程取表的结构信息
            //
            if (ExecSQLProc("sp_help", sTableName) != 0)            // 执行 sp_help 存储过程失败
            {
                // A nonzero result covers both a SqlException and any server message collected
                // while sp_help started.
                if (bShowError)
                    ShowErrorMsg();
                return false;
            }

            // 指向下一个返回结果集,开始读取第一结果集的信息（字段基本信息）
            if (!FetchNextResultSet())
                return false;

            // By this point one move has skipped sp_help's object summary set, so the reader sits
            // on the column set.
            dtTable = new DataTable();
            dtTable.Columns.Add("Column_name", System.Type.GetType("System.String"));
            dtTable.Columns.Add("Type", System.Type.GetType("System.String"));
            dtTable.Columns.Add("Length", System.Type.GetType("System.Int32"));
            dtTable.Columns.Add("Prec", System.Type.GetType("System.Int32"));
            dtTable.Columns.Add("Nullable", System.Type.GetType("System.String"));
            dtTable.Columns.Add("DefaultValue", System.Type.GetType("System.String"));
            dtTable.Columns.Add("Collation", System.Type.GetType("System.String"));

            // 取第一结果集中每个字段的基本信息

            dtTable.Columns.Add("Descript", System.Type.GetType("System.String"));

            while (FetchResult() > 0)
            {
                DataRow dr = dtTable.NewRow();
                // Field numbers follow sp_help's column set: 1 name, 2 type, 4 length in bytes, 5
                // precision, 6 scale, 7 nullable and 10 collation. For numeric types, Length
                // therefore ends up with the precision and Prec with the scale: decimal(18,2)
                // stores Length 18 and Prec 2.
                dr["Column_name"] = ReturnFieldValue(1);

                string sTypeName = ReturnFieldValue(2);
                dr["Type"] = sTypeName;
                dr["Length"] = ReturnFieldInt32Value(4);
                int iPrec = ReturnFieldInt32Value(5);
                if (iPrec > 0)
                {
                    dr["Length"] = iPrec;
                    dr["Prec"] = ReturnFieldInt32Value(6);
                }
                else
                {
                    // Without a precision, n-prefixed types have their byte length halved to
                    // characters: nvarchar(50) reports 100 bytes and stores 50. xml gets 0.
                    if (sTypeName.StartsWith("n"))
                        dr["Length"] = ReturnFieldInt32Value(4) / 2;
                    else if (sTypeName == "xml")
                        dr["Length"] = 0;
                }
                string s = ReturnFieldValue(7).ToLower();
                // The word no maps to NOT NULL, and any other value maps to NULL.
                dr["Nullable"] = s == "no" ? "NOT NULL" : "NULL";
                dr["Collation"] = ReturnFieldValue(10);
                dtTable.Rows.Add(dr);
            }

            //
            // 转向下一个返回结果，第二结果集是自增列信息
            //
            if (!FetchNextResultSet())
                return false;

            // The identity set names the identity column with its seed and increment. The matching
            // column's Nullable text is replaced with, for example, IDENTITY(1,1), and the script
            // prints that in the nullability slot. A name that matches no column changes nothing.
            while (FetchResult() > 0)
            {
                string name = ReturnFieldValue(1);
                foreach (DataRow dr in dtTable.Rows)
                {
                    if (Convert.ToString(dr["Column_name"]) == name)
                    {
                        dr["Nullable"] = string.Format("IDENTITY({0},{1})", ReturnFieldInt32Value(2), ReturnFieldInt32Value(3));
                    }
                }
            }

            //
            // 转到下一个返回结果，第三结果集是主键和唯一值
            //
            if (!FetchNextResultSet())
                return false;

            //
            // 跳过没用的信息
            //
            if (!FetchNextResultSet())
                return false;
            //
            // 第四结果集是表的惟一索引的基本信息
            //
            bool bRet = true;
            dtIndex = new DataTable();
            dtIndex.Columns.Add("index_name", System.Type.GetType("System.String"));
            dtIndex.Columns.Add("index_keys", System.Type.GetType("System.String"));
            dtIndex.Columns.Add("index_description", System.Type.GetType("System.String"));
            dtIndex.Columns.Add("Include", System.Type.GetType("System.String"));
            // 取第四结果集中每个索引的信息
            if (FetchNextResultSet())
            {
                // The first field name separates an index set from the set after it. When it is
                // not index_name, the set just reached is taken as the constraint set, and bRet
                // false stops the extra move below.
                if (GetFieldName(1) == "index_name")
                {
                    while (FetchResult() > 0)
                    {
                        DataRow dr = dtIndex.NewRow();
                        dr["index_name"] = ReturnFieldValue(1);
                        // sp_help marks descending key columns with (-), so a, b(-) becomes a, b
                        // desc.
                        dr["index_keys"] = ReturnFieldValue(3).Replace("(-)", " desc");
                        dr["index_description"] = ReturnFieldValue(2);

                        dtIndex.Rows.Add(dr);
                    }
                    bRet = true;
                }
                else
                {
                    bRet = false;
                }
            }

            // 取约束结果集中的默认值
            if (bRet)
                bRet = FetchNextResultSet();
            else
                bRet = true;

            // bRet is true here either after moving past the index set or when the current set
            // already is the constraint set. A failed move means there are no more sets and skips
            // the loop.
            if (bRet)
            {
                while (FetchResult() > 0)
                {
                    // Field 1 is the constraint type text, for example DEFAULT on column X.
                    string constraint = ReturnFieldValue(1);
                    // Only default constraints are read. Keys, CHECK constraints and the second
                    // row of a foreign key, whose type is blank, are skipped.
                    if (constraint.StartsWith("DEFAULT "))
                    {
                        String[] strs = constraint.Split(' ');
                        // Default constraints are described as "DEFAULT on column X", so the
                        // fourth space-separated word is the column name.
                        string columnname = strs[3];
                        foreach (DataRow dr in dtTable.Rows)
                        {
                            if (Convert.ToString(dr["Column_name"]) == columnname)
                            {
                                // Field 7 holds the constraint's definition text.
                                string defValue = ReturnFieldValue(7);
                                int pos = defValue.IndexOf("as");
                                // A bound default's text, which does not start with "(", is kept
                                // from three characters past "as". This drops "as" together with
                                // the character that follows it.
                                if (pos > 0 && !defValue.StartsWith("("))
                                    defValue = defValue.Substring(pos + 3);
                                else
                                {
                                    // An inline default loses all its parentheses: ((0)) becomes 0
                                    // and ('abc') becomes 'abc'. (getdate()) becomes getdate,
                                    // which the next step turns back into getdate().
                                    defValue = defValue.Replace('(', ' ');
                                    defValue = defValue.Replace(')', ' ').Trim();
                                }
                                if (defValue == "getdate")
                                    defValue += "()";

                                dr["DefaultValue"] = defValue;
                                break;
                            }
                        }
                    }
                }
            }

            // Each index runs one more query through GetDataTable, which replaces the shared
            // reader; sp_help's sets are finished by then. Included columns are joined with
            // commas, such as c,d, into Include.
            foreach (DataRow dr in dtIndex.Rows)
            {
                string indexname = Convert.ToString(dr["index_name"]);
                DataTable dti = GetIndexColumnInfo(indexname);
                if (dti != null && dti.Columns.Count > 0)
                {
                    string include = "";
                    foreach (DataRow di in dti.Rows)
                    {
                        if (Convert.ToBoolean(di["is_included_column"]))
                        {
                            if (include == string.Empty)
                                include = Convert.ToString(di["name"]);
                            else
                                include += "," + Convert.ToString(di["name"]);
                        }
                    }
                    if (string.Empty != include)
                        dr["Include"] = include;
                }
            }

            // Descriptions come from extended properties joined to the table's columns in database
            // m_sDataBaseName, where {1} is that name and {0} the table name with quotes doubled.
            // ExecSQLScript returns 0 or a negative code, so >= 0 means the query ran.
            string sColSQL = string.Format("SELECT a.name,g.value FROM {1}.sys.columns a " +
                                           "LEFT JOIN {1}.sys.sysobjects d ON a.object_id = d.id " +
                                           "LEFT JOIN {1}.sys.extended_properties g on a.object_id = g.major_id and a.column_id = g.minor_id  " +
                                           "WHERE d.name = '{0}'", sTableName.Replace("'", "''"), m_sDataBaseName);

            if (ExecSQLScript(sColSQL) >= 0)
            {
                while (FetchResult() > 0)
                {
                    foreach (DataRow dr in dtTable.Rows)
                    {
                        // The first table column with a matching name takes the description, and
                        // the search stops there.
                        if (Convert.ToString(dr["Column_name"]) == ReturnFieldValue(1))
                        {
                            dr["Descript"] = ReturnFieldValue(2);
                            break;
                        }
                    }
                }
            }
            return true;
        }

        //得到数据表的创建脚本
        public string GetDBTableScript(string sTableName, bool bShowError = true)
        {
            // Builds a script that recreates a table from an optional drop block, a CREATE TABLE
            // with one aligned line per column, optional sp_addextendedproperty calls and one
            // CREATE INDEX per index, each part closed by go. Three ConvertPara switches choose
            // the optional parts. If reading the table fails, it returns the last error text when
            // bShowError is false and an empty string when it is true.
            string script = string.Empty;
            string tableDesc = string.Empty;
            if (ConfigHelper.Config.ConvertPara.IncludePropertyDDL)
            {
                // An extended property with minor_id 0 belongs to the table itself rather than a
                // column. Its value becomes a -- line above CREATE TABLE.
                string sPSQL = "SELECT value FROM " + m_sDataBaseName + ".sys.extended_properties where major_id = OBJECT_ID('" + sTableName.Replace("'", "''") + "') and minor_id = 0";
                if (ExecSQLScript(sPSQL) >= 0)
                {
                    if (FetchResult() > 0)
                    {
                        tableDesc = ReturnFieldValue(1);
                    }
                }
            }

            if (ConfigHelper.Config.ConvertPara.IncludeDropDDL)
            {
                // DropDDLRemark writes the same drop block with every line turned into a --
                // comment.
                if (ConfigHelper.Config.ConvertPara.DropDDLRemark)
                    script = "--if exists (select * from sysobjects where name = '" + sTableName + "')\n" + "--" +
                             "\tdrop table " + sTableName + "\n--go\n\n";
                else
                    script = "if exists (select * from sysobjects where name = '" + sTableName + "')\n" + "" +
                             "\tdrop table " + sTableName + "\ngo\n\n";
            }

            if (string.IsNullOrEmpty(tableDesc))
                script += "CREATE TABLE " + sTableName + "\n(\n";
            else
                script += "--" + tableDesc + "\nCREATE TABLE " + sTableName + "\n(\n";
            DataTable dtTable;
            DataTable dtIndex;
            if (!GetSQLTableInfo(sTableName, out dtTable, out dtIndex, bShowError))
            {
                if (!bShowError)
                    return m_sLastErrorMsg;
                else
                    return string.Empty;
            }

            foreach (DataRow dr in dtTable.Rows)
            {
                string defValue = Tools.ToString(dr["DefaultValue"]);
                // Each column line ends with a comma, after the default text when there is one, as
                // in default 0,.
                if (defValue.Length > 0)
                    defValue = "default " + defValue;
                defValue += ",";
                string desc = Tools.ToString(dr["Descript"]);
                desc = desc.Replace("\r\n", "\n");
                // Descriptions that span lines continue on new lines indented by tabs and prefixed
                // with --, so each line stays a SQL comment.
                desc = desc.Replace("\n", "\n\t\t\t\t\t--");
                string sType = Tools.ToString(dr["Type"]);
                if (sType == "varchar" || sType == "char"
                    || sType == "nvarchar" || sType == "nchar")
                {
                    sType = string.Format("{0}({1})", dr["Type"], dr["Length"]);
                    // Fields are left-aligned in widths 30, 18, 15 and 20 for name, type,
                    // nullability or identity, and default. Example: id, int, IDENTITY(1,1) and no
                    // default give a tab, then id plus 28 spaces, int plus 15 spaces,
                    // IDENTITY(1,1) plus 2 spaces, and a comma plus 19 spaces.
                    if (string.IsNullOrEmpty(desc))
                        script += string.Format("\t{0,-30}{1,-18}{2,-15}{3,-20}", dr["Column_name"], sType, dr["Nullable"], defValue) + "\n";
                    else
                        script += string.Format("\t{0,-30}{1,-18}{2,-15}{3,-20}--{4}", dr["Column_name"], sType, dr["Nullable"], defValue, desc) + "\n";
                }
                else
                {
                    int iPrec = Tools.ToInt32(dr["Prec"]);
                    // With a positive Prec, time prints only Prec, as in time(7). Other types
                    // print Length and Prec, which hold precision and scale, as in decimal(18,2).
                    // Types without a precision print the bare type name.
                    if (iPrec > 0 && sType == "time")
                        sType = string.Format("{0}({1})", dr["Type"], dr["Prec"]);
                    else if (iPrec > 0)
                        sType = string.Format("{0}({1},{2})", dr["Type"], dr["Length"], dr["Prec"]);
                    else
                        sType = string.Format("{0}", sType);

                    if (string.IsNullOrEmpty(desc))
                        script += string.Format("\t{0,-30}{1,-18}{2,-15}{3,-20}", dr["Column_name"], sType, dr["Nullable"], defValue) + "\n";
                    else
                        script += string.Format("\t{0,-30}{1,-18}{2,-15}{3,-20}--{4}", dr["Column_name"], sType, dr["Nullable"], defValue, desc) + "\n";
                }
            }
            script += ")\ngo\n\n";

            if (ConfigHelper.Config.ConvertPara.IncludePropertyDDL)
            {
                bool bAddExtent = false;
                if (!string.IsNullOrEmpty(tableDesc))
                {
                    // The table description becomes an MS_Description extended property at the dbo
                    // table level, with quotes doubled for the N'' literal.
                    script += "exec sp_addextendedproperty N'MS_Description', N'" + tableDesc.Replace("'", "''") + "', N'User', N'dbo', N'Table', N'" + sTableName + "'\n";
                    bAddExtent = true;
                }
                foreach (DataRow dr in dtTable.Rows)
                {
                    // CRLF pairs are removed from column descriptions before they go into the
                    // single-line literal.
                    string desc = Tools.ToString(dr["Descript"]).Replace("\r\n", "");
                    if (!string.IsNullOrEmpty(desc))
                    {
                        desc = desc.Replace("'", "''");
                        string sColName = Tools.ToString(dr["Column_name"]);
                        script += "exec sp_addextendedproperty N'MS_Description', N'" + desc + "', N'Schema', N'dbo', N'Table', N'" + sTableName + "'," +
                                  " N'Column', N'" + sColName + "'\n";
                        bAddExtent = true;
                    }
                }
                // go is added only when at least one property call was written.
                if (bAddExtent)
                    script += "go\n\n";
            }

            foreach (DataRow dr in dtIndex.Rows)
            {
                if (Tools.ToString(dr["index_name"]) == "")
                    script = script ?? "";
                // index_description is split into words after its commas are removed. Example:
                // clustered, unique, primary key located on PRIMARY gives clustered and unique, so
                // the line reads CREATE unique clustered INDEX name ON T(keys). nonclustered
                // located on PRIMARY gives CREATE nonclustered INDEX name ON T(keys).
                string[] descs = Tools.ToString(dr["index_description"]).Replace(",", "").Split(' ');
                if (descs[1].StartsWith("unique"))
                    script += string.Format("CREATE {0} {1} INDEX {2} ON {4}({3})\n", descs[1], descs[0], Tools.ToString(dr["index_name"]), dr["index_keys"], sTableName);
                else
                    script += string.Format("CREATE {0} INDEX {1} ON {3}({2})\n", Tools.ToString(dr["index_description"]).Split(' ')[0], Tools.ToString(dr["index_name"]), dr["index_keys"], sTableName);
            }

            // A single go closes all the index lines.
            if (dtIndex.Rows.Count > 0)
                script += "go\n";

            return script;
        }

        //得到数据库T-SQL脚本
        public string GetDBNotTableScript(string sObjectName, string sObjectType, bool bShowError = true)
        {
            // Builds a drop-and-recreate script for a module object from its sys.sql_modules
            // definition in m_sDataBaseName. sObjectType is used as the drop keyword, for example
            // procedure. When the object has no row, or its definition is too short, a message
            // text is returned instead of a script.
            string sql = "select definition from " + m_sDataBaseName + ".sys.sql_modules where object_id = object_id('" + (sObjectName ?? "").Replace("'", "''") + "')";

            // ExecSQLScript returns a negative ErrorCode on failure. With bShowError the error is
            // also shown, and returned inside a print statement so that the result still runs as a
            // script.
            if (ExecSQLScript(sql) < 0)
            {
                if (bShowError)
                {
                    ShowErrorMsg();
                    return string.Format("print \"{0}\"\n", GetLastErrorMessage());
                }
                else
                    return m_sLastErrorMsg;
            }

            string script = "if exists(select * from " + m_sDataBaseName + ".sys.sysobjects where name='" + sObjectName + "')\n" +
                            "   drop " + sObjectType + " " + sObjectName + "\n" +
                            "go\n\n";
            string sql_msg;
            // Only the first row is read; object_id names at most one module.
            if (FetchResult() > 0)
            {
                sql_msg = ReturnFieldValue(1).Trim('\n', ' ', '\r', '\t') + "\ngo\n";
            }
            else
                return "对象'" + sObjectName + "'不存在！";

            // The added text is the trimmed definition plus \ngo\n, which is four characters. The
            // test therefore passes only for a definition of at least two characters after
            // trimming, and an empty one gives exactly four and returns the message.
            if (sql_msg.Length > 5)
                script += sql_msg;
            else
                return "对象'" + sObjectName + "'文本SQL脚本已加密！";

            return script;
        }

        /// <summary>
        /// 把msData指向的数据保存到参数中indicated的字段里
        /// </summary>
        /// <param name="sTableName">保存数据的表名称</param>
        /// <param name="sColumnName">保存数据的字段名称</param>
        /// <param name="sWhere">定位记录的where条件，必须是能够唯一确定一条记录</param>
        public bool SaveBinDataToTable(string sTableName, string sColumnName, string sWhere, MemoryStream msData)
        {
            // Writes a stream into a text, ntext or image column of the single row that sWhere
            // matches. An empty or null stream sets the column to NULL. Otherwise the column's
            // text pointer is fetched and the data is written in 10 KB UPDATETEXT blocks inside a
            // new transaction, committed after the last block. A SqlException rolls back and
            // returns false.
            if (con == null)
            {
                m_sLastErrorMsg = "没有连接到数据库服务器！";
                return false;
            }

            if (m_bLogined == false)
            {
                return false;
            }

            // This NULL update runs in a caller's active transaction, if there is one, and is not
            // wrapped in a new transaction.
            if (msData == null || msData.Length <= 0)
            {
                // 没有数据时将字段置为空
                string sSQL = string.Format("update {0} set {1} = null where {2}", sTableName, sColumnName, sWhere);
                SqlCommand cmdSQL = new SqlCommand(sSQL, con);
                cmdSQL.CommandTimeout = m_iTimeOut;
                if (m_bIsTransaction && m_pTransaction != null)
                    cmdSQL.Transaction = m_pTransaction;
                try
                {
                    cmdSQL.ExecuteNonQuery();
                }
                catch (SqlException e)
                {
                    m_sLastErrorMsg = e.Message;
                    return false;
                }
                return true;
            }


            string prv_strSQL = string.Format("select @Pointer = TEXTPTR({0}) from {1} where {2}", sColumnName, sTableName, sWhere);
            SqlCommand prv_sqlCommand = new SqlCommand(prv_strSQL, con);
            prv_sqlCommand.CommandTimeout = m_iTimeOut;
            if (m_bIsTransaction && m_pTransaction != null)
                prv_sqlCommand.Transaction = m_pTransaction;
            // The output parameter receives the 16-byte text pointer that UPDATETEXT needs to
            // address the column value.
            SqlParameter prv_Text_ptr = prv_sqlCommand.Parameters.Add("@Pointer", SqlDbType.Binary, 16);
            prv_Text_ptr.Direction = ParameterDirection.Output;
            prv_sqlCommand.CommandType = CommandType.Text;

            // StartTransaction closes an open reader, and the pointer command is enlisted in the
            // transaction it opens.
            StartTransaction();
            prv_sqlCommand.Transaction = m_pTransaction;
            try
            {
                prv_sqlCommand.ExecuteNonQuery();
                // Grab the binary pointer
                object prv_BinaryPtr = prv_Text_ptr.Value;

                prv_sqlCommand.Dispose();
                // UPDATETEXT arguments are the table and column, the pointer, the insert offset, a
                // delete length of NULL and the data. Each call therefore removes the bytes from
                // @Offset to the end, the old value on the first call, and writes the block there.
                prv_strSQL = string.Format("UpdateText {0}.{1} @Pointer @Offset NULL @Bytes", sTableName, sColumnName);
                prv_sqlCommand = new SqlCommand(prv_strSQL, con);
                prv_sqlCommand.CommandTimeout = m_iTimeOut;
                if (m_bIsTransaction && m_pTransaction != null)
                    prv_sqlCommand.Transaction = m_pTransaction;
                //数据按照block size为10k进行传送
                int prv_intBlockSize = 10 * 1024;
                prv_Text_ptr = prv_sqlCommand.Parameters.Add("@Pointer", SqlDbType.Binary, 16);
                SqlParameter prv_Bytes = prv_sqlCommand.Parameters.Add("@Bytes", SqlDbType.Image, prv_intBlockSize);
                SqlParameter prv_Offset = prv_sqlCommand.Parameters.Add("@Offset", SqlDbType.Int);

                // The pointer from the first command is passed unchanged to every block write.
                prv_Text_ptr.Value = prv_BinaryPtr;
                prv_Offset.Value = 0;

                // One buffer serves every block. Setting Size to the bytes just read limits what
                // is sent, so leftover bytes from the previous block are not written. Example:
                // 25,000 bytes go as 10,240 at offset 0, 10,240 at 10,240 and 4,520 at 20,480.
                byte[] prv_Buffer = new byte[prv_intBlockSize];
                msData.Seek(0, SeekOrigin.Begin);
                int prv_intOffset = 0;
                while (prv_intOffset < msData.Length)
                { // look for data to copy
                    // A read never asks for more than what remains, so the loop ends when the
                    // offset reaches the stream length. A short read only advances the offset by
                    // what arrived.
                    int prv_iRead = msData.Read(prv_Buffer, 0, (int)Math.Min(msData.Length - prv_intOffset, prv_intBlockSize));
                    if (prv_iRead <= 0)
                    { // no data to copy
                        break;
                    }
                    prv_Bytes.Size = prv_iRead;
                    prv_Bytes.Value = prv_Buffer;
                    prv_Offset.Value = prv_intOffset;
                    prv_sqlCommand.ExecuteNonQuery();
                    prv_intOffset += prv_iRead;

                }
                CommitTransaction();

            }
            catch (SqlException e)
            {
                RollbackTransaction();
                m_sLastErrorMsg = e.Message;
                return false;
            }
            return true;
        }

        // 事务处理
        bool m_bIsTransaction = false;
        /// <summary>
        /// Active transaction, attached by the command methods while m_bIsTransaction is true.
        /// Commit and rollback clear the flag but keep this reference.
        /// </summary>
        SqlTransaction m_pTransaction = null;

        /// <summary>
        /// Closes the open reader, because a connection cannot begin a transaction while a reader
        /// is open, then begins one and sets the flag. It returns the flag, which is false with the
        /// error text set on a SqlException. Later commands on this instance enlist until commit or
        /// rollback.
        /// </summary>
        public bool StartTransaction()

        {
            try
            {
                if (m_pDataReader != null && !m_pDataReader.IsClosed)
                    m_pDataReader.Close();

                // 开始一事务
                m_pTransaction = con.BeginTransaction();
                m_bIsTransaction = true;
            }
            catch (SqlException e)
            {
                m_sLastErrorMsg = e.Message;
                m_bIsTransaction = false;
            }

            return m_bIsTransaction;
        }

        /// <summary>
        /// Commits only when the flag and transaction are set, closing the reader first because a
        /// commit cannot run while a reader is open on the connection.
        /// </summary>
        public bool CommitTransaction()
        {
            try
            {
                if (m_bIsTransaction && m_pTransaction != null)
                {
                    if (m_pDataReader != null && !m_pDataReader.IsClosed)
                        m_pDataReader.Close();

                    m_pTransaction.Commit();
                    m_bIsTransaction = false;
                }

            }
            catch (SqlException e)
            {
                m_sLastErrorMsg = e.Message;
                m_bIsTransaction = false;
                return false;
            }
            // Returns true when no transaction remains flagged, including when none was open.
            // A failed commit clears the flag too, but returns false.
            return !m_bIsTransaction;
        }

        /// <summary>
        /// Rolls back the active transaction and clears the flag. A SqlException also clears the
        /// flag and records the error text.
        /// </summary>
        public bool RollbackTransaction()
        {
            try
            {
                if (m_bIsTransaction && m_pTransaction != null)
                {
                    // 回滚一事务
                    m_pTransaction.Rollback();
                    m_bIsTransaction = false;

                }
            }

            catch (SqlException e)
            {
                m_sLastErrorMsg = e.Message;
                m_bIsTransaction = false;
            }
            // True means the flag is cleared, whether or not a rollback actually ran.
            return !m_bIsTransaction;
        }

        //设置数据库接收消息的窗口句柄
        public void SetInfoMessageWindow(IntPtr hwnd)
        {
            // Pass IntPtr.Zero to stop the notices.
            m_hwndDBInfo = hwnd;
        }

        //取消息
        public List<string> GetInfoMessage()
        {
            // Returns the list itself, not a copy. The next command clears it, and after Dispose
            // it is null.
            return m_SqlErrors;
        }

        /// <summary>
        /// Closes the connection but keeps the object, so ReDBLogin can reopen it with the stored
        /// settings.
        /// </summary>
        public void Close()
        {
            if (con != null)
                // 释放连接
                con.Close();
        }

        /// <summary>
        /// Releases the connection and sets it to null. After that the command methods report -10
        /// or false, the read methods throw, and the message list is null.
        /// </summary>
        public void Dispose()
        {
            if (con != null)
            {
                m_SqlErrors = null;
                con.Dispose();
                con = null;
            }
        }
    }
}
