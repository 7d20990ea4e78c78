/*
 * Holds two things used together: the preference settings for an analysis view, and a per-row view
 * of well and bead data. AQPreferencesData keeps application-level settings in an XML file under a
 * base folder and plate-level settings as leaf values in the plate's component tree. Construct it
 * with that folder and the plate root, then call LoadPreferences, which reads both sources and
 * throws one combined message if either fails. SavePreferences writes the same two stores back.
 * AQDataTableRecord wraps one (well, bead) pair and works out each column value from the plate
 * tree every time a property is read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Xml;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Security.AccessControl;

using FactoryProduct;
using FenleLinData = FactoryProduct.FenleLinData;
using MasterPlexPlus_UIControls.Threshold;
using DevExpress.XtraEditors.Controls;


namespace MasterPlexPlus_AQ
{
    /// <summary>
    /// Preference holder: the constructor fills in defaults so a first run works with no file
    /// present. The loaders then overwrite whatever the file and the plate tree contain.
    /// </summary>
    public class AQPreferencesData
    {
         #region "Preferences Properties"
        
        /// <summary>
        /// A .NET numeric format string. The default "F2" turns 3.14159 into "3.14". It is
        /// round-tripped as the FormatString element.
        /// </summary>
        private string m_FormatStr;
        public string FormatStr
        {
            get { return m_FormatStr; }
            set { m_FormatStr = value; }
        }

        private string m_importfile;
        public string ImportFile
        {
            get { return m_importfile; }
            set { m_importfile = value; }
        }

        private string m_AnalystName;
        public string AnalystName
        {
            get { return m_AnalystName; }
            set { m_AnalystName = value; }
        }

        private string m_PlateName;
        public string PlateName
        {
            get { return m_PlateName; }
            set { m_PlateName = value; }
        }

        /// <summary>
        /// Stored in the plate tree as an int via a cast, and rebuilt from that int when loaded.
        /// </summary>
        private FenleLinData.BackgroundType m_BkgType;
        public FenleLinData.BackgroundType BkgType
        {
            get { return m_BkgType; }
            set { m_BkgType = value; }
        }

        /// <summary>
        /// Kept in the plate tree as 1 or 0, not as a bool.
        /// </summary>
        private bool m_ShowBelowThresh;
        public bool ShowBelowThresh
        {
            get { return m_ShowBelowThresh; }
            set { m_ShowBelowThresh = value; }
        }

        private Color apprefs_SplitColor;
        public Color SplitColor
        {
            get { return apprefs_SplitColor; }
            set { apprefs_SplitColor = value; }
        }

        /// <summary>
        /// Only 1 or 2 are produced by the loader. A saved SelectedIndex of 0 gives 1, and any
        /// other index gives 2.
        /// </summary>
        private int apprefs_NumIntensity;
        public int NumIntensity
        {
            get { return apprefs_NumIntensity; }
            set { apprefs_NumIntensity = value; }
        }

        private Color apprefs_IntensityOne;
        public Color IntensityOne
        {
            get { return apprefs_IntensityOne; }
            set { apprefs_IntensityOne = value; }
        }

        /// <summary>
        /// Starts as Color.Empty. Loading a single-color setup replaces it with white.
        /// </summary>
        private Color apprefs_IntensityTwo = Color.Empty;
        public Color IntensityTwo
        {
            get { return apprefs_IntensityTwo; }
            set { apprefs_IntensityTwo = value; }
        }

        private bool apprefs_ShowAutoFill;
        public bool ShowAutoFill
        {
            get { return apprefs_ShowAutoFill; }
            set { apprefs_ShowAutoFill = value; }
        }

        /// <summary>
        /// Free text compared by nothing in this class. The default is "MFI", and it is stored as a
        /// string leaf in the plate tree.
        /// </summary>
        private string m_ThreshType;
        public string ThreshType
        {
            get { return m_ThreshType; }
            set { m_ThreshType = value; }
        }

        private double m_ThreshValue;
        public double ThreshValue
        {
            get { return m_ThreshValue; }
            set { m_ThreshValue = value; }
        }

        /// <summary>
        /// Defaults to "&lt;". It is stored verbatim as a string leaf in the plate tree.
        /// </summary>
        private string m_ThreshOp;
        public string ThreshOp
        {
            get { return m_ThreshOp; }
            set { m_ThreshOp = value; }
        }

        /// <summary>
        /// Persisted as the "algorithm" attribute of BestFitVar. It is read back from the second
        /// attribute by position.
        /// </summary>
        private int apprefs_BestFit;
        public int BestFit
        {
            get { return apprefs_BestFit; }
            set { apprefs_BestFit = value; }
        }

        private bool m_AutoCalc;
        public bool AutoCalc
        {
            get { return m_AutoCalc; }
            set { m_AutoCalc = value; }
        }

        /// <summary>
        /// Filled by LoadAppPrefs with duplicates removed. Each entry is written back as one
        /// ECvalue element.
        /// </summary>
        static private List<double> m_eclist = new List<double>();
        public List<double> ECList
        {
            get { return m_eclist; }
            set { m_eclist = value; }
        }
        #endregion

        /// <summary>
        /// The constructor appends "platepreferences\\AQPrefs.xml" by plain concatenation, so the
        /// base path must already end with a separator. For example, "C:\\Data\\" becomes
        /// "C:\\Data\\platepreferences\\AQPrefs.xml".
        /// </summary>
        protected string m_filename = String.Empty;
        /// <summary>
        /// Root of the plate tree. LoadPlatePrefs reads leaves under it and SavePlatePrefs writes
        /// them back.
        /// </summary>
        protected Component m_plate;
        /// <summary>
        /// Sets defaults only. Nothing is read until LoadPreferences is called.
        /// </summary>
        public AQPreferencesData(string filename, Component plate)
        {
            m_filename = filename + "platepreferences\\AQPrefs.xml";
            this.m_plate = plate;
            // all set by default, for first time use
            apprefs_IntensityTwo = Color.Empty;
            apprefs_IntensityOne = System.Drawing.Color.Blue;
            apprefs_NumIntensity = 1;
            apprefs_SplitColor = Color.Ivory;
            apprefs_ShowAutoFill = true;
            apprefs_BestFit = 0;

            m_PlateName = "";
            m_AnalystName = "";
            m_importfile = "";
            m_BkgType = 0;
            m_ShowBelowThresh = false;

            m_ThreshType = "MFI";
            m_ThreshValue = 0;
            m_ThreshOp = "<";
            m_FormatStr = "F2";

            m_AutoCalc = true;
        }

        /// <summary>
        /// Load the application preferences file and the plate level preferences
        /// </summary>
        /// <returns></returns>
        public virtual bool LoadPreferences()
        {
            // The two loaders run in separate try blocks, so a failure in one does not stop the
            // other. Their messages are concatenated. The base loaders either return true or
            // throw, so this method returns true or throws.
            bool appLoaded = true;
            bool plateLoaded = true;
            string errors = "";

            // load user level preferences
            try
            {
                appLoaded = LoadAppPrefs();
            }
            catch
            {
                appLoaded = false;
                errors += "Error on loading preference file. \r\n";
            }

            //load plate level preferences
            try
            {
                plateLoaded = LoadPlatePrefs();
            }
            catch
            {
                plateLoaded = false;
                errors += "Error on loading plate preferences. ";
            }

            if (appLoaded && plateLoaded)
                return true;

            // If an override returns false without throwing, the exception carries an empty
            // message.
            throw new Exception(errors);
        }

        /// <summary>
        /// Loads .../app suite/app name/platepreferences/AQPrefs.xml 
        /// These contain preferences for SplitCell, BestFit, Numerical Precision, Intensity Color, EC Values.
        /// </summary>
        /// <returns></returns>
        protected virtual bool LoadAppPrefs()
        {
            // A missing file is not an error. The constructor defaults stay in force.
            if (!File.Exists(m_filename))
                return true;
            
            XmlDocument doc = new XmlDocument();
            doc.Load(m_filename);

            // get splitcell color
            XmlNodeList branch = doc.GetElementsByTagName("SplitCellVar");
            // Attributes are read by position, not by name. Index 0 is the name, and 1 to 3 are r,
            // g and b, in the order SaveAppPrefs writes them. Color.FromArgb throws
            // ArgumentException for components outside 0 to 255, and LoadPreferences reports that
            // as a load error.
            foreach (XmlNode node in branch)
            {
                if (node.Attributes[0].Value.Equals("Color"))
                {
                    string r = node.Attributes[1].Value;
                    string g = node.Attributes[2].Value;
                    string b = node.Attributes[3].Value;

                    SplitColor = Color.FromArgb(Convert.ToInt32(r), Convert.ToInt32(g), Convert.ToInt32(b));
                }
            }

            // get best fit algorithm to use
            XmlNodeList bestfit = doc.GetElementsByTagName("BestFitVar");
            // Attribute 1 is the "algorithm" value written by SaveAppPrefs.
            foreach (XmlNode node in bestfit)
            {
                if (node.Attributes[0].Value.Equals("type"))
                {
                    apprefs_BestFit = Convert.ToInt32(node.Attributes[1].Value);
                }
            }

            // intensity colors
            XmlNodeList intensity = doc.GetElementsByTagName("IntensityVar");
            // Nodes are handled in document order, and each color node applies only if
            // NumIntensity already matches its mode. SelectedIndex therefore has to come first, as
            // the writer emits it. Example: SelectedIndex "1" sets NumIntensity to 2. OneColor is
            // then skipped, TwoColorUpper sets IntensityOne and TwoColorLower sets IntensityTwo.
            foreach (XmlNode node in intensity)
            {
                if (node.Attributes[0].Value.Equals("SelectedIndex"))
                {
                    // Any nonzero number selects two colors. Non-numeric text throws
                    // FormatException.
                    if (Convert.ToInt32(node.InnerText) == 0)
                    {
                        NumIntensity = 1;
                    }
                    else
                    {
                        NumIntensity = 2;
                    }
                }
                else if (node.Attributes[0].Value.Equals("OneColor"))
                {
                    if (NumIntensity == 1)
                    {
                        string r = node.Attributes[1].Value;
                        string g = node.Attributes[2].Value;
                        string b = node.Attributes[3].Value;

                        IntensityOne = Color.FromArgb(Convert.ToInt32(r), Convert.ToInt32(g), Convert.ToInt32(b));
                        // Single-color mode pairs the chosen color with white.
                        IntensityTwo = Color.White;
                    }
                }
                else if (node.Attributes[0].Value.Equals("TwoColorUpper"))
                {
                    if (NumIntensity == 2)
                    {
                        string r = node.Attributes[1].Value;
                        string g = node.Attributes[2].Value;
                        string b = node.Attributes[3].Value;

                        IntensityOne = Color.FromArgb(Convert.ToInt32(r), Convert.ToInt32(g), Convert.ToInt32(b));
                    }
                }
                else if (node.Attributes[0].Value.Equals("TwoColorLower"))
                {
                    if (NumIntensity == 2)
                    {
                        string r = node.Attributes[1].Value;
                        string g = node.Attributes[2].Value;
                        string b = node.Attributes[3].Value;

                        IntensityTwo = Color.FromArgb(Convert.ToInt32(r), Convert.ToInt32(g), Convert.ToInt32(b));
                    }
                }
            }

            // auto fill
            XmlNodeList autofill = doc.GetElementsByTagName("AutoVar");
            if (autofill.Count > 0)
            {
                // If several AutoVar elements exist, the last one wins. Any text other than
                // "false", in any letter case and including empty text, counts as true.
                foreach (XmlNode node in autofill)
                {
                    if (node.InnerText.ToLower().Equals("false"))
                        ShowAutoFill = false;
                    else
                        ShowAutoFill = true;
                }
            }

            // auto calc
            XmlNodeList autocalc = doc.GetElementsByTagName("AutoCalcVar");
            if (autofill.Count > 0)
            {
                // Uses the same rule as AutoVar: only "false", ignoring case, turns the setting
                // off.
                foreach (XmlNode node in autocalc)
                {
                    if (node.InnerText.ToLower().Equals("false"))
                        AutoCalc = false;
                    else
                        AutoCalc = true;
                }
            }

            // format string
            XmlNodeList formatstr = doc.GetElementsByTagName("FormatString");
            if (autofill.Count > 0)
            {
                foreach (XmlNode node in formatstr)
                {
                    // Taken verbatim with no validation. The last FormatString element wins.
                    FormatStr = node.InnerText;
                }
            }

            // EC50 numbers
            ECList.Clear();
            XmlNodeList ecs = doc.GetElementsByTagName("ECvalue");
            foreach (XmlNode node in ecs)
            {
                double ec = System.Convert.ToDouble(node.InnerText);

                // Duplicates are dropped by exact equality. For example, "0.5", "0.5" and "0.25"
                // give [0.5, 0.25].
                if (!ECList.Contains(ec))
                    ECList.Add(ec);
            }

            return true;
        }


        /// <summary>
        /// Load plate level preferences from the plate variables
        /// </summary>
        /// <returns></returns>
        protected virtual bool LoadPlatePrefs()
        {
            // Reads the plate name, analyst and import file from one child node, then the
            // threshold settings from a grandchild. Unlike SavePlatePrefs, no child is
            // null-checked here. An absent or unconvertible value ends in an exception, which
            // LoadPreferences reports.
            Component PlateVariables = m_plate.GetChildByKey(2);

            string platename = ((Leaf)PlateVariables.GetChildByKey(34)).Value.ToString();
            PlateName = platename;
            string analystname = ((Leaf)PlateVariables.GetChildByKey(40)).Value.ToString();
            AnalystName = analystname;
            string importfile = ((Leaf)PlateVariables.GetChildByKey(134)).Value.ToString();
            ImportFile = importfile;

            // This is the same node that SavePlatePrefs writes to, so load and save stay
            // symmetric.
            Component DataVariables = m_plate.GetChildByKey(2).GetChildByKey(33);


            // background type
            FenleLinData.BackgroundType bkgtype = (FenleLinData.BackgroundType)Convert.ToInt32((((Leaf)DataVariables.GetChildByKey(107)).Value));
            // The stored int is cast straight to the enum. Any integer is accepted, including one
            // with no named member.
            BkgType = bkgtype;

            // below threshold
            bool show_below_threshold = Convert.ToInt32((((Leaf)DataVariables.GetChildByKey(108)).Value)) == 0 ? false : true;
            // Zero means false and any other integer means true, matching the 1/0 written by
            // SavePlatePrefs.
            ShowBelowThresh = show_below_threshold;

            // threshold type
            string threshtype = ((Leaf)DataVariables.GetChildByKey(109)).Value.ToString();
            ThreshType = threshtype;
            // threshold operator
            string threshop = ((Leaf)DataVariables.GetChildByKey(110)).Value.ToString();
            ThreshOp = threshop;
            // threshold value
            double threshvalue = Convert.ToDouble((((Leaf)DataVariables.GetChildByKey(111)).Value));
            ThreshValue = threshvalue;

            return true;
        }

        /// <summary>
        /// Save application preferences and plate level preferences
        /// </summary>
        public virtual void SavePreferences()
        {
            // Writes the file settings first, then the plate-tree settings.
            SaveAppPrefs();
            SavePlatePrefs();
        }

        /// <summary>
        /// Save .../app suite/app name/platepreferences/AQPrefs.xml
        /// </summary>
        protected virtual void SaveAppPrefs()
        {
            try
            {
                // Creates the platepreferences folder when it is missing, so the first save
                // succeeds.
                FileInfo fileInfo = new FileInfo(m_filename);
                if (!Directory.Exists(fileInfo.DirectoryName))
                {
                    Directory.CreateDirectory(fileInfo.DirectoryName);
                }

                // FileMode.Create truncates any existing file, so each save rewrites the whole
                // document.
                using (FileStream stream = new FileStream(m_filename, FileMode.Create, FileAccess.Write))
                {
                    using (XmlTextWriter streamXML = new XmlTextWriter(stream, Encoding.UTF8))
                    {

                        streamXML.Formatting = Formatting.Indented;

                        streamXML.WriteStartDocument();
                        // Each setting sits inside its own wrapper element under the
                        // PlatePreferences root. The loader looks up inner elements by tag name
                        // anywhere in the document, so the wrappers are not needed for reading.
                        streamXML.WriteStartElement("PlatePreferences");

                        // auto update 
                        streamXML.WriteStartElement("AutoFill");
                            streamXML.WriteStartElement("AutoVar");
                            streamXML.WriteValue(ShowAutoFill.ToString());
                            streamXML.WriteEndElement();
                        streamXML.WriteEndElement();

                        // auto calc 
                        streamXML.WriteStartElement("AutoCalc");
                        streamXML.WriteStartElement("AutoCalcVar");
                        streamXML.WriteValue(AutoCalc.ToString());
                        streamXML.WriteEndElement();
                        streamXML.WriteEndElement();

                        // split cell color
                        streamXML.WriteStartElement("SplitCell");
                        streamXML.WriteStartElement("SplitCellVar");
                        // Keep the name, r, g, b order. LoadAppPrefs reads these attributes by
                        // index.
                        streamXML.WriteAttributeString("name", "Color");
                        streamXML.WriteAttributeString("r", SplitColor.R.ToString());
                        streamXML.WriteAttributeString("g", SplitColor.G.ToString());
                        streamXML.WriteAttributeString("b", SplitColor.B.ToString());
                        streamXML.WriteEndElement();
                        streamXML.WriteEndElement();

                        // best fit
                        streamXML.WriteStartElement("BestFit");
                        streamXML.WriteStartElement("BestFitVar");
                        streamXML.WriteAttributeString("name", "type");
                        streamXML.WriteAttributeString("algorithm", apprefs_BestFit.ToString());
                        streamXML.WriteEndElement();
                        streamXML.WriteEndElement();

                        // numerical precision
                        streamXML.WriteStartElement("NumericalPrecision");
                            streamXML.WriteStartElement("FormatString");
                            streamXML.WriteValue(m_FormatStr);
                            streamXML.WriteEndElement();
                        streamXML.WriteEndElement();

                        // intensity colors
                        streamXML.WriteStartElement("IntensityColor");
                        streamXML.WriteStartElement("IntensityVar");
                        streamXML.WriteAttributeString("name", "SelectedIndex");
                        // One color is written as index 0 and anything else as 1, which the loader
                        // maps back to 1 and 2.
                        streamXML.WriteValue(NumIntensity == 1 ? 0 : 1);
                        streamXML.WriteEndElement();
                        // All three color entries are always written, whatever the mode. The
                        // loader then picks only those matching SelectedIndex.
                        streamXML.WriteStartElement("IntensityVar");
                        streamXML.WriteAttributeString("name", "OneColor");
                        streamXML.WriteAttributeString("r", IntensityOne.R.ToString());
                        streamXML.WriteAttributeString("g", IntensityOne.G.ToString());
                        streamXML.WriteAttributeString("b", IntensityOne.B.ToString());
                        streamXML.WriteEndElement();
                        streamXML.WriteStartElement("IntensityVar");
                        streamXML.WriteAttributeString("name", "TwoColorUpper");
                        // TwoColorUpper is taken from IntensityOne, mirroring the loader, which
                        // puts TwoColorUpper into IntensityOne.
                        streamXML.WriteAttributeString("r", IntensityOne.R.ToString());
                        streamXML.WriteAttributeString("g", IntensityOne.G.ToString());
                        streamXML.WriteAttributeString("b", IntensityOne.B.ToString());
                        streamXML.WriteEndElement();
                        streamXML.WriteStartElement("IntensityVar");
                        streamXML.WriteAttributeString("name", "TwoColorLower");
                        // While IntensityTwo is still Color.Empty, its components are written as
                        // 0, 0, 0.
                        streamXML.WriteAttributeString("r", IntensityTwo.R.ToString());
                        streamXML.WriteAttributeString("g", IntensityTwo.G.ToString());
                        streamXML.WriteAttributeString("b", IntensityTwo.B.ToString());
                        streamXML.WriteEndElement();
                        streamXML.WriteEndElement();


                        // list of calculated EC50 values - inner cell only, internally set
                        streamXML.WriteStartElement("EClist");
                            foreach (double ec in m_eclist)
                            {
                                streamXML.WriteStartElement("ECvalue");
                                streamXML.WriteValue(ec.ToString());
                                streamXML.WriteEndElement();
                            }
                        streamXML.WriteEndElement();

                        // Closes the PlatePreferences root before ending the document.
                        streamXML.WriteEndElement();
                         
                        streamXML.WriteEndDocument();
                        streamXML.Flush();
                    }
                }

                //set changed file permissions so that other users can also modify this
                FileSecurity sec;
                sec = File.GetAccessControl(m_filename);
                sec.AddAccessRule(new FileSystemAccessRule("Everyone", System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.AccessControlType.Allow));
                File.SetAccessControl(m_filename, sec);
            }
            catch { }
        }

        /// <summary>
        /// Save plate level preferences into the plate data variables
        /// </summary>
        protected virtual void SavePlatePrefs()
        {
            // Writes the five threshold and background values into the node LoadPlatePrefs reads.
            // Each child is looked up separately, and an absent one is skipped without error.
            // Stored types mirror the load conversions: an int for the background type, 1 or 0 for
            // the flag, strings for type and operator, and a double for the value.
            Component PrefsCml = this.m_plate.GetChildByKey(2).GetChildByKey(33);

            // save background type
            Component child;
            child = PrefsCml.GetChildByKey(107);
            // Casting to object makes this a reference comparison, bypassing any == operator that
            // Component might define.
            if ((object)child != null)
            {
                ((Leaf)child).Value = (int)BkgType;
            }

            // save below threshold value
            child = PrefsCml.GetChildByKey(108);
            if ((object)child != null)
            {
                ((Leaf)child).Value = ShowBelowThresh ? 1 : 0;
            }

            child = PrefsCml.GetChildByKey(109);
            if ((object)child != null)
            {
                ((Leaf)child).Value = ThreshType;
            }
            child = PrefsCml.GetChildByKey(110);
            if ((object)child != null)
            {
                ((Leaf)child).Value = ThreshOp;
            }
            child = PrefsCml.GetChildByKey(111);
            if ((object)child != null)
            {
                ((Leaf)child).Value = ThreshValue;
            }
        }
    }


    /// <summary>
    /// One table row for a well and a bead. Every property except StdChart is recomputed from the
    /// plate tree on each read, so values follow later changes to the tree. Numeric columns are
    /// produced as strings formatted with m_formatStr. Double and int properties parse that string
    /// back, so they carry the rounding of the format.
    /// </summary>
    class AQDataTableRecord
    {
        #region "Instance Variables"
        private FenleLinData.FenleLinPlate m_plate;
        /// <summary>
        /// Well IDs whose QC failed. A null list makes QCResult report an empty string for every
        /// well.
        /// </summary>
        private List<int> m_qcResults;
        /// <summary>
        /// Maps a well ID to its threshold method. QCManager shows the method's name.
        /// </summary>
        private Dictionary<int, MasterPlexPlus_UIControls.Threshold.CSMLxThresholdController.ThresholdMethods> m_qcManager;
        /// <summary>
        /// Built from the plate for this record alone. It supplies group lookup, the recovery
        /// average and the EC value.
        /// </summary>
        private AQData.AQGroupCalc m_grpCalc;
        /// <summary>
        /// Passed by ref into RetrieveDataString. It ends up holding the edit type set by whichever
        /// property was read last. A lookup that sets nothing leaves it unchanged.
        /// </summary>
        private MasterPlexPlus_UIControls.WellEditType type;  // don't need initial value - shut up compiler!
        private Component well;
        private int bid;
        /// <summary>
        /// Public so callers can change precision. It affects every formatted column and the
        /// numbers parsed back from them.
        /// </summary>
        public string m_formatStr = "F2";
        #endregion


        #region "Constructor"
        /// <summary>
        /// Stores references only. No plate data is read until a property is accessed.
        /// </summary>
        public AQDataTableRecord(FenleLinData.FenleLinPlate _plate, Component _well, int _bid, 
            List<int> _qcResults, Dictionary<int, MasterPlexPlus_UIControls.Threshold.CSMLxThresholdController.ThresholdMethods> _qcManager)
        {
            m_plate = _plate;
            m_grpCalc = new AQData.AQGroupCalc(m_plate);
            m_qcResults = _qcResults;
            m_qcManager = _qcManager;
            well = _well;
            bid = _bid;
        }

        #endregion

        #region "Private Member functions"
        /// <summary>
        /// Returns a display string for one column name and sets the matching edit type through the
        /// ref parameter. An unknown column, or a missing bead in the bead-based cases, returns ""
        /// and leaves type untouched. "Sample Name", "Group Name" and "Background" do not depend on
        /// the bead being present.
        /// </summary>
        private string RetrieveDataString(Component well, int beadId, string datatype, ref MasterPlexPlus_UIControls.WellEditType type)
        {
            string value = "";
            double val = 0;

            // Evaluated before the switch, so the bead container is looked up for every column,
            // even those that never use it.
            Component bead = well.GetChildByKey(10).GetChild(beadId);
            switch (datatype)
            {
                // "MFI" and "MFIn" produce identical output.
                case "MFI":
                    if (null != bead)
                    {
                        val = double.Parse(((Leaf)bead.GetChildByKey(14)).Value.ToString());
                        value = val.ToString(m_formatStr);
                        type = MasterPlexPlus_UIControls.WellEditType.ReadOnly;
                    }
                    break;

                case "MFIn":
                    if (null != bead)
                    {
                        val = double.Parse(((Leaf)bead.GetChildByKey(14)).Value.ToString());
                        value = val.ToString(m_formatStr);
                        type = MasterPlexPlus_UIControls.WellEditType.ReadOnly;
                    }
                    break;

                // Subtracts the bead's background value from its MFI. For example, 500.0 - 120.5 =
                // 379.5 becomes "379.50" with F2.
                case "MFI-Bkg":
                    if (null != bead)
                    {
                        val = double.Parse(((Leaf)bead.GetChildByKey(14)).Value.ToString());
                        FenleLinData.FenleLinBeadInfo bi = m_plate.BeadInfoArray.GetChild(beadId) as FenleLinData.FenleLinBeadInfo;
                        val -= bi.BkgValue;
                        value = val.ToString(m_formatStr);
                        type = MasterPlexPlus_UIControls.WellEditType.ReadOnly;
                    }
                    break;

                case "Count":
                    if (null != bead)
                    {
                        value = ((Leaf)bead.GetChildByKey(16)).Value.ToString();
                        type = MasterPlexPlus_UIControls.WellEditType.ReadOnly;
                    }
                    break;

                // Only a stored 1 counts as an outlier. Any other integer gives "false".
                case "Outlier":
                    if (null != bead)
                    {
                        int o = int.Parse(((Leaf)bead.GetChildByKey(343)).Value.ToString());
                        if (o == 1)
                            value = "true";
                        else
                            value = "false";
                        type = MasterPlexPlus_UIControls.WellEditType.CheckedEdit;
                    }
                    break;

                // Only wells whose type leaf is 1 or 3 get a value. For any other type the result
                // is "" with type left as it was.
                case "Standards":
                    if (null != bead)
                    {
                        int st = int.Parse(((Leaf)well.GetChildByKey(21)).Value.ToString());
                        if (st == 1 || st == 3)
                        {
                            val = double.Parse(((Leaf)bead.GetChildByKey(1048579)).Value.ToString());
                            value = val.ToString(m_formatStr);
                            type = MasterPlexPlus_UIControls.WellEditType.SpinEdit;
                        }
                    }
                    break;

                // A non-empty override string is returned as-is instead of the formatted number.
                // Con may therefore hold text that Res and Rec cannot parse, and they then return
                // empty.
                case "Concentration":
                    if (null != bead)
                    {
                        string over = ((Leaf)bead.GetChildByKey(1048581)).Value.ToString();

                        if (over == "")
                        {
                            val = double.Parse(((Leaf)bead.GetChildByKey(1048580)).Value.ToString());
                            value = val.ToString(m_formatStr);
                        }
                        else
                        {
                            value = over;
                        }

                        type = MasterPlexPlus_UIControls.WellEditType.ReadOnly;
                    }
                    break;

                case "Sample Name":
                    value = ((Leaf)well.GetChildByKey(20)).Value.ToString();
                    type = MasterPlexPlus_UIControls.WellEditType.ConvertEdit;
                    break;

                case "Group Name":
                    Component group = m_grpCalc.GetWellGroup(well);
                    if (null != group)
                    {
                        value = ((Leaf)group.GetChildByKey(88)).Value.ToString();
                        type = MasterPlexPlus_UIControls.WellEditType.ConvertEdit;
                    }
                    break;

                // The format is applied through a composite format to the raw leaf value. If that
                // value is not formattable, such as a string, the format specifier has no effect.
                case "Background":
                    Component bkgAcRaw = m_plate.BeadInfoArray.GetChild(beadId).GetChildByKey(43);
                    value = string.Format("{0:" + m_formatStr + "}", ((Leaf)bkgAcRaw).Value);
                    type = MasterPlexPlus_UIControls.WellEditType.ReadOnly;
                    break;

                // Wells of type 1 get an empty, non-editable cell. Every other type reads an
                // editable value from the well's own data.
                case "Dilution":
                    if (null != bead)
                    {
                        int well_type = int.Parse(((Leaf)well.GetChildByKey(21)).Value.ToString());
                        if (well_type == 1)
                        {
                            value = "";
                            type = MasterPlexPlus_UIControls.WellEditType.NoEdit;
                        }
                        else
                        {
                            Component stdData = well.GetChildByKey(27);
                            double k = System.Convert.ToDouble(((Leaf)stdData.GetChildByKey(26)).Value.ToString());
                            value = k.ToString(m_formatStr); ;
                            type = MasterPlexPlus_UIControls.WellEditType.SpinEdit;
                        }
                    }
                    break;

                case "MFI Average":
                    if (null != bead)
                    {
                        val = System.Convert.ToDouble(((Leaf)bead.GetChildByKey(305)).Value);
                        value = val.ToString(m_formatStr);
                        type = MasterPlexPlus_UIControls.WellEditType.ReadOnly;
                    }
                    break;

                case "MFI Stdev":
                    if (null != bead)
                    {
                        val = System.Convert.ToDouble(((Leaf)bead.GetChildByKey(158)).Value);
                        value = val.ToString(m_formatStr);
                        type = MasterPlexPlus_UIControls.WellEditType.ReadOnly;
                    }
                    break;

                // %CV is 100 × (the same leaf MFI Stdev reads) / average. A zero average gives 0
                // instead of dividing. For example, average 200 and 30 give "15.00".
                case "MFI %CV":
                    if (null != bead)
                    {
                        double avg = System.Convert.ToDouble(((Leaf)bead.GetChildByKey(305)).Value);
                        double cv = System.Convert.ToDouble(((Leaf)bead.GetChildByKey(158)).Value);
                        if (avg == 0)
                            val = 0;
                        else
                            val = 100 * cv / avg;
                        value = val.ToString(m_formatStr);
                        type = MasterPlexPlus_UIControls.WellEditType.ReadOnly;
                    }
                    break;

                case "Conc. Average":
                    if (null != bead)
                    {
                        val = System.Convert.ToDouble(((Leaf)bead.GetChildByKey(1048582)).Value);
                        value = val.ToString(m_formatStr);
                        type = MasterPlexPlus_UIControls.WellEditType.ReadOnly;
                    }
                    break;

                case "Conc. Stdev":
                    if (null != bead)
                    {
                        val = System.Convert.ToDouble(((Leaf)bead.GetChildByKey(1048583)).Value);
                        value = val.ToString(m_formatStr);
                        type = MasterPlexPlus_UIControls.WellEditType.ReadOnly;
                    }
                    break;

                // Same formula and zero guard as MFI %CV, using the concentration average and
                // stdev leaves.
                case "Conc. %CV":
                    if (null != bead)
                    {
                        double concAvg = System.Convert.ToDouble(((Leaf)bead.GetChildByKey(1048582)).Value);
                        double concCv = System.Convert.ToDouble(((Leaf)bead.GetChildByKey(1048583)).Value);
                        if (concAvg == 0)
                            val = 0;
                        else
                            val = 100 * concCv / concAvg;
                        value = val.ToString(m_formatStr);
                        type = MasterPlexPlus_UIControls.WellEditType.ReadOnly;
                    }
                    break;

            }
            return value;
        }
        #endregion



        #region "DataTable Members"

        /// <summary>
        /// Uses bid to index BeadInfoArray directly, the same index RetrieveDataString uses for the
        /// background lookup.
        /// </summary>
        public string BeadName
        {
            get{
                return ((FenleLinData.FenleLinBeadInfo)m_plate.BeadInfoArray.GetChild(bid)).BeadName;
            }
        }
        /// <summary>
        /// Read from the well's own leaf, not from RetrieveDataString, so type is not changed.
        /// </summary>
        public string Addr
        {
            get
            {
                return ((Leaf)well.GetChildByKey(25)).Value.ToString();
            }
        }

        // these belong to MFI Tab

        public string WellName
        {
            get
            {
                return RetrieveDataString(well, bid, "Sample Name", ref type);
            }
        }
        public string GroupName
        {
            get
            {
                return RetrieveDataString(well, bid, "Group Name", ref type);
            }
        }
        public Double Mfi
        {
            get
            {
                return System.Convert.ToDouble(RetrieveDataString(well, bid, "MFIn", ref type));
            }
        }
        /// <summary>
        /// Goes through the same format-and-parse path as Mfi, after the background is subtracted.
        /// </summary>
        public Double MfiBkgSub
        {
            get
            {
                return System.Convert.ToDouble(RetrieveDataString(well, bid, "MFI-Bkg", ref type));
            }
        }
        public string Con
        {
            get
            {
                return RetrieveDataString(well, bid, "Concentration", ref type);
            }
        }
        public string Std
        {
            get
            {
                return RetrieveDataString(well, bid, "Standards", ref type);
            }
        }
        /// <summary>
        /// Concentration minus standard, both parsed from their display strings. For example,
        /// "12.50" - "10.00" gives "2.50". The result is empty when either side does not parse, as
        /// for a non-standard well or an override text.
        /// </summary>
        public string Res
        {
            get
            {
                double conval = 0, stdval = 0;
                bool ok = double.TryParse(Con, out conval);
                ok = ok && double.TryParse(Std, out stdval);
                if (ok)
                {
                    return string.Format("{0:" + m_formatStr + "}", conval - stdval);
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// Recovery as a percentage of the standard. For example, 12.5 / 10.0 × 100 gives "125.00".
        /// A zero standard returns empty to avoid dividing by zero.
        /// </summary>
        public string Rec
        {
            get
            {
                double conval = 0, stdval = 0;
                bool ok = double.TryParse(Con, out conval);
                ok = ok && double.TryParse(Std, out stdval);
                if (ok && (stdval != 0))
                {
                    return string.Format("{0:" + m_formatStr + "}", 100 * conval / stdval);
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// The local type here shadows the edit-type field, which this getter leaves untouched.
        /// Only types 1 and 3 get an average, and the group calculator computes it.
        /// </summary>
        public string RecAvg
        {
            get
            {
                int type = int.Parse(((Leaf)well.GetChildByKey(21)).Value.ToString());

                if (type == 1 || type == 3)
                {
                    double con = m_grpCalc.GetRecAvg(well, bid);
                    return string.Format("{0:" + m_formatStr + "}", con);
                }
                return string.Empty;
            }
        }

        // Outputs that belong to the Group tab
        public Double MfiAvg
        {
            get
            {
                return System.Convert.ToDouble(RetrieveDataString(well, bid, "MFI Average", ref type));
            }
        }
        public Double MfiStdev
        {
            get
            {
                return System.Convert.ToDouble(RetrieveDataString(well, bid, "MFI Stdev", ref type));
            }
        }
        public Double MfiCv
        {
            get
            {
                return System.Convert.ToDouble(RetrieveDataString(well, bid, "MFI %CV", ref type));
            }
        }
        public Double ConAvg
        {
            get
            {
                return System.Convert.ToDouble(RetrieveDataString(well, bid, "Conc. Average", ref type));
            }
        }
        public Double ConStdev
        {
            get
            {
                return System.Convert.ToDouble(RetrieveDataString(well, bid, "Conc. Stdev", ref type));
            }
        }
        public Double ConCv
        {
            get
            {
                return System.Convert.ToDouble(RetrieveDataString(well, bid, "Conc. %CV", ref type));
            }
        }
        /// <summary>
        /// True only when RetrieveDataString returned "true". A missing bead gives false.
        /// </summary>
        public bool Outlier
        {
            get
            {
                string o = RetrieveDataString(well, bid, "Outlier", ref type);
                if (o == "true")
                    return true;
                return false;
            }
        }
        /// <summary>
        /// The count leaf is passed through as text and converted here. A missing bead gives "",
        /// which makes Convert.ToInt32 throw.
        /// </summary>
        public int Count
        {
            get
            {
                return System.Convert.ToInt32(RetrieveDataString(well, bid, "Count", ref type));
            }
        }
        /// <summary>
        /// Read on every access. QCResult and QCManager both look up this ID.
        /// </summary>
        public int WellID { get { return System.Convert.ToInt32(((Leaf)well.GetChildByKey(24)).Value); } }

        /// <summary>
        /// Maps the empty result, whether from a type-1 well or a missing bead, to 0 instead of
        /// failing the conversion.
        /// </summary>
        public Double Dilution
        {
            get
            {
                string value = RetrieveDataString(well, bid, "Dilution", ref type);
                if (value == "")
                    return 0;
                return System.Convert.ToDouble(value);
            }
        }

        /// <summary>
        /// Returns "Failed" when the well's ID is in the failed list. Otherwise, including a null
        /// list, it returns an empty string.
        /// </summary>
        public string QCResult
        {
            get
            {
                if (null != m_qcResults)
                {
                    if (m_qcResults.Contains(WellID))
                        return "Failed";
                    return "";
                }
                return "";
            }
        }

        /// <summary>
        /// Shows the enum name of the well's threshold method, or "" when the map is null or has no
        /// entry.
        /// </summary>
        public string QCManager
        {
            get
            {
                if (null != m_qcManager)
                {
                    if (m_qcManager.ContainsKey(WellID))
                        return m_qcManager[WellID].ToString();
                }
                return "";
            }
        }


        /// <summary>
        /// The only value this record stores itself. The record never builds the image; it only
        /// holds what a caller assigns.
        /// </summary>
        private Bitmap __stdImg;
        public Bitmap StdChart
        {
            get
            {
                return __stdImg;
            }
            set
            {
                __stdImg = value;
            }
        }

        /// <summary>
        /// Asks the group calculator for the 50 level of this bead in this well. NaN becomes an
        /// empty cell, and other values use m_formatStr.
        /// </summary>
        public string EC50
        {
            get
            {
                double val = m_grpCalc.GetECAnything(bid, well, 50.0);
                if (double.IsNaN(val))
                    return string.Empty;
                return val.ToString(m_formatStr);
            }
        }
               
        #endregion

        #region "Raw Data members"

        /// <summary>
        /// Read and converted directly from the leaf without going through the format string, so
        /// unlike Mfi it is not rounded.
        /// </summary>
        public double Raw
        {
            get
            {
                return System.Convert.ToDouble(((Leaf)well.GetChildByKey(10).GetChild(bid).GetChildByKey(1048584)).Value);
            }
        }
        #endregion

    }
}
