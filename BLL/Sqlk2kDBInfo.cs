using System.Data;
using System.Data.SqlClient;
using DBUtility;

namespace BLL
{
    /// <summary>
    /// Sqlk2kDBInfo：从SQL Server 2000的系统表读取数据库、表、视图和字段信息。
    /// </summary>
    public class Sqlk2kDBInfo
    {
        private SyvebexSqlHelper sqlHelper = new SyvebexSqlHelper();

        public Sqlk2kDBInfo()
        {
        }

        /// <summary>
        /// 连接字符串：DBConfig.xml 中的服务器和用户，数据库由 dataBaseName 指定
        /// </summary>
        private string GetConnStr(string dataBaseName)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(new DBConfig().GetConnStr());
            builder.InitialCatalog = dataBaseName;
            return builder.ConnectionString;
        }

        /// <summary>
        /// 功能：得到用户数据库（dbid 1 到 4 是系统库）
        /// </summary>
        public DataSet GetDataBases()
        {
            return sqlHelper.GetDataSet("select name from sysdatabases where dbid > 4 order by name", GetConnStr("master"));
        }

        /// <summary>
        /// 功能：得到用户表
        /// </summary>
        public DataSet GetTables(string dataBaseName)
        {
            return sqlHelper.GetDataSet("select name from sysobjects where xtype = 'U' order by name", GetConnStr(dataBaseName));
        }

        /// <summary>
        /// 功能：得到视图
        /// </summary>
        public DataSet GetViews(string dataBaseName)
        {
            return sqlHelper.GetDataSet("select name from sysobjects where xtype = 'V' order by name", GetConnStr(dataBaseName));
        }

        /// <summary>
        /// 功能：得到表（xtype 为 U）或视图（xtype 为 V）的字段：字段名、类型、长度、主键、标识
        /// </summary>
        public DataSet GetColumns(string dataBaseName, string name, string xtype)
        {
            string sql = "select c.name as [字段名], t.name as [类型], c.length as [长度],"
                + " case when exists (select 1 from sysindexes i, sysindexkeys k where i.id = c.id and (i.status & 2048) <> 0"
                + " and k.id = i.id and k.indid = i.indid and k.colid = c.colid) then '1' else '0' end as [主键],"
                + " case when (c.status & 128) <> 0 then '1' else '0' end as [标识]"
                + " from syscolumns c, sysobjects o, systypes t"
                + " where o.id = c.id and t.xusertype = c.xusertype and o.name = @name and o.xtype = @xtype"
                + " order by c.colid";
            SqlDataAdapter adapter = new SqlDataAdapter(sql, GetConnStr(dataBaseName));
            adapter.SelectCommand.Parameters.AddWithValue("@name", name);
            adapter.SelectCommand.Parameters.AddWithValue("@xtype", xtype);
            DataSet ds = new DataSet();
            adapter.Fill(ds);
            return ds;
        }
    }
}
