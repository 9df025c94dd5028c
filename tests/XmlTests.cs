/*
 * Tests the _XML wrapper against real files in a temporary folder that is unique to each test
 * instance and deleted in Dispose. The tests cover creating a gb2312 file, reopening an existing
 * file, rejecting malformed XML, building nested nodes, and reading values and attributes. They
 * also check which edits need Save and export sections as a DataSet, DataTable or DataView.
 */
using System;
using System.IO;
using Cyravio.XML;
using Xunit;

public class XmlTests : IDisposable
{
    private readonly string dir = Path.Combine(Path.GetTempPath(), "xmltests-" + Guid.NewGuid().ToString("N"));

    public void Dispose() { if (Directory.Exists(dir)) Directory.Delete(dir, true); }

    // root/sys/server(name=db)/ip, port: the shape InsertNode + InsertElement build for a caller.
    private _XML Sample(string file)
    {
        var xml = new _XML(Path.Combine(dir, file), "root");
        // The InsertElement calls that follow land under the server just inserted, so each server
        // gets its own ip and port.
        xml.InsertNode("root/sys/server", "name", "db");
        xml.InsertElement("ip", null, "10.0.0.1");
        xml.InsertElement("port", null, "1433");
        xml.InsertNode("root/sys/server", "name", "web");
        xml.InsertElement("ip", null, "10.0.0.2");
        xml.InsertElement("port", null, "80");
        xml.Save();
        return xml;
    }

    [Fact]
    public void CreatesFolderAndFileWithDeclarationAndRoot()
    {
        string path = Path.Combine(dir, "cfg", "a.xml");
        new _XML(path, "root");
        string text = File.ReadAllText(path);
        Assert.Contains("encoding=\"gb2312\"", text);
        Assert.Contains("<root />", text);
    }

    [Fact]
    public void OpensExistingFileInsteadOfOverwriting()
    {
        Sample("a.xml");
        // The root name only matters for a new file; here the existing content is read unchanged.
        var again = new _XML(Path.Combine(dir, "a.xml"), "other");
        Assert.Equal("10.0.0.2", again.ElementValue("root/sys/server[@name='web']/ip"));
        Assert.StartsWith("<?xml", again.OuterXml());
    }

    [Fact]
    public void MalformedFileGivesArgumentNullException()
    {
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "bad.xml"), "<root><open></root>");
        // A parse failure surfaces as ArgumentNullException, and its message names the file.
        var ex = Assert.Throws<ArgumentNullException>(() => new _XML(Path.Combine(dir, "bad.xml"), "root"));
        Assert.Contains("bad.xml", ex.Message);
    }

    [Fact]
    public void InsertNodeReusesMiddleLevelsAndAddsLeavesAndSavesGb2312()
    {
        var xml = new _XML(Path.Combine(dir, "b.xml"), "root");
        xml.InsertNode("root/系统/服务器", "名称", "科研");
        xml.InsertElement("ip", null, "1");
        xml.InsertNode("root/系统/服务器", "名称", "管理");
        xml.InsertNode("root/系统/备注", null, "说明");
        xml.Save();
        var doc = new _XML(Path.Combine(dir, "b.xml"), "root").GetObjXmlDoc;
        // Both inserts share the middle level 系统, while each 服务器 leaf is new, giving one match and
        // two matches.
        Assert.Equal(1, doc.SelectNodes("root/系统").Count);
        Assert.Equal(2, doc.SelectNodes("root/系统/服务器").Count);
        Assert.Equal("1", doc.SelectSingleNode("root/系统/服务器[@名称='科研']/ip").InnerText);
        Assert.Equal("说明", doc.SelectSingleNode("root/系统/备注").InnerText);
    }

    [Fact]
    public void ReadsValuesAttributesAndLastChild()
    {
        var xml = Sample("c.xml");
        Assert.Equal("10.0.0.1", xml.ElementValue("root/sys/server/ip"));
        // Under the server with name 'web', index 1 picks its second child: ip is 0 and port is 1,
        // so the result is 80. A value with no match gives null.
        Assert.Equal("80", xml.ElementValue("root/sys", "server", "name", "web", 1));
        Assert.Null(xml.ElementValue("root/sys", "server", "name", "none", 0));
        // The one-argument form reads from the first matching server, hence db.
        Assert.Equal("db", xml.AttributesValue("root/sys/server"));
        Assert.Equal("web", xml.ElementLastChildValue("root/sys").Attributes[0].Value);
    }

    [Fact]
    public void ReplaceAndDeleteNeedSaveWhileAttributeChangeSavesAtOnce()
    {
        string path = Path.Combine(dir, "d.xml");
        var xml = Sample("d.xml");
        xml.AttributesValue("root/sys/server", "main");
        // A fresh instance already sees the new attribute, so the two-argument form writes the
        // file itself.
        Assert.Equal("main", new _XML(path, "root").AttributesValue("root/sys/server"));

        xml.Replace("root/sys/server/ip", "127.0.0.1");
        xml.Delete("root/sys/server[@name='web']");
        // Before Save, the file still holds the old ip.
        Assert.Equal("10.0.0.1", new _XML(path, "root").ElementValue("root/sys/server/ip"));
        xml.Save();
        var saved = new _XML(path, "root");
        Assert.Equal("127.0.0.1", saved.ElementValue("root/sys/server/ip"));
        Assert.Null(saved.GetObjXmlDoc.SelectSingleNode("root/sys/server[@name='web']"));
    }

    [Fact]
    public void ExportsSectionAsDataSetTableAndView()
    {
        var xml = Sample("e.xml");
        var table = xml.GetDataTb("root/sys");
        // The table is named after the repeated child element and has one row per server in
        // document order, so row 0 is db with port 1433.
        Assert.Equal("server", table.TableName);
        Assert.Equal(2, table.Rows.Count);
        Assert.Equal("1433", table.Rows[0]["port"]);
        Assert.Equal("web", xml.GetDataSt("root/sys").Tables[0].Rows[1]["name"]);
        Assert.Equal(2, xml.GetDataVw("root/sys").Count);
    }

    [Fact]
    public void MissingOrEmptySectionGivesEmptyDataSetAndTable()
    {
        var xml = Sample("f.xml");
        // A null attribute and a null value add a bare element, giving a section with no children
        // to compare with a missing section.
        xml.InsertNode("root/empty", null, null);
        Assert.Empty(xml.GetDataSt("root/none").Tables);
        Assert.Empty(xml.GetDataSt("root/empty").Tables);
        Assert.Empty(xml.GetDataTb("root/none").Rows);
        Assert.Empty(xml.GetDataVw("root/empty"));
    }
}
