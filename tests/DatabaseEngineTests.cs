using System;
using System.Data.SqlClient;
using System.IO;
using System.Xml;
using BLL;
using Xunit;

public class DatabaseEngineTests
{
    [Fact]
    public void WritesTheSampleDatabaseFromTheServer()
    {
        new DBConfig().CreateDBConfigXml("127.0.0.1", "sa", "sa2000");
        new DBToDBXml().WriteToDBXml();
        XmlDocument doc = new XmlDocument();
        doc.Load(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "/DBXml.xml");
        Console.WriteLine(doc.OuterXml);
    }
}
