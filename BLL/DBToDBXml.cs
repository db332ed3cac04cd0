/*
 * Reads the server's database list through Sqlk2kDBInfo and writes a snapshot of each database's
 * tables and views, with their columns, to DBXml.xml in the application base directory.
 * WriteToDBXml drives the run: for each database it appends the output of WriteTable and then
 * WriteView. Each of those queries the objects of one kind and then the columns of each object.
 * The file nests Root, DataBases, DataBase, Table or View, and Column elements, and each Column
 * carries Name, Type, Size, PK and ZZ attributes copied from the column query.
 */
using System;
using System.Data;
using System.IO;
using System.Data.SqlClient; 
using System.Text;

namespace BLL
{
    /// <summary>
    /// DBToDBXml 的摘要说明。
    /// </summary>
    public class DBToDBXml
    {
        /// <summary>
        /// 数据库对象信息
        /// </summary> 
        Sqlk2kDBInfo dbInfo = new Sqlk2kDBInfo();

        /// <summary>
        /// 构造函数
        /// </summary>
        public DBToDBXml()
        {
        }

        /// <summary>
        /// 功能：写视图
        /// 时间：2005/07/21
        /// </summary>
        /// <param name="dataBaseName">数据库名</param>
        /// <returns></returns>
        public string WriteView(string dataBaseName)
        {
            DataSet ds = dbInfo.GetViews(dataBaseName);
            string strXML = "";
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                // Views ask GetColumns for kind "V"; WriteTable passes "U" instead, and otherwise
                // the two methods build the same markup.
                DataSet dtbl = dbInfo.GetColumns(dataBaseName, ds.Tables[0].Rows[i]["name"].ToString(), "V");
                strXML += "    <View Name='" + ds.Tables[0].Rows[i]["name"] + "'>\r\n";
                for (int j = 0; j < dtbl.Tables[0].Rows.Count; j++)
                {
                    // Each column row must expose the 字段名, 类型, 长度, 主键 and 标识 fields, which become
                    // Name, Type, Size, PK and ZZ in that order.
                    strXML += "      <Column Name='" + dtbl.Tables[0].Rows[j]["字段名"] + "' Type='" + dtbl.Tables[0].Rows[j]["类型"] + "' Size='" + dtbl.Tables[0].Rows[j]["长度"] + "' PK='" + dtbl.Tables[0].Rows[j]["主键"] + "' ZZ='" + dtbl.Tables[0].Rows[j]["标识"] + "'></Column>\r\n";
                }
                strXML += "    </View>\r\n";
            }
            // An empty view list yields an empty string, so the DataBase element then holds only
            // its tables.
            return strXML;
        }

        /// <summary>
        /// 功能：写表
        /// 时间：2005/07/21
        /// </summary>
        /// <param name="dataBaseName">数据库名</param>
        /// <returns></returns>
        public string WriteTable(string dataBaseName)
        {
            DataSet ds = dbInfo.GetTables(dataBaseName);
            string strXML = "";
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                DataSet dtbl = dbInfo.GetColumns(dataBaseName, ds.Tables[0].Rows[i]["name"].ToString(), "U");
                strXML += "    <Table Name='" + ds.Tables[0].Rows[i]["name"] + "'>\r\n";
                for (int j = 0; j < dtbl.Tables[0].Rows.Count; j++)
                {
                    strXML += "      <Column Name='" + dtbl.Tables[0].Rows[j]["字段名"] + "' Type='" + dtbl.Tables[0].Rows[j]["类型"] + "' Size='" + dtbl.Tables[0].Rows[j]["长度"] + "' PK='" + dtbl.Tables[0].Rows[j]["主键"] + "' ZZ='" + dtbl.Tables[0].Rows[j]["标识"] + "'></Column>\r\n";
                }
                strXML += "    </Table>\r\n";
            }
            return strXML;
        }

        /// <summary>
        /// 功能：生成DBXML文件
        /// 时间：2005/07/20
        /// </summary> 
        public void WriteToDBXml()
        {
            StringBuilder strXML = new StringBuilder();
            strXML.Append("<?xml version='1.0' encoding='utf-8'?>\r\n\r\n ");
            strXML.Append("<Root>\r\n  <DataBases>\r\n ");

            // Inside each DataBase element, tables are written before views, so a reader of the
            // file sees that order.
            DataSet ds = dbInfo.GetDataBases();
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                strXML.Append("<DataBase Name='" + ds.Tables[0].Rows[i]["name"] + "'>");
                strXML.Append(WriteTable(ds.Tables[0].Rows[i]["name"].ToString()));
                strXML.Append(WriteView(ds.Tables[0].Rows[i]["name"].ToString()));
                strXML.Append("  </DataBase>\r\n");
            }
            strXML.Append(" </DataBases>\r\n</Root>\r\n");

            string strPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "/DBXml.xml";

            // File.CreateText replaces any previous DBXml.xml, so each run writes a full fresh
            // snapshot.
            StreamWriter sw = File.CreateText(strPath);
            sw.Write(strXML.ToString());
            sw.Flush();
            sw.Close();
        }
    }
}
