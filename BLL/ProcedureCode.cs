/*
 * Generates SQL Server script text for stored procedures over one table or view, using the column
 * list that DBXmlInfo.GetColumns returns for the XmlDocument held by this instance.
 * GetProcedureCode is the entry point: it writes a header, fetches the columns once, and appends
 * the output of each requested Proc method in a fixed order. Every per-table script drops an
 * existing procedure named UP_ plus the table name plus a suffix, then recreates it, with GO
 * separating the batches. ProcSplitPageCode differs: it needs no columns and emits one generic
 * paging procedure that takes the table and key names at run time.
 */
using System;
using System.Text;
using System.Data;

namespace BLL
{
    /// <summary>
    /// ProcedureCode 的摘要说明。
    /// </summary> 
    public class ProcedureCode
    {
        /// <summary>
        /// dbxml对象
        /// </summary>
        private System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();

        /// <summary>
        /// 构造函数
        /// </summary>
        public ProcedureCode()
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="Doc">xml对象</param>
        public ProcedureCode(System.Xml.XmlDocument Doc)
        {
            // Replaces the empty XmlDocument the field starts with; the default constructor leaves
            // that empty document in place, and GetProcedureCode passes whichever one is held to
            // DBXmlInfo.GetColumns.
            xmlDoc = Doc;
        }

        /// <summary>
        /// 功能：得到存储过程代码
        /// 时间：2005/07/21
        /// </summary>
        /// <param name="dbName">数据库名</param>
        /// <param name="tbName">表名或是视图名</param>
        /// <param name="type">类型</param>
        /// <param name="GetMaxID">代码：得到最大ID</param>
        /// <param name="IsHas">代码：算一算是否存在</param>
        /// <param name="Add">代码：增加一条记录</param>
        /// <param name="Update">代码：修改一条记录</param>
        /// <param name="Delete">代码：删除一条记录</param>
        /// <param name="GetEntity">代码：得到实体对象的详细信息</param>
        /// <param name="GetList">代码：查询记录信息</param>
        /// <param name="GetSplitPage">代码：分页</param>
        /// <param name="PKName">表的键名</param>
        /// <returns></returns>
        public string GetProcedureCode(string dbName, string tbName, string type, bool GetMaxID, bool IsHas, bool Add, bool Update, bool Delete, bool GetEntity, bool GetList, bool GetSplitPage, string PKName)
        {
            // type selects the object kind for DBXmlInfo.GetColumns and is passed through
            // unchanged; this class never inspects it.
            DBXmlInfo dbInfo = new DBXmlInfo();
            System.Text.StringBuilder strXML = new System.Text.StringBuilder();
            strXML.Append("/******************************************************************\r\n");
            strXML.Append("* 表名：" + tbName + "\r\n");
            // DateTime.Now is formatted with the current culture, so the header and every
            // procedure's time line depend on the machine's settings.
            strXML.Append("* 时间：" + System.DateTime.Now + "\r\n");
            strXML.Append("******************************************************************/\r\n");
            // The column table is fetched once and shared by every generator that takes it.
            System.Data.DataTable dtbl = dbInfo.GetColumns(dbName, tbName, type, xmlDoc);
            // Sections appear in this fixed order, whatever order the flags are given in; with
            // every flag false only the header comes back.
            if (GetMaxID == true) strXML.Append(ProcGetMaxIDCode(dtbl, tbName, PKName));
            if (IsHas == true) strXML.Append(ProcIsHasCode(dtbl, tbName, PKName));
            if (Add == true) strXML.Append(ProcAddCode(dtbl, tbName));
            if (Update == true) strXML.Append(ProcUpdateCode(dtbl, tbName, PKName));
            if (Delete == true) strXML.Append(ProcDeleteCode(dtbl, tbName, PKName));
            if (GetEntity == true) strXML.Append(ProcGetEntityCode(dtbl, tbName, PKName));
            if (GetList == true) strXML.Append(ProcGetListCode(dtbl, tbName));
            // The paging procedure has a fixed name, so asking for it on several tables yields
            // several copies of the same UP_GetRecordByPage script.
            if (GetSplitPage == true) strXML.Append(ProcSplitPageCode());

            // The result is script text only; nothing here runs it against a database.
            return strXML.ToString();
        }

