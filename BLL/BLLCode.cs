/*
 * Generates the C# source text of a business-layer class for one table. GetBLLCode writes the
 * using lines, the namespace, the class header and a static dal field, then appends the fragment
 * of each member generator whose flag is set, and closes the region, class and namespace. Each
 * generator builds its fragment in its own StringBuilder and returns it, so each can also be
 * called on its own. FolderName sets the namespace and the entity type paths: an empty string puts
 * everything directly under NameSpaceName, and any other value adds one more segment.
 */
using System.Xml;
using System.Data;

namespace BLL
{
    public class BLLCode
    {
        /// <summary>
        /// Column source handed to DBXmlInfo.GetColumns. The parameterless constructor leaves a new
        /// empty document here, and the other constructor replaces it with the caller's document.
        /// </summary>
        private XmlDocument xmlDoc = new XmlDocument();
 
        public BLLCode()
        {
        }
 
  
        /// <summary>
        /// 表名的Xml文档对象
        /// </summary>
        public BLLCode(XmlDocument Doc)
        {
            // Only the reference is stored, so later changes the caller makes to the document are
            // seen by GetBLLCode.
            xmlDoc = Doc;
        }
 
        /// <summary>
        /// 获得BLL的代码
        /// </summary>
        /// <param name="tbName">表名</param>
        /// <param name="type">类型:Text表述java的类型，Value说明java的类型</param>
        public string GetBLLCode(string NameSpaceName,string EntityName,string FolderName,string dbName,string tbName, string type,
            bool GetMaxID, bool IsHas, bool Add, bool Update, bool Delete, bool GetEntity, bool GetList)
        {
            // The whole class is built in one buffer, and the flags only choose which member
            // fragments go between the region markers. With every flag false, the output is a
            // class holding only the dal field and an empty constructor.
            System.Text.StringBuilder dbTableBLLCode = new System.Text.StringBuilder();
            DBXmlInfo dbXmlInfo = new DBXmlInfo();
            DataTable colTD = dbXmlInfo.GetColumns(dbName, tbName, type, xmlDoc);


            dbTableBLLCode.Append(" using System;\r\n");
            dbTableBLLCode.Append(" using System.Data;\r\n");
            dbTableBLLCode.Append(" using System.Text;\r\n");
            dbTableBLLCode.Append(" using System.Data.SqlClient;\r\n");
            // This using line is written on every call, unlike the factory using below, which
            // depends on FolderName.
            dbTableBLLCode.Append(" using dranolix.IDAL.Folder;\r\n");
            // Example: NameSpaceName "Shop" with an empty FolderName gives "using
            // Shop.DALFactory;" and "namespace Shop.BLL". FolderName "Admin" gives "using
            // Shop.DALFactory.Admin;" and "namespace Shop.BLL.Admin". Only the empty string counts
            // as no folder; a null FolderName is not equal to "" and takes this branch.
            if (FolderName != "")
            {
                dbTableBLLCode.Append(" using "+NameSpaceName+".DALFactory."+FolderName+";\r\n");
                dbTableBLLCode.Append("namespace "+NameSpaceName+".BLL."+FolderName+"\r\n");
            }
            else
            {
                dbTableBLLCode.Append(" using " + NameSpaceName + ".DALFactory;\r\n");
                dbTableBLLCode.Append("namespace " + NameSpaceName + ".BLL\r\n");
            }
            dbTableBLLCode.Append("{\r\n");
            dbTableBLLCode.Append("\t/// <summary>\r\n");
            dbTableBLLCode.Append("\t/// 业务逻辑类" + EntityName + " 的摘要说明。\r\n");
            dbTableBLLCode.Append("\t/// </summary>\r\n");
            dbTableBLLCode.Append("\tpublic class " + EntityName+"\r\n");
            dbTableBLLCode.Append("\t{\r\n");
            // For EntityName "User" this emits "private static readonly IUser dal =
            // DataAccess.CreateUser();". The generated class therefore needs an interface and a
            // factory method with those names in the target project, and every generated member
            // forwards through this field.
            dbTableBLLCode.Append("\t\tprivate static readonly I" + EntityName + " dal = DataAccess.Create" + EntityName + "();\r\n");
            dbTableBLLCode.Append("\t\tpublic " + EntityName + "()\r\n");
            dbTableBLLCode.Append("\t\t{}\r\n");
            dbTableBLLCode.Append("\t\t#region  成员方法\r\n");
            dbTableBLLCode.Append("\r\n");

            // Fragments are appended in this fixed order whatever the argument order: GetMaxId,
            // Exists, Add, Update, Delete, GetEntity, GetList, for whichever flags are set.
            if (GetMaxID)
                dbTableBLLCode.Append(BLLGetMaxIDCode());
            if (IsHas)
                dbTableBLLCode.Append(BLLIsHasCode());
            if (Add)
                dbTableBLLCode.Append(BLLAddCode(NameSpaceName,FolderName,EntityName));
            if (Update)
                dbTableBLLCode.Append(BLLUpdateCode(NameSpaceName,FolderName,EntityName));
            if (Delete)
                dbTableBLLCode.Append(BLLDeleteCode());
            if (GetEntity)
                dbTableBLLCode.Append(BLLGetEntityCode(NameSpaceName,FolderName,EntityName));
            if (GetList)
                dbTableBLLCode.Append(BLLGetListCode());

            dbTableBLLCode.Append("\t\t#endregion  成员方法\r\n");
            dbTableBLLCode.Append("\t}\r\n");
            dbTableBLLCode.Append("}\r\n");
            dbTableBLLCode.Append("\r\n");
            dbTableBLLCode.Append("\r\n");
            return dbTableBLLCode.ToString();
        }

