/*
 * Checks how settings move between the config form, ConfigHelper.Config and the saved file. The
 * form test fills FrmConfig and compares the config after Cancel and after OK. The file test saves
 * twice, checks that neither password appears in the file text, and loads the file back to see the
 * passwords and the other values restored.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace TSQL2PLSQL.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Fills the form with fixed values and clicks the named button while the form is still
        /// open.
        /// </summary>
        private static void EditConfigForm(string buttonName)
        {
            using (FrmConfig frm = new FrmConfig())
            {
                frm.Show();
                TestHost.Find<TextBox>(frm, "txtServerUrl").Text = "http://127.0.0.1:9/";
                TestHost.Find<TextBox>(frm, "txtDefaultRplName").Text = "HR";
                // Pairs split on ; and =, spaces are trimmed and the empty part after the last ;
                // is dropped, giving db1 to s1 and db2 to s2.
                TestHost.Find<TextBox>(frm, "txtRplDBName").Text = "db1=s1; db2 = s2;";
                TestHost.Find<CheckBox>(frm, "ckbKeyNameUpperCase").Checked = true;
                TestHost.Find<CheckBox>(frm, "ckbIncludeDropDDL").Checked = false;
                TestHost.Find<CheckBox>(frm, "ckbUTF8Format").Checked = true;
                TestHost.Find<Button>(frm, buttonName).PerformClick();
            }
        }

        [Fact]
        public void ConfigFormOkStoresValuesAndCancelKeepsThem()
        {
            TestHost.NewConfig();
            string url = ConfigHelper.Config.ServerUrl;

            EditConfigForm("btnCancel");
            // Cancel leaves the fresh config as it was: the server URL is unchanged, there is no
            // schema name and drop DDL is still on.
            Assert.Equal(url, ConfigHelper.Config.ServerUrl);
            Assert.Null(ConfigHelper.Config.ConvertPara.SchemaName);
            Assert.True(ConfigHelper.Config.ConvertPara.IncludeDropDDL);

            EditConfigForm("btnOk");
            Assert.Equal("http://127.0.0.1:9/", ConfigHelper.Config.ServerUrl);
            Assert.Equal("HR", ConfigHelper.Config.ConvertPara.SchemaName);
            Assert.Equal(new Dictionary<string, string> { { "db1", "s1" }, { "db2", "s2" } }, ConfigHelper.Config.ConvertPara.DBNameToSchemaName);
            Assert.True(ConfigHelper.Config.ConvertPara.KeyNameUpperCase);
            Assert.False(ConfigHelper.Config.ConvertPara.IncludeDropDDL);
            // DropDDLRemark is true after OK even though the helper never sets it.
            Assert.True(ConfigHelper.Config.ConvertPara.DropDDLRemark);
            Assert.True(ConfigHelper.Config.ConvertPara.UTF8Format);
        }

        [Fact]
        public void SavedSettingsLoadBackWithPasswordsHidden()
        {
            // The settings file sits in the fresh config folder.
            string file = Path.Combine(TestHost.NewConfig(), "TSQL2PLSQL.json");
            ConfigHelper.Config.ConvertPara.UserName = "user1";
            ConfigHelper.Config.ConvertPara.UserPassword = "转换Secret1";
            ConfigHelper.Config.ConvertPara.ToDBType = DBTYPE.ForKingBase;
            // Parsed into the db-to-schema map, which is later read back as the same text.
            ConfigHelper.Config.ConvertPara.ParserDBNameToSchemaNamePara("db1=s1;");
            ConfigHelper.Config.DBLoginUserPassword = "DbSecret2";
            ConfigHelper.Config.DBServerPort = 14330;
            ConfigHelper.Config.ScriptImportFloder = "/tmp/in";
            ConfigHelper.Config.ScriptImportIncludeSubFloder = true;

            ConfigHelper.SaveToFile(file);
            // Saving does not blank the password held in memory.
            Assert.Equal("DbSecret2", ConfigHelper.Config.DBLoginUserPassword);
            // A second save must still keep both passwords out of the file text; the Secret1 check
            // also covers the conversion password.
            ConfigHelper.SaveToFile(file);
            string text = File.ReadAllText(file);
            Assert.DoesNotContain("Secret1", text);
            Assert.DoesNotContain("DbSecret2", text);

            // Loading with true brings back both passwords in plain form along with the other
            // values.
            ConfigHelper.LoadFromFile(file, true);
            Assert.Equal("user1", ConfigHelper.Config.ConvertPara.UserName);
            Assert.Equal("转换Secret1", ConfigHelper.Config.ConvertPara.UserPassword);
            Assert.Equal(DBTYPE.ForKingBase, ConfigHelper.Config.ConvertPara.ToDBType);
            Assert.Equal("db1=s1;", ConfigHelper.Config.ConvertPara.GetDBNameToSchemaNamePara());
            Assert.Equal("DbSecret2", ConfigHelper.Config.DBLoginUserPassword);
            Assert.Equal(14330, ConfigHelper.Config.DBServerPort);
            Assert.Equal("/tmp/in", ConfigHelper.Config.ScriptImportFloder);
            Assert.True(ConfigHelper.Config.ScriptImportIncludeSubFloder);

            ConfigHelper.Config.ScriptImportFloder = "/tmp/other";
            // Without true, loading leaves the in-memory ScriptImportFloder as it was.
            ConfigHelper.LoadFromFile(file);
            Assert.Equal("/tmp/other", ConfigHelper.Config.ScriptImportFloder);
        }
    }
}
