/*
 * Turns a model file into DBXml.xml and checks what DBXmlInfo reads back from it. LoadModel is
 * shared with GeneratorTests, so every generator test starts from the same file. The PDToDbXml
 * constructor already reads the model, so a bad path or non-XML content fails there, before
 * anything is written.
 */
using System;
using System.IO;
using System.Xml;
using BLL;
using Xunit;

public class ModelEngineTests
{
    /// <summary>
    /// The data folder is reached under the application base, and the trailing slash lets file
    /// names be appended directly.
    /// </summary>
    internal static readonly string Folder = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "/";

    // What Login.btnUMLLogin_Click does with the chosen file, then what Form1 loads.
    internal static XmlDocument LoadModel()
    {
        // Overwrites DBXml.xml in the same folder the database tests write to.
        new PDToDbXml(Folder + "data/sample-model.xml").WritePDToDbXml();
        XmlDocument doc = new XmlDocument();
        doc.Load(Folder + "DBXml.xml");
        return doc;
    }

    [Fact]
    public void ModelWritesEveryTableViewAndColumn()
    {
        XmlDocument doc = LoadModel();
        DBXmlInfo info = new DBXmlInfo();
        Assert.Equal(new[] { "curruit" }, DatabaseEngineTests.Names(info.GetDataBases(doc), "Name"));
        Assert.Equal(new[] { "Product", "Supplier" }, DatabaseEngineTests.Names(info.GetTables("curruit", doc), "Name"));
        Assert.Equal(new[] { "ProductStock" }, DatabaseEngineTests.Names(info.GetViews("curruit", doc), "Name"));

        var product = info.GetColumns("curruit", "Product", "Table", doc);
        // Model columns carry no length for int, while the server dump gives 4.
        Assert.Equal(new object[] { "ProductID", "int", "", "1", "0" }, product.Rows[0].ItemArray);
        Assert.Equal(new object[] { "Name", "varchar", "50", "0", "0" }, product.Rows[1].ItemArray);
        Assert.Equal(new object[] { "Stock", "int", "", "0", "1" }, product.Rows[2].ItemArray);
        // a table without a primary key, after one with
        Assert.Equal(new[] { "SupplierName", "Phone" }, DatabaseEngineTests.Names(info.GetColumns("curruit", "Supplier", "Table", doc), "字段名"));
        // Supplier has no key, so every key flag is 0 and nothing carries over from Product.
        Assert.Equal(new[] { "0", "0" }, DatabaseEngineTests.Names(info.GetColumns("curruit", "Supplier", "Table", doc), "主键"));

        var view = info.GetColumns("curruit", "ProductStock", "View", doc);
        Assert.Equal(new object[] { "Stock", "int", "", "0", "0" }, view.Rows[1].ItemArray);
        Assert.Equal(2, view.Rows.Count);
    }

    [Fact]
    public void MissingOrNonXmlFileThrows()
    {
        // ThrowsAny also accepts subclasses of IOException, such as FileNotFoundException.
        Assert.ThrowsAny<IOException>(() => new PDToDbXml(Folder + "data/no-such-model.xml"));
        string text = Path.GetTempFileName();
        File.WriteAllText(text, "not a model");
        Assert.Throws<XmlException>(() => new PDToDbXml(text));
        // The temp file is removed only if the assertion above passed.
        File.Delete(text);
    }
}
