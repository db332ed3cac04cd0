/*
 * Turns a database description XML (DataBase elements holding Table and View elements, each
 * holding Column elements) into DataTables for display. Every method builds an XPath from its
 * arguments, selects nodes from the caller's already loaded XmlDocument, creates a DataTable of
 * string columns and adds one row per selected node. The class keeps no state, so the methods can
 * be called in any order. The element and attribute names read here are the ones PDToDbXml writes.
 */
using System;
using System.Data;
using System.Xml;
using DBUtility;

namespace BLL
{	
	/// <summary>
	/// DBXmlInfo类。
	/// </summary>
	public class DBXmlInfo
	{
		
		
		public DBXmlInfo()
		{
		}

		/// <summary>
		/// Returns one row per Table element directly under a DataBase whose Name equals
		/// dataBaseName. The "descendant::" axis finds that DataBase at any depth. If nothing
		/// matches, the result is an empty table that still has its Name column.
		/// </summary>
		public DataTable GetTables(string dataBaseName, XmlDocument doc)
		{
			XmlNodeList nodelist;
			//借助XPath查询所有DataBase下的Table节点
			string xpath = "descendant::DataBase[@Name='" + dataBaseName +"']/Table";
			nodelist = doc.SelectNodes(xpath);
            
			//建立一个DataTable
			DataTable tblTables = new DataTable("TablesTable");
			DataColumn col1 = new DataColumn("Name", System.Type.GetType("System.String"));
			tblTables.Columns.Add(col1);
		
			//构造数据行
			DataRow row;
			for (int i=0;i<nodelist.Count;i++)
			{
				row = tblTables.NewRow();
				// Every selected node must carry a Name attribute, because the indexer returns
				// null for a missing one.
				row["Name"] = nodelist[i].Attributes["Name"].Value;
				tblTables.Rows.Add(row);
			}
			return tblTables;
		}
		/// <summary>
		/// Works like GetTables but selects View children, and its result table is named
		/// "ViewsTable".
		/// </summary>
		public DataTable GetViews(string dataBaseName, XmlDocument doc)
		{
			XmlNodeList nodelist;
			//借助XPath查询所有DataBase下的视图节点
			string xpath = "descendant::DataBase[@Name='" + dataBaseName +"']/View";
			nodelist = doc.SelectNodes(xpath);
            
			//建立一个DataTable
			DataTable tblTables = new DataTable("ViewsTable");
			DataColumn col1 = new DataColumn("Name", System.Type.GetType("System.String"));
			tblTables.Columns.Add(col1);
		
			//构造数据行
			DataRow row;
			for (int i=0;i<nodelist.Count;i++)
			{
				row = tblTables.NewRow();
				row["Name"] = nodelist[i].Attributes["Name"].Value;
				tblTables.Rows.Add(row);
			}
			return tblTables;
		}
		public DataTable GetColumns(string DBName, string Name, string type, XmlDocument doc)
		{
			XmlNodeList nodelist;
			string xpath = "";
			// Only the exact string "Table" selects tables; any other value, including "table" or
			// null, selects a view. For example, DBName "curruit", Name "T1" and type "View" give
			// descendant::DataBase[@Name='curruit']/View[@Name='T1'].
			if (type=="Table")
			{
				xpath = "descendant::DataBase[@Name='" + DBName + "']/Table[@Name='" + Name +"']";
			}
			else
			{
				xpath = "descendant::DataBase[@Name='" + DBName + "']/View[@Name='" + Name +"']";
			}
			//借助XPath查询表下的字段节点或者视图字段
			nodelist = doc.SelectSingleNode(xpath).SelectNodes("Column");
			DataTable tblTables = new DataTable("ColTable");
			DataColumn col1 = new DataColumn("字段名", System.Type.GetType("System.String"));
			DataColumn col2 = new DataColumn("类型", System.Type.GetType("System.String"));
			DataColumn col3 = new DataColumn("长度", System.Type.GetType("System.String"));
			DataColumn col4 = new DataColumn("主键", System.Type.GetType("System.String"));
			DataColumn col5 = new DataColumn("标识", System.Type.GetType("System.String"));
			tblTables.Columns.Add(col1);
			tblTables.Columns.Add(col2);
			tblTables.Columns.Add(col3);
			tblTables.Columns.Add(col4);
			tblTables.Columns.Add(col5);
			//构造数据行
			DataRow row;
			for (int i=0;i<nodelist.Count;i++)
			{
				row = tblTables.NewRow();
				// Each Column needs all five attributes: Name, Type, Size, PK and ZZ. Their values
				// are copied as text.
				row["字段名"] = nodelist[i].Attributes["Name"].Value;
				row["类型"] = nodelist[i].Attributes["Type"].Value;
				row["长度"] = nodelist[i].Attributes["Size"].Value;
				row["主键"] = nodelist[i].Attributes["PK"].Value;
				row["标识"] = nodelist[i].Attributes["ZZ"].Value;
				tblTables.Rows.Add(row);
			}
            
			return tblTables;
		}
		public DataTable GetDataBases(XmlDocument doc)
		{
			XmlNodeList nodelist;
			// Lists every DataBase element anywhere in the document, so two databases with the
			// same name give two rows.
			nodelist = doc.SelectNodes("descendant::DataBase");

			DataTable tblTables = new DataTable("DataBases");
			DataColumn col1 = new DataColumn("Name", System.Type.GetType("System.String"));
			tblTables.Columns.Add(col1);

			DataRow row;
			for (int i=0;i<nodelist.Count;i++)
			{
				row = tblTables.NewRow();
				row["Name"] = nodelist[i].Attributes["Name"].Value;
				tblTables.Rows.Add(row);
			}
			return tblTables;
		}
	}
}
