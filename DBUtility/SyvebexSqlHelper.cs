/*
 * Runs a SQL query text against a SQL Server connection string and returns its results loaded into
 * a new DataSet.
 */
using System.Data;
using System.Data.SqlClient;

namespace DBUtility
{
    public class SyvebexSqlHelper
    {
        public SyvebexSqlHelper()
        {
        }

        // 查询，并返回一个DataSet
        // 参数1:sqlStr,为要查询语句。如:  string sql="Select id,name from table1"
        // 参数2:connStr,为连接数据库的字符串。如: string Conn="server=127.0.0.1;database=库名;uid=登录用户名;pwd=密码"
        public System.Data.DataSet GetDataSet(string sqlStr, string connStr)
        {
            System.Data.SqlClient.SqlDataAdapter MyAdapter = new System.Data.SqlClient.SqlDataAdapter(sqlStr, connStr);

            System.Data.DataSet MyDataSet = new System.Data.DataSet();
            // Fill opens the adapter's connection itself and closes it afterwards; each result set
            // the query returns becomes a separate table.
            MyAdapter.Fill(MyDataSet);

            return MyDataSet;
        }
    }
}