        /// <summary>
        /// 功能：得到最大ID代码
        /// 时间：2005/07/27
        /// </summary>
        /// <param name="colTD"></param>
        /// <param name="tbName"></param>
        /// <param name="PKName"></param>
        /// <returns></returns>
        public string ProcGetMaxIDCode(DataTable colTD, string tbName, string PKName)
        {
            // UP_<table>_GetMaxId hands its value back through RETURN rather than a result set, so
            // a caller must read the procedure's return value.
            System.Text.StringBuilder strXML = new System.Text.StringBuilder();

            strXML.Append("------------------------------------\r\n");
            strXML.Append("--用途：得到最大ID " + "\r\n");
            strXML.Append("--项目名称：" + "\r\n");
            strXML.Append("--说明：" + "\r\n");
            strXML.Append("--时间：" + System.DateTime.Now + "\r\n");
            strXML.Append("------------------------------------\r\n");
            // The existence check against sysobjects lets the script be rerun: an earlier
            // procedure of the same name is dropped before CREATE.
            strXML.Append("if exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[UP_" + tbName + "_GetMaxId]') and OBJECTPROPERTY(id, N'IsProcedure') = 1)\r\n");
            strXML.Append("drop procedure [dbo].[UP_" + tbName + "_GetMaxId]\r\n");
            strXML.Append("GO\r\n");
            // The CREATE follows GO so that it starts its own batch, as SQL Server requires for
            // CREATE PROCEDURE.
            strXML.Append("CREATE PROCEDURE UP_" + tbName + "_GetMaxId" + "\r\n");
            strXML.Append("AS" + "\r\n");
            strXML.Append("	DECLARE @TempID int" + "\r\n");
            // max+1 gives the next key: with a largest key of 41 the procedure returns 42.
            strXML.Append("	SELECT @TempID = max([" + PKName + "])+1");
            strXML.Append(" FROM " + tbName + "\r\n");
            // On an empty table max is NULL, NULL+1 stays NULL, and the procedure returns 1
            // instead.
            strXML.Append("	IF @TempID IS NULL" + "\r\n");
            strXML.Append("		RETURN 1" + "\r\n");
            strXML.Append("	ELSE" + "\r\n");
            strXML.Append("		RETURN @TempID" + "\r\n");
            strXML.Append("" + "\r\n");
            strXML.Append("GO" + "\r\n");
            strXML.Append("" + "\r\n");

            return strXML.ToString();
        }

        /// <summary>
        /// 功能：存在过程代码
        /// 时间：2005/07/27
        /// </summary>
        /// <param name="colTD"></param>
        /// <param name="tbName"></param>
        /// <param name="PKName"></param>
        /// <returns></returns>
        public string ProcIsHasCode(DataTable colTD, string tbName, string PKName)
        {
            System.Text.StringBuilder strXML = new System.Text.StringBuilder();

            strXML.Append("------------------------------------\r\n");
            strXML.Append("--用途：是否已经存在 " + "\r\n");
            strXML.Append("--项目名称：" + "\r\n");
            strXML.Append("--说明：" + "\r\n");
            strXML.Append("--时间：" + System.DateTime.Now + "\r\n");
            strXML.Append("------------------------------------\r\n");
            // Each generator repeats this drop-then-create pattern with its own suffix, so
            // rerunning the combined script replaces the procedures instead of failing on names
            // that already exist.
            strXML.Append("if exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[UP_" + tbName + "_Exists]') and OBJECTPROPERTY(id, N'IsProcedure') = 1)\r\n");
            strXML.Append("drop procedure [dbo].[UP_" + tbName + "_Exists]\r\n");
            strXML.Append("GO\r\n");
            strXML.Append("CREATE PROCEDURE UP_" + tbName + "_Exists" + "\r\n");
            // @id is always declared int, here and in the Delete and GetEntity procedures,
            // whatever the key column's type.
            strXML.Append("@id int\r\n");
            strXML.Append("AS" + "\r\n");
            strXML.Append("	DECLARE @TempID int" + "\r\n");
            // count(1) counts rows whose key equals @id; any nonzero count collapses to a RETURN
            // value of 1, and no match returns 0.
            strXML.Append("	SELECT @TempID = count(1) FROM ");
            strXML.Append(" " + tbName + " " + " WHERE [" + PKName + "] = @id" + "\r\n");
            strXML.Append("	IF @TempID = 0" + "\r\n");
            strXML.Append("		RETURN 0" + "\r\n");
            strXML.Append("	ELSE" + "\r\n");
            strXML.Append("		RETURN 1" + "\r\n");
            strXML.Append("" + "\r\n");
            strXML.Append("GO" + "\r\n");
            strXML.Append("" + "\r\n");

            return strXML.ToString();
        }

