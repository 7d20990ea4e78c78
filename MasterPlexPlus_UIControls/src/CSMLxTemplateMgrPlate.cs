using System;
using System.IO;
using System.Xml;
using MasterPlexPlus_UIControls.Properties;
using FactoryProduct;

namespace MasterPlexPlus_UIControls
{
    /// <summary>
    /// Keeps plate layout templates as XML files whose root holds Name, Description and Author
    /// children.
    /// </summary>
    public class CSMLxTemplateMgrPlate : CSMLxTemplateMgrBase
    {
        private FactoryProduct.Component m_plate;

        // Constructor of template manager.
        // Input: file path to store the template files, extension and plate setting.
        // Return: none
        public CSMLxTemplateMgrPlate(string datapath, string extension, FactoryProduct.Component plate)
            : base(datapath, extension)
        {
            m_plate = plate;
        }

        // Load the template content to template by filename.
        // Input: filename.
        // Return: the template, or null if the file has no root element.
        //
        protected override CSMLxTemplate LoadToTemplate(string filename)
        {
            XmlDocument doc = new XmlDocument();
            // A null resolver stops the parser from fetching external DTDs or entities.
            doc.XmlResolver = null;
            // Throws on a missing or malformed file. Unlike Load below, nothing here catches it.
            doc.Load(filename);

            XmlNode root = doc.DocumentElement;
            if (root != null)
            { 
                // SelectSingleNode gives null for a missing child, so each of the three elements
                // must exist or this throws.
                string name = root.SelectSingleNode("Name").InnerText;
                string desc = root.SelectSingleNode("Description").InnerText;
                string author = root.SelectSingleNode("Author").InnerText;
                // The date comes from the file system, not from the XML.
                FileInfo file = new FileInfo(filename);
       
                return new CSMLxTemplate(filename, name, desc, author, file.CreationTime); 
            }

            return null;
        }

        // Save the content of template to the file.
        // Input: template name and description.
        // Return: none
        public override void Save(string tmptname, string description)
        {
            // Build a unique file name.
            string uniqueid = m_filepath + Guid.NewGuid().ToString() + m_ext;

            // Write the file.
            FenleLinTmpltWriter tmltwriter = new FenleLinTmpltWriter(m_plate, m_tmptid);
            // Each save gets a new GUID name, so saving the same template name twice creates two
            // files.
            tmltwriter.Write(uniqueid, tmptname, description, 5);
        }
        
        // Read the file, retrieve the content and save to document format.
        // Input: filename.
        // Return: document format.
        //
        public override object Load(string filename)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.Load(filename);
            }
            catch (Exception)
            {
                // Any read or parse failure is reported as null rather than an exception.
                return null;
            }
 
            return doc;
        }
    }
}
