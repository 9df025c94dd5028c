/*
 * Wraps one XmlDocument bound to a file path: the constructor loads the file, or, when it is
 * missing, creates its directory and, given a root name, writes a new document with that root.
 * Callers read and change nodes through XPath strings passed to SelectSingleNode. Most edits stay
 * in memory until Save writes the whole document back to the path. InsertNode builds a
 * slash-separated chain of elements one level per recursive call, keeping its level in the depth
 * field and the last element it created in objChildNode, which InsertElement appends to. Save
 * clears that element, so InsertNode must run again before more InsertElement calls.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;
using System.Web;
using Cyravio.Common;


namespace Cyravio.XML
{
    /// <summary>
    /// xml操作
    /// </summary>
    public class _XML
    {
        /// <summary>
        /// 类XML核心对象
        /// </summary>
        private XmlDocument objXmlDoc = new XmlDocument { XmlResolver = null };
        /// <summary>
        /// 类XML4－XML扩展节点
        /// </summary>
        private XmlElement objChildNode = null;
        /// <summary>
        /// XML文件路径
        /// </summary>
        private string XmlPath = null;
        /// <summary>
        /// InsertNode当前处理的节点层级
        /// </summary>
        private int depth = 1;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="strPath">XML文档连接路径</param>
        /// <param name="root">最外层节点</param>
        public _XML(string strPath, string root)
        {
            // A path with no colon is treated as not yet absolute and is passed through
            // Utils.GetMapPath first.
            if (strPath.IndexOf(":") == -1) { strPath = Utils.GetMapPath(strPath); }
            XmlPath = strPath;
            try
            {
                if (Utils.FileExists(strPath) == false)
                {
                    // Takes the text after the last directory separator as the file name.
                    string fileName = Path.GetFileName(strPath);
                    // The path minus its file name is the directory handed to Utils.CreateDir
                    // before anything is written.
                    Utils.CreateDir(strPath.Replace(fileName, ""));
                    // With a null or empty root nothing is created or saved, so the document stays
                    // empty and no file exists yet.
                    if (root != null && !"".Equals(root))
                    {
                        // The new file is declared as XML 1.0, gb2312 encoding, standalone.
                        XmlDeclaration xd = objXmlDoc.CreateXmlDeclaration("1.0", "gb2312", "yes");
                        objXmlDoc.AppendChild(xd);
                        XmlElement xele = objXmlDoc.CreateElement(root);

                        objXmlDoc.AppendChild(xele);
                        // Save writes the file at once, so the next construction on the same path
                        // takes the Load branch.
                        Save();
                    }
                }
                else
                {
                    objXmlDoc.Load(strPath);
                }
            }
            catch (Exception ex)
            {
                // Any failure while creating or loading is rethrown as ArgumentNullException
                // carrying the path and the inner message.
                throw new ArgumentNullException(string.Format("Cyravio.XML._XML(string strPath, string root),创建{0}发生错误!错误原因:{1}.", strPath, ex.Message));
            }
        }


        /// <summary>
        /// 添加节点，注：Save()保存XML文件
        /// </summary>
        /// <param name="strNodeName">节点位置("科研管理信息系统柜式服务器/柜服务器IP")</param>
        /// <param name="strAttribute">节点属性名（无属性时为null）</param>
        /// <param name="strAbText">节点值</param>
        public void InsertNode(string strNodeName, string strAttribute, string strAbText)
        {
            // A name without a slash adds nothing; only the depth reset below runs.
            if (strNodeName.IndexOf("/") != -1)
            {

                string[] Nodearray = Utils.SplitString(strNodeName, "/");
                string parentPath = null;
                // Builds the parent path from the first depth segments, e.g. "a/b/c" with depth = 2
                // gives "a/b" and the child to handle is "c".
                for (int k = 0; k < depth; k++) { parentPath += Nodearray[k]; if (k != depth - 1) parentPath += "/"; }
                XmlNode objParentNode = objXmlDoc.SelectSingleNode(parentPath);
                XmlNodeList nodes = objParentNode.ChildNodes;
                bool blExists = false;
                for (int j = 0; j < nodes.Count; j++) { if (nodes[j].Name.Equals(Nodearray[depth])) blExists = true; }

                // The child is created unless a same-named child already exists and this is not
                // the last segment. Intermediate levels are reused, but the last segment is always
                // appended as a new element, even when one with that name exists. For "a/b/c" with
                // "b" already under "a", depth 1 skips creation and depth 2 appends a new "c".
                if (!(objParentNode.FirstChild != null && blExists && depth != (Nodearray.Length - 1)))
                {
                    objChildNode = objXmlDoc.CreateElement(Nodearray[depth]);
                    // Only the last segment receives the value, as an attribute when a name is
                    // given, otherwise as inner text.
                    if (depth == (Nodearray.Length - 1))
                    {
                        if (strAttribute != null) { objChildNode.SetAttribute(strAttribute, strAbText); }
                        else objChildNode.InnerText = strAbText;
                    }
                    objParentNode.AppendChild(objChildNode);
                }
                depth = depth + 1;
                // Recurses one level deeper until the last segment; depth is kept between
                // calls, so InsertNode must not run on two threads or re-enter at once.
                if (depth <= (Nodearray.Length - 1)) InsertNode(strNodeName, strAttribute, strAbText);
            }
            // Reset after every call, including each recursive return, so the next top-level call
            // starts at the first child level again.
            depth = 1;
        }

        /// <summary>　　　　
        /// XmlDocument对象，构造一个XmlDocument对象，返回XmlDocument对象
        /// </summary>
        public XmlDocument GetObjXmlDoc { get { return objXmlDoc; } }

        /// <summary>
        /// 添加节点元素
        /// </summary>
        public void InsertElement(string strElementName, string strAttribute, string strAbText)
        {
            XmlElement objElement = objXmlDoc.CreateElement(strElementName);
            if (strAttribute != null) objElement.SetAttribute(strAttribute, strAbText);
            else objElement.InnerText = strAbText;
            // objChildNode is the element InsertNode last created. It is null after Save or before
            // any InsertNode, and then this line throws a NullReferenceException.
            objChildNode.AppendChild(objElement);
        }

        /// <summary>
        /// 替换某个节点值（XML==节点地址+"/"+"ID=K0-1"）
        /// </summary>
        /// <param name="XmlPathNode">如：根节点/子节点1/…/子节点n或者根节点/子节点1/…/子节点n/ID=0-1</param>
        /// <param name="Content">值</param>
        public void Replace(string XmlPathNode, string Content)
        {
            XmlNode node = objXmlDoc.SelectSingleNode(XmlPathNode);
            // Setting InnerText replaces all children of the node with one text node. The change
            // is not saved.
            node.InnerText = Content;
        }

        /// <summary>
        /// 取得节点的最后一个子节点
        /// </summary>
        public XmlNode ElementLastChildValue(string strPathNode)
        {
            // Returns the node itself, not its text, and is null when the node has no children.
            return objXmlDoc.SelectSingleNode(strPathNode).LastChild;
        }

      

        /// <summary>
        /// 取得节点值
        /// </summary>
        public string ElementValue(string strPathNode)
        {
            return objXmlDoc.SelectSingleNode(strPathNode).InnerText;
        }

        /// <summary>
        /// 按元素名和属性值取得指定子节点的值
        /// </summary>
        public string ElementValue(string NodeName, string EleName, string attribute, string id, int eleIndex)
        {
            XmlNodeList nodes = objXmlDoc.SelectSingleNode(NodeName).ChildNodes;
            foreach (XmlNode node in nodes)
            {
                // Text and comment nodes besides the elements are skipped.
                XmlElement ele = node as XmlElement;
                // GetAttribute yields an empty string for a missing attribute, so an empty id
                // matches elements lacking it.
                if (ele != null && ele.Name == EleName)
                    if (ele.GetAttribute(attribute) == id)
                    {
                        // eleIndex counts every child node, text and comments included, not only
                        // elements.
                        return ele.ChildNodes[eleIndex].InnerText;
                    }
            }
            return null;
        }
        /// <summary>
        /// 删除节点（删除成功XML，但不保存）
        /// </summary>
        public void Delete(string XmlPathNode)
        {
            // The parent is the text before the last slash, so a path with no slash makes
            // Substring throw.
            string parentPath = XmlPathNode.Substring(0, XmlPathNode.LastIndexOf("/"));
            objXmlDoc.SelectSingleNode(parentPath).RemoveChild(objXmlDoc.SelectSingleNode(XmlPathNode));

        }


        /// <summary>
        /// 取得节点属性值（XML==节点地址+"/"+"ID=K0-1"）
        /// </summary>
        /// <param name="XmlPathNode">如：根节点/子节点1/…/子节点n或者根节点/子节点1/…/子节点n/ID=0-1</param>
        public string AttributesValue(string XmlPathNode)
        {
            XmlNode node = objXmlDoc.SelectSingleNode(XmlPathNode);
            // Only the first attribute is read, whatever its name.
            return node.Attributes[0].Value;
        }

        /// <summary>
        /// 修改节点属性值（XML==节点地址+"/"+"ID=K0-1"）
        /// </summary>
        /// <param name="XmlPathNode">如：根节点/子节点1/…/子节点n或者根节点/子节点1/…/子节点n/ID=0-1</param>
        public void AttributesValue(string XmlPathNode, string value)
        {
            XmlNode node = objXmlDoc.SelectSingleNode(XmlPathNode);
            node.Attributes[0].Value = value;
            // Unlike Replace and Delete, this change is saved immediately, which also clears
            // objChildNode.
            Save();
        }

        /// <summary>
        /// 返回DataSet对象
        /// </summary>
        /// <param name="XmlPathNode">节点路径</param>
        public DataSet GetDataSt(string XmlPathNode)
        {
            DataSet Ds = new DataSet();
            XmlNode node = objXmlDoc.SelectSingleNode(XmlPathNode);
            // A missing node or one with no inner XML gives an empty DataSet instead of an error.
            if (node == null || "".Equals(node.InnerXml)) { return new DataSet(); }
            StringReader sr = new StringReader(node.OuterXml);
            // ReadXml infers tables and columns from the node's own markup, including the node
            // element itself.
            Ds.ReadXml(sr);
            return Ds;
        }
        /// <summary>
        /// 返回DataTable对象
        /// </summary>
        /// <param name="XmlPathNode">节点路径</param>
        /// <returns></returns>
        public DataTable GetDataTb(string XmlPathNode)
        {
            DataSet Ds = this.GetDataSt(XmlPathNode);
            if (Ds.Tables.Count <= 0) { return new DataTable(); }
            // Only the first inferred table is returned; a node yielding several tables loses the
            // rest.
            return Ds.Tables[0];
        }
        /// <summary>
        /// 返回DataViewt对象
        /// </summary>
        /// <param name="XmlPathNode">节点路径</param>
        /// <returns></returns>
        public DataView GetDataVw(string XmlPathNode)
        {
            return this.GetDataTb(XmlPathNode).DefaultView;
        }

        /// <summary>
        /// 保存
        /// </summary>
        public void Save()
        {
            objChildNode = null;
            // Writes to the path fixed in the constructor.
            objXmlDoc.Save(XmlPath);
        }

        /// <summary>
        /// 获取整个xml文档
        /// </summary>
        /// <returns></returns>
        public string OuterXml()
        {
            // Includes any unsaved in-memory changes.
            return objXmlDoc.OuterXml;
        }

    }

}