        /// <summary>
        /// The emitted method only forwards to the dal field that GetBLLCode declares, so this
        /// fragment compiles only inside that generated class and needs no names passed in.
        /// </summary>
        public string BLLGetMaxIDCode()
        {
            System.Text.StringBuilder GetMaxIDHtml = new System.Text.StringBuilder();
            GetMaxIDHtml.Append("\t\t/// <summary>\r\n");
            GetMaxIDHtml.Append("\t\t/// 得到最大ID\r\n");
            GetMaxIDHtml.Append("\t\t/// </summary>\r\n");
            GetMaxIDHtml.Append("\t\tpublic int GetMaxId()\r\n");
            GetMaxIDHtml.Append("\t\t{\r\n");
            GetMaxIDHtml.Append("\t\t\treturn dal.GetMaxId();\r\n");
            GetMaxIDHtml.Append("\t\t}\r\n");
            GetMaxIDHtml.Append("\r\n");

            return GetMaxIDHtml.ToString();
        }
        /// <summary>
        /// The generated Exists takes an int id whatever the table's key type, because no column
        /// data reaches this method.
        /// </summary>
        public string BLLIsHasCode()
        {
            System.Text.StringBuilder IsHasHtml = new System.Text.StringBuilder();
            
            IsHasHtml.Append("\t\t/// <summary>\r\n");
            IsHasHtml.Append("\t\t/// 是否存在该记录\r\n");
            IsHasHtml.Append("\t\t/// </summary>\r\n");
            IsHasHtml.Append("\t\tpublic bool Exists(int id)\r\n");
            IsHasHtml.Append("\t\t{\r\n");
            IsHasHtml.Append("\t\t\treturn dal.Exists(id);\r\n");
            IsHasHtml.Append("\t\t}\r\n");
            IsHasHtml.Append("\r\n");
            return IsHasHtml.ToString();
        }
        /// <summary>
        /// The entity parameter is written with its full type name, so the business class needs no
        /// using for the entity namespace. Example: "Shop", "Admin" and "User" give
        /// Shop.Entity.Admin.User, and an empty FolderName gives Shop.Entity.User. The generated
        /// method returns whatever dal.Add returns.
        /// </summary>
        public string BLLAddCode(string NameSpaceName, string FolderName, string EntityName)
        {
            System.Text.StringBuilder AddHtml = new System.Text.StringBuilder();
            AddHtml.Append("\t\t/// <summary>\r\n");
            AddHtml.Append("\t\t/// 增加一条数据\r\n");
            AddHtml.Append("\t\t/// </summary>\r\n");
            if (FolderName == "")
            {
                AddHtml.Append("\t\tpublic int Add(" + NameSpaceName + ".Entity." + EntityName + " entity)\r\n");
            }
            else
            {
                AddHtml.Append("\t\tpublic int Add(" + NameSpaceName + ".Entity." + FolderName + "." + EntityName + " entity)\r\n");
            }
            AddHtml.Append("\t\t{\r\n");
            AddHtml.Append("\t\t\treturn dal.Add(entity);\r\n");
            AddHtml.Append("\t\t}\r\n");
            AddHtml.Append("\r\n");
            return AddHtml.ToString();
        }
        /// <summary>
        /// Like Exists, the emitted Delete fixes the id type to int and returns nothing, so any
        /// result of dal.Delete is not passed on.
        /// </summary>
        public string BLLDeleteCode()
        {
            System.Text.StringBuilder DeleteHtml = new System.Text.StringBuilder();
            DeleteHtml.Append("\t\t/// <summary>\r\n");
            DeleteHtml.Append("\t\t/// 删除一条数据\r\n");
            DeleteHtml.Append("\t\t/// </summary>\r\n");
            DeleteHtml.Append("\t\tpublic void Delete(int id)\r\n");
            DeleteHtml.Append("\t\t{\r\n");
            DeleteHtml.Append("\t\t\tdal.Delete(id);\r\n");
            DeleteHtml.Append("\t\t}\r\n");
            DeleteHtml.Append("\r\n");
            return DeleteHtml.ToString();
        }
        /// <summary>
        /// The return type is built by the same path rule as BLLAddCode, so the two stay in step
        /// for the same NameSpaceName, FolderName and EntityName.
        /// </summary>
        public string BLLGetEntityCode(string NameSpaceName, string FolderName, string EntityName)
        {
            System.Text.StringBuilder GetEntityHtml = new System.Text.StringBuilder();
            GetEntityHtml.Append("\t\t/// <summary>\r\n");
            GetEntityHtml.Append("\t\t/// 得到一个对象实体\r\n");
            GetEntityHtml.Append("\t\t/// </summary>\r\n");
            if (FolderName == "")
            {
                GetEntityHtml.Append("\t\tpublic " + NameSpaceName + ".Entity." + EntityName + " GetEntity(int id)\r\n");
            }
            else
            {
                GetEntityHtml.Append("\t\tpublic " + NameSpaceName + ".Entity." + FolderName + "." + EntityName + " GetEntity(int id)\r\n");
            }
            GetEntityHtml.Append("\t\t{\r\n");
            GetEntityHtml.Append("\t\t\treturn dal.GetEntity(id);\r\n");
            GetEntityHtml.Append("\t\t}\r\n");
            GetEntityHtml.Append("\r\n");
            return GetEntityHtml.ToString();
        }
    
