/*
 * Generates code-behind snippets for the ASPX forms. The add and update sections read each txt_
 * text box into a string local, validate them, copy them onto a new entity and call the business
 * class. The delete section reads an id from the request and deletes that row, and the show
 * section loads an entity and writes each property to its lbl_ label. GetAspxCsCode fetches the
 * column table, emits one using line, then appends the enabled sections in the order add, update,
 * delete, show. The caller supplies the key name, so PKName must equal a 字段名 value for the key
 * rules to apply.
 */
using System.Xml;
using System.Data;

namespace BLL.CreateCode
{
    public class AspxCsCode
    {
        /// <summary>
        /// Column source for DBXmlInfo.GetColumns; it is replaced when the Doc constructor is used.
        /// </summary>
        private XmlDocument xmlDoc = new XmlDocument();
 
        public AspxCsCode()
        {
        }
 
  
        /// <summary>
        /// 表名的Xml文档对象
        /// </summary>
        public AspxCsCode(XmlDocument Doc)
        {
            xmlDoc = Doc;
        }
 
        /// <summary>
        /// 获得AspxCs的代码
        /// </summary>
        /// <param name="tbName">表名</param>
        /// <param name="type">类型:Text表述java的类型，Value说明java的类型</param>
        public string GetAspxCsCode(string dbName,string tbName,string type, bool PKChecked, bool AddCs, bool UpdateCs, bool DeleteCs, bool ShowCs, string NameSpaceName,string FolderName, string PKName,string EntityName)
        {
            System.Text.StringBuilder dbTableAspxCsCode = new System.Text.StringBuilder();
            DBXmlInfo dbXmlInfo = new DBXmlInfo();
            // The column rows drive every per-column line. The delete section is the only one that
            // does not use them.
            DataTable colTD = dbXmlInfo.GetColumns(dbName, tbName, type, xmlDoc);
          
              

            // This line is written once before all sections, even when every flag is false; the
            // result is then this line plus a blank line.
            dbTableAspxCsCode.Append(" using Melvivik.Common;//公共类库 \r\n");

            if (AddCs)
                dbTableAspxCsCode.Append(AddCsCode(colTD, PKChecked, NameSpaceName, FolderName, PKName, EntityName));
            if (UpdateCs)
                dbTableAspxCsCode.Append(UpdateCsCode(colTD, PKChecked, NameSpaceName, FolderName, PKName, EntityName));
            if (DeleteCs)
                dbTableAspxCsCode.Append(DeleteCsCode(NameSpaceName, FolderName, EntityName));
            if (ShowCs)
                dbTableAspxCsCode.Append(ShowCsCode(colTD, PKChecked, NameSpaceName, FolderName, PKName, EntityName));

            dbTableAspxCsCode.Append("\r\n");
            return dbTableAspxCsCode.ToString();
        }
        
