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
                Assert.NotEqual("连接数据库的参数错误。", db.GetLastErrorMessage());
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
                Assert.False(db.ChangeCurrentDatabae("master"));
            }
        }

        [Fact]
        public void CheckParaBySQLDoublesQuotesInsideQuotedItems()
        {
            Assert.Equal("'a''b',5", DBLinkObj.CheckParaBySQL("'a'b', 5"));
            Assert.Equal("x,'y'", DBLinkObj.CheckParaBySQL(" x , 'y' "));
            Assert.Equal("", DBLinkObj.CheckParaBySQL(""));
        }
    }
}
