using System.IO;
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
            File.WriteAllText(Path.Combine(dir, "in", "a.sql"), "create table t(id int)\r\ngo\r\ncreate view v as select id from t\r\nGO\r\n");
            File.WriteAllText(Path.Combine(dir, "in", "sub", "b.sql"), "create procedure p as select 1\ngo\n");

            using (FrmMain frm = new FrmMain())
            {
                frm.Show();
                TestHost.Find<TextBox>(frm, "txtScriptImportFloder").Text = Path.Combine(dir, "in");
                TestHost.Find<TextBox>(frm, "txtScriptImportFileExt").Text = "sql";
                TestHost.Find<CheckBox>(frm, "ckbScriptImportIncludeSubFloder").Checked = true;
                TestHost.Find<TextBox>(frm, "txtScriptExportFloder").Text = Path.Combine(dir, "out");
                TestHost.Find<TextBox>(frm, "txtScriptExportFileExt").Text = "plsql";
                Button btnConvert = TestHost.Find<Button>(frm, "btnConvert");

                btnConvert.PerformClick();
                Assert.Equal("停止转换", btnConvert.Text);
                TestHost.PumpUntil(() => btnConvert.Text == "开始转换");

                Assert.Equal("create table t(id int)\r\n/\r\ncreate view v as select id from t\r\n/\r\n", File.ReadAllText(Path.Combine(dir, "out", "a.plsql")));
                Assert.Equal("create procedure p as select 1\n/\n", File.ReadAllText(Path.Combine(dir, "out", "sub", "b.plsql")));
                string log = TestHost.Find<RichTextBox>(frm, "rtbLog").Text;
                Assert.Contains("共 2 个对象 2 条语句", log);
                Assert.Contains("本次共转换成功 2 文件，转换失败 0 个文件.", log);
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
                Assert.Contains("连接数据库的参数错误。", TestHost.Find<RichTextBox>(frm, "rtbLog").Text);
            }
        }
    }
}