        public string AddCsCode(DataTable colTD, bool PKChecked,string NameSpaceName,string FolderName,string PKName,string EntityName)
        {
            // The emitted body runs in four steps whose order matters: declare string locals,
            // append checks that collect messages in strErr, return early through MessageBox.Show
            // when strErr is not empty, then build and save the entity. The checks test the locals
            // by name, so the declarations must come first.
            System.Text.StringBuilder AddHtml = new System.Text.StringBuilder();
            AddHtml.Append("  /******************************增加窗体代码********************************/\r\n");
            AddHtml.Append("\r\n");
            AddHtml.Append("\tstring strErr=\"\";\r\n");
            for (int i = 0; i < colTD.Rows.Count; i++)
            {
				// Every column is read as a string; the key becomes an int only after it has passed
				// the IsNumber check. Without PKChecked the form has no key box, so the key is left
				// out. Column names are used as variable names, so each must be a valid C# identifier.
				if (PKChecked && PKName == colTD.Rows[i]["字段名"].ToString())
				{AddHtml.Append("\tstring " + colTD.Rows[i]["字段名"] + "=this.txt_" + colTD.Rows[i]["字段名"] + ".Text;\r\n");}
				else if (PKName != colTD.Rows[i]["字段名"].ToString())
				{AddHtml.Append("\tstring  "+ colTD.Rows[i]["字段名"] + "=this.txt_" + colTD.Rows[i]["字段名"] + ".Text;\r\n");}
				
			}
			

            // With PKChecked the key gets a numeric check; every other column gets an empty-string
            // check. Without PKChecked the key is skipped.
            for (int i = 0; i < colTD.Rows.Count; i++)
            {
				if (PKChecked && PKName == colTD.Rows[i]["字段名"].ToString())
				{AddHtml.Append("\tif(!PageValidate.IsNumber(txt_" + colTD.Rows[i]["字段名"] + ".Text))\r\n");
                AddHtml.Append("\t{\r\n");
                AddHtml.Append("\t\tstrErr+=\"不是数字！\\n\";\t\r\n");
                AddHtml.Append("\t}\r\n");}
				else
				{if (PKName == colTD.Rows[i]["字段名"].ToString())
				{continue;}
				// Example: for a column name, this emits if(name=="") with a block that adds 不能为空
				// to strErr. The message does not name the column, so two empty fields add the
				// same text twice.
				AddHtml.Append("\tif(" + colTD.Rows[i]["字段名"] + "==\"\")\r\n");
                AddHtml.Append("\t{\r\n");
                AddHtml.Append("\t\tstrErr+=\"不能为空！\\n\";\t\r\n");
                AddHtml.Append("\t}\r\n");}
            }

            AddHtml.Append("\r\n");
            // Any failed check ends the generated handler here, so the int.Parse of the key below
            // runs only after the IsNumber check has passed.
            AddHtml.Append("\tif(strErr!=\"\")\r\n");
            AddHtml.Append("\t{\r\n");
            AddHtml.Append("\t\tMessageBox.Show(this,strErr);\r\n");
            AddHtml.Append("\t\treturn;\r\n");
            AddHtml.Append("\t}\r\n");
            AddHtml.Append("\r\n");
            
            if (FolderName == ""){
			// Example: NameSpaceName "Shop", an empty FolderName and EntityName "User" emit
			// "Shop.Entity.User entity=new Shop.Entity.User();". FolderName "Admin" gives
			// Shop.Entity.Admin.User instead.
			AddHtml.Append("\t"+NameSpaceName+".Entity."+EntityName+" entity=new "+NameSpaceName+".Entity."+EntityName+"();\r\n");}
			else{
			AddHtml.Append("\t"+NameSpaceName+".Entity."+FolderName+"."+EntityName+" entity=new "+NameSpaceName+".Entity."+FolderName+"."+EntityName+"();\r\n");	
			}
			
            // Uses the same key rule as validation, so every column on the form is copied onto the
            // entity.
            for (int i = 0; i < colTD.Rows.Count; i++)
            {
				if (PKChecked && PKName == colTD.Rows[i]["字段名"].ToString())
				{AddHtml.Append("\tentity." + colTD.Rows[i]["字段名"] + "=int.Parse(" + colTD.Rows[i]["字段名"] + ");\r\n");}
				else
				{if (PKName == colTD.Rows[i]["字段名"].ToString())
				{continue;}
				// Non-key columns are assigned as strings, so each such entity property must
				// accept a string. Only the key goes through int.Parse.
				AddHtml.Append("\tentity." + colTD.Rows[i]["字段名"] + "=" + colTD.Rows[i]["字段名"] + ";\r\n");}
			}
            // The business object is created inside the generated handler on each run, and its
            // type path follows the same FolderName rule as the entity.
            if (FolderName == "")
            {
                AddHtml.Append("\t" + NameSpaceName + ".BLL." + EntityName + " bll=new " + NameSpaceName + ".BLL." + EntityName + "();\r\n");
            }
            else
            {
                AddHtml.Append("\t" + NameSpaceName + ".BLL." + FolderName + "." + EntityName + " bll=new " + NameSpaceName + ".BLL." + FolderName + "." + EntityName + "();\r\n");
            }

            // The generated statement does not keep the value returned by Add.
            AddHtml.Append("\tbll.Add(entity);\r\n");
            return AddHtml.ToString();
        }