        /// <summary>
        /// 功能：增加过程代码
        /// 时间：2005/07/27
        /// </summary>
        /// <param name="colTD"></param>
        /// <param name="tbName"></param>
        /// <returns></returns>
        public string ProcAddCode(DataTable colTD, string tbName)
        {
            // UP_<table>_ADD takes one parameter per column and inserts them, leaving out a column
            // that is both key and identity so the database can generate it.
            System.Text.StringBuilder strXML = new System.Text.StringBuilder();
            strXML.Append("------------------------------------\r\n");
            strXML.Append("--用途：增加一条记录 " + "\r\n");
            strXML.Append("--项目名称：" + "\r\n");
            strXML.Append("--说明：" + "\r\n");
            strXML.Append("--时间：" + System.DateTime.Now + "\r\n");
            strXML.Append("------------------------------------\r\n");
            strXML.Append("if exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[UP_" + tbName + "_ADD]') and OBJECTPROPERTY(id, N'IsProcedure') = 1)\r\n");
            strXML.Append("drop procedure [dbo].[UP_" + tbName + "_ADD]\r\n");
            strXML.Append("GO\r\n");
            strXML.Append("CREATE PROCEDURE UP_" + tbName + "_ADD" + "\r\n");
            // Only a column flagged 1 in both 主键 and 标识 is excluded; a key without the 标识 flag is
            // still passed in and inserted. If several rows match, only the first is taken.
            DataRow[] dr = colTD.Select("主键= '1' and 标识='1'");
            string PKName = "";
            // When no row matches, PKName stays empty and every column becomes a parameter.
            if (dr.Length > 0) PKName = dr[0]["字段名"].ToString();
            for (int i = 0; i < colTD.Rows.Count; i++)
            {
                if (PKName == colTD.Rows[i]["字段名"].ToString() && PKName != "") continue;
                // The comma is left off only when the row is the last in the table, which keeps
                // the parameter list from ending in a comma.
                if (i == colTD.Rows.Count - 1)
                {
                    // int, datetime and money are written bare; every other type gets its 长度 in
                    // parentheses, so a varchar of length 50 becomes @Name varchar(50).
                    if (colTD.Rows[i]["类型"].ToString() == "int" || colTD.Rows[i]["类型"].ToString() == "datetime" || colTD.Rows[i]["类型"].ToString() == "money")
                        strXML.Append("@" + colTD.Rows[i]["字段名"] + " " + colTD.Rows[i]["类型"] + "\r\n");
                    else
                        strXML.Append("@" + colTD.Rows[i]["字段名"] + " " + colTD.Rows[i]["类型"] + "(" + colTD.Rows[i]["长度"] + ")" + "\r\n");
                }
                else
                {
                    if (colTD.Rows[i]["类型"].ToString() == "int" || colTD.Rows[i]["类型"].ToString() == "datetime" || colTD.Rows[i]["类型"].ToString() == "money")
                        strXML.Append("@" + colTD.Rows[i]["字段名"] + " " + colTD.Rows[i]["类型"] + "," + "\r\n");
                    else
                        strXML.Append("@" + colTD.Rows[i]["字段名"] + " " + colTD.Rows[i]["类型"] + "(" + colTD.Rows[i]["长度"] + ")," + "\r\n");
                }
            }
            // Worked case: columns ID (key and identity), Name varchar 50 and Age int give the
            // parameters @Name varchar(50), and @Age int, then INSERT INTO the table([Name],[Age])
            // VALUES(@Name,@Age).
            strXML.Append(" AS " + "\r\n");
            strXML.Append("	INSERT INTO " + tbName + "(" + "\r\n");
            strXML.Append("	");
            // The column loop and the value loop skip the same excluded column and walk the rows
            // in the same order, so each bracketed column lines up with its parameter.
            for (int i = 0; i < colTD.Rows.Count; i++)
            {
                if (PKName == colTD.Rows[i]["字段名"].ToString()) continue;
                if (i == colTD.Rows.Count - 1)
                    strXML.Append("[" + colTD.Rows[i]["字段名"] + "]");
                else
                    strXML.Append("[" + colTD.Rows[i]["字段名"] + "]" + ",");
            }
            strXML.Append("" + "\r\n");
            strXML.Append("	)VALUES(" + "\r\n");
            for (int i = 0; i < colTD.Rows.Count; i++)
            {
                if (PKName == colTD.Rows[i]["字段名"].ToString()) continue;
                if (i == colTD.Rows.Count - 1)
                    strXML.Append("@" + colTD.Rows[i]["字段名"]);
                else
                    strXML.Append("@" + colTD.Rows[i]["字段名"] + ",");
            }
            strXML.Append("" + "\r\n");
            strXML.Append("	)" + "\r\n");
            strXML.Append("" + "\r\n");
            strXML.Append("GO" + "\r\n");
            strXML.Append("" + "\r\n");

            return strXML.ToString();
        }

