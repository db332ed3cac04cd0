/*
 * Generates ASPX markup for a table's input and display forms. GetAspxCode fetches the column
 * table and takes the key as the 字段名 of the first row whose 主键 value is '1'. It passes the table,
 * PKChecked and that key name to the add-form and show-form generators, and each writes an HTML
 * table with one row per column. The add form holds an asp:TextBox with id txt_ plus the column
 * name, and the show form an asp:Label with id lbl_ plus the column name. When PKChecked is false,
 * both forms leave out the key column.
 */
using System.Xml;
using System.Data;

namespace BLL.CreateCode
{
    public class AspxCode
    {
        /// <summary>
        /// Column source for DBXmlInfo.GetColumns; it is replaced when the Doc constructor is used.
        /// </summary>
        private XmlDocument xmlDoc = new XmlDocument();
 
        public AspxCode()
        {
        }
 
  
        /// <summary>
        /// 表名的Xml文档对象
        /// </summary>
        public AspxCode(XmlDocument Doc)
        {
            xmlDoc = Doc;
        }
 
        /// <summary>
        /// 获得Aspx的代码
        /// </summary>
        /// <param name="tbName">表名</param>
        /// <param name="type">类型:Text表述java的类型，Value说明java的类型</param>
        public string GetAspxCode(string dbName,string tbName,string type, bool PKChecked, bool addForm, bool showForm)
        {
            System.Text.StringBuilder dbTableAspxHtmlCode = new System.Text.StringBuilder();
            DBXmlInfo dbXmlInfo = new DBXmlInfo();
            DataTable colTD = dbXmlInfo.GetColumns(dbName, tbName, type, xmlDoc);

            DataRow[] rows;
            string PKName="";
            // When no row is marked as key, PKName stays empty, so the skip test in the form
            // generators matches only a column whose name is empty. When several rows are marked,
            // only the first counts.
            rows = colTD.Select("主键='1'");
            if (rows.Length > 0)
                PKName = rows[0]["字段名"].ToString();			

            // With both flags set, the add form comes before the show form; with neither flag set,
            // the result is an empty string.
            if (addForm)
                dbTableAspxHtmlCode.Append(AddFormHtmlCode(colTD, PKChecked, PKName));				
            if (showForm)
                dbTableAspxHtmlCode.Append(ShowFormHtmlCode(colTD, PKChecked, PKName));	
             
            return dbTableAspxHtmlCode.ToString();
        }

        public string AddFormHtmlCode(DataTable colTD, bool PKChecked, string PKName)
        {
            System.Text.StringBuilder AddHtml = new System.Text.StringBuilder();
            AddHtml.Append("  <!--******************************增加窗体代码********************************-->\r\n");
            AddHtml.Append("\r\n");
            AddHtml.Append("<table cellSpacing=\"0\" cellPadding=\"0\" width=\"100%\" border=\"0\">\r\n");
            for (int i = 0; i < colTD.Rows.Count; i++)
            {
                // Example: columns id (key), name and age with PKChecked false give rows for name
                // and age only. With PKChecked true, all three appear and the key is an editable
                // text box.
                if (!PKChecked && PKName == colTD.Rows[i]["字段名"].ToString())
                { continue; }
                AddHtml.Append("\t<tr>\r\n");
                AddHtml.Append("\t<td height=\"25\" width=\"30%\" align=\"right\">\r\n");
                AddHtml.Append("\t\t" + colTD.Rows[i]["字段名"] + "\r\n");
                AddHtml.Append("\t</td>\r\n");
                AddHtml.Append("\t<td height=\"25\" width=\"*\" align=\"left\">\r\n");
                // The column name goes into the control id unescaped, so it must be valid as an
                // id. The txt_ prefix matches the this.txt_ reads that AspxCsCode emits.
                AddHtml.Append("\t\t<asp:TextBox id=\"txt_" + colTD.Rows[i]["字段名"] + "\" runat=\"server\" Width=\"200px\"></asp:TextBox>\r\n");
                AddHtml.Append("\t</td>\r\n");
                AddHtml.Append("\t</tr>\r\n");
            }
            AddHtml.Append("</table>\r\n");
            AddHtml.Append("\r\n");
            return AddHtml.ToString();
        }
        public string ShowFormHtmlCode(DataTable colTD, bool PKChecked, string PKName)
        {
            System.Text.StringBuilder ShowHtml = new System.Text.StringBuilder();
            ShowHtml.Append("  <!--******************************显示窗体代码********************************-->\r\n");
            ShowHtml.Append("\r\n");
            ShowHtml.Append("<table cellSpacing=\"0\" cellPadding=\"0\" width=\"100%\" border=\"0\">\r\n");
            for (int i = 0; i < colTD.Rows.Count; i++)
            {
                // Same skip rule as the add form, so the label set matches the assignments
                // ShowCsCode emits for the same PKChecked and key name.
                if (!PKChecked && PKName == colTD.Rows[i]["字段名"].ToString())
                { continue; }
                ShowHtml.Append("\t<tr>\r\n");
                ShowHtml.Append("\t<td height=\"25\" width=\"30%\" align=\"right\">\r\n");
                ShowHtml.Append("\t\t" + colTD.Rows[i]["字段名"] + "\r\n");
                ShowHtml.Append("\t</td>\r\n");
                ShowHtml.Append("\t<td height=\"25\" width=\"*\" align=\"left\">\r\n");
                // The lbl_ ids are the names that ShowCsCode's generated ShowInfo writes to.
                ShowHtml.Append("\t\t<asp:Label id=\"lbl_" + colTD.Rows[i]["字段名"] + "\" runat=\"server\"></asp:Label>\r\n");
                ShowHtml.Append("\t</td>\r\n");
                ShowHtml.Append("\t</tr>\r\n");
            }
            ShowHtml.Append("</table>\r\n");
            ShowHtml.Append("\r\n");
            return ShowHtml.ToString();
        }
    } 
 
}
