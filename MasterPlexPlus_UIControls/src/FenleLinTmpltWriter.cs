/*
 * Serializes a plate component tree into an XML template file. The constructor stores the plate
 * and the root element name; Write builds the document in order: declaration and comment first,
 * then a root holding Name, Description and Author, then a table element that receives three child
 * components of the plate. Each component writes its own XML, and the document is saved at the
 * end.
 */
using FactoryProduct;
using System.Xml;
using Part11;
using FactoryProduct.FenleLinData;

namespace MasterPlexPlus_UIControls
{
    public class FenleLinTmpltWriter
    {
        private Component m_plate;
        private string m_tmptid = string.Empty;
        /// <summary>
        /// Created once per writer and never cleared, so every call to Write appends to this same
        /// document.
        /// </summary>
        private XmlDocument m_xmldoc = new XmlDocument();

        public FenleLinTmpltWriter(Component plate, string templateID)
        {
            m_plate = plate;
            m_tmptid = templateID;
        }

        public virtual void Write(string filename, string tmptname, string description, int rootkey)
        {
            // create the file header
            WriteHeaderBlock();

            // create the template element, adding it to the document and 
            // adding the template properties to the template element
            XmlNode nodeTop = m_xmldoc.CreateElement(m_tmptid);
            // The template ID becomes the root element's name, so it must be a valid XML name or
            // CreateElement throws.
            m_xmldoc.AppendChild(nodeTop);

            XmlNode nName = m_xmldoc.CreateNode(XmlNodeType.Element, "Name", "");
            nName.InnerText = tmptname;
            nodeTop.AppendChild(nName);

            XmlNode description1 = m_xmldoc.CreateNode(XmlNodeType.Element, "Description", "");
            description1.InnerText = description;
            nodeTop.AppendChild(description1);

            XmlNode nAuthor = m_xmldoc.CreateNode(XmlNodeType.Element, "Author", "");
            nAuthor.InnerText = Part11.UserLogin.Instance.CurrentUser.UserID;
            nodeTop.AppendChild(nAuthor);

            FenleLinUtils utils = new FenleLinUtils();
            // The root key is turned into the name of the table element that holds the serialized
            // components.
            string nSelection = utils.KeyToNode(rootkey);
            XmlNode nodeTable = m_xmldoc.CreateElement(nSelection);
            nodeTop.AppendChild(nodeTable);

            //put all of the components associated with the plate component into an orderly structure in the file
            Component processComponent = m_plate.GetChildByKey(8);
            // The order of keys 8, 6 and 81 sets the order of the sections in the file.
            AddComponent(processComponent, nodeTable);

            Component plateComponent = m_plate.GetChildByKey(6);
            AddComponent(plateComponent, nodeTable);

            Component graphComponent = m_plate.GetChildByKey(81);
            AddComponent(graphComponent, nodeTable);

            // Save the document to a file.
            m_xmldoc.Save(filename);
        }

        protected void WriteHeaderBlock()
        {
            // XmlDocument only accepts a declaration as its first node, so this must run before
            // the root element is appended.
            XmlNode xmlDeclaration = m_xmldoc.CreateNode(XmlNodeType.XmlDeclaration, "xml version='1.0'", "");
            m_xmldoc.AppendChild(xmlDeclaration);
            m_xmldoc.AppendChild(m_xmldoc.CreateComment("MasterPlex Template"));
        }

        protected void AddComponent(Component cmpt, XmlNode parent)
        {
            cmpt.Save(m_xmldoc, parent);
        }
    }
}