        /// <summary>
        /// 功能：修改过程代码
        /// 时间：2005/07/27
        /// </summary>
        /// <param name="colTD"></param>
        /// <param name="tbName"></param>
        /// <param name="PKName"></param>
        /// <returns></returns>
        public string ProcUpdateCode(DataTable colTD, string tbName, string PKName)
        {
            // UP_<table>_Update takes every column as a parameter, the key included, and sets each
            // of them.
            System.Text.StringBuilder strXML = new System.Text.StringBuilder();
            strXML.Append("------------------------------------\r\n");
            strXML.Append("--用途：修改一条记录 " + "\r\n");
            strXML.Append("--项目名称：" + "\r\n");
            strXML.Append("--说明：" + "\r\n");
            strXML.Append("--时间：" + System.DateTime.Now + "\r\n");
            strXML.Append("------------------------------------\r\n");
            strXML.Append("if exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[UP_" + tbName + "_Update]') and OBJECTPROPERTY(id, N'IsProcedure') = 1)\r\n");
            strXML.Append("drop procedure [dbo].[UP_" + tbName + "_Update]\r\n");
            strXML.Append("GO\r\n");
            strXML.Append("CREATE PROCEDURE UP_" + tbName + "_Update" + "\r\n");
            // Parameter types follow the same rule as in ProcAddCode: int, datetime and money
            // bare, every other type with its 长度.
            for (int i = 0; i < colTD.Rows.Count; i++)
            {
                if (i == colTD.Rows.Count - 1)
                {
                    // The last row's declaration omits the trailing comma so the list ends cleanly
                    // before AS.
                    if (colTD.Rows[i]["类型"].ToString() == "int" || colTD.Rows[i]["类型"].ToString() == "datetime" || colTD.Rows[i]["类型"].ToString() == "money")
                        strXML.Append("@" + colTD.Rows[i]["字段名"] + " " + colTD.Rows[i]["类型"] + "\r\n");
                    else
                        strXML.Append("@" + colTD.Rows[i]["字段名"] + " " + colTD.Rows[i]["类型"] + "(" + colTD.Rows[i]["长度"] + ")" + "\r\n");
                }
                else
                {
                    if (colTD.Rows[i]["类型"].ToString() == "int" || colTD.Rows[i]["类型"].ToString() == "datetime" || colTD.Rows[i]["类型"].ToString() == "money")
                        strXML.Append("@" + colTD.Rows[i]["字段名"] + " " + colTD.Rows[i]["类型"] + "," + "\r\n");
                    else
                        strXML.Append("@" + colTD.Rows[i]["字段名"] + " " + colTD.Rows[i]["类型"] + "(" + colTD.Rows[i]["长度"] + ")," + "\r\n");
                }
            }
            strXML.Append(" AS " + "\r\n");
            strXML.Append("	UPDATE " + tbName + " SET " + "\r\n");
            strXML.Append("	");
            // Every column, the key among them, is assigned from the parameter of the same name.
            for (int i = 0; i < colTD.Rows.Count; i++)
            {
                if (i == colTD.Rows.Count - 1)
                    strXML.Append("[" + colTD.Rows[i]["字段名"] + "]" + "=@" + colTD.Rows[i]["字段名"]);
                else
                    strXML.Append("[" + colTD.Rows[i]["字段名"] + "]" + "=@" + colTD.Rows[i]["字段名"] + ",");
            }
            strXML.Append("" + "\r\n");
            // The row to change is picked by comparing the key column named by PKName with @id.
            strXML.Append("	WHERE [" + PKName + "] = @id" + "\r\n");
            strXML.Append("" + "\r\n");
            strXML.Append("GO" + "\r\n");
            strXML.Append("" + "\r\n");

            return strXML.ToString();
        }

