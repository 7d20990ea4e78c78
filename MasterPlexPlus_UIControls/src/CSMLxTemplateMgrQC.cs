using System;
using System.IO;
using System.Xml.Linq;

namespace MasterPlexPlus_UIControls
{
    /// <summary>
    /// Keeps QC (threshold) settings as XML templates: a root holding a Header element (Name,
    /// Description and Author attributes) and the QCManager element of the threshold controller.
    /// </summary>
    public class CSMLxTemplateMgrQC : CSMLxTemplateMgrBase
    {
        private XElement m_qc;

        public CSMLxTemplateMgrQC(string datapath, string extension, XElement qc)
            : base(datapath, extension)
        {
            m_qc = qc;
        }

        protected override CSMLxTemplate LoadToTemplate(string filename)
        {
            XElement header = ((XElement)Load(filename)).Element("Header");
            if (header == null)
                return null;
            return new CSMLxTemplate(filename, (string)header.Attribute("Name"), (string)header.Attribute("Description"),
                (string)header.Attribute("Author"), new FileInfo(filename).CreationTime);
        }

        /// <summary>
        /// Each save writes a new file with a GUID name, as the other template managers do.
        /// </summary>
        public override void Save(string tmptname, string description)
        {
            string filename = m_filepath + Guid.NewGuid().ToString() + m_ext;
            XElement root = new XElement(m_tmptid,
                new XElement("Header",
                    new XAttribute("Name", tmptname),
                    new XAttribute("Description", description),
                    // As for plate templates, the author is whoever is logged in.
                    new XAttribute("Author", Part11.UserLogin.Instance.CurrentUser.UserID)),
                m_qc);
            root.Save(filename);
        }

        /// <summary>
        /// Returns the root element of the file; the caller reads its QCManager element.
        /// </summary>
        public override object Load(string filename)
        {
            return XElement.Load(filename);
        }
    }
}