        public string UpdateCsCode(DataTable colTD, bool PKChecked, string NameSpaceName, string FolderName, string PKName, string EntityName)
        {
            // Emits the same statement sequence as AddCsCode under a different banner line. A
            // change to the statements emitted in one method is not picked up by the other.
            System.Text.StringBuilder UpdateHtml = new System.Text.StringBuilder();
            UpdateHtml.Append("  /*******修改窗体基本增加增加相同，把方法Add()换为Update()，增加主键值*******/\r\n");
            UpdateHtml.Append("\r\n");
            UpdateHtml.Append("\tstring strErr=\"\";\r\n");
            // Every column on the form is read into a string local, as in the add section.
            for (int i = 0; i < colTD.Rows.Count; i++)
            {
                if (PKChecked && PKName == colTD.Rows[i]["字段名"].ToString())
                { UpdateHtml.Append("\tstring " + colTD.Rows[i]["字段名"] + "=this.txt_" + colTD.Rows[i]["字段名"] + ".Text;\r\n"); }
                else if (PKName != colTD.Rows[i]["字段名"].ToString())
                { UpdateHtml.Append("\tstring  " + colTD.Rows[i]["字段名"] + "=this.txt_" + colTD.Rows[i]["字段名"] + ".Text;\r\n"); }

            }


            // Same key rule as the add section: a numeric check for the key when PKChecked is set,
            // an empty check for every other column, and nothing for the key otherwise.
            for (int i = 0; i < colTD.Rows.Count; i++)
            {
                if (PKChecked && PKName == colTD.Rows[i]["字段名"].ToString())
                {
                    UpdateHtml.Append("\tif(!PageValidate.IsNumber(txt_" + colTD.Rows[i]["字段名"] + ".Text))\r\n");
                    UpdateHtml.Append("\t{\r\n");
                    UpdateHtml.Append("\t\tstrErr+=\"不是数字！\\n\";\t\r\n");
                    UpdateHtml.Append("\t}\r\n");
                }
                else
                {
                    if (PKName == colTD.Rows[i]["字段名"].ToString())
                    { continue; }
                    UpdateHtml.Append("\tif(" + colTD.Rows[i]["字段名"] + "==\"\")\r\n");
                    UpdateHtml.Append("\t{\r\n");
                    UpdateHtml.Append("\t\tstrErr+=\"不能为空！\\n\";\t\r\n");
                    UpdateHtml.Append("\t}\r\n");
                }
            }

            UpdateHtml.Append("\r\n");
            // As in the add section, any collected message stops the handler before the key is
            // parsed below.
            UpdateHtml.Append("\tif(strErr!=\"\")\r\n");
            UpdateHtml.Append("\t{\r\n");
            UpdateHtml.Append("\t\tMessageBox.Show(this,strErr);\r\n");
            UpdateHtml.Append("\t\treturn;\r\n");
            UpdateHtml.Append("\t}\r\n");
            UpdateHtml.Append("\r\n");

            if (FolderName == "")
            {
                UpdateHtml.Append("\t" + NameSpaceName + ".Entity." + EntityName + " entity=new " + NameSpaceName + ".Entity." + EntityName + "();\r\n");
            }
            else
            {
                UpdateHtml.Append("\t" + NameSpaceName + ".Entity." + FolderName + "." + EntityName + " entity=new " + NameSpaceName + ".Entity." + FolderName + "." + EntityName + "();\r\n");
            }

            for (int i = 0; i < colTD.Rows.Count; i++)
            {
                // The key is assigned through int.Parse only when PKChecked is set, and the early
                // return above has already handled a non-numeric key.
                if (PKChecked && PKName == colTD.Rows[i]["字段名"].ToString())
                { UpdateHtml.Append("\tentity." + colTD.Rows[i]["字段名"] + "=int.Parse(" + colTD.Rows[i]["字段名"] + ");\r\n"); }
                else
                {
                    if (PKName == colTD.Rows[i]["字段名"].ToString())
                    { continue; }
                    UpdateHtml.Append("\tentity." + colTD.Rows[i]["字段名"] + "=" + colTD.Rows[i]["字段名"] + ";\r\n");
                }
            }
            // Same FolderName rule as the entity type above, so both paths gain or lose the folder
            // segment together.
            if (FolderName == "")
            {
                UpdateHtml.Append("\t" + NameSpaceName + ".BLL." + EntityName + " bll=new " + NameSpaceName + ".BLL." + EntityName + "();\r\n");
            }
            else
            {
                UpdateHtml.Append("\t" + NameSpaceName + ".BLL." + FolderName + "." + EntityName + " bll=new " + NameSpaceName + ".BLL." + FolderName + "." + EntityName + "();\r\n");
            }

            UpdateHtml.Append("\tbll.Add(entity);\r\n");

            return UpdateHtml.ToString();
        }