        /// <summary>
        /// 功能：删除过程代码
        /// 时间：2005/07/27
        /// </summary>
        /// <param name="colTD"></param>
        /// <param name="tbName"></param>
        /// <param name="PKName"></param>
        /// <returns></returns>
        public string ProcDeleteCode(DataTable colTD, string tbName, string PKName)
        {
            // UP_<table>_Delete removes the rows whose key column equals the int parameter @id.
            System.Text.StringBuilder strXML = new System.Text.StringBuilder();
            strXML.Append("------------------------------------\r\n");
            strXML.Append("--用途：删除一条记录 " + "\r\n");
            strXML.Append("--项目名称：" + "\r\n");
            strXML.Append("--说明：" + "\r\n");
            strXML.Append("--时间：" + System.DateTime.Now + "\r\n");
            strXML.Append("------------------------------------\r\n");
            strXML.Append("if exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[UP_" + tbName + "_Delete]') and OBJECTPROPERTY(id, N'IsProcedure') = 1)\r\n");
            strXML.Append("drop procedure [dbo].[UP_" + tbName + "_Delete]\r\n");
            strXML.Append("GO\r\n");
            strXML.Append("CREATE PROCEDURE UP_" + tbName + "_Delete" + "\r\n");
            strXML.Append("@id int" + "\r\n");
            strXML.Append(" AS " + "\r\n");
            // DELETE without FROM is valid T-SQL and names the target table directly.
            strXML.Append("	DELETE " + tbName + "\r\n");
            strXML.Append("	 WHERE [" + PKName + "] = @id" + "\r\n");
            strXML.Append("" + "\r\n");
            strXML.Append("GO" + "\r\n");
            strXML.Append("" + "\r\n");

            return strXML.ToString();
        }

        /// <summary>
        /// 功能：得到实体过程代码
        /// 时间：2005/07/27
        /// </summary>
        /// <param name="colTD"></param>
        /// <param name="tbName"></param>
        /// <param name="PKName"></param>
        /// <returns></returns>
        public string ProcGetEntityCode(DataTable colTD, string tbName, string PKName)
        {
            System.Text.StringBuilder strXML = new System.Text.StringBuilder();
            strXML.Append("------------------------------------\r\n");
            strXML.Append("--用途：得到实体对象的详细信息 " + "\r\n");
            strXML.Append("--项目名称：" + "\r\n");
            strXML.Append("--说明：" + "\r\n");
            strXML.Append("--时间：" + System.DateTime.Now + "\r\n");
            strXML.Append("------------------------------------\r\n");
            strXML.Append("if exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[UP_" + tbName + "_GetEntity]') and OBJECTPROPERTY(id, N'IsProcedure') = 1)\r\n");
            strXML.Append("drop procedure [dbo].[UP_" + tbName + "_GetEntity]\r\n");
            strXML.Append("GO\r\n");
            strXML.Append("CREATE PROCEDURE UP_" + tbName + "_GetEntity" + "\r\n");
            strXML.Append("@id int" + "\r\n");
            strXML.Append(" AS " + "\r\n");
            // SELECT * returns whatever columns the table has when the procedure runs, not the
            // list held in colTD.
            strXML.Append("	SELECT * FROM " + tbName + "\r\n");
            strXML.Append("	 WHERE [" + PKName + "] = @id" + "\r\n");
            strXML.Append("" + "\r\n");
            strXML.Append("GO" + "\r\n");
            strXML.Append("" + "\r\n");

            return strXML.ToString();
        }

