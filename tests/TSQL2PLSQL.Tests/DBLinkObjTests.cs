using System.IO;
using Xunit;

namespace TSQL2PLSQL.Tests
{
    public class DBLinkObjTests
    {
        [Fact]
        public void LoginToAPortWhereNothingListensFailsWithTheDriverMessage()
        {
            using (DBLinkObj db = new DBLinkObj())
            {
                Assert.False(db.DBLogin("127.0.0.1," + TestHost.FreePort(), "sa", "pw"));
                Assert.NotEqual("", db.GetLastErrorMessage());
                // The error must be non-empty and differ from the fixed parameter-error text, so
                // it has to come from the failed connection itself.
                Assert.NotEqual("连接数据库的参数错误。", db.GetLastErrorMessage());
            }
        }

        /// <summary>A stand-in with one login and one database, holding a table without indexes,
        /// with a foreign key and a CHECK constraint, and an encrypted procedure.</summary>
        private static string StartServer()
        {
            string catalogue = Path.Combine(TestHost.NewConfig(), "catalogue.json");
            File.WriteAllText(catalogue, "{\"Logins\":{\"u\":\"p\"},\"Databases\":[{\"Name\":\"db\"," +
                "\"Tables\":[{\"Name\":\"t\",\"Description\":\"Bob's table\",\"Columns\":[{\"Name\":\"n\",\"Type\":\"int\",\"Length\":4,\"Default\":\"((1))\"}," +
                "{\"Name\":\"o\",\"Type\":\"int\",\"Length\":4,\"Nullable\":true,\"References\":\"t (n)\",\"Check\":\"([o]>(0))\"}]}]," +
                "\"Modules\":[{\"Name\":\"secret\",\"Type\":\"P\",\"Definition\":\"\"}]}]}");
            return "127.0.0.1," + TestHost.StartSqlServer(catalogue);
        }

        [Fact]
        public void WrongPasswordAndUnknownDatabaseFailWithTheServerMessage()
        {
            string server = StartServer();
            using (DBLinkObj db = new DBLinkObj())
            {
                Assert.False(db.DBLogin(server, "u", "wrong"));
                Assert.Contains("Login failed for user 'u'.", db.GetLastErrorMessage());
                Assert.True(db.DBLogin(server, "u", "p"));
                Assert.False(db.ChangeCurrentDatabase("nodb"));
                Assert.Equal("Database 'nodb' does not exist. Make sure that the name is entered correctly.", db.GetLastErrorMessage());
                // The failed USE leaves the current database name at "master".
                Assert.Equal("master", db.m_sDataBaseName);
            }
        }

        [Fact]
        public void ScriptsOfEncryptedUnknownAndIndexlessObjects()
        {
            string server = StartServer();
            using (DBLinkObj db = new DBLinkObj())
            {
                Assert.True(db.DBLogin(server, "u", "p"));
                Assert.True(db.ChangeCurrentDatabase("db"));
                ConfigHelper.Config.ConvertPara.IncludePropertyDDL = true;
                // A NULL definition is reported as encrypted, and no row at all as a missing
                // object. Table scripts instead pass the server's 15009 message through.
                Assert.Equal("对象'secret'文本SQL脚本已加密！", db.GetDBNotTableScript("secret", "procedure", false));
                Assert.Equal("对象'none'不存在！", db.GetDBNotTableScript("none", "procedure", false));
                Assert.Equal("The object 'none' does not exist in database 'db' or is invalid for this operation.", db.GetDBTableScript("none", false));
                string table = db.GetDBTableScript("t", false);
                // The default ((1)) loses its parentheses and comes out as "default 1".
                Assert.Matches(@"\tn\s+int\s+NOT NULL\s+default 1,", table);
                Assert.Matches(@"\to\s+int\s+NULL\s+,", table);
                // The apostrophe in the description is doubled inside the N'...' literal.
                Assert.Contains("N'MS_Description', N'Bob''s table', N'User'", table);
                // t has no indexes, so sp_help sends no index set and the script holds no INDEX.
                Assert.DoesNotContain("INDEX", table);
            }
        }

        [Fact]
        public void CommandsBeforeLoginReturnMinusTen()
        {
            using (DBLinkObj db = new DBLinkObj())
            {
                Assert.Equal(-10, db.ExecSQL("select 1"));
                Assert.Equal("没有连接到数据库服务器！", db.GetLastErrorMessage());
                Assert.Equal(-10, db.ExecSQLScript("select 1"));
                Assert.False(db.ChangeCurrentDatabase("master"));
            }
        }

        [Fact]
        public void CheckParaBySQLDoublesQuotesInsideQuotedItems()
        {
            // Items are trimmed and rejoined with bare commas, and a quote inside a quoted item is
            // doubled, so 'a'b' becomes 'a''b'.
            Assert.Equal("'a''b',5", DBLinkObj.CheckParaBySQL("'a'b', 5"));
            Assert.Equal("x,'y'", DBLinkObj.CheckParaBySQL(" x , 'y' "));
            Assert.Equal("", DBLinkObj.CheckParaBySQL(""));
        }
    }
}
