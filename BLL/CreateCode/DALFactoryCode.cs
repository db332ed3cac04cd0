/*
 * Builds, as one string, the C# source of a sealed DataAccess factory class for a single entity,
 * appending the lines in order with CRLF endings. FolderName picks the layout: empty puts the
 * using directive and namespace directly under NameSpaceName's IDAL and DALFactory, and non-empty
 * adds it as a sub-namespace. The emitted class reads the "DAL" app setting as an assembly name,
 * creates the entity's DAL object by reflection and keeps it through DataCache. No state is kept
 * between calls.
 */
using System.Text;

namespace BLL.CreateCode
{
    public class DALFactoryCode
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public DALFactoryCode()
        {
        }

        /// <summary>
        /// 生成DALFactory代码
        /// </summary>
        public string GetDALFactoryCode(string NameSpaceName,string FolderName,string EntityName)
        {
            StringBuilder strCode = new StringBuilder();
            #region 构造函数
            strCode.Append(" using System;\r\n");
            strCode.Append(" using System.Reflection;\r\n");
            strCode.Append(" using System.Configuration;\r\n");
            
            // Only an exact empty string selects the flat layout; e.g. NameSpaceName "X" with ""
            // gives "using X.IDAL;" and namespace "X.DALFactory", while "Sys" gives "X.IDAL.Sys"
            // and "X.DALFactory.Sys".
            if (FolderName == "")
            {
                strCode.Append(" using " + NameSpaceName + ".IDAL;\r\n");
                strCode.Append("namespace " + NameSpaceName + ".DALFactory\r\n");
            }
            else
            {
                strCode.Append(" using " + NameSpaceName + ".IDAL." + FolderName + ";\r\n");
                strCode.Append("namespace " + NameSpaceName + ".DALFactory." + FolderName + "\r\n");
            }
            strCode.Append("{\r\n");
            strCode.Append("\t/// <summary>\r\n");
            strCode.Append("\t/// 抽象工厂模式创建DAL。\r\n");
            strCode.Append("\t/// web.config 需要加入配置：(利用工厂模式+反射机制+缓存机制,实现动态创建不同的数据层对象接口)  \r\n");
            strCode.Append("\t/// DataCache类在导出代码的文件夹里\r\n");
            strCode.Append("\t/// 可以把所有DAL类的创建放在这个DataAccess类里\r\n");
            strCode.Append("\t/// <appSettings>  \r\n");
            strCode.Append("\t/// <add key=\"DAL\" value=\"MyProject.SQLServerDAL\" /> (这里的命名空间根据实际情况更改为自己项目的命名空间)\r\n");
            strCode.Append("\t/// </appSettings> \r\n");
            strCode.Append("\t/// </summary>\r\n");
            strCode.Append("\tpublic sealed class DataAccess\r\n");
            strCode.Append("\t{\r\n");
            // The emitted static field reads the "DAL" setting once, when the generated class is
            // initialised; that value is the assembly name CreateObject later loads.
            strCode.Append("\t\tprivate static readonly string path = System.Configuration.ConfigurationSettings.AppSettings[\"DAL\"];\r\n");
            strCode.Append("\t\t/// <summary>\r\n");
            strCode.Append("\t\t/// 创建对象或从缓存获取\r\n");
            strCode.Append("\t\t/// </summary>\r\n");
            strCode.Append("\t\tpublic static object CreateObject(string path,string CacheKey)\r\n");
            strCode.Append("\t\t{\r\n");
            // The emitted lookup is cache-first: a non-null cached object is returned with no
            // reflection, and only on a miss is the assembly loaded and the new instance stored
            // under the same key.
            strCode.Append("\t\t\tobject objType = DataCache.GetCache(CacheKey);//从缓存读取\r\n");
            strCode.Append("\t\t\tif (objType == null)\r\n");
            strCode.Append("\t\t\t{\r\n");
            strCode.Append("\t\t\t\ttry\r\n");
            strCode.Append("\t\t\t\t{\r\n");
            // The emitted method throws any load or creation failure on to its caller, so the
            // cause is not lost.
            strCode.Append("\t\t\t\t\tobjType = Assembly.Load(path).CreateInstance(CacheKey);//反射创建\r\n");
            strCode.Append("\t\t\t\t\tDataCache.SetCache(CacheKey, objType);// 写入缓存\r\n");
            strCode.Append("\t\t\t\t}\r\n");
            strCode.Append("\t\t\t\tcatch\r\n");
            strCode.Append("\t\t\t\t{ throw; }\r\n");
            strCode.Append("\t\t\t}\r\n");
            strCode.Append("\t\t\treturn objType;\r\n");
            strCode.Append("\t\t}\r\n");
            strCode.Append("\t\t/// <summary>\r\n");
            strCode.Append("\t\t/// 创建" + EntityName + "数据层接口\r\n");
            strCode.Append("\t\t/// </summary>\r\n");

            // Repeats the FolderName test so that the return type's namespace matches the using
            // directive emitted above.
            if (FolderName == "")
            {
                strCode.Append("\t\tpublic static " + NameSpaceName + ".IDAL.I" + EntityName + " Create" + EntityName + " ()\r\n");
                strCode.Append("\t\t{\r\n");
                // The generated cache key also serves as the type name passed to CreateInstance.
                strCode.Append("\t\t\tstring CacheKey = path+\"." + EntityName + "\";\r\n");
            }
            else
            {
                strCode.Append("\t\tpublic static " + NameSpaceName + ".IDAL." + FolderName + ".I" + EntityName + " Create" + EntityName + " ()\r\n");
                strCode.Append("\t\t{\r\n");
                // With a folder, the key is path + "." + FolderName + "." + EntityName, e.g.
                // "X.DAL" with "Sys" and "User" gives "X.DAL.Sys.User".
                strCode.Append("\t\t\tstring CacheKey = path+\"." + FolderName + "." + EntityName + "\";\r\n");
            }
            strCode.Append("\t\t\tobject objType=CreateObject(path,CacheKey);\r\n");
            strCode.Append("\t\t\treturn (I" + EntityName + ")objType;\r\n");
            strCode.Append("\t\t}\r\n");
            strCode.Append("\t}\r\n");
            strCode.Append("}\r\n");
            strCode.Append("\r\n");
            #endregion
            // The text ends with a blank line after the closing brace; NameSpaceName, FolderName
            // and EntityName are inserted as given, so they must be valid identifier parts for the
            // output to compile.
            return strCode.ToString();
        }
    }
}