        public string DeleteCsCode(string NameSpaceName, string FolderName, string EntityName)
        {
            System.Text.StringBuilder DeleteHtml = new System.Text.StringBuilder();
            DeleteHtml.Append("  /******************************删除窗体代码********************************/\r\n");
            DeleteHtml.Append("\r\n");
            // The generated block runs only on the first, non-postback request. It reads the value
            // named id through Request.Params, deletes that row and redirects to index.aspx.
            DeleteHtml.Append("if(!Page.IsPostBack)\r\n");
            DeleteHtml.Append("{\r\n");

        if (FolderName == ""){
		// No column data is needed here; only the business class path depends on FolderName.
		DeleteHtml.Append("\t"+NameSpaceName+".BLL."+EntityName+" bll=new "+NameSpaceName+".BLL."+EntityName+"();\r\n");}
		else{
		DeleteHtml.Append("\t"+NameSpaceName+".BLL."+FolderName+"."+EntityName+" bll=new "+NameSpaceName+".BLL."+FolderName+"."+EntityName+"();\r\n");	
		}
		
		    // No check is emitted before this parse, so a missing or non-numeric id makes
		    // int.Parse throw in the generated page.
		    DeleteHtml.Append("\tint id=int.Parse(Request.Params[\"id\"]);\r\n");
            DeleteHtml.Append("\tbll.Delete(id);\r\n");
            DeleteHtml.Append("\tResponse.Redirect(\"index.aspx\");\r\n");
            DeleteHtml.Append("}\r\n");
            DeleteHtml.Append("\r\n");
            DeleteHtml.Append("\r\n");
            return DeleteHtml.ToString();
        }


        public string ShowCsCode(DataTable colTD, bool PKChecked, string NameSpaceName, string FolderName, string PKName, string EntityName)
        {
            System.Text.StringBuilder ShowHtml = new System.Text.StringBuilder();
            ShowHtml.Append("  /******************************显示窗体代码********************************/\r\n");
            ShowHtml.Append("\r\n");
            // Emits a ShowInfo(int id) method that loads the entity through bll.GetEntity and sets
            // each label from the property with the same column name.
            ShowHtml.Append("private void ShowInfo(int id)\r\n");
            ShowHtml.Append("{\r\n");
            if (FolderName == "")
            {
                ShowHtml.Append("\t"+NameSpaceName+".BLL."+EntityName+" bll=new "+NameSpaceName+".BLL."+EntityName+"();\r\n");
                ShowHtml.Append("\t"+NameSpaceName+".Entity."+EntityName+" entity=bll.GetEntity(id);\r\n");
            }
            else
            {
                ShowHtml.Append("\t" + NameSpaceName + ".BLL." + FolderName + "." + EntityName + " bll=new " + NameSpaceName + ".BLL." + FolderName + "." + EntityName + "();\r\n");
                ShowHtml.Append("\t" + NameSpaceName + ".Entity." + FolderName + "." + EntityName + " entity=bll.GetEntity(id);\r\n");
            }
            for (int i = 0; i < colTD.Rows.Count; i++)
            {
                // It skips the key only when PKChecked is false, the same rule as
                // ShowFormHtmlCode. Example: columns id (key) and name with PKChecked false emit
                // only this.lbl_name.Text=entity.name.ToString();
                if (!PKChecked && PKName == colTD.Rows[i]["字段名"].ToString())
                { continue; }
                // Each property is turned into label text with ToString(), so a property of any
                // type gives a string here.
                ShowHtml.Append("\tthis.lbl_" + colTD.Rows[i]["字段名"] + ".Text=entity." + colTD.Rows[i]["字段名"] + ".ToString();\r\n");
            }
            ShowHtml.Append("\r\n");
            ShowHtml.Append("}\r\n");
            ShowHtml.Append("\r\n");
            return ShowHtml.ToString();
        }
    } 
 
}
