/*
 * Reads a model XML file whose elements use the a, c and o namespace prefixes, and rewrites its
 * tables and views in the simpler DataBase/Table/View/Column format that DBXmlInfo reads. The
 * file-name constructor loads the document and registers the prefixes; the writer methods read doc
 * and nsmgr, so they need that constructor. WriteTable and WriteView each return an XML fragment
 * built by string concatenation. WritePDToDbXml wraps both fragments in Root/DataBases/DataBase
 * and saves the result as DBXml.xml.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Text;

namespace BLL
{
	public class PDToDbXml
	{
		private XmlDocument doc;
		private XmlNamespaceManager nsmgr;

		public PDToDbXml()
		{
		}
		public PDToDbXml(string fileName)
		{
			doc = new XmlDocument();
			// With no resolver, external resources that the file references are not fetched during
			// Load.
			doc.XmlResolver = null;
			doc.Load(fileName);

			nsmgr = new XmlNamespaceManager(doc.NameTable);
			// These URIs must equal the namespace URIs declared in the loaded file, otherwise the
			// prefixed XPath queries match nothing.
			nsmgr.AddNamespace("a", "attribute");
			nsmgr.AddNamespace("c", "collection");
			nsmgr.AddNamespace("o", "object");
		}
		public string WriteView()
		{
			XmlNodeList nodeList = doc.SelectNodes("descendant::c:Views/o:View",nsmgr);
			StringBuilder sb = new StringBuilder();
            
			for(int i=0;i < nodeList.Count;i++)
			{
				//初始化view节点
				sb.Append("    <View Name='"+ nodeList.Item(i).SelectSingleNode("a:Code",nsmgr).FirstChild.Value + "'>\r\n");
               
				//取得第i个View的字段子节点，准备处理分析
				XmlNodeList colList=nodeList.Item(i).SelectNodes("o:Column",nsmgr);
				//for循环遍历节点
				for(int j = 0; j < colList.Count;j++)
				{
					//字段长度
					string size = "";
					//字段数据类型
					string type = "";
					// Length is optional; when it is missing, Size is written as an empty string.
					if(colList.Item(j).SelectSingleNode("a:Length",nsmgr) != null)
					{
						size = colList.Item(j).SelectSingleNode("a:Length",nsmgr).FirstChild.Value;
					}
					// Only the text before the first "(" is kept, so "varchar(50)" becomes
					// "varchar" while the size comes from a:Length; "int" stays unchanged.
					type = colList.Item(j).SelectSingleNode("a:DataType",nsmgr).FirstChild.Value;
					int index = type.IndexOf("(");
					if(index != -1)
					{
						type = type.Substring(0,index);
					}

					// Views carry no key or default information here, so PK and ZZ are always
					// written as '0'.
					sb.Append("      <Column Name='" + colList.Item(j).SelectSingleNode("a:Code",nsmgr).FirstChild.Value
						+ "' Type='" + type + "' Size='" + size + "' PK='0' ZZ='0'></Column>\r\n");
				}
				sb.Append("    </View>\r\n");
			}
			return sb.ToString();
		}

		public string WriteTable()
		{
			XmlNodeList nodeList = doc.SelectNodes("descendant::c:Tables/o:Table",nsmgr);
			StringBuilder sb = new StringBuilder();
			string xpath_Id="";
			string xpath_CodeId="";
            
			// Set again for every column below.
			string pk = "0";
			for(int i=0;i<nodeList.Count;i++)
			{
				//初始化表格节点
				sb.Append("    <Table Name='"+ nodeList.Item(i).SelectSingleNode("a:Code",nsmgr).FirstChild.Value + "'>\r\n");
				XmlNodeList itemList = nodeList.Item(i).SelectNodes("c:Columns/o:Column",nsmgr);
				//判断是否有主键
				if(nodeList.Item(i).SelectSingleNode("c:PrimaryKey/o:Key",nsmgr) != null)
				{
					// Finds the key column in two hops. PrimaryKey/Key's Ref gives the Id of a Key
					// under c:Keys, and that Key's first Key.Columns/Column Ref gives the column
					// Id. With a compound key, only that first column is marked.
					xpath_Id = nodeList.Item(i).SelectSingleNode("c:PrimaryKey/o:Key",nsmgr).Attributes.GetNamedItem("Ref").Value;
					xpath_CodeId = "c:Keys/o:Key[@Id='" + xpath_Id +"']/c:Key.Columns/o:Column";
					xpath_Id = nodeList.Item(i).SelectSingleNode(xpath_CodeId,nsmgr).Attributes.GetNamedItem("Ref").Value;
				}
					
					
				for(int j=0;j<itemList.Count;j++)
				{
					//字段长度
					string size = "";
					//字段数据类型
					string type = "";
					//字段是否有默认值,是否为常量
					string zz ="0";
					//判断主键
					if(xpath_Id == itemList.Item(j).Attributes.GetNamedItem("Id").Value)
						pk="1";
					else
						pk="0";
					
					//是否常量
					if(itemList.Item(j).SelectSingleNode("a:DefaultValue",nsmgr) != null)
						zz = "1";
					//取字段长度
					if(itemList.Item(j).SelectSingleNode("a:Length",nsmgr) != null)
					{
						size = itemList.Item(j).SelectSingleNode("a:Length",nsmgr).FirstChild.Value;
					}
					type = itemList.Item(j).SelectSingleNode("a:DataType",nsmgr).FirstChild.Value;
					int index = type.IndexOf("(");
					if(index != -1)
					{
						type = type.Substring(0,index);
					}

					sb.Append("      <Column Name='" + itemList.Item(j).SelectSingleNode("a:Code",nsmgr).FirstChild.Value
						+ "' Type='" + type + "' Size='" + size 
						+ "' PK='" + pk + "' ZZ='" + zz + "'></Column>\r\n");
				}
				sb.Append("    </Table>\r\n");
			}
			return sb.ToString();
		}

		public void WritePDToDbXml()
		{
			StringBuilder sb = new StringBuilder();
			//写入文件头部
			sb.Append("<?xml version='1.0' encoding='utf-8'?>\r\n\r\n ");
			sb.Append("<Root>\r\n  <DataBases>\r\n ");
			// The database name is fixed, so DBXmlInfo callers must pass 'curruit' to find these
			// tables and views.
			sb.Append("<DataBase Name='curruit'>");
			sb.Append(this.WriteTable());
			sb.Append(this.WriteView());
			sb.Append("  </DataBase>\r\n");
			sb.Append(" </DataBases>\r\n</Root>\r\n");
			//写硬盘
			string path=AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "/DBXml.xml";
			
                
			StreamWriter sw = File.CreateText(path);
			sw.Write(sb.ToString());
			sw.Flush();
            
			sw.Close();
		}

	}
}