        /// <summary>
        /// 功能：得到列表过程代码
        /// 时间：2005/07/27
        /// </summary>
        /// <param name="colTD"></param>
        /// <param name="tbName"></param>
        /// <returns></returns>
        public string ProcGetListCode(DataTable colTD, string tbName)
        {
            // UP_<table>_GetList returns every row with no filter, listing the columns explicitly
            // in the order colTD holds them.
            System.Text.StringBuilder strXML = new System.Text.StringBuilder();
            strXML.Append("------------------------------------\r\n");
            strXML.Append("--用途：查询记录信息 " + "\r\n");
            strXML.Append("--项目名称：" + "\r\n");
            strXML.Append("--说明：" + "\r\n");
            strXML.Append("--时间：" + System.DateTime.Now + "\r\n");
            strXML.Append("------------------------------------\r\n");
            strXML.Append("if exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[UP_" + tbName + "_GetList]') and OBJECTPROPERTY(id, N'IsProcedure') = 1)\r\n");
            strXML.Append("drop procedure [dbo].[UP_" + tbName + "_GetList]\r\n");
            strXML.Append("GO\r\n");
            strXML.Append("CREATE PROCEDURE UP_" + tbName + "_GetList" + "\r\n");
            strXML.Append(" AS " + "\r\n");
            strXML.Append("	SELECT " + "\r\n");
            strXML.Append("	");
            // Each name is bracketed and the comma is omitted after the last row; for columns ID
            // and Name the list reads [ID],[Name].
            for (int i = 0; i < colTD.Rows.Count; i++)
            {
                if (i == colTD.Rows.Count - 1)
                    strXML.Append("[" + colTD.Rows[i]["字段名"] + "]");
                else
                    strXML.Append("[" + colTD.Rows[i]["字段名"] + "]" + ",");
            }
            strXML.Append("" + "\r\n");
            // The FROM uses the bare table name without brackets, as every generator here does
            // outside the sysobjects check.
            strXML.Append("	 FROM " + tbName + "\r\n");
            strXML.Append("" + "\r\n");
            strXML.Append("GO" + "\r\n");
            strXML.Append("" + "\r\n");

            return strXML.ToString();
        }

