/*
 * Checks how DBObjectConvertPara reads and writes its database-to-schema mapping text, and how
 * GetSchemaObjectName qualifies names for DaMeng and Oracle.
 */
using Xunit;

namespace TSQL2PLSQL.Tests
{
    public class DBObjectConvertParaTests
    {
        [Fact]
        public void SchemaMappingTextRoundTrips()
        {
            DBObjectConvertPara para = new DBObjectConvertPara();
            para.ParserDBNameToSchemaNamePara(" db1 = s1 ;db2=s2;bad;");
            // Spaces are trimmed, an item without "=" is dropped and each pair ends with ";".
            Assert.Equal("db1=s1;db2=s2;", para.GetDBNameToSchemaNamePara());
            para.ParserDBNameToSchemaNamePara("db3=s3");
            // Parsing again replaces the earlier mapping rather than adding to it.
            Assert.Equal("db3=s3;", para.GetDBNameToSchemaNamePara());
        }

        [Fact]
        public void ObjectNamesGetTheTargetSchema()
        {
            DBObjectConvertPara para = new DBObjectConvertPara() { SchemaName = "HR", ToDBType = DBTYPE.ForDaMeng };
            Assert.Equal("HR.T1", para.GetSchemaObjectName("T1"));
            para.ToDBType = DBTYPE.ForOracle;
            Assert.Equal("\"HR\".T1", para.GetSchemaObjectName("T1"));
            // A name's own prefix is kept unless the mapping names it. Oracle quotes the schema,
            // and DaMeng does not.
            Assert.Equal("\"sales\".T1", para.GetSchemaObjectName("sales.T1"));

            para.ParserDBNameToSchemaNamePara("sales=S1;");
            Assert.Equal("\"S1\".T1", para.GetSchemaObjectName("sales.T1"));
            Assert.Equal("\"other\".T1", para.GetSchemaObjectName("other.T1"));
            para.ToDBType = DBTYPE.ForDaMeng;
            Assert.Equal("S1.T1", para.GetSchemaObjectName("sales.T1"));
        }
    }
}
