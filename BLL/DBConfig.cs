/*
 * Stores a database address, user name and password as attributes of one DBConnString element in
 * DBConfig.xml under the application base directory, and reads them back as a SQL Server style
 * connection string. GetConnStr can only succeed after CreateDBConfigXml, or some other writer,
 * has produced that file with the same attribute names.
 */
using System;
using System.IO; 
using System.Xml;
using System.Data.SqlClient;
using System.Text;

namespace BLL
{
    /// <summary>
    /// DBConfig 的摘要说明。
    /// </summary>
    public class DBConfig
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public DBConfig()
        {
        }

        /// <summary>
        /// 功能：创建配置对象
        /// 时间：2005/07/23
        /// </summary>
        /// <param name="DBUrl">数据库地址</param>
        /// <param name="UesrName">用户名</param>
        /// <param name="UesrPWD">密码</param>
        public void CreateDBConfigXml(string DBUrl, string UesrName, string UesrPWD)
        {
            StringBuilder strXML = new StringBuilder();
            strXML.Append("<?xml version='1.0' encoding='utf-8'?>\r\n\r\n ");
            strXML.Append("<DBConfig>\r\n");
            strXML.Append(" <DBConnString  "); 
            strXML.Append(" DBUrl='" + DBUrl + "'");
            strXML.Append(" UesrName='" + UesrName + "'");
            strXML.Append(" UesrPWD='" + UesrPWD + "'>");
            strXML.Append("</DBConnString>\r\n");
            strXML.Append("</DBConfig>\r\n");

            // Both methods build this same path, so the reader finds the file the writer made;
            // File.CreateText replaces any earlier file at this path.
            string strPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "/DBConfig.xml";

            StreamWriter sw = File.CreateText(strPath);
            sw.Write(strXML.ToString());
            sw.Flush();
            sw.Close();

        }

        /// <summary>
        /// 功能：得到连接字符串
        /// 时间：2005/07/23
        /// </summary>
        /// <returns></returns>
        public string GetConnStr()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "/DBConfig.xml");
            StringBuilder strXML = new StringBuilder();

            XmlNode node;
            // The attribute names read here, including the spellings UesrName and UesrPWD, must
            // match the ones CreateDBConfigXml writes.
            node = doc.SelectSingleNode("descendant::DBConnString");
            strXML.Append("server=" + node.Attributes["DBUrl"].Value);
            strXML.Append(";uid=" + node.Attributes["UesrName"].Value);
            // For DBUrl 'srv', UesrName 'sa' and UesrPWD 'abc' the result is
            // 'server=srv;uid=sa;pwd=abc;'.
            strXML.Append(";pwd=" + node.Attributes["UesrPWD"].Value + ";");
            return strXML.ToString();
        }

    }
}
