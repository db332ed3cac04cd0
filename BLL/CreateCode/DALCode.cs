/*
 * Builds C# source text for a SQL Server data-access class, one entity table at a time, in three
 * styles: inline SQL with concatenated values (Sql*), parameterised SQL (Param*), and
 * stored-procedure calls (Proc*). Each Get*DALCode entry point reads the table's column list
 * through DBXmlInfo.GetColumns using the shared xmlDoc. It writes the using lines, namespace and
 * class header, and appends one method snippet per enabled flag in a fixed order. It then closes
 * the region, class and namespace. The per-method helpers only return strings, so their sole
 * shared state is the column DataTable and the key facts the entry point passes to them.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;

namespace BLL.CreateCode
{
	/// <summary>
	/// Generator of data-access source text; apart from xmlDoc it keeps no state, so one instance
	/// can produce classes for many tables in turn.
	/// </summary>
	public class DALCode
	{
		/// <summary>
		/// Column metadata source handed to DBXmlInfo.GetColumns by every Get*DALCode entry point;
		/// it starts as an empty document until the second constructor replaces it.
		/// </summary>
		System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();

		/// <summary>
		/// Leaves xmlDoc as the empty document created by the field initialiser, so any column
		/// lookups read from that document.
		/// </summary>
		public DALCode()
		{
		}
		/// <summary>
		/// Stores the caller's document by reference; later changes the caller makes to it are seen
		/// by the next code generation call.
		/// </summary>
		public DALCode(System.Xml.XmlDocument Doc)
		{
			this.xmlDoc = Doc;
		}

		//返回真实数据类型
		public string GetDBRealType(string typeStr)
		{
			// Maps a column type name to the exact spelling of a SqlDbType member so it can be
			// emitted as "SqlDbType.X"; the comparison ignores case, so "nvarchar" becomes
			// "NVarChar" and "int" becomes "Int". A name with no match is returned unchanged.
			string RealType = typeStr;
			// Walks every SqlDbType name instead of using Enum.Parse, so an unknown type name
			// never throws; it simply falls through to the input.
			foreach(string name in Enum.GetNames(typeof(SqlDbType)))
				if(string.Compare(name, typeStr, true)==0)
					RealType = name;
			return RealType;
		}
		/// <summary>
		/// 得到SQLDAL层代码
		/// </summary>
        public string GetSqlDALCode(string dbName,string tbName, string type, string PKName, string NameSpaceName, string FolderName, string EntityName, bool GetMaxID, bool IsHas, bool Add, bool Update, bool Delete, bool GetEntity, bool GetList)
		{
			StringBuilder strCode = new StringBuilder();

            DBXmlInfo xmlInfo = new DBXmlInfo();
            // Each row describes one column; the helpers read the "字段名" value as both the SQL
            // column name and the entity member name, so the two must be spelled alike.
            DataTable colTD = xmlInfo.GetColumns(dbName, tbName, type, xmlDoc);

			// Generated line endings are CRLF throughout, and each snippet helper ends its own
			// lines the same way so the pieces join cleanly.
			strCode.Append("using System;\r\n");
			strCode.Append("using System.Data;\r\n");
			strCode.Append("using System.Text;\r\n");
			strCode.Append("using System.Data.SqlClient;\r\n");
			// An empty FolderName places the class directly under NameSpaceName.SQLServerDAL;
			// otherwise the folder is added as one more namespace segment, and the IDAL using
			// follows the same choice.
			if(FolderName=="")
			{
				strCode.Append("using "+NameSpaceName+".IDAL;\r\n");
				strCode.Append("namespace "+NameSpaceName+".SQLServerDAL\r\n");
			}
			else
			{
				strCode.Append("using "+NameSpaceName+".IDAL."+FolderName+";\r\n");
				strCode.Append("namespace "+NameSpaceName+".SQLServerDAL."+FolderName+"\r\n");
			}
			// Opening brace of the generated namespace; the Sql* snippets indent members by one
			// tab, matching the class body written below.
			strCode.Append("\t\t\t{\r\n");
            strCode.Append("/// <summary>\r\n");
            strCode.Append("/// 数据访问类" + EntityName + "。\r\n");
            strCode.Append("/// </summary>\r\n");
            // The generated class implements an interface named "I" plus the entity name from the
            // IDAL namespace imported above, so that interface must declare every method the flags
            // turn on.
            strCode.Append("public class " + EntityName + ":I" + EntityName + "\r\n");
			strCode.Append("{\r\n");
			strCode.Append("\tpublic "+EntityName+"()\r\n");
			strCode.Append("\t{}\r\n");
			strCode.Append("\t#region  成员方法\r\n");
			strCode.Append("\r\n");

			// Snippets are appended in the order GetMaxId, Exists, Add, Update, Delete, GetEntity,
			// GetList, each only when its flag is true. The generated Add calls GetMaxId, which
			// the class contains only when GetMaxID is also set.
			if(GetMaxID)
                strCode.Append(SqlDALGetMaxIDCode(PKName, tbName));
			if(IsHas)
                strCode.Append(SqlDALIsHasCode(PKName, tbName));
			if(Add)
                strCode.Append(SqlDALAddCode(colTD, NameSpaceName, FolderName, EntityName, PKName, tbName));
			if(Update)
                strCode.Append(SqlDALUpdateCode(colTD, NameSpaceName, FolderName, EntityName, tbName, PKName));
			if(Delete)
                strCode.Append(SqlDALDeleteCode(tbName, PKName));
			if(GetEntity)
                strCode.Append(SqlDALGetEntityCode(colTD, NameSpaceName, FolderName, EntityName, PKName, tbName));
			if(GetList)
                strCode.Append(SqlDALGetListCode(tbName, PKName));

			// Closes the region, then the class, then the namespace, matching the three openings
			// written before the snippets.
			strCode.Append("\t#endregion  成员方法\r\n");
			strCode.Append("}\r\n");
			strCode.Append("}\r\n");
			strCode.Append("\r\n");

			return strCode.ToString();
		}

		/// <summary>
		/// 得到SQLDAL层的得到最大ID代码
		/// </summary>
		public string SqlDALGetMaxIDCode(string PKName, string tbName)
		{
			// Returns a one-line GetMaxId whose result comes entirely from DbHelperSQL.GetMaxID,
			// given the key column and table names as string literals.
			StringBuilder strCode = new StringBuilder();
			
			strCode.Append("\t/// <summary>\r\n");	
			strCode.Append("\t/// 得到最大ID\r\n");	
			strCode.Append("\t/// </summary>\r\n");	
			strCode.Append("\tpublic int GetMaxId()\r\n");	
			strCode.Append("\t{\r\n");	
            // PKName and tbName are pasted between escaped quotes, so they become C# string
            // literals in the generated call.
            strCode.Append("\t\treturn DbHelperSQL.GetMaxID(\"" + PKName + "\", \"" + tbName + "\"); \r\n");	
			strCode.Append("\t}\r\n");	
			strCode.Append("\r\n");	
			
			return strCode.ToString();
		}
		/// <summary>
		/// 得到SQLDAL层的是否存在判断代码
		/// </summary>
		public string SqlDALIsHasCode(string PKName, string tbName)
		{
			// Emits Exists(int id), which counts rows with the given key and returns true for any
			// count other than zero.
			StringBuilder strCode = new StringBuilder();	
			
			strCode.Append("\t/// <summary>\r\n");	
			strCode.Append("\t/// 是否存在该记录\r\n");	
			strCode.Append("\t/// </summary>\r\n");	
			strCode.Append("\tpublic bool Exists(int id)\r\n");	
			strCode.Append("\t{\r\n");			
			strCode.Append("\t\tStringBuilder strSql=new StringBuilder();\r\n");
			// The id is joined into the SQL text at run time of the generated code, e.g. table
			// Users and key ID give "select count(1) from Users where ID=5" for id 5.
			strCode.Append("\t\tstrSql.Append(\"select count(1) from " + tbName + " where " + PKName + "=\"+id+\"\");\r\n");	
			strCode.Append("\t\tobject obj=DbHelperSQL.GetSingle(strSql.ToString());\r\n");
			strCode.Append("\t\tint cmdresult;\r\n");
			// A null or DBNull scalar is treated as a count of zero, so the generated method
			// returns false rather than throwing when GetSingle yields nothing.
			strCode.Append("\t\tif((Object.Equals(obj,null))||(Object.Equals(obj,System.DBNull.Value)))\r\n");
			strCode.Append("\t\t{\r\n");
			strCode.Append("\t\t\tcmdresult=0;\r\n");
			strCode.Append("\t\t}\r\n");
			strCode.Append("\t\telse\r\n");
			strCode.Append("\t\t{\r\n");
			strCode.Append("\t\t\tcmdresult=int.Parse(obj.ToString());\r\n");
			strCode.Append("\t\t}\r\n");	
			strCode.Append("\t\tif(cmdresult==0)\r\n");
			strCode.Append("\t\t{\r\n");
			strCode.Append("\t\t\treturn false;\r\n");
			strCode.Append("\t\t}\r\n");
			strCode.Append("\t\telse\r\n");
			strCode.Append("\t\t{\r\n");
			strCode.Append("\t\t\treturn true;\r\n");
			strCode.Append("\t\t}\r\n");
			strCode.Append("\t}\r\n");	
			strCode.Append("\r\n");	

			return strCode.ToString();
		}
		/// <summary>
		/// 得到SQLDAL层的Add代码
		/// </summary>
		public string SqlDALAddCode(DataTable colTD,string NameSpaceName,string FolderName,string EntityName ,string PKName,string tbName)
		{
			// Emits Add(entity): it gives the entity a new key from GetMaxId, inserts every column
			// from colTD (key included) as named parameters, and returns the assigned key.
			StringBuilder strCode = new StringBuilder();	
			
			strCode.Append("\t/// <summary>\r\n");	
			strCode.Append("\t/// 增加一条数据\r\n");	
			strCode.Append("\t/// </summary>\r\n");	
			// The entity type is fully qualified under NameSpaceName.Entity, with FolderName
			// inserted as an extra segment when it is non-empty.
			if(FolderName=="")
			{
				strCode.Append("\tpublic int Add("+NameSpaceName+".Entity."+EntityName+" entity)\r\n");	
			}
			else
			{
				strCode.Append("\tpublic int Add("+NameSpaceName+".Entity."+FolderName+"."+EntityName+" entity)\r\n");	
			}
			strCode.Append("\t{\r\n");			
			
			// The key is set before the insert, so the @key parameter built below carries the
			// GetMaxId value.
			strCode.Append("\t\tentity."+PKName+"=GetMaxId();\r\n");			
			strCode.Append("\t\tStringBuilder strSql=new StringBuilder();\r\n");	
			strCode.Append("\t\tstrSql.Append(\"insert into "+tbName+"(\");\r\n");	
			// Opens a string literal in the generated code; the loop below writes the column names
			// into it and the last column closes the literal and the Append call.
			strCode.Append("\t\tstrSql.Append(\"");
			// Columns are comma-separated with no trailing comma: for Name, Age the output is
			// strSql.Append("Name,Age");.
			for(int i=0 ; i<colTD.Rows.Count ; i++)
			{	
				if(i==colTD.Rows.Count-1)
					strCode.Append(colTD.Rows[i]["字段名"].ToString()+"\");\r\n");	
				else
					strCode.Append(colTD.Rows[i]["字段名"].ToString()+",");	
			}
			strCode.Append("\t\tstrSql.Append(\")\");\r\n");			
			strCode.Append("\t\tstrSql.Append(\" values (\");\r\n");	
			// Writes one Append per value placeholder, with a comma inside every literal except
			// the last, e.g. "@Name," then "@Age".
			for(int i=0 ; i<colTD.Rows.Count ; i++)
			{
				if(i==colTD.Rows.Count-1)
					strCode.Append("\t\tstrSql.Append(\"@"+colTD.Rows[i]["字段名"].ToString()+"\");\r\n");	
				else
					strCode.Append("\t\tstrSql.Append(\"@"+colTD.Rows[i]["字段名"].ToString()+",\");\r\n");	
			}
			strCode.Append("\t\tstrSql.Append(\")\");\r\n");			
			strCode.Append("\t\tSqlParameter[] parameters = {\r\n");
			// Each column becomes new SqlParameter("@col", entity.col), with its type inferred
			// from the value; the trailing comma after the last entry is allowed by C# array
			// initialisers.
			for(int i=0 ; i<colTD.Rows.Count ; i++)
				strCode.Append("\t\t\t\t\tnew SqlParameter(\"@"+colTD.Rows[i]["字段名"]+"\", entity."+colTD.Rows[i]["字段名"]+"),\r\n");
			strCode.Append("\t\t\t\t};\r\n");
			// The insert runs through DbHelperSQL.ExecuteSql with the parameter array; the
			// generated method ignores its result and returns the key it assigned.
			strCode.Append("\t\tDbHelperSQL.ExecuteSql(strSql.ToString(),parameters);\r\n");			
			strCode.Append("\t\treturn entity."+PKName+";\r\n");	
			strCode.Append("\t}\r\n");	
			strCode.Append("\r\n");	
			
			return strCode.ToString();
		}
		/// <summary>
		/// 得到SQLDAL层的Update代码
		/// </summary>
		public string SqlDALUpdateCode(DataTable colTD, string NameSpaceName, string FolderName, string EntityName, string tbName, string PKName)
		{
			// Emits Update(entity): it sets every non-key column by name and matches the row on
			// the key column, passing all columns, key included, as parameters.
			StringBuilder strCode = new StringBuilder();	
			
			strCode.Append("\t/// <summary>\r\n");	
			strCode.Append("\t/// 更新一条数据\r\n");	
			strCode.Append("\t/// </summary>\r\n");	
			if(FolderName=="")
			{
				strCode.Append("\tpublic void Update("+NameSpaceName+".Entity."+EntityName+" entity)\r\n");	
			}
			else
			{
				strCode.Append("\tpublic void Update("+NameSpaceName+".Entity."+FolderName+"."+EntityName+" entity)\r\n");	
			}
			strCode.Append("\t{\r\n");			
			strCode.Append("\t\tStringBuilder strSql=new StringBuilder();\r\n");	
			strCode.Append("\t\tstrSql.Append(\"update "+tbName+" set \");\r\n");	
			// The key column is skipped in the SET list because it is only used in the WHERE
			// clause.
			for(int i=0 ; i<colTD.Rows.Count ; i++)
			{
				if(colTD.Rows[i]["字段名"].ToString()==PKName)
				{
					continue;
				}
				// A comma follows each assignment except the last one written: that is the final
				// row, or the second-to-last row when the final row is the key. For columns ID,
				// Name, Age with key ID this gives "Name=@Name," and "Age=@Age". For Name, Age, ID
				// it gives "Name=@Name," and "Age=@Age".
				if(colTD.Rows.Count-1==i || (colTD.Rows.Count-2==i && colTD.Rows[i+1]["字段名"].ToString()==PKName))
				{					
                    strCode.Append("\t\tstrSql.Append(\"" + colTD.Rows[i]["字段名"] + "=@" + colTD.Rows[i]["字段名"] + "\");\r\n");	
                }
				else
				{
                    strCode.Append("\t\tstrSql.Append(\"" + colTD.Rows[i]["字段名"] + "=@" + colTD.Rows[i]["字段名"] + ",\");\r\n");	
				}
			}
			// The leading space in " where" keeps it apart from the last assignment, which has no
			// trailing space.
			strCode.Append("\t\tstrSql.Append(\" where "+PKName+"=@"+PKName+"\");\r\n");			
			strCode.Append("\t\tSqlParameter[] parameters = {\r\n");
			// Unlike the SET list, this loop keeps the key row, so @PKName used in the WHERE
			// clause has a value.
			for(int i=0 ; i<colTD.Rows.Count ; i++)
				strCode.Append("\t\t\t\t\tnew SqlParameter(\"@"+colTD.Rows[i]["字段名"]+"\", entity."+colTD.Rows[i]["字段名"]+"),\r\n");
			strCode.Append("\t\t\t\t};\r\n");
			strCode.Append("\t\tDbHelperSQL.ExecuteSql(strSql.ToString(),parameters);\r\n");	
			strCode.Append("\t}\r\n");	
			strCode.Append("\r\n");	
			
			return strCode.ToString();
		}
		/// <summary>
		/// 得到SQLDAL层的Delete代码
		/// </summary>
		public string SqlDALDeleteCode(string tbName, string PKName)
		{
			// Emits Delete(int id), which removes the row whose key equals id; the id is
			// concatenated into the SQL text.
			StringBuilder strCode = new StringBuilder();	
			
			strCode.Append("\t/// <summary>\r\n");	
			strCode.Append("\t/// 删除一条数据\r\n");	
			strCode.Append("\t/// </summary>\r\n");	
			strCode.Append("\tpublic void Delete(int id)\r\n");	
			strCode.Append("\t{\r\n");			
			strCode.Append("\t\tStringBuilder strSql=new StringBuilder();\r\n");	
			// Writes "delete <table> " and then " where <key>=" plus id, so for table Users, key
			// ID and id 7 the statement is "delete Users  where ID=7".
			strCode.Append("\t\tstrSql.Append(\"delete " + tbName + " \");\r\n");	
			strCode.Append("\t\tstrSql.Append(\" where " + PKName + "=\"+id);\r\n");			
			strCode.Append("\t\tDbHelperSQL.ExecuteSql(strSql.ToString());\r\n");
			strCode.Append("\t}\r\n");	
			strCode.Append("\r\n");	
			
			return strCode.ToString();
		}
		/// <summary>
		/// 得到SQLDAL层的GetEntity代码
		/// </summary>
		public string SqlDALGetEntityCode(DataTable colTD, string NameSpaceName, string FolderName, string EntityName, string PKName, string tbName)
		{
			// Emits GetEntity(int id): it selects the row by key, copies each non-key column into
			// a new entity, and returns null when no row matches.
			StringBuilder strCode = new StringBuilder();	
			
			strCode.Append("\t/// <summary>\r\n");	
			strCode.Append("\t/// 得到一个对象实体\r\n");	
			strCode.Append("\t/// </summary>\r\n");	
			if(FolderName=="")
			{
				strCode.Append("\tpublic "+NameSpaceName+".Entity."+EntityName+" GetEntity(int id)\r\n");	
			}
			else
			{
				strCode.Append("\tpublic "+NameSpaceName+".Entity."+FolderName+"."+EntityName+" GetEntity(int id)\r\n");
			}
			strCode.Append("\t{\r\n");			
			strCode.Append("\t\tStringBuilder strSql=new StringBuilder();\r\n");	
			// "select *" returns every column, so the loop below can read any colTD column by name
			// from the first result row.
			strCode.Append("\t\tstrSql.Append(\"select * from " + tbName + " \");\r\n");	
			strCode.Append("\t\tstrSql.Append(\" where " + PKName + "=\"+id);\r\n");	
			if(FolderName=="")
			{
				strCode.Append("\t\t"+NameSpaceName+".Entity."+EntityName+" entity=new "+NameSpaceName+".Entity."+EntityName+"();\r\n");
			}
			else
			{
				strCode.Append("\t\t"+NameSpaceName+".Entity."+FolderName+"."+EntityName+" entity=new "+NameSpaceName+".Entity."+FolderName+"."+EntityName+"();\r\n");
			}
			strCode.Append("\t\tDataSet ds=DbHelperSQL.Query(strSql.ToString());\r\n");
			// The key is filled from the argument itself, not from the result row, which is why
			// the copy loop skips the key column.
			strCode.Append("\t\tentity."+PKName+"=id;\r\n");	
			// Only the first result row is read; since the filter is on the key, at most one row
			// is expected.
			strCode.Append("\t\tif(ds.Tables[0].Rows.Count>0)\r\n");	
			strCode.Append("\t\t{\r\n");	
			for(int i=0 ; i<colTD.Rows.Count ; i++)
			{
				if(PKName==colTD.Rows[i]["字段名"].ToString())
				{
					continue;
				}
                // Each value is assigned as the string from ToString(), so in the generated code
                // every non-key entity member receives a string.
                strCode.Append("\t\t\tentity." + colTD.Rows[i]["字段名"] + "=ds.Tables[0].Rows[0][\"" + colTD.Rows[i]["字段名"] + "\"].ToString();\r\n");	
			}
			strCode.Append("\t\t\treturn entity;\r\n");	
			strCode.Append("\t\t}\r\n");	
			strCode.Append("\t\telse\r\n");	
			strCode.Append("\t\t{\r\n");	
			// No row for the id gives null, even though the generated code has already built the
			// entity and set its key.
			strCode.Append("\t\t\treturn null;\r\n");	
			strCode.Append("\t\t}\r\n");	
			strCode.Append("\t}\r\n");	
			strCode.Append("\r\n");	
			
			return strCode.ToString();
		}
		/// <summary>
		/// 得到SQLDAL层的GetList代码
		/// </summary>
		public string SqlDALGetListCode(string tbName , string PKName)
		{
			// Emits GetList(strWhere), which returns all rows, or the rows matching a
			// caller-supplied filter, ordered by the key column.
			StringBuilder strCode = new StringBuilder();	
			
			strCode.Append("\t/// <summary>\r\n");	
			strCode.Append("\t/// 获得数据列表\r\n");	
			strCode.Append("\t/// </summary>\r\n");	
			strCode.Append("\tpublic DataSet GetList(string strWhere)\r\n");	
			strCode.Append("\t{\r\n");			
			strCode.Append("\t\tStringBuilder strSql=new StringBuilder();\r\n");	
			strCode.Append("\t\tstrSql.Append(\"select * from "+tbName+" \");\r\n");	
			// A blank or whitespace-only filter skips the WHERE clause; the filter text is
			// otherwise appended as written after " where ". A null strWhere makes the generated
			// Trim call throw.
			strCode.Append("\t\tif(strWhere.Trim()!=\"\")\r\n");
			strCode.Append("\t\t{\r\n");
			strCode.Append("\t\t\tstrSql.Append(\" where \"+strWhere);\r\n");
			strCode.Append("\t\t}\r\n");
			// Ordering by the key column is always appended, after the optional filter.
			strCode.Append("\t\tstrSql.Append(\" order by "+PKName+" \");\r\n");
			strCode.Append("\t\treturn DbHelperSQL.Query(strSql.ToString());\r\n");	
			strCode.Append("\t}\r\n");	
			
			return strCode.ToString();
		}

		/// <summary>
		/// 得到Param层代码
		/// </summary>
		public string GetParamDALCode(string dbName,string tbName, string type, string PKName, string NameSpaceName, string FolderName, string EntityName, bool GetMaxID, bool IsHas, bool Add, bool Update, bool Delete, bool GetEntity, bool GetList)
		{
			// Parameterised counterpart of GetSqlDALCode: the same header and flag order, but
			// snippets bind typed SqlParameters and need the key column's type, length and "标识"
			// value.
			StringBuilder strCode = new StringBuilder();			
            DBXmlInfo xmlInfo = new DBXmlInfo();
            DataTable colTD = xmlInfo.GetColumns(dbName, tbName, type, xmlDoc);
			string PKType="";//主键类型
			string PKSize="";//主键长度
			string PKIdentity="";//主键标识
			// Takes the first column row whose "主键" value is '1'; with no such row, PKType, PKSize
			// and PKIdentity all stay empty strings and are passed on as they are.
			DataRow[] rows = colTD.Select("主键='1'");
			if(rows.Length>0)
			{
				PKType=rows[0]["类型"].ToString();
				PKSize=rows[0]["长度"].ToString();
				// PKIdentity is passed to ParamDALAddCode as PKFlag, where "1" stops the generated
				// Add from calling GetMaxId.
				PKIdentity=rows[0]["标识"].ToString();
			}
			
			strCode.Append(" using System;\r\n");
			strCode.Append(" using System.Data;\r\n");
			strCode.Append(" using System.Text;\r\n");
			strCode.Append(" using System.Data.SqlClient;\r\n");
			// Same namespace rule as the inline-SQL variant; here the class sits inside namespace
			// braces, so class members are written with two tabs.
			if(FolderName=="")
			{
				strCode.Append(" using "+NameSpaceName+".IDAL;\r\n");
				strCode.Append("namespace "+NameSpaceName+".SQLServerDAL\r\n");
			}
			else
			{
				strCode.Append(" using "+NameSpaceName+".IDAL."+FolderName+";\r\n");
				strCode.Append("namespace "+NameSpaceName+".SQLServerDAL."+FolderName+"\r\n");
			}
			strCode.Append("{\r\n");
            strCode.Append("\t/// <summary>\r\n");
            strCode.Append("\t/// 数据访问类" + EntityName + "。\r\n");
            strCode.Append("\t/// </summary>\r\n");
            strCode.Append("\tpublic class " + EntityName + ":I" + EntityName + "\r\n");
			strCode.Append("\t{\r\n");
			strCode.Append("\t\tpublic "+EntityName+"()\r\n");
			strCode.Append("\t\t{}\r\n");
			strCode.Append("\t\t#region  成员方法\r\n");
			strCode.Append("\r\n");
			// The flag order matches GetSqlDALCode. The key's type and size are passed only to the
			// Exists, Delete and GetEntity helpers, which build an @id parameter.
			if(GetMaxID)
                strCode.Append(ParamDALGetMaxIDCode(tbName, PKName));
			if(IsHas)
                strCode.Append(ParamDALIsHasCode(colTD, tbName, PKName, PKType, PKSize));
			if(Add)
                strCode.Append(ParamDALAddCode(colTD, NameSpaceName, FolderName, EntityName, PKName, tbName, PKIdentity));
			if(Update)
                strCode.Append(ParamDALUpdateCode(colTD, NameSpaceName, FolderName, EntityName, tbName, PKName));
			if(Delete)
                strCode.Append(ParamDALDeleteCode(tbName, PKName, PKType, PKSize));
			if(GetEntity)
                strCode.Append(ParamDALGetEntityCode(colTD, NameSpaceName, FolderName, EntityName, tbName, PKName, PKType, PKSize));
			if(GetList)
                strCode.Append(ParamDALGetListCode(tbName, PKName));
			// Closes region, class and namespace with indentation one tab deeper than the Sql*
			// variant, matching the braces opened above.
			strCode.Append("\t\t#endregion  成员方法\r\n");
			strCode.Append("\t}\r\n");
			strCode.Append("}\r\n");
			strCode.Append("\r\n");	

			return strCode.ToString();
		}
		/// <summary>
		/// 得到Param层的得到最大ID代码
		/// </summary>
		public string ParamDALGetMaxIDCode(string tbName , string PKName)
		{
			// Same GetMaxId body as the inline-SQL form, written with two-tab indentation and with
			// the parameters taken in table-then-key order.
			StringBuilder strCode = new StringBuilder();
			
			strCode.Append("\t\t/// <summary>\r\n");	
			strCode.Append("\t\t/// 得到最大ID\r\n");	
			strCode.Append("\t\t/// </summary>\r\n");	
			strCode.Append("\t\tpublic int GetMaxId()\r\n");	
			strCode.Append("\t\t{\r\n");	
            strCode.Append("\t\t\treturn DbHelperSQL.GetMaxID(\"" + PKName + "\", \"" + tbName + "\"); \r\n");	
			strCode.Append("\t\t}\r\n");
			
			return strCode.ToString();
		}

		/// <summary>
		/// 得到Param层的是否存在判断代码
		/// </summary>
		public string ParamDALIsHasCode(DataTable colTD , string tbName , string PKName , string PKType , string PKSize)
		{
			// Emits Exists(int id), which binds id as @id and leaves the count and true/false
			// decision to DbHelperSQL.Exists.
			StringBuilder strCode = new StringBuilder();	
			
			strCode.Append("\t\t/// <summary>\r\n");	
			strCode.Append("\t\t/// 是否存在该记录\r\n");	
			strCode.Append("\t\t/// </summary>\r\n");	
			strCode.Append("\t\tpublic bool Exists(int id)\r\n");	
			strCode.Append("\t\t{\r\n");			
			strCode.Append("\t\t\tStringBuilder strSql=new StringBuilder();\r\n");
			strCode.Append("\t\t\tstrSql.Append(\"select count(1) from " + tbName + "\");\r\n");	
			// The key is compared with the @id placeholder, so the id value never appears in the
			// SQL text.
			strCode.Append("\t\t\tstrSql.Append(\" where " + PKName + "= @id\");\r\n");			
			strCode.Append("\t\t\tSqlParameter[] parameters = {\r\n");			
            // The @id parameter's type comes from GetDBRealType(PKType) and its size from PKSize,
            // e.g. "int" and "4" give SqlDbType.Int,4.
            strCode.Append("\t\t\t\t\tnew SqlParameter(\"@id\", SqlDbType." + GetDBRealType(PKType) + "," + PKSize + ")\r\n");			
			strCode.Append("\t\t\t\t};\r\n");	
			strCode.Append("\t\t\tparameters[0].Value = id;\r\n");
			strCode.Append("\t\treturn DbHelperSQL.Exists(strSql.ToString(), parameters);\r\n");
			strCode.Append("\t\t}\r\n");	
			strCode.Append("\r\n");	
			
			return strCode.ToString();
		}
		/// <summary>
		/// 得到Param层的Add代码
		/// </summary>
		public string ParamDALAddCode(DataTable colTD, string NameSpaceName, string FolderName, string EntityName, string PKName,string tbName,string PKFlag)
		{
			// Emits Add(entity) with typed parameters; a key column whose "标识" value is "1" is
			// left out of the column list, the values list, the parameter array and the value
			// assignments, so that column gets no value from the insert.
			StringBuilder strCode = new StringBuilder();	
			
			strCode.Append("\r\n");	
			strCode.Append("\t\t/// <summary>\r\n");	
			strCode.Append("\t\t/// 增加一条数据\r\n");	
			strCode.Append("\t\t/// </summary>\r\n");	
			if(FolderName=="")
			{
				strCode.Append("\t\tpublic int Add("+NameSpaceName+".Entity."+EntityName+" entity)\r\n");	
			}
			else
			{
				strCode.Append("\t\tpublic int Add("+NameSpaceName+".Entity."+FolderName+"."+EntityName+" entity)\r\n");	
			}
			strCode.Append("\t\t{\r\n");			
            // When PKFlag is "1" no GetMaxId call is written, so the generated Add returns
            // whatever the entity's key member held when it was passed in.
            if (PKFlag != "1")
                strCode.Append("\t\t\tentity." + PKName + "=GetMaxId();\r\n");			
			strCode.Append("\t\t\tStringBuilder strSql=new StringBuilder();\r\n");	
			strCode.Append("\t\t\tstrSql.Append(\"insert into "+tbName+"(\");\r\n");
			strCode.Append("\t\t\tstrSql.Append(\"");		
			for(int i=0 ; i<colTD.Rows.Count ; i++)
			{
				// The skip needs both conditions: the row must be the key column and marked "1" in
				// "标识"; a non-key column with that mark is still inserted.
				if(PKName==colTD.Rows[i]["字段名"].ToString() && colTD.Rows[i]["标识"].ToString()=="1")
				{
					continue;
				}
				if(i==colTD.Rows.Count-1)
					strCode.Append(colTD.Rows[i]["字段名"]);	
				else
					strCode.Append(colTD.Rows[i]["字段名"]+",");
			}
			// Closes the column list literal and the Append call opened before the loop.
			strCode.Append(")\");\r\n");			
			strCode.Append("\t\t\tstrSql.Append(\" values (\");\r\n");	
			strCode.Append("\t\t\tstrSql.Append(\"");
			for(int i=0 ; i<colTD.Rows.Count ; i++)
			{
				if(PKName==colTD.Rows[i]["字段名"].ToString() && colTD.Rows[i]["标识"].ToString()=="1")
				{
					continue;
				}
				if(i==colTD.Rows.Count-1)
					strCode.Append("@"+colTD.Rows[i]["字段名"]);	
				else
					strCode.Append("@"+colTD.Rows[i]["字段名"]+",");
			}
			strCode.Append(")\");\r\n");			
			strCode.Append("\t\t\tSqlParameter[] parameters = {\r\n");
			// Each kept column becomes new SqlParameter("@col", SqlDbType.X, length). The last row
			// closes the array with "};", which is why no separate closing line is written here.
			for(int i=0 ; i<colTD.Rows.Count ; i++)
			{
                if (PKName == colTD.Rows[i]["字段名"].ToString() && colTD.Rows[i]["标识"].ToString() == "1")
                {
					continue;
				}
				if(i==colTD.Rows.Count-1)
                    strCode.Append("\t\t\t\t\tnew SqlParameter(\"@" + colTD.Rows[i]["字段名"] + "\", SqlDbType." + GetDBRealType(colTD.Rows[i]["类型"].ToString()) + "," + colTD.Rows[i]["长度"] + ")};\r\n");	
				else
                    strCode.Append("\t\t\t\t\tnew SqlParameter(\"@" + colTD.Rows[i]["字段名"] + "\", SqlDbType." + GetDBRealType(colTD.Rows[i]["类型"].ToString()) + "," + colTD.Rows[i]["长度"] + "),\r\n");	
			}
			// num counts only the parameters actually written, so it stays aligned with the array.
			// For columns ID (key, marked "1"), Name and Age, Name gets parameters[0] and Age gets
			// parameters[1].
			int num=0;
			for(int i=0 ; i<colTD.Rows.Count ; i++)
			{
				if(PKName==colTD.Rows[i]["字段名"].ToString() && colTD.Rows[i]["标识"].ToString()=="1")
				{
					continue;
				}
				// Values are assigned after the array is built, in the same column order and with
				// the same skip rule as the array entries.
				strCode.Append("\t\t\tparameters["+num+"].Value = entity."+colTD.Rows[i]["字段名"]+";\r\n");
				num++;
			}
			strCode.Append("\r\n");	
			strCode.Append("\t\t\tDbHelperSQL.ExecuteSql(strSql.ToString(),parameters);\r\n");			
			// Returns the entity's key member, which is the GetMaxId value when one was assigned
			// above.
			strCode.Append("\t\t\treturn entity."+PKName+";\r\n");	
			strCode.Append("\t\t}\r\n");	

			return strCode.ToString();
		}
		/// <summary>
		/// 得到Param层的Update代码
		/// </summary>
		public string ParamDALUpdateCode(DataTable colTD, string NameSpaceName, string FolderName, string EntityName, string tbName, string PKName)
		{
			// Emits Update(entity) with typed parameters: the SET list skips the key, but the
			// parameter array holds every column so @key in the WHERE clause is bound.
			StringBuilder strCode = new StringBuilder();	
			
			strCode.Append("\t\t/// <summary>\r\n");	
			strCode.Append("\t\t/// 更新一条数据\r\n");	
			strCode.Append("\t\t/// </summary>\r\n");	
			if(FolderName=="")
			{
				strCode.Append("\t\tpublic void Update("+NameSpaceName+".Entity."+EntityName+" entity)\r\n");
			}
			else
			{
				strCode.Append("\t\tpublic void Update("+NameSpaceName+".Entity."+FolderName+"."+EntityName+" entity)\r\n");	
			}
			strCode.Append("\t\t{\r\n");			
			strCode.Append("\t\t\tStringBuilder strSql=new StringBuilder();\r\n");	
			strCode.Append("\t\t\tstrSql.Append(\"update "+tbName+" set \");\r\n");	
			// Same comma rule as SqlDALUpdateCode: no comma after the final row, or after the
			// second-to-last row when the final row is the key.
			for(int i=0 ; i<colTD.Rows.Count ; i++)
			{
				if(PKName==colTD.Rows[i]["字段名"].ToString())
				{
					continue;
				}
				if(colTD.Rows.Count-1==i || (colTD.Rows.Count-2==i && colTD.Rows[i+1]["字段名"].ToString()==PKName))
					strCode.Append("\t\t\tstrSql.Append(\""+colTD.Rows[i]["字段名"]+"=@"+colTD.Rows[i]["字段名"]+"\");\r\n");
				else
					strCode.Append("\t\t\tstrSql.Append(\""+colTD.Rows[i]["字段名"]+"=@"+colTD.Rows[i]["字段名"]+",\");\r\n");
			}
			strCode.Append("\t\t\tstrSql.Append(\" where "+PKName+"=@"+PKName+"\");\r\n");
			strCode.Append("\t\t\tSqlParameter[] parameters = {\r\n");		
			// Every column, key included, gets a typed parameter; the last row closes the array
			// with "};".
			for(int i=0 ; i<colTD.Rows.Count ; i++)
			{
				if(i==colTD.Rows.Count-1)
                    strCode.Append("\t\t\t\t\tnew SqlParameter(\"@" + colTD.Rows[i]["字段名"] + "\", SqlDbType." + GetDBRealType(colTD.Rows[i]["类型"].ToString()) + "," + colTD.Rows[i]["长度"] + ")};\r\n");	
				else
                    strCode.Append("\t\t\t\t\tnew SqlParameter(\"@" + colTD.Rows[i]["字段名"] + "\", SqlDbType." + GetDBRealType(colTD.Rows[i]["类型"].ToString()) + "," + colTD.Rows[i]["长度"] + "),\r\n");	
			}
			// No column is skipped here, so num always equals i and parameters[i] takes
			// entity.<column i>.
			int num=0;
			for(int i=0 ; i<colTD.Rows.Count ; i++)
			{
				strCode.Append("\t\t\tparameters["+num+"].Value = entity."+colTD.Rows[i]["字段名"]+";\r\n");
				num++;
			}
			strCode.Append("\r\n");	
			strCode.Append("\t\t\tDbHelperSQL.ExecuteSql(strSql.ToString(),parameters);\r\n");	
			strCode.Append("\t\t}\r\n");	
			strCode.Append("\r\n");	
			
			return strCode.ToString();
		}
		/// <summary>
		/// 得到Param层的Delete代码
		/// </summary>
		public string ParamDALDeleteCode(string tbName, string PKName , string PKType , string PKSize)
		{
			// Emits Delete(int id) binding id as @id, typed by the key's type and length, and run
			// through DbHelperSQL.ExecuteSql.
			StringBuilder strCode = new StringBuilder();	
			
			strCode.Append("\t\t/// <summary>\r\n");	
			strCode.Append("\t\t/// 删除一条数据\r\n");	
			strCode.Append("\t\t/// </summary>\r\n");	
			strCode.Append("\t\tpublic void Delete(int id)\r\n");	
			strCode.Append("\t\t{\r\n");			
			strCode.Append("\t\t\tStringBuilder strSql=new StringBuilder();\r\n");	
			strCode.Append("\t\t\tstrSql.Append(\"delete "+tbName+" \");\r\n");
			strCode.Append("\t\t\tstrSql.Append(\" where "+PKName+"=@id\");\r\n");	
			strCode.Append("\t\t\tSqlParameter[] parameters = {\r\n");	
			// The @id parameter line is written only when a key name was given.
			if(PKName!="")
			{	
                strCode.Append("\t\t\t\t\tnew SqlParameter(\"@id\", SqlDbType." + GetDBRealType(PKType) + "," + PKSize + ")\r\n");			
			}			
			strCode.Append("\t\t\t\t};\r\n");	
			// The generated code assigns the first array slot, so it relies on the @id entry
			// written above.
			strCode.Append("\t\t\tparameters[0].Value = id;\r\n");
			strCode.Append("\t\t\tDbHelperSQL.ExecuteSql(strSql.ToString(),parameters);\r\n");	
			strCode.Append("\t\t}\r\n");	
			strCode.Append("\r\n");	
			strCode.Append("\r\n");	
			
			return strCode.ToString();
		}
		/// <summary>
		/// 得到Param层的GetEntity代码
		/// </summary>
		public string ParamDALGetEntityCode(DataTable colTD, string NameSpaceName, string FolderName, string EntityName , string tbName , string PKName , string PKType , string PKSize)
		{
			// Emits GetEntity(int id): it binds @id, runs the select through DbHelperSQL.Query
			// with the parameters, and copies non-key columns as strings into a new entity.
			StringBuilder strCode = new StringBuilder();	
			
			strCode.Append("\t\t/// <summary>\r\n");	
			strCode.Append("\t\t/// 得到一个对象实体\r\n");	
			strCode.Append("\t\t/// </summary>\r\n");	
			if(FolderName=="")
			{
				strCode.Append("\t\tpublic "+NameSpaceName+".Entity."+EntityName+" GetEntity(int id)\r\n");	
			}
			else
			{
				strCode.Append("\t\tpublic "+NameSpaceName+".Entity."+FolderName+"."+EntityName+" GetEntity(int id)\r\n");
			}
			strCode.Append("\t\t{\r\n");			
			strCode.Append("\t\t\tStringBuilder strSql=new StringBuilder();\r\n");	
			strCode.Append("\t\t\tstrSql.Append(\"select * from " + tbName + " \");\r\n");	
			strCode.Append("\t\t\tstrSql.Append(\" where " + PKName + "=@id\");\r\n");	
			strCode.Append("\t\t\tSqlParameter[] parameters = {\r\n");	
			// The @id parameter written here is always SqlDbType.Int with size 4.
			strCode.Append("\t\t\t\t\tnew SqlParameter(\"@id\", SqlDbType.Int,4)};\r\n");	
			strCode.Append("\t\t\tparameters[0].Value = id;\r\n");
			if(FolderName=="")
			{
				strCode.Append("\t\t\t"+NameSpaceName+".Entity."+EntityName+" entity=new "+NameSpaceName+".Entity."+EntityName+"();\r\n");
			}
			else
			{
				strCode.Append("\t\t\t"+NameSpaceName+".Entity."+FolderName+"."+EntityName+" entity=new "+NameSpaceName+".Entity."+FolderName+"."+EntityName+"();\r\n");
			}
			strCode.Append("\t\t\tDataSet ds=DbHelperSQL.Query(strSql.ToString(),parameters);\r\n");
			// The key is set from the argument before the row check, matching the inline-SQL
			// GetEntity.
			strCode.Append("\t\t\tentity."+PKName+"=id;\r\n");
			strCode.Append("\t\t\tif(ds.Tables[0].Rows.Count>0)\r\n");	
			strCode.Append("\t\t\t{\r\n");	
			// The key column is skipped since it was already set from id; every other column is
			// read by name from the first result row.
			for(int i=0 ; i<colTD.Rows.Count ; i++)
			{
				if(PKName==colTD.Rows[i]["字段名"].ToString())
				{
					continue;
				}
				strCode.Append("\t\t\t\tentity."+colTD.Rows[i]["字段名"]+"=ds.Tables[0].Rows[0][\""+colTD.Rows[i]["字段名"]+"\"].ToString();\r\n");
			}
			strCode.Append("\t\t\t\treturn entity;\r\n");	
			strCode.Append("\t\t\t}\r\n");	
			strCode.Append("\t\t\telse\r\n");	
			strCode.Append("\t\t\t{\r\n");	
			// When the query returns no rows, the generated method returns null.
			strCode.Append("\t\t\treturn null;\r\n");	
			strCode.Append("\t\t\t}\r\n");	
			strCode.Append("\t\t}\r\n");	
			strCode.Append("\r\n");	
			
			return strCode.ToString();
		}
		/// <summary>
		/// 得到Param层的GetList代码
		/// </summary>
		public string ParamDALGetListCode(string tbName , string PKName)
		{
			// Emits GetList(strWhere) with the same behaviour as the inline-SQL form: an optional
			// raw filter and ordering by the key column.
			StringBuilder strCode = new StringBuilder();	
			
			strCode.Append("\t\t/// <summary>\r\n");	
			strCode.Append("\t\t/// 获得数据列表\r\n");	
			strCode.Append("\t\t/// </summary>\r\n");	
			strCode.Append("\t\tpublic DataSet GetList(string strWhere)\r\n");	
			strCode.Append("\t\t{\r\n");			
			strCode.Append("\t\t\tStringBuilder strSql=new StringBuilder();\r\n");	
			strCode.Append("\t\t\tstrSql.Append(\"select * from "+tbName+" \");\r\n");	
			// The filter is not parameterised; any non-blank text is appended after " where ".
			strCode.Append("\t\t\tif(strWhere.Trim()!=\"\")\r\n");			
			strCode.Append("\t\t\t{\r\n");			
			strCode.Append("\t\t\t\tstrSql.Append(\" where \"+strWhere);\r\n");			
			strCode.Append("\t\t\t}\r\n");						
			strCode.Append("\t\t\tstrSql.Append(\" order by "+PKName+" \");\r\n");	
			strCode.Append("\t\t\treturn DbHelperSQL.Query(strSql.ToString());\r\n");	
			strCode.Append("\t\t}\r\n");	
			
			return strCode.ToString();
		}

		/// <summary>
		/// 得到Proc层代码
		/// </summary>
		public string GetProcDALCode(string dbName, string tbName, string type, string PKName, string NameSpaceName, string FolderName, string EntityName, bool GetMaxID, bool IsHas, bool Add, bool Update, bool Delete, bool GetEntity, bool GetList)
		{
			// Stored-procedure counterpart: each generated method calls a procedure named "UP_" +
			// table + a suffix through DbHelperSQL.RunProcedure, so those procedures must exist in
			// the database.
			StringBuilder strCode = new StringBuilder();
			
			DBXmlInfo xmlInfo = new DBXmlInfo();
            DataTable colTD = xmlInfo.GetColumns(dbName, tbName, type, xmlDoc);			
			string PKType="";//主键类型
			string PKSize="";//主键长度
			string PKIdentity="";//主键标识
			// Same key lookup as GetParamDALCode; without a row marked '1' the type, size and "标识"
			// value stay empty strings.
			DataRow[] rows = colTD.Select("主键='1'");
			if(rows.Length>0)
			{
				PKType=rows[0]["类型"].ToString();
				PKSize=rows[0]["长度"].ToString();
				PKIdentity=rows[0]["标识"].ToString();
			}
			
			strCode.Append(" using System;\r\n");
			strCode.Append(" using System.Data;\r\n");
			strCode.Append(" using System.Text;\r\n");
			strCode.Append(" using System.Data.SqlClient;\r\n");
			if(FolderName=="")
			{
				strCode.Append(" using "+NameSpaceName+".IDAL;\r\n");
				strCode.Append("namespace "+NameSpaceName+".SQLServerDAL\r\n");
			}
			else
			{
				strCode.Append(" using "+NameSpaceName+".IDAL."+FolderName+";\r\n");
				strCode.Append("namespace "+NameSpaceName+".SQLServerDAL."+FolderName+"\r\n");
			}
			strCode.Append("{\r\n");
			strCode.Append("\t/// <summary>\r\n");
			strCode.Append("\t/// 数据访问类"+EntityName+" 。\r\n");
			strCode.Append("\t/// </summary>\r\n");
			// The class header has no empty line after the region start, unlike the other two
			// variants; the snippet helpers supply their own spacing.
			strCode.Append("\tpublic class "+EntityName+":I"+EntityName+"\r\n");   
			strCode.Append("\t{\r\n");
			strCode.Append("\t\tpublic "+EntityName+"()\r\n");
			strCode.Append("\t\t{}\r\n");
			strCode.Append("\t\t#region  成员方法\r\n");
			// Flag-controlled snippets follow the same order as the other variants; the generated
			// Add calls GetMaxId, so it relies on the GetMaxID flag also being set.
			if(GetMaxID)
                strCode.Append(ProcDALGetMaxIDCode(tbName));
			if(IsHas)
                strCode.Append(ProcDALIsHasCode(PKType, PKSize, tbName));
			if(Add)
                strCode.Append(ProcDALAddCode(NameSpaceName, FolderName, EntityName, PKName, colTD, tbName));
			if(Update)
                strCode.Append(ProcDALUpdateCode(colTD, tbName, NameSpaceName, FolderName, EntityName, PKName));
			if(Delete)
                strCode.Append(ProcDALDeleteCode(PKType, PKSize, tbName));
			if(GetEntity)
                strCode.Append(ProcDALGetEntityCode(tbName, colTD, NameSpaceName, FolderName, EntityName, PKName, PKType, PKSize));
			if(GetList)
                strCode.Append(ProcDALGetListCode(tbName));
            // The paged GetList is appended unconditionally, so every stored-procedure class gets
            // it even when GetList is false.
            strCode.Append(ProcDALSplitPageCode(tbName, PKName));
			strCode.Append("\t\t#endregion  成员方法\r\n");
			strCode.Append("\t}\r\n");
			strCode.Append("}\r\n");
			strCode.Append("\r\n");	
			
			return strCode.ToString();
		}
		/// <summary>
		/// 得到Proc层的得到最大ID代码
		/// </summary>
		public string ProcDALGetMaxIDCode(string tbName)
		{
			// Emits GetMaxId calling "UP_<table>_GetMaxId" with no parameters and returning
			// RunProcedure's int result.
			StringBuilder strCode = new StringBuilder();
			
			strCode.Append("\t\t/// <summary>\r\n");	
			strCode.Append("\t\t/// 得到最大ID\r\n");	
			strCode.Append("\t\t/// </summary>\r\n");	
			strCode.Append("\t\tpublic int GetMaxId()\r\n");	
			strCode.Append("\t\t{\r\n");
			strCode.Append("\r\n");
			strCode.Append("\t\t\tint rowsAffected;\r\n");
			// An empty array is passed because the procedure takes no inputs; rowsAffected
			// receives RunProcedure's out value and is then ignored.
			strCode.Append("\t\t\tSqlParameter[] parameters = {};\r\n");
			strCode.Append("\t\t\treturn DbHelperSQL.RunProcedure(\"UP_" + tbName + "_GetMaxId\",parameters,out rowsAffected);\r\n");
			strCode.Append("\t\t}\r\n");	
			strCode.Append("\r\n");	
			
			return strCode.ToString();
		}
		/// <summary>
		/// 得到Proc层的是否存在判断代码
		/// </summary>
		public string ProcDALIsHasCode(string PKType,string PKSize,string tbName)
		{
			// Emits Exists(int id), which calls "UP_<table>_Exists" with @id and maps the
			// procedure's int result to a bool.
			StringBuilder strCode = new StringBuilder();	
			
			strCode.Append("\t\t/// <summary>\r\n");	
			strCode.Append("\t\t/// 是否存在该记录\r\n");	
			strCode.Append("\t\t/// </summary>\r\n");	
			strCode.Append("\t\tpublic bool Exists(int id)\r\n");	
			strCode.Append("\t\t{\r\n");			
			strCode.Append("\t\t\tint rowsAffected;\r\n");
			strCode.Append("\t\t\tSqlParameter[] parameters = {\r\n");			
			// The @id parameter written here is always SqlDbType.Int with size 4.
			strCode.Append("\t\t\t\t\tnew SqlParameter(\"@id\", SqlDbType.Int,4)\r\n");			
			strCode.Append("\t\t\t\t};\r\n");	
			strCode.Append("\t\t\tparameters[0].Value = id;\r\n");
			strCode.Append("\t\t\tint result= DbHelperSQL.RunProcedure(\"UP_"+tbName+"_Exists\",parameters,out rowsAffected);\r\n");
			// Only a result of exactly 1 means the record exists; 0, 2 or any other value yields
			// false.
			strCode.Append("\t\t\tif(result==1)\r\n");
			strCode.Append("\t\t\t{\r\n");	
			strCode.Append("\t\t\t\treturn true;\r\n");
			strCode.Append("\t\t\t}\r\n");	
			strCode.Append("\t\t\telse\r\n");	
			strCode.Append("\t\t\t{\r\n");	
			strCode.Append("\t\t\t\treturn false;\r\n");	
			strCode.Append("\t\t\t}\r\n");	
			strCode.Append("\t\t\t}\r\n");	
			strCode.Append("\r\n");	
			
			return strCode.ToString();
		}
		/// <summary>
		/// 得到Proc层的Add代码
		/// </summary>
		public string ProcDALAddCode(string NameSpaceName, string FolderName, string EntityName, string PKName , DataTable colTD , string tbName)
		{
			// Emits Add(entity): it assigns a key from GetMaxId, binds each column except an
			// identity-marked key as a typed parameter, and calls "UP_<table>_ADD".
			StringBuilder strCode = new StringBuilder();	
			
			strCode.Append("\t\t/// <summary>\r\n");	
			strCode.Append("\t\t///  增加一条数据\r\n");	
			strCode.Append("\t\t/// </summary>\r\n");	
			if(FolderName=="")
			{
				strCode.Append("\t\tpublic int Add("+NameSpaceName+".Entity."+EntityName+" entity)\r\n");	
			}
			else
			{
				strCode.Append("\t\tpublic int Add("+NameSpaceName+".Entity."+FolderName+"."+EntityName+" entity)\r\n");	
			}
			strCode.Append("\t\t{\r\n");	
			// GetMaxId is always called here, even for an identity key; that key is still left out
			// of the parameters below, so the value it gets is only returned, not sent to the
			// procedure.
			strCode.Append("\t\t\tentity."+PKName+"=GetMaxId();\r\n");
			strCode.Append("\t\t\tint rowsAffected;\r\n");
			strCode.Append("\t\t\tSqlParameter[] parameters = {\r\n");
			
			// Parameter entries follow colTD order, so the procedure's parameters are matched by
			// these "@column" names.
			for(int i=0 ; i<colTD.Rows.Count ; i++)
			{
				if(PKName==colTD.Rows[i]["字段名"].ToString() && colTD.Rows[i]["标识"].ToString()=="1")
				{
					continue;
				}
				if(i==colTD.Rows.Count-1)
                    strCode.Append("\t\t\t\t\tnew SqlParameter(\"@" + colTD.Rows[i]["字段名"] + "\", SqlDbType." + GetDBRealType(colTD.Rows[i]["类型"].ToString()) + "," + colTD.Rows[i]["长度"] + ")};\r\n");	
				else
                    strCode.Append("\t\t\t\t\tnew SqlParameter(\"@" + colTD.Rows[i]["字段名"] + "\", SqlDbType." + GetDBRealType(colTD.Rows[i]["类型"].ToString()) + "," + colTD.Rows[i]["长度"] + "),\r\n");	
			}
			// num indexes only the parameters actually written, keeping value assignments aligned
			// when the identity key is skipped.
			int num=0;
			for(int i=0 ; i<colTD.Rows.Count ; i++)
			{
				if(PKName==colTD.Rows[i]["字段名"].ToString() && colTD.Rows[i]["标识"].ToString()=="1")
				{
					continue;
				}
				strCode.Append("\t\t\tparameters["+num+"].Value = entity."+colTD.Rows[i]["字段名"]+";\r\n");
				num++;
			}
			strCode.Append("\r\n");	
			// The procedure name is built from the table name, e.g. Users gives "UP_Users_ADD".
			strCode.Append("\t\t\tDbHelperSQL.RunProcedure(\"UP_"+tbName+"_ADD\",parameters,out rowsAffected);\r\n");	
			strCode.Append("\t\t\treturn entity."+PKName+";\r\n");
			strCode.Append("\t\t}\r\n");	
			strCode.Append("\r\n");	
		
			return strCode.ToString();
		}
		/// <summary>
		/// 得到Proc层的Update代码
		/// </summary>
		public string ProcDALUpdateCode(DataTable colTD , string tbName , string NameSpaceName, string FolderName, string EntityName, string PKName)
		{
			// Emits Update(entity), which binds each column except an identity-marked key as typed
			// parameters and calls "UP_<table>_Update".
			StringBuilder strCode = new StringBuilder();	
			
			strCode.Append("\t\t/// <summary>\r\n");	
			strCode.Append("\t\t///  更新一条数据\r\n");	
			strCode.Append("\t\t/// </summary>\r\n");	
			if(FolderName=="")
			{
				strCode.Append("\t\tpublic void Update("+NameSpaceName+".Entity."+EntityName+" entity)\r\n");
			}
			else
			{
				strCode.Append("\t\tpublic void Update("+NameSpaceName+".Entity."+FolderName+"."+EntityName+" entity)\r\n");
			}
			strCode.Append("\t\t{\r\n");
			strCode.Append("\t\t\tint rowsAffected;\r\n");
			strCode.Append("\t\t\tSqlParameter[] parameters = {\r\n");			
			// Here the key is dropped only when it is also marked "1" in "标识"; a non-identity key
			// is passed like any other column.
			for(int i=0 ; i<colTD.Rows.Count ; i++)
			{
				if(PKName==colTD.Rows[i]["字段名"].ToString() && colTD.Rows[i]["标识"].ToString()=="1")
				{
					continue;
				}
				if(i==colTD.Rows.Count-1)
                    strCode.Append("\t\t\t\t\tnew SqlParameter(\"@" + colTD.Rows[i]["字段名"] + "\", SqlDbType." + GetDBRealType(colTD.Rows[i]["类型"].ToString()) + "," + colTD.Rows[i]["长度"] + ")};\r\n");	
				else
                    strCode.Append("\t\t\t\t\tnew SqlParameter(\"@" + colTD.Rows[i]["字段名"] + "\", SqlDbType." + GetDBRealType(colTD.Rows[i]["类型"].ToString()) + "," + colTD.Rows[i]["长度"] + "),\r\n");	
			}
			// Uses the same skip test as the array loop above, so parameters[num] always refers to
			// the matching column.
			int num=0;
			for(int i=0 ; i<colTD.Rows.Count ; i++)
			{
				if(PKName==colTD.Rows[i]["字段名"].ToString() && colTD.Rows[i]["标识"].ToString()=="1")
				{
					continue;
				}
				strCode.Append("\t\t\tparameters["+num+"].Value = entity."+colTD.Rows[i]["字段名"]+";\r\n");
				num++;
			}
			strCode.Append("\r\n");	
			// The procedure is run for its effect only; the generated method discards rowsAffected
			// and returns nothing.
			strCode.Append("\t\t\tDbHelperSQL.RunProcedure(\"UP_"+tbName+"_Update\",parameters,out rowsAffected);\r\n");	
			strCode.Append("\t\t}\r\n");	
			strCode.Append("\r\n");	
			
			return strCode.ToString();
		}
		/// <summary>
		/// 得到Proc层的Delete代码
		/// </summary>
		public string ProcDALDeleteCode(string PKType, string PKSize, string tbName)
		{
			// Emits Delete(int id), which binds id as @id and calls "UP_<table>_Delete".
			StringBuilder strCode = new StringBuilder();	
			
			strCode.Append("\t\t/// <summary>\r\n");	
			strCode.Append("\t\t/// 删除一条数据\r\n");	
			strCode.Append("\t\t/// </summary>\r\n");			
			strCode.Append("\t\tpublic void Delete(int id)\r\n");	
			strCode.Append("\t\t{\r\n");
			strCode.Append("\r\n");			
			strCode.Append("\t\t\tint rowsAffected;\r\n");
			strCode.Append("\t\t\tSqlParameter[] parameters = {\r\n");
			// The @id parameter's type and size come from the key row found by GetProcDALCode,
			// e.g. "int" and "4" give SqlDbType.Int,4.
			strCode.Append("\t\t\t\t\tnew SqlParameter(\"@id\", SqlDbType." + GetDBRealType(PKType) + "," + PKSize + ")\r\n");	
			strCode.Append("\t\t\t\t};\r\n");	
			strCode.Append("\t\t\tparameters[0].Value = id;\r\n");
			strCode.Append("\t\t\tDbHelperSQL.RunProcedure(\"UP_"+tbName+"_Delete\",parameters,out rowsAffected);\r\n");
			strCode.Append("\t\t}\r\n");	
			strCode.Append("\r\n");
			
			return strCode.ToString();
		}
		/// <summary>
		/// 得到Proc层的GetEntity代码
		/// </summary>
		public string ProcDALGetEntityCode(string tbName , DataTable colTD, string NameSpaceName, string FolderName, string EntityName, string PKName,string PKType,string PKSize)
		{
			// Emits GetEntity(int id), which calls "UP_<table>_GetEntity" for a DataSet and copies
			// the first row's non-key columns into a new entity as strings.
			StringBuilder strCode = new StringBuilder();	
			
			strCode.Append("\t\t/// <summary>\r\n");	
			strCode.Append("\t\t/// 得到一个对象实体\r\n");	
			strCode.Append("\t\t/// </summary>\r\n");	
			if(FolderName=="")
			{
				strCode.Append("\t\tpublic "+NameSpaceName+".Entity."+EntityName+" GetEntity(int id)\r\n");	
			}
			else
			{
				strCode.Append("\t\tpublic "+NameSpaceName+".Entity."+FolderName+"."+EntityName+" GetEntity(int id)\r\n");
			}
			strCode.Append("\t\t{\r\n");						
			strCode.Append("\t\t\tSqlParameter[] parameters = {\r\n");	
            // The @id parameter is typed from the key column's type and length through
            // GetDBRealType.
            strCode.Append("\t\t\t\t\tnew SqlParameter(\"@id\",SqlDbType." + GetDBRealType(PKType) + "," + PKSize + ")\r\n");	
			strCode.Append("\t\t\t\t};\r\n");	
			strCode.Append("\t\t\tparameters[0].Value = id;\r\n");						
			if(FolderName=="")
			{
				strCode.Append("\t\t\t"+NameSpaceName+".Entity."+EntityName+" entity=new "+NameSpaceName+".Entity."+EntityName+"();\r\n");
			}
			else
			{
				strCode.Append("\t\t\t"+NameSpaceName+".Entity."+FolderName+"."+EntityName+" entity=new "+NameSpaceName+".Entity."+FolderName+"."+EntityName+"();\r\n");
			}
			strCode.Append("\r\n");
			// This RunProcedure call passes a table name "ds" and returns a DataSet, unlike the
			// rowsAffected form used by Add, Update and Delete.
			strCode.Append("\t\t\tDataSet ds= DbHelperSQL.RunProcedure(\"UP_"+tbName+"_GetEntity\",parameters,\"ds\");\r\n");
			// The key is set from the argument, so the copy loop below skips the key column.
			strCode.Append("\t\t\tentity."+PKName+"=id;\r\n");	
			strCode.Append("\t\t\tif(ds.Tables[0].Rows.Count>0)\r\n");	
			strCode.Append("\t\t\t{\r\n");	
			// Columns are read by name from Tables[0].Rows[0], so the procedure's result must
			// contain each colTD column name.
			for(int i=0 ; i<colTD.Rows.Count ; i++)
			{
				if(PKName==colTD.Rows[i]["字段名"].ToString())
				{
					continue;
				}
				strCode.Append("\t\t\t\tentity."+colTD.Rows[i]["字段名"]+"=ds.Tables[0].Rows[0][\""+colTD.Rows[i]["字段名"]+"\"].ToString();\r\n");
			}
			strCode.Append("\t\t\t\treturn entity;\r\n");	
			strCode.Append("\t\t\t}\r\n");	
			strCode.Append("\t\t\telse\r\n");	
			strCode.Append("\t\t\t{\r\n");	
			strCode.Append("\t\t\t\treturn null;\r\n");	
			strCode.Append("\t\t\t}\r\n");	
			strCode.Append("\t\t}\r\n");	
			strCode.Append("\r\n");	
			
			return strCode.ToString();
		}
		/// <summary>
		/// 得到Proc层的GetList代码
		/// </summary>
		public string ProcDALGetListCode(string tbName)
		{
			// Emits a parameterless GetList that returns the DataSet from "UP_<table>_GetList".
			StringBuilder strCode = new StringBuilder();	
			
			strCode.Append("\t\t/// <summary>\r\n");	
			strCode.Append("\t\t/// 获取数据列表\r\n");	
			strCode.Append("\t\t/// </summary>\r\n");		
			strCode.Append("\t\tpublic DataSet GetList()\r\n");	
			strCode.Append("\t\t{\r\n");			
			strCode.Append("\t\t\tSqlParameter[] parameters = {};\r\n");	
			// An empty parameter array is passed because the procedure takes no inputs.
			strCode.Append("\t\t\treturn DbHelperSQL.RunProcedure(\"UP_"+tbName+"_GetList\",parameters,\"ds\");\r\n");
			strCode.Append("\t\t}\r\n");	
			strCode.Append("\r\n");	
			
			return strCode.ToString();
		}
		/// <summary>
		/// 得到Proc层的分页查询代码
		/// </summary>
		public string ProcDALSplitPageCode(string tbName , string PKName)
		{
			// Emits a paged GetList(PageSize, PageIndex, strWhere) that calls the shared
			// "UP_GetRecordByPage" procedure, giving it the table and key names as values rather
			// than building a per-table procedure name.
			StringBuilder strCode = new StringBuilder();	
			
			strCode.Append("\t\t/// <summary>\r\n");	
			strCode.Append("\t\t/// 分页获取数据列表\r\n");	
			strCode.Append("\t\t/// </summary>\r\n");			
			strCode.Append("\t\tpublic DataSet GetList(int PageSize,int PageIndex,string strWhere)\r\n");	
			strCode.Append("\t\t{\r\n");
			// The seven parameters are positional: indexes 0 to 6 below fill them in this exact
			// order, so adding or reordering an entry must be mirrored in the assignments.
			strCode.Append("\t\t\tSqlParameter[] parameters = {\r\n");
			strCode.Append("\t\t\t\t\tnew SqlParameter(\"@tblName\", SqlDbType.VarChar, 255),\r\n");
			strCode.Append("\t\t\t\t\tnew SqlParameter(\"@fldName\", SqlDbType.VarChar, 255),\r\n");
			strCode.Append("\t\t\t\t\tnew SqlParameter(\"@PageSize\", SqlDbType.Int),\r\n");
			strCode.Append("\t\t\t\t\tnew SqlParameter(\"@PageIndex\", SqlDbType.Int),\r\n");
			strCode.Append("\t\t\t\t\tnew SqlParameter(\"@IsReCount\", SqlDbType.Bit),\r\n");
			strCode.Append("\t\t\t\t\tnew SqlParameter(\"@OrderType\", SqlDbType.Bit),\r\n");
			strCode.Append("\t\t\t\t\tnew SqlParameter(\"@strWhere\", SqlDbType.VarChar,1000),\r\n");
			strCode.Append("\t\t\t\t\t};\r\n");

			// Table and key names are fixed when the code is generated, written as string literals
			// into the generated method.
			strCode.Append("\t\t\tparameters[0].Value = \""+tbName+"\";\r\n");
			strCode.Append("\t\t\tparameters[1].Value = \""+PKName+"\";\r\n");
			strCode.Append("\t\t\tparameters[2].Value = PageSize;\r\n");
			strCode.Append("\t\t\tparameters[3].Value = PageIndex;\r\n");
			// IsReCount and OrderType are always sent as 0; a caller of the generated method
			// cannot change them.
			strCode.Append("\t\t\tparameters[4].Value = 0;\r\n");
			strCode.Append("\t\t\tparameters[5].Value = 0;\r\n");
			strCode.Append("\t\t\tparameters[6].Value = strWhere;\t\r\n");	
			// Returns the DataSet from the shared paging procedure, using the same "ds" table-name
			// overload as the other DataSet calls.
			strCode.Append("\t\t\treturn DbHelperSQL.RunProcedure(\"UP_GetRecordByPage\",parameters,\"ds\");\r\n");
			strCode.Append("\t\t}\r\n");	
			strCode.Append("\r\n");		
			
			return strCode.ToString();
		}
	}
}