        /// <summary>
        /// 功能：得到分页代码
        /// 时间：2005/07/27
        /// </summary>
        /// <returns></returns>
        public string ProcSplitPageCode()
        {
            // Unlike the other generators, this text takes no table-specific input: the produced
            // procedure receives the table name, key field, page size, page number, count flag,
            // sort direction and filter as parameters and builds its query as a string.
            System.Text.StringBuilder strXML = new System.Text.StringBuilder();
            strXML.Append("------------------------------------\r\n");
            strXML.Append("--用途：分页存储过程(对有主键的表效率极高)" + "\r\n");
            strXML.Append("--说明：");
            strXML.Append("------------------------------------\r\n");
            strXML.Append("\r\n");
            strXML.Append("if exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[UP_GetRecordByPage]') and OBJECTPROPERTY(id, N'IsProcedure') = 1)\r\n");
            strXML.Append("drop procedure [dbo].[UP_GetRecordByPage]\r\n");
            strXML.Append("GO\r\n");
            strXML.Append("CREATE PROCEDURE UP_GetRecordByPage" + "\r\n");
            // These parameter lines, including their defaults of 10 rows, page 1, no count,
            // ascending order and an empty filter, are emitted verbatim into the generated
            // procedure.
            strXML.Append("    @tblName      varchar(255),       -- 表名" + "\r\n");
            strXML.Append("    @fldName      varchar(255),       -- 主键字段名" + "\r\n");
            strXML.Append("    @PageSize     int = 10,           -- 页尺寸" + "\r\n");
            strXML.Append("    @PageIndex    int = 1,            -- 页码" + "\r\n");
            strXML.Append("    @IsReCount    bit = 0,            -- 返回记录总数, 非 0 值则返回" + "\r\n");
            strXML.Append("    @OrderType    bit = 0,            -- 设置排序类型, 非 0 值则降序" + "\r\n");
            strXML.Append("    @strWhere     varchar(1000) = ''  -- 查询条件 (注意: 不要加 where)" + "\r\n");
            strXML.Append("AS" + "\r\n");
            strXML.Append("" + "\r\n");
            // @strSQL is declared varchar(6000), so the assembled statement, including the filter
            // used twice, has to fit in that length.
            strXML.Append("declare @strSQL   varchar(6000)       -- 主语句" + "\r\n");
            strXML.Append("declare @strTmp   varchar(100)        -- 临时变量" + "\r\n");
            strXML.Append("declare @strOrder varchar(400)        -- 排序类型" + "\r\n");
            strXML.Append("" + "\r\n");
            // @strTmp and @strOrder pick the comparison and the sort: descending pages look for
            // keys below the smallest key already passed, ascending pages for keys above the
            // largest.
            strXML.Append("if @OrderType != 0" + "\r\n");
            strXML.Append("begin" + "\r\n");
            strXML.Append("    set @strTmp = '<(select min'" + "\r\n");
            strXML.Append("    set @strOrder = ' order by [' + @fldName +'] desc'" + "\r\n");
            strXML.Append("end" + "\r\n");
            strXML.Append("else" + "\r\n");
            strXML.Append("begin" + "\r\n");
            strXML.Append("    set @strTmp = '>(select max'" + "\r\n");
            strXML.Append("    set @strOrder = ' order by [' + @fldName +'] asc'" + "\r\n");
            strXML.Append("end" + "\r\n");
            strXML.Append("" + "\r\n");
            // For page N the inner query takes the first (N-1)*PageSize keys in sort order, and
            // the outer query returns the next PageSize rows past them; with PageSize 10 and
            // PageIndex 3 it skips 20 keys and takes rows 21 to 30.
            strXML.Append("set @strSQL = 'select top ' + str(@PageSize) + ' * from ['" + "\r\n");
            strXML.Append("    + @tblName + '] where [' + @fldName + ']' + @strTmp + '(['" + "\r\n");
            strXML.Append("    + @fldName + ']) from (select top ' + str((@PageIndex-1)*@PageSize) + ' ['" + "\r\n");
            strXML.Append("    + @fldName + '] from [' + @tblName + ']' + @strOrder + ') as tblTmp)'" + "\r\n");
            strXML.Append("    + @strOrder" + "\r\n");
            strXML.Append("" + "\r\n");
            // A filter replaces the statement with one of the same shape, applying @strWhere both
            // inside the subquery and to the outer rows, so the skipped keys are counted among
            // filtered rows only.
            strXML.Append("if @strWhere != ''" + "\r\n");
            strXML.Append("    set @strSQL = 'select top ' + str(@PageSize) + ' * from ['" + "\r\n");
            strXML.Append("        + @tblName + '] where [' + @fldName + ']' + @strTmp + '(['" + "\r\n");
            strXML.Append("        + @fldName + ']) from (select top ' + str((@PageIndex-1)*@PageSize) + ' ['" + "\r\n");
            strXML.Append("        + @fldName + '] from [' + @tblName + '] where ' + @strWhere + ' '" + "\r\n");
            strXML.Append("        + @strOrder + ') as tblTmp) and ' + @strWhere + ' ' + @strOrder" + "\r\n");
            strXML.Append("" + "\r\n");
            // Page 1 needs no subquery, so this later assignment overrides either form above with
            // a plain top PageSize select, adding a where clause only when a filter is given.
            strXML.Append("if @PageIndex = 1" + "\r\n");
            strXML.Append("begin" + "\r\n");
            strXML.Append("    set @strTmp =''" + "\r\n");
            strXML.Append("    if @strWhere != ''" + "\r\n");
            strXML.Append("        set @strTmp = ' where ' + @strWhere" + "\r\n");
            strXML.Append("" + "\r\n");
            strXML.Append("    set @strSQL = 'select top ' + str(@PageSize) + ' * from ['" + "\r\n");
            strXML.Append("        + @tblName + ']' + @strTmp + ' ' + @strOrder" + "\r\n");
            strXML.Append("end" + "\r\n");
            strXML.Append("" + "\r\n");
            // Because it comes last, a nonzero @IsReCount overrides every query above, and the
            // procedure returns only the row count in a Total column instead of a page.
            strXML.Append("if @IsReCount != 0" + "\r\n");
            strXML.Append("    set @strSQL = 'select count(*) as Total from [' + @tblName + ']'+' where ' + @strWhere" + "\r\n");
            strXML.Append("" + "\r\n");
            // exec runs whichever statement was assigned last, as dynamic SQL built at call time.
            strXML.Append("exec (@strSQL)" + "\r\n");
            strXML.Append("" + "\r\n");
            strXML.Append("GO" + "\r\n");
            strXML.Append("" + "\r\n");

            return strXML.ToString();
        }
    }
}
