/*
 * Checks the path from a live server to DBXml.xml and back. Connection settings are saved, the
 * server's schema is dumped to the file, and DBXmlInfo reads the databases, tables, views and
 * columns back as DataTables. A second test queries columns directly through Sqlk2kDBInfo, and a
 * third shows that a wrong password already fails at Open.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Xml;
using BLL;
using Xunit;

// Every job writes DBXml.xml into the same folder, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Needs the SQL Server stand-in (stubs/SqlServer) on 127.0.0.1:1433, as `bash run.sh test` starts it.
public class DatabaseEngineTests
{
    [Fact]
    public void LoginWritesTheServersDatabasesTablesViewsAndColumns()
    {
        // Each test saves the settings first, ahead of any call that reaches the server.
        new DBConfig().CreateDBConfigXml("127.0.0.1", "sa", "sa2000");
        new DBToDBXml().WriteToDBXml();

        XmlDocument doc = new XmlDocument();
        doc.Load(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "/DBXml.xml");
        DBXmlInfo info = new DBXmlInfo();
        Assert.Equal(new[] { "sample" }, Names(info.GetDataBases(doc), "Name"));
        Assert.Equal(new[] { "Orders", "Users" }, Names(info.GetTables("sample", doc), "Name"));
        Assert.Equal(new[] { "UserOrders" }, Names(info.GetViews("sample", doc), "Name"));

        DataTable users = info.GetColumns("sample", "Users", "Table", doc);
        Assert.Equal(new[] { "UserID", "UserName", "Age" }, Names(users, "字段名"));
        // Each column row holds name, type, length and two flags. The Orders line below marks the
        // fourth item as the primary key, so UserID is a key that also has the fifth flag set.
        Assert.Equal(new object[] { "UserID", "int", "4", "1", "1" }, users.Rows[0].ItemArray);
        Assert.Equal(new object[] { "UserName", "varchar", "50", "0", "0" }, users.Rows[1].ItemArray);
        // a primary key without identity
        Assert.Equal(new object[] { "OrderID", "int", "4", "1", "0" }, info.GetColumns("sample", "Orders", "Table", doc).Rows[0].ItemArray);

        DataTable view = info.GetColumns("sample", "UserOrders", "View", doc);
        Assert.Equal(new object[] { "Title", "varchar", "100", "0", "0" }, view.Rows[1].ItemArray);
        Assert.Equal(2, view.Rows.Count);
    }

    [Fact]
    public void ColumnsAreFoundOnlyUnderTheirOwnObjectType()
    {
        new DBConfig().CreateDBConfigXml("127.0.0.1", "sa", "sa2000");
        Sqlk2kDBInfo dbInfo = new Sqlk2kDBInfo();
        // V and U are SQL Server's type codes for view and user table. Users is a table, so asking
        // for a view yields no rows. A name carrying a quote and an always-true condition must
        // also match nothing, not every column.
        Assert.Equal(0, dbInfo.GetColumns("sample", "Users", "V").Tables[0].Rows.Count);
        Assert.Equal(0, dbInfo.GetColumns("sample", "Users' or '1'='1", "U").Tables[0].Rows.Count);
    }

    [Fact]
    public void WrongPasswordIsRefusedByTheConnectionCheck()
    {
        // The check Login.btnDataBaseLogin_Click makes before anything is saved.
        SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
        builder.DataSource = "127.0.0.1";
        builder.UserID = "sa";
        builder.Password = "wrong";
        SqlConnection conn = new SqlConnection(builder.ConnectionString);
        Assert.Throws<SqlException>(() => conn.Open());
    }

    internal static string[] Names(DataTable table, string column)
    {
        // Values are copied in row order, so the array asserts also check the order in which the
        // engine wrote them.
        string[] names = new string[table.Rows.Count];
        for (int i = 0; i < names.Length; i++)
            names[i] = table.Rows[i][column].ToString();
        return names;
    }
}
