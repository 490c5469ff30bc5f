/*
 * Exercises the main window through its controls as a user would: filling text boxes, clicking
 * buttons and reading the log box. The start test converts a folder tree through the conversion
 * server and waits on the button caption. The export test connects to the SQL Server test server,
 * picks a database and objects, and writes their scripts into the import folder. The last two
 * tests check that bad parameters are reported in the log straight after the click, with no
 * message pumping.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TSQL2PLSQL.Tests
{
    public class FrmMainTests
    {
        [Fact]
        public void StartButtonConvertsTheFolderThroughTheServer()
        {
            string dir = TestHost.NewConfig();
            ConfigHelper.Config.ServerUrl = TestHost.StubUrl;
            Directory.CreateDirectory(Path.Combine(dir, "in", "sub"));
            // a.sql holds two statements with CRLF endings and both go and GO separators; b.sql
            // sits in a subfolder and uses LF.
            File.WriteAllText(Path.Combine(dir, "in", "a.sql"), "create table t(id int)\r\ngo\r\ncreate view v as select id from t\r\nGO\r\n");
            File.WriteAllText(Path.Combine(dir, "in", "sub", "b.sql"), "create procedure p as select 1\ngo\n");

            using (FrmMain frm = new FrmMain())
            {
                frm.Show();
                TestHost.Find<TextBox>(frm, "txtScriptImportFloder").Text = Path.Combine(dir, "in");
                TestHost.Find<TextBox>(frm, "txtScriptImportFileExt").Text = "sql";
                // Without this box checked, sub/b.sql would not be found.
                TestHost.Find<CheckBox>(frm, "ckbScriptImportIncludeSubFloder").Checked = true;
                TestHost.Find<TextBox>(frm, "txtScriptExportFloder").Text = Path.Combine(dir, "out");
                TestHost.Find<TextBox>(frm, "txtScriptExportFileExt").Text = "plsql";
                Button btnConvert = TestHost.Find<Button>(frm, "btnConvert");

                btnConvert.PerformClick();
                // The caption switches to the stop text while the batch runs and back to the start
                // text when it ends, which the next line waits for.
                Assert.Equal("停止转换", btnConvert.Text);
                TestHost.PumpUntil(() => btnConvert.Text == "开始转换");

                // Each go or GO line becomes / and the original line endings are kept; the output
                // mirrors the sub folder and takes the plsql extension.
                Assert.Equal("create table t(id int)\r\n/\r\ncreate view v as select id from t\r\n/\r\n", File.ReadAllText(Path.Combine(dir, "out", "a.plsql")));
                Assert.Equal("create procedure p as select 1\n/\n", File.ReadAllText(Path.Combine(dir, "out", "sub", "b.plsql")));
                string log = TestHost.Find<RichTextBox>(frm, "rtbLog").Text;
                Assert.Contains("共 2 个对象 2 条语句", log);
                Assert.Contains("本次共转换成功 2 文件，转换失败 0 个文件.", log);
            }
        }

        [Fact]
        public void ExportWritesTheScriptsOfTheCheckedObjectsFromTheDatabase()
        {
            string dir = TestHost.NewConfig();
            using (FrmMain frm = new FrmMain())
            {
                frm.Show();
                TestHost.Find<TextBox>(frm, "txtDBServerAddress").Text = "127.0.0.1";
                // The test SQL Server is started on its loopback port the first time this property
                // is read.
                TestHost.Find<TextBox>(frm, "txtDBServerPort").Text = TestHost.SampleSqlServerPort.ToString();
                TestHost.Find<TextBox>(frm, "txtDBLoginUserName").Text = "sa";
                TestHost.Find<TextBox>(frm, "txtDBLoginUserPassword").Text = "StandIn#2026";
                TestHost.Find<TextBox>(frm, "txtScriptImportFloder").Text = Path.Combine(dir, "in");
                TestHost.Find<TextBox>(frm, "txtScriptImportFileExt").Text = "sql";

                TestHost.Find<Button>(frm, "btnConnect").PerformClick();
                ComboBox cbDatabase = TestHost.Find<ComboBox>(frm, "cbDatabase");
                // The sample catalogue offers one database, Shop.
                Assert.Equal(new[] { "Shop" }, cbDatabase.Items.Cast<string>());
                cbDatabase.SelectedIndex = 0;
                CheckedListBox clbObjects = TestHost.Find<CheckedListBox>(frm, "clbObjects");
                // Objects are listed in this order, so indexes 3 and 4 check Orders and V_Orders.
                Assert.Equal(new[] { "F_Total", "P_AddOrder", "TR_Orders", "Orders", "V_Orders" }, clbObjects.Items.Cast<string>());
                clbObjects.SetItemChecked(3, true);
                clbObjects.SetItemChecked(4, true);
                // Export writes each checked object to a file named after it with a .sql extension
                // in the import folder.
                TestHost.Find<Button>(frm, "btnExport").PerformClick();

                // The table script carries the identity column, the column remark as a trailing --
                // comment, the defaults and both indexes.
                string table = File.ReadAllText(Path.Combine(dir, "in", "Orders.sql"));
                Assert.Contains("CREATE TABLE Orders", table);
                Assert.Matches(@"\bid\s+int\s+IDENTITY\(1,1\)", table);
                Assert.Matches(@"customer\s+nvarchar\(50\)\s+NULL\s+,\s+--客户名称", table);
                Assert.Matches(@"amount\s+decimal\(18,2\)\s+NOT NULL\s+default 0,", table);
                Assert.Contains("default getdate(),", table);
                Assert.Contains("CREATE unique clustered INDEX PK_Orders ON Orders(id)", table);
                Assert.Contains("CREATE nonclustered INDEX IX_Orders_created ON Orders(created desc)", table);
                string view = File.ReadAllText(Path.Combine(dir, "in", "V_Orders.sql"));
                // The view script drops the view before creating it again, with each part ended by
                // a go line.
                Assert.Contains("drop view V_Orders\ngo\n\nCREATE VIEW V_Orders AS\nSELECT id, customer, amount FROM Orders\ngo\n", view);
                string log = TestHost.Find<RichTextBox>(frm, "rtbLog").Text;
                Assert.Contains("数据库 Shop 中共有 5 个对象。", log);
                // The log lists the full path of each file written.
                Assert.Contains(Path.Combine(dir, "in", "Orders.sql"), log);
                Assert.Contains(Path.Combine(dir, "in", "V_Orders.sql"), log);
            }
        }

        [Fact]
        public void ConnectWithoutServerAddressLogsParameterError()
        {
            TestHost.NewConfig();
            using (FrmMain frm = new FrmMain())
            {
                frm.Show();
                TestHost.Find<TextBox>(frm, "txtDBLoginUserName").Text = "sa";
                TestHost.Find<Button>(frm, "btnConnect").PerformClick();
                // Reported straight after the click, since no server address was entered.
                Assert.Contains("连接数据库的参数错误。", TestHost.Find<RichTextBox>(frm, "rtbLog").Text);
            }
        }

        [Fact]
        public void ExportWithoutImportFolderLogsItAndKeepsTheWindow()
        {
            TestHost.NewConfig();
            using (FrmMain frm = new FrmMain())
            {
                frm.Show();
                // Whitespace alone counts as an empty folder.
                TestHost.Find<TextBox>(frm, "txtScriptImportFloder").Text = "  ";
                TestHost.Find<Button>(frm, "btnExport").PerformClick();
                Assert.Contains("导入文件夹 不能为空！", TestHost.Find<RichTextBox>(frm, "rtbLog").Text);
            }
        }
    }
}
