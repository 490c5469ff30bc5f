/*
 * Drives FileBatchConvert directly against a main window, checking folder validation, per-file
 * failures and output encoding. Each test builds a fresh config folder and points
 * ConfigHelper.Config.ServerUrl at the conversion server or at a port where nothing listens. It
 * then calls CheckEnabledExec before Start and pumps window messages until the log shows the text
 * it treats as the end of the batch. Results are read from CheckEnabledExec's return value, the
 * log box and the files under out.
 */
using System.IO;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace TSQL2PLSQL.Tests
{
    public class FileBatchConvertTests
    {
        /// <summary>Converts the folder in through FileBatchConvert and returns the main window's log.</summary>
        private static string Convert(string dir)
        {
            using (FrmMain frm = new FrmMain())
            {
                frm.Show();
                // The pack gets the config's ConvertPara, which is how a UTF8Format value set by a
                // test reaches the conversion.
                FileBatchConvert convert = new FileBatchConvert(frm, new HTTPScriptPack() { ConvertPara = ConfigHelper.Config.ConvertPara });
                // CheckEnabledExec must run before Start; here it returns 1, the count of matching
                // files, and takes extensions in the *.sql form as well as the bare sql used
                // elsewhere.
                Assert.Equal(1, convert.CheckEnabledExec(Path.Combine(dir, "in"), "*.sql", false, Path.Combine(dir, "out"), "*.txt"));
                convert.Start();
                RichTextBox log = TestHost.Find<RichTextBox>(frm, "rtbLog");
                // Start returns before the batch is done, so the test pumps messages until the log
                // holds the text marking the end of the batch.
                TestHost.PumpUntil(() => log.Text.Contains("总费用"));
                return log.Text;
            }
        }

        private static string WriteSource(Encoding encoding)
        {
            string dir = TestHost.NewConfig();
            Directory.CreateDirectory(Path.Combine(dir, "in"));
            // One statement ended by a go line, with a non-ASCII table name so that the chosen
            // encoding changes the bytes on disk.
            File.WriteAllText(Path.Combine(dir, "in", "a.sql"), "create table 表(id int)\ngo\n", encoding);
            return dir;
        }

        [Fact]
        public void FoldersAreCheckedBeforeConverting()
        {
            string dir = TestHost.NewConfig();
            using (FrmMain frm = new FrmMain())
            {
                frm.Show();
                FileBatchConvert convert = new FileBatchConvert(frm, new HTTPScriptPack());
                // The result is -1 when the import folder does not exist and -2 when the export
                // folder is empty.
                Assert.Equal(-1, convert.CheckEnabledExec(Path.Combine(dir, "missing"), "sql", true, dir, "txt"));
                Assert.Equal(-2, convert.CheckEnabledExec(dir, "sql", true, "", "txt"));
                RichTextBox log = TestHost.Find<RichTextBox>(frm, "rtbLog");
                // Pumps until the empty-folder message reaches the log, then checks that the
                // earlier message names the missing folder.
                TestHost.PumpUntil(() => log.Text.Contains("不能为空"));
                Assert.Contains("missing 不存在！", log.Text);
            }
        }

        [Fact]
        public void FileIsFailedWhenTheServerDoesNotAnswer()
        {
            string dir = WriteSource(Encoding.UTF8);
            // A port that was just found free, so nothing answers there and the request fails.
            ConfigHelper.Config.ServerUrl = "http://127.0.0.1:" + TestHost.FreePort() + "/";
            string log = Convert(dir);
            Assert.Contains("转换失败:", log);
            Assert.Contains("本次共转换成功 0 文件，转换失败 1 个文件.", log);
            // The out folder is not created when no file converts.
            Assert.False(Directory.Exists(Path.Combine(dir, "out")));
        }

        [Fact]
        public void FileRemovedBeforeItIsReadIsFailedAndTheBatchGoesOn()
        {
            string dir = WriteSource(Encoding.UTF8);
            File.WriteAllText(Path.Combine(dir, "in", "b.sql"), "select 1\n");
            ConfigHelper.Config.ServerUrl = TestHost.StubUrl;
            using (FrmMain frm = new FrmMain())
            {
                frm.Show();
                FileBatchConvert convert = new FileBatchConvert(frm, new HTTPScriptPack() { ConvertPara = ConfigHelper.Config.ConvertPara });
                // The count of 2 is fixed here and a.sql is deleted afterwards, so Start still
                // tries a.sql and fails to read it while b.sql converts.
                Assert.Equal(2, convert.CheckEnabledExec(Path.Combine(dir, "in"), "sql", false, Path.Combine(dir, "out"), "txt"));
                File.Delete(Path.Combine(dir, "in", "a.sql"));
                convert.Start();
                RichTextBox log = TestHost.Find<RichTextBox>(frm, "rtbLog");
                TestHost.PumpUntil(() => log.Text.Contains("总费用"));
                Assert.Contains("a.sql 读取失败:", log.Text);
                Assert.Contains("本次共转换成功 1 文件，转换失败 1 个文件.", log.Text);
                Assert.True(File.Exists(Path.Combine(dir, "out", "b.txt")));
            }
        }

        [Fact]
        public void OutputEncodingFollowsUTF8Format()
        {
            // The source is UTF-16 little-endian; without UTF8Format the output starts with the FF
            // FE byte order mark, and the go line becomes /.
            string dir = WriteSource(Encoding.Unicode);
            ConfigHelper.Config.ServerUrl = TestHost.StubUrl;
            Convert(dir);
            byte[] bytes = File.ReadAllBytes(Path.Combine(dir, "out", "a.txt"));
            Assert.Equal(new byte[] { 0xFF, 0xFE }, new[] { bytes[0], bytes[1] });
            Assert.Equal("create table 表(id int)\n/\n", File.ReadAllText(Path.Combine(dir, "out", "a.txt")));

            // WriteSource reloads ConfigHelper.Config from a new folder, which is why ServerUrl is
            // set again and UTF8Format is set after that call.
            dir = WriteSource(Encoding.Unicode);
            ConfigHelper.Config.ServerUrl = TestHost.StubUrl;
            ConfigHelper.Config.ConvertPara.UTF8Format = true;
            Convert(dir);
            bytes = File.ReadAllBytes(Path.Combine(dir, "out", "a.txt"));
            // With UTF8Format the output starts with the EF BB BF UTF-8 byte order mark instead.
            Assert.Equal(new byte[] { 0xEF, 0xBB, 0xBF }, new[] { bytes[0], bytes[1], bytes[2] });
            Assert.Equal("create table 表(id int)\n/\n", File.ReadAllText(Path.Combine(dir, "out", "a.txt"), Encoding.UTF8));
        }
    }
}
