/*
 * Keeps a quality-control template, made of a quick-launch flag plus two lists of control bead
 * records (a working list and a defaults list), and stores it as XML under the plugin's data
 * folder. The constructor fixes the file path and fills the defaults with four built-in records.
 * Load then replaces the flag and both lists from the file, or from a template embedded in the
 * assembly when the file cannot be read. Save writes the flag and both lists back in the same
 * element and attribute layout that Load reads. Save reports any failure, and Load any failure
 * while reading the parsed document, by returning false rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using System.Security.AccessControl;

namespace QualityControl
{
    public class QCTemplate
    {
        /// <summary>
        /// Full path of the template XML file, set once in the constructor and used by both Load
        /// and Save.
        /// </summary>
        string m_filename;
        bool m_quicklaunch;

        /// <summary>
        /// Working list of control bead records. Load clears and refills it, and Save writes it
        /// under ControlBeadList.
        /// </summary>
        List<ControlBeadRecord> m_records = new List<ControlBeadRecord>();
        /// <summary>
        /// Default records, first filled by InitDefaults and later replaced by Load. Save writes
        /// them under DefaultBeadList.
        /// </summary>
        List<ControlBeadRecord> m_defaults = new List<ControlBeadRecord>();

        public QCTemplate()
        {
            QCPlugin plugin = new QCPlugin();
            // The three parts are joined by plain concatenation, so any path separators must
            // already be inside them.
            m_filename = FactoryProduct.CMGlobals.g_CommonPath + plugin.PluginDataPath + "PCTemplate.xml";
            // Fills the defaults now, so Defaults holds the four built-in records even if Load is
            // never called or the file has no DefaultBeadList.
            InitDefaults();
        }

        public bool QuickLaunch
        {
            get
            {
                return m_quicklaunch;
            }
            set
            {
                m_quicklaunch = value;
            }
        }

        public List<ControlBeadRecord> ControlBeads
        {
            get
            {
                return m_records;
            }
            // The setter swaps in the caller's list object itself. Later calls to Load clear and
            // refill that same object, and Save writes from it.
            set
            {
                m_records = value;
            }
        }

        public List<ControlBeadRecord> Defaults
        {
            // Returns the live list, so changes made by callers are what Save writes out.
            get
            {
                return m_defaults;
            }
        }

        public bool Load()
        {
            bool bResult = true;
            XmlDocument xmldoc = new XmlDocument();
            // With no resolver, external DTDs and entities named in the file are not fetched while
            // it loads.
            xmldoc.XmlResolver = null;
            try
            {
                // This catch also covers a missing file. Any read or parse error switches to the
                // embedded template instead.
                xmldoc.Load(m_filename);
            }
            catch
            {
                // An exception thrown here is not caught in Load and leaves the method, because
                // this call sits outside the second try block.
                LoadDefault(xmldoc);
            }
            try
            {
                // The root element is taken as it is, whatever its name. Only its QuickLaunch,
                // ControlBeadList and DefaultBeadList children are read.
                XmlNode root = xmldoc.DocumentElement;

                XmlNode node1 = root.SelectSingleNode("QuickLaunch");
                // A missing QuickLaunch node gives a null reference here, which the catch turns
                // into a false result. Convert.ToBoolean accepts "True" or "False" in any case, as
                // Save writes them.
                QuickLaunch = Convert.ToBoolean(node1.InnerText);

                // Clearing happens before parsing, so a failure partway leaves only the records
                // added so far, and Load returns false.
                m_records.Clear();
                XmlNode node2 = root.SelectSingleNode("ControlBeadList");
                XmlNodeList cbeads = node2.SelectNodes("ControlBead");
                foreach (XmlNode cbead in cbeads)
                {
                    // A missing attribute makes the indexer return null, which throws and ends the
                    // whole load with false. This holds for all nine attributes.
                    string name = cbead.Attributes["name"].InnerText;
                    string method = cbead.Attributes["method"].InnerText;
                    double methodvalue = Convert.ToDouble(cbead.Attributes["methodvalue"].InnerText);
                    double lower = Convert.ToDouble(cbead.Attributes["lower"].InnerText);
                    double upper = Convert.ToDouble(cbead.Attributes["upper"].InnerText);
                    string failsign = cbead.Attributes["failsign"].InnerText;
                    double failvalue = Convert.ToDouble(cbead.Attributes["failvalue"].InnerText);
                    double mean = Convert.ToDouble(cbead.Attributes["mean"].InnerText);
                    double stdev = Convert.ToDouble(cbead.Attributes["stdev"].InnerText);
                    ControlBeadRecord record = new ControlBeadRecord(null, name, -1);
                    // Enum.Parse here is case-sensitive and throws on any name that is not a
                    // member of Method, for example "cutoff" rather than "CutOff".
                    record.Method = (Method)Enum.Parse(typeof(Method), method);
                    record.MethodValue = methodvalue;
                    record.Lower = lower;
                    record.Upper = upper;
                    record.FailSign = failsign;
                    record.FailValue = failvalue;
                    record.Mean = mean;
                    record.Stdev = stdev;
                    m_records.Add(record);
                }

                // The defaults are cleared even when DefaultBeadList is absent. A file without
                // that element therefore leaves Defaults empty and drops the built-in records from
                // InitDefaults.
                m_defaults.Clear();
                XmlNode node3 = root.SelectSingleNode("DefaultBeadList");
                if (node3 != null)
                {
                    XmlNodeList cbeads2 = node3.SelectNodes("ControlBead");
                    foreach (XmlNode cbead2 in cbeads2)
                    {
                        string name = cbead2.Attributes["name"].InnerText;
                        string method = cbead2.Attributes["method"].InnerText;
                        double methodvalue = Convert.ToDouble(cbead2.Attributes["methodvalue"].InnerText);
                        double lower = Convert.ToDouble(cbead2.Attributes["lower"].InnerText);
                        double upper = Convert.ToDouble(cbead2.Attributes["upper"].InnerText);
                        string failsign = cbead2.Attributes["failsign"].InnerText;
                        double failvalue = Convert.ToDouble(cbead2.Attributes["failvalue"].InnerText);
                        double mean = Convert.ToDouble(cbead2.Attributes["mean"].InnerText);
                        double stdev = Convert.ToDouble(cbead2.Attributes["stdev"].InnerText);
                        ControlBeadRecord record = new ControlBeadRecord(null, name, -1);
                        record.Method = (Method)Enum.Parse(typeof(Method), method);
                        record.MethodValue = methodvalue;
                        record.Lower = lower;
                        record.Upper = upper;
                        record.FailSign = failsign;
                        record.FailValue = failvalue;
                        record.Mean = mean;
                        record.Stdev = stdev;
                        m_defaults.Add(record);
                    }
                }
            }
            catch
            {
                bResult = false;
            }
            finally
            {
                // Only drops the local reference. The parsed values already live in the fields.
                xmldoc = null;
            }

            return (bResult);
        }

        public bool Save()
        {
            bool bResult = true;
            try
            {
                FileInfo fileInfo = new FileInfo(m_filename);
                // Creates the data folder on first save, so a fresh install can write the file.
                if (!Directory.Exists(fileInfo.DirectoryName)) 
                {
                    Directory.CreateDirectory(fileInfo.DirectoryName);
                }
                // FileMode.Create overwrites an existing file, so each save replaces the whole
                // template.
                using (FileStream fs = new FileStream(m_filename, FileMode.Create, FileAccess.Write))
                {
                    using (XmlTextWriter writer = new XmlTextWriter(fs, Encoding.UTF8))
                    {
                        writer.Formatting = Formatting.Indented;
                        writer.WriteStartDocument();
                        writer.WriteStartElement("QCTemplate");
                        writer.WriteStartElement("QuickLaunch");
                        // Writes "True" or "False", the form Convert.ToBoolean reads back in Load.
                        writer.WriteValue(QuickLaunch.ToString());
                        writer.WriteEndElement();
                        writer.WriteStartElement("ControlBeadList");
                        foreach (ControlBeadRecord record in ControlBeads)
                        {
                            writer.WriteStartElement("ControlBead");
                            writer.WriteAttributeString("name", record.Name);
                            writer.WriteAttributeString("method", record.Method.ToString());
                            writer.WriteAttributeString("methodvalue", record.MethodValue.ToString());
                            writer.WriteAttributeString("lower", record.Lower.ToString());
                            writer.WriteAttributeString("upper", record.Upper.ToString());
                            writer.WriteAttributeString("failsign", record.FailSign.ToString());
                            writer.WriteAttributeString("failvalue", record.FailValue.ToString());
                            writer.WriteAttributeString("mean", record.Mean.ToString());
                            writer.WriteAttributeString("stdev", record.Stdev.ToString());
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                        // Written on every save, so a file saved here always restores the defaults
                        // list when loaded.
                        writer.WriteStartElement("DefaultBeadList");
                        foreach (ControlBeadRecord record in Defaults)
                        {
                            writer.WriteStartElement("ControlBead");
                            writer.WriteAttributeString("name", record.Name);
                            writer.WriteAttributeString("method", record.Method.ToString());
                            writer.WriteAttributeString("methodvalue", record.MethodValue.ToString());
                            writer.WriteAttributeString("lower", record.Lower.ToString());
                            writer.WriteAttributeString("upper", record.Upper.ToString());
                            writer.WriteAttributeString("failsign", record.FailSign.ToString());
                            writer.WriteAttributeString("failvalue", record.FailValue.ToString());
                            writer.WriteAttributeString("mean", record.Mean.ToString());
                            writer.WriteAttributeString("stdev", record.Stdev.ToString());
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                        // Closes the QCTemplate root. The three WriteEndElement calls after the
                        // loops close DefaultBeadList, then the root, in nesting order.
                        writer.WriteEndElement();
                        writer.WriteEndDocument();
                        writer.Flush();
                    }
                }

                // Runs only after the using blocks have closed the stream, so the file exists and
                // is no longer open when its access rules change.
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)   // ACLs are Windows only
                {
                    FileSecurity fileSecurity = File.GetAccessControl(m_filename);
                    // Adds an allow rule giving the Everyone group full control of the saved file.
                    // Any failure here also makes Save return false, even though the data was
                    // already written.
                    fileSecurity.AddAccessRule(new FileSystemAccessRule("Everyone", FileSystemRights.FullControl, AccessControlType.Allow));
                    File.SetAccessControl(m_filename, fileSecurity);
                }
            }
            catch
            {
                bResult = false;
            }

            return (bResult);
        }


        /// <summary>
        /// Builds the four built-in defaults. Each is a CutOff record with its own MethodValue,
        /// FailSign and FailValue. For example, "AssayCheX 100" uses 100, "&gt;" and 75. Lower,
        /// Upper, Mean and Stdev keep whatever ControlBeadRecord sets on construction.
        /// </summary>
        void InitDefaults()
        {
            m_defaults.Clear();
            ControlBeadRecord record;
            record = new ControlBeadRecord(null, "AssayCheX 97", -1);
            record.Method = Method.CutOff;
            record.MethodValue = 30;
            record.FailSign = "<";
            record.FailValue = 300;
            m_defaults.Add(record);
            record = new ControlBeadRecord(null, "AssayCheX 98", -1);
            record.Method = Method.CutOff;
            record.MethodValue = 30;
            record.FailSign = "<";
            record.FailValue = 1000;
            m_defaults.Add(record);
            record = new ControlBeadRecord(null, "AssayCheX 99", -1);
            record.Method = Method.CutOff;
            record.MethodValue = 30;
            record.FailSign = "<";
            record.FailValue = 200;
            m_defaults.Add(record);
            record = new ControlBeadRecord(null, "AssayCheX 100", -1);
            record.Method = Method.CutOff;
            record.MethodValue = 100;
            record.FailSign = ">";
            record.FailValue = 75;
            m_defaults.Add(record);
        }

        /// <summary>
        /// Loads the XML template embedded in this assembly into the document passed in, so Load
        /// can parse it exactly like the file. The return value is always true and Load ignores it.
        /// </summary>
        bool LoadDefault(XmlDocument xmldoc)
        {
            System.Reflection.Assembly thisExe;
            thisExe = System.Reflection.Assembly.GetExecutingAssembly();

            // Finds the resource by the exact name "QualityControl.PCTemplate.xml". If that name
            // matches no resource, the returned stream is null and building the reader fails.
            using (System.IO.Stream file = thisExe.GetManifestResourceStream("QualityControl.PCTemplate.xml"))
            {
                using (XmlTextReader reader = new XmlTextReader(file))
                {
                    // As in Load, disables resolution of external resources for the embedded
                    // template.
                    reader.XmlResolver = null;
                    xmldoc.Load(reader);
                }
            }
            return true;
        }

    }
}
