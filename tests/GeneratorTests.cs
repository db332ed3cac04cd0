/*
 * Runs each code generator on the model file and checks its text for the pieces each option adds
 * or leaves out. Every generator except DALFactoryCode takes the loaded XmlDocument and finds
 * columns by database, object name and type. The asserts match exact fragments, including \r\n and
 * tab runs, so a change to a template's layout breaks them.
 */
using System.Xml;
using BLL;
using BLL.CreateCode;
using Xunit;

// Each generator as Form1 runs it: built on the DBXml.xml that the model engine wrote, with the
// selected database, name and type, the names typed and the options checked.
public class GeneratorTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so the model is rewritten to DBXml.xml and
    /// reloaded every time. The assembly-wide serial setting keeps those writes from overlapping.
    /// </summary>
    private readonly XmlDocument doc = ModelEngineTests.LoadModel();

    [Fact]
    public void StoredProceduresFollowTheOptions()
    {
        // Here the flag before the key name is off and no paging procedure appears. The view call
        // below turns it on and gets UP_GetRecordByPage. The second flag is off, and no Exists
        // procedure is written.
        string code = new ProcedureCode(doc).GetProcedureCode("curruit", "Product", "Table", true, false, true, true, true, true, true, false, "ProductID");
        Assert.Contains("CREATE PROCEDURE UP_Product_GetMaxId", code);
        Assert.DoesNotContain("UP_Product_Exists", code);
        // Name takes its length 50 from the model; Stock, whose length there is empty, gets none.
        Assert.Contains("@Name varchar(50),\r\n@Stock int\r\n", code);
        Assert.Contains("WHERE [ProductID] = @id", code);
        Assert.DoesNotContain("UP_GetRecordByPage", code);

        string view = new ProcedureCode(doc).GetProcedureCode("curruit", "ProductStock", "View", false, false, false, false, false, false, true, true, "");
        Assert.Contains("[Name],[Stock]\r\n\t FROM ProductStock", view);
        Assert.Contains("CREATE PROCEDURE UP_GetRecordByPage", view);
    }

    [Fact]
    public void ThreeKindsOfDalFollowTheOptions()
    {
        DALCode dal = new DALCode(doc);
        // Arguments are database, object, type, key, root namespace, folder, class name and seven
        // option flags. With the first three on and the rest off, GetMaxID is written and GetList
        // is not.
        string sql = dal.GetSqlDALCode("curruit", "Product", "Table", "ProductID", "Shop", "", "Product", true, true, true, false, false, false, false);
        Assert.Contains("namespace Shop.SQLServerDAL", sql);
        Assert.Contains("public class Product:IProduct", sql);
        Assert.Contains("DbHelperSQL.GetMaxID(\"ProductID\", \"Product\")", sql);
        Assert.Contains("ProductID,Name,Stock\");", sql);
        Assert.DoesNotContain("GetList", sql);

        string param = dal.GetParamDALCode("curruit", "Product", "Table", "ProductID", "Shop", "Sales", "Product", false, false, false, false, true, false, true);
        Assert.Contains("namespace Shop.SQLServerDAL.Sales", param);
        Assert.Contains("public void Delete(int id)", param);
        Assert.DoesNotContain("GetMaxId", param);

        string proc = dal.GetProcDALCode("curruit", "ProductStock", "View", "", "Shop", "", "ProductStock", false, false, false, false, false, false, true);
        Assert.Contains("public class ProductStock:IProductStock", proc);
        Assert.Contains("UP_GetRecordByPage", proc);
        // The text must end by closing the member region, the class and the namespace, with
        // nothing after them.
        Assert.EndsWith("\t\t#endregion  成员方法\r\n\t}\r\n}\r\n\r\n", proc);
    }

    [Fact]
    public void DalUsesTheTableTheKeyAndTheEntityTypeAndPassesValuesAsParameters()
    {
        DALCode dal = new DALCode(doc);
        // The class name ProductInfo differs from the table name Product, so the asserts can tell
        // which name goes into SQL text and which into the entity type.
        string sql = dal.GetSqlDALCode("curruit", "Product", "Table", "ProductID", "Shop", "", "ProductInfo", false, false, true, true, false, true, false);
        Assert.Contains("entity.ProductID=GetMaxId();\r\n\t\tStringBuilder strSql=new StringBuilder();\r\n\t\tstrSql.Append(\"insert into Product(\");", sql);
        Assert.Contains("strSql.Append(\"@Name,\");", sql);
        Assert.Contains("public void Update(Shop.Entity.ProductInfo entity)", sql);
        Assert.Contains("strSql.Append(\"Stock=@Stock\");\r\n\t\tstrSql.Append(\" where ProductID=@ProductID\");", sql);
        Assert.Contains("new SqlParameter(\"@Name\", entity.Name),", sql);
        // Entity values reach insert and update only as parameters; the select by id in the next
        // assert appends the id itself.
        Assert.DoesNotContain("+entity.", sql);
        Assert.Contains("select * from Product \");\r\n\t\tstrSql.Append(\" where ProductID=\"+id);", sql);

        string param = dal.GetParamDALCode("curruit", "Product", "Table", "ProductID", "Shop", "Sales", "ProductInfo", false, false, true, true, false, false, false);
        Assert.Contains("public void Update(Shop.Entity.Sales.ProductInfo entity)", param);
        Assert.Contains("strSql.Append(\"Stock=@Stock\");\r\n\t\t\tstrSql.Append(\" where ProductID=@ProductID\");", param);
        // The parameter DAL declares each parameter by type and length, while the plain DAL passes
        // the entity value.
        Assert.Contains("new SqlParameter(\"@Name\", SqlDbType.VarChar,50),", param);
        // No closing brace may directly follow a parenthesis on the same line.
        Assert.DoesNotContain(")}\r\n", param);

        string proc = dal.GetProcDALCode("curruit", "Product", "Table", "ProductID", "Shop", "Sales", "ProductInfo", false, false, true, true, false, true, false);
        Assert.DoesNotContain("Entity.Folder", proc);
        Assert.Contains("public int Add(Shop.Entity.Sales.ProductInfo entity)", proc);
        Assert.DoesNotContain(")}\r\n", proc);
    }

    [Fact]
    public void DalFactoryKeyIsTheTypeName()
    {
        DALFactoryCode factory = new DALFactoryCode();
        // The cache key is path plus a dot, then the folder and a dot when one is given, then the
        // type name. Product gives .Product; Sales with Product gives .Sales.Product.
        Assert.Contains("string CacheKey = path+\".Product\";", factory.GetDALFactoryCode("Shop", "", "Product"));
        string folder = factory.GetDALFactoryCode("Shop", "Sales", "Product");
        Assert.Contains("string CacheKey = path+\".Sales.Product\";", folder);
        Assert.Contains("public static Shop.IDAL.Sales.IProduct CreateProduct ()", folder);
    }

    [Fact]
    public void BllClassIsClosedWithOrWithoutGetList()
    {
        BLLCode bll = new BLLCode(doc);
        string closing = "\t\t#endregion  成员方法\r\n\t}\r\n}\r\n\r\n\r\n";
        string without = bll.GetBLLCode("Shop", "Product", "", "curruit", "Product", "Table", true, false, true, false, false, false, false);
        // With GetList off, Add is the last method before the closing text; in the second call,
        // with only the last flag on, GetList takes that place.
        Assert.EndsWith("dal.Add(entity);\r\n\t\t}\r\n\r\n" + closing, without);
        Assert.Contains("private static readonly IProduct dal = DataAccess.CreateProduct();", without);

        string with = bll.GetBLLCode("Shop", "Product", "Sales", "curruit", "Product", "Table", false, false, false, false, false, false, true);
        Assert.EndsWith("return dal.GetList(strWhere);\r\n\t\t}\r\n\r\n" + closing, with);
        Assert.Contains("namespace Shop.BLL.Sales", with);
    }

    [Fact]
    public void AspxFormsFollowTheOptionsAndTheKey()
    {
        AspxCode aspx = new AspxCode(doc);
        // Going by these two calls, the flags are key, add form and show form. With the key off
        // the add form has no txt_ProductID, and a form that is left out leaves no heading text
        // behind.
        string add = aspx.GetAspxCode("curruit", "Product", "Table", false, true, false);
        Assert.Contains("<asp:TextBox id=\"txt_Name\"", add);
        Assert.DoesNotContain("txt_ProductID", add);
        Assert.DoesNotContain("显示窗体代码", add);

        string show = aspx.GetAspxCode("curruit", "Product", "Table", true, false, true);
        Assert.Contains("<asp:Label id=\"lbl_ProductID\"", show);
        Assert.DoesNotContain("增加窗体代码", show);
    }

    [Fact]
    public void AspxPageCodeFollowsTheOptions()
    {
        // With these flags the page code reads and parses the key, fills every field, creates the
        // BLL object, deletes by id and shows Stock, and no update-form section appears.
        string code = new AspxCsCode(doc).GetAspxCsCode("curruit", "Product", "Table", true, true, false, true, true, "Shop", "", "ProductID", "Product");
        Assert.Contains("string ProductID=this.txt_ProductID.Text;", code);
        Assert.Contains("entity.ProductID=int.Parse(ProductID);\r\n\tentity.Name=Name;\r\n\tentity.Stock=Stock;", code);
        Assert.Contains("Shop.BLL.Product bll=new Shop.BLL.Product();", code);
        Assert.Contains("bll.Delete(id);", code);
        Assert.Contains("this.lbl_Stock.Text=entity.Stock.ToString();", code);
        Assert.DoesNotContain("修改窗体", code);

        // the update form with the key, and both forms without it, as the markup has no key box then
        string update = new AspxCsCode(doc).GetAspxCsCode("curruit", "Product", "Table", true, false, true, false, false, "Shop", "", "ProductID", "Product");
        Assert.Contains("entity.ProductID=int.Parse(ProductID);\r\n\tentity.Name=Name;\r\n\tentity.Stock=Stock;", update);
        // The key is parsed from the local string read earlier, never straight from a control.
        Assert.DoesNotContain("int.Parse(this.", update);
        string noKey = new AspxCsCode(doc).GetAspxCsCode("curruit", "Product", "Table", false, true, true, false, false, "Shop", "", "ProductID", "Product");
        // With the first flag off, the key name appears nowhere in the page code.
        Assert.DoesNotContain("ProductID", noKey);
    }
}