        /// <summary>
        /// The generated GetList passes strWhere to dal.GetList unchanged and adds no filtering of
        /// its own.
        /// </summary>
        public string BLLGetListCode()
        {
                System.Text.StringBuilder GetListHtml = new System.Text.StringBuilder();
                GetListHtml.Append("\t\t/// <summary>\r\n");
                GetListHtml.Append("\t\t/// 获得数据列表\r\n");
                GetListHtml.Append("\t\t/// </summary>\r\n");
                GetListHtml.Append("\t\tpublic DataSet GetList(string strWhere)\r\n");
                GetListHtml.Append("\t\t{\r\n");
                GetListHtml.Append("\t\t\treturn dal.GetList(strWhere);\r\n");
                GetListHtml.Append("\t\t}\r\n");
                GetListHtml.Append("\r\n");

                return GetListHtml.ToString();
        }



        /// <summary>
        /// Follows BLLAddCode's path rule for the parameter type, but the generated method returns
        /// void and calls dal.Update.
        /// </summary>
        public string BLLUpdateCode(string NameSpaceName, string FolderName, string EntityName)
        {

            System.Text.StringBuilder UpdateHtml = new System.Text.StringBuilder();

            UpdateHtml.Append("\t\t/// <summary>\r\n");
            UpdateHtml.Append("\t\t/// 更新一条数据\r\n");
            UpdateHtml.Append("\t\t/// </summary>\r\n");
            if (FolderName == "")
            {
                UpdateHtml.Append("\t\tpublic void Update(" + NameSpaceName + ".Entity." + EntityName + " entity)\r\n");
            }
            else
            {
                UpdateHtml.Append("\t\tpublic void Update(" + NameSpaceName + ".Entity." + FolderName + "." + EntityName + " entity)\r\n");
            }

            UpdateHtml.Append("\t\t{\r\n");
            UpdateHtml.Append("\t\t\tdal.Update(entity);\r\n");
            UpdateHtml.Append("\t\t}\r\n");
            UpdateHtml.Append("\r\n");

            return UpdateHtml.ToString();
        }



    } 
 
}
