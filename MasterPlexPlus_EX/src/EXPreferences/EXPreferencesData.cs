using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Xml;

using FactoryProduct;
using FactoryProduct.FenleLinData;

namespace MasterPlexPlus_EX.EXPreferences
{
    /// <summary>
    /// The EX preferences: the user's display settings (number format, split cell and intensity
    /// colours), kept in a file under the data path, and the plate's own settings (background
    /// type and the outlier threshold), kept in the plate's preference set.
    /// </summary>
    public class EXPreferencesData
    {
        #region "Preferences Properties"

        private string m_FormatStr;
        public string FormatStr
        {
            get { return m_FormatStr; }
            set { m_FormatStr = value; }
        }

        private BackgroundType m_BkgType;
        public BackgroundType BkgType
        {
            get { return m_BkgType; }
            set { m_BkgType = value; }
        }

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

        private Color apprefs_IntensityTwo = Color.Empty;
        public Color IntensityTwo
        {
            get { return apprefs_IntensityTwo; }
            set { apprefs_IntensityTwo = value; }
        }

        /// <summary>
        /// "MFI", "Normalized MFI", "Fold Change", "Count" or "Error Range".
        /// </summary>
        private string m_ThreshType;
        public string ThreshType
        {
            get { return m_ThreshType; }
            set { m_ThreshType = value; }
        }

        /// <summary>
        /// A fixed threshold; -1 turns it off. For "Error Range" the number of standard
        /// deviations around the group mean.
        /// </summary>
        private double m_ThreshValue;
        public double ThreshValue
        {
            get { return m_ThreshValue; }
            set { m_ThreshValue = value; }
        }

        /// <summary>
        /// "&lt;" or "&gt;"; for "Error Range" the value the range is taken of ("MFI", "Normalized
        /// MFI" or "Fold Change").
        /// </summary>
        private string m_ThreshOp;
        public string ThreshOp
        {
            get { return m_ThreshOp; }
            set { m_ThreshOp = value; }
        }
        #endregion

        protected string m_filename = String.Empty;
        protected Component m_plate;

        /// <summary>
        /// commonPath is the data folder and ends in a backslash; the file is
        /// platepreferences\EXPrefs.xml in it.
        /// </summary>
        public EXPreferencesData(string commonPath, Component plate)
        {
            m_filename = commonPath + "platepreferences\\EXPrefs.xml";
            this.m_plate = plate;
            // defaults, for first time use
            apprefs_IntensityTwo = Color.Empty;
            apprefs_IntensityOne = Color.Blue;
            apprefs_NumIntensity = 1;
            apprefs_SplitColor = Color.Ivory;

            m_BkgType = BackgroundType.Average;
            m_ShowBelowThresh = false;

            m_ThreshType = "MFI";
            m_ThreshValue = 0;
            m_ThreshOp = "<";
            m_FormatStr = "F2";
        }

        /// <summary>
        /// Loads the user's preferences file and the plate's preferences. Returns true, or throws
        /// with the messages of the parts that failed.
        /// </summary>
        public virtual bool LoadPreferences()
        {
            bool appLoaded = true;
            bool plateLoaded = true;
            string errors = "";

            try
            {
                appLoaded = LoadAppPrefs();
            }
            catch
            {
                appLoaded = false;
                errors += "Error on loading preference file. \r\n";
            }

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

            throw new Exception(errors);
        }

        /// <summary>
        /// Reads platepreferences\EXPrefs.xml: split cell colour, number format and intensity
        /// colours. A missing file keeps the defaults.
        /// </summary>
        protected virtual bool LoadAppPrefs()
        {
            if (!File.Exists(m_filename))
                return true;

            XmlDocument doc = new XmlDocument();
            doc.Load(m_filename);

            foreach (XmlNode node in doc.GetElementsByTagName("SplitCellVar"))
            {
                if (node.Attributes["name"].Value.Equals("Color"))
                    SplitColor = ReadColor(node);
            }

            foreach (XmlNode node in doc.GetElementsByTagName("FormatString"))
            {
                FormatStr = node.InnerText;
            }

            // The count comes first in the file, because each colour is read only when the count
            // matches it.
            foreach (XmlNode node in doc.GetElementsByTagName("IntensityVar"))
            {
                string name = node.Attributes["name"].Value;
                if (name.Equals("SelectedIndex"))
                {
                    NumIntensity = Convert.ToInt32(node.InnerText) == 0 ? 1 : 2;
                }
                else if (name.Equals("OneColor") && NumIntensity == 1)
                {
                    IntensityOne = ReadColor(node);
                    IntensityTwo = Color.White;
                }
                else if (name.Equals("TwoColorUpper") && NumIntensity == 2)
                {
                    IntensityOne = ReadColor(node);
                }
                else if (name.Equals("TwoColorLower") && NumIntensity == 2)
                {
                    IntensityTwo = ReadColor(node);
                }
            }

            return true;
        }

        private static Color ReadColor(XmlNode node)
        {
            return Color.FromArgb(Convert.ToInt32(node.Attributes["r"].Value),
                                  Convert.ToInt32(node.Attributes["g"].Value),
                                  Convert.ToInt32(node.Attributes["b"].Value));
        }

        /// <summary>
        /// Reads the plate's preference set (plate attributes 2, preferences 33): background type
        /// 107, show threshold 108, threshold type 109, operator 110 and value 111.
        /// </summary>
        protected virtual bool LoadPlatePrefs()
        {
            Component DataVariables = m_plate.GetChildByKey(2).GetChildByKey(33);

            BkgType = (BackgroundType)Convert.ToInt32(((Leaf)DataVariables.GetChildByKey(107)).Value);
            ShowBelowThresh = Convert.ToInt32(((Leaf)DataVariables.GetChildByKey(108)).Value) != 0;
            ThreshType = ((Leaf)DataVariables.GetChildByKey(109)).Value.ToString();
            ThreshOp = ((Leaf)DataVariables.GetChildByKey(110)).Value.ToString();
            ThreshValue = Convert.ToDouble(((Leaf)DataVariables.GetChildByKey(111)).Value);

            return true;
        }

        /// <summary>
        /// Writes the user's preferences file, then the plate's preferences.
        /// </summary>
        public virtual void SavePreferences()
        {
            SaveAppPrefs();
            SavePlatePrefs();
        }

        /// <summary>
        /// Writes platepreferences\EXPrefs.xml, creating its folder. A failure to write leaves the
        /// old file.
        /// </summary>
        protected virtual void SaveAppPrefs()
        {
            try
            {
                FileInfo fileInfo = new FileInfo(m_filename);
                if (!Directory.Exists(fileInfo.DirectoryName))
                {
                    Directory.CreateDirectory(fileInfo.DirectoryName);
                }

                using (FileStream stream = new FileStream(m_filename, FileMode.Create, FileAccess.Write))
                {
                    using (XmlTextWriter streamXML = new XmlTextWriter(stream, Encoding.UTF8))
                    {
                        streamXML.Formatting = Formatting.Indented;

                        streamXML.WriteStartDocument();
                        streamXML.WriteStartElement("PlatePreferences");

                        // split cell color
                        streamXML.WriteStartElement("SplitCell");
                        WriteColor(streamXML, "SplitCellVar", "Color", SplitColor);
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
                        streamXML.WriteValue(NumIntensity == 1 ? 0 : 1);
                        streamXML.WriteEndElement();
                        WriteColor(streamXML, "IntensityVar", "OneColor", IntensityOne);
                        WriteColor(streamXML, "IntensityVar", "TwoColorUpper", IntensityOne);
                        WriteColor(streamXML, "IntensityVar", "TwoColorLower", IntensityTwo);
                        streamXML.WriteEndElement();

                        streamXML.WriteEndElement();
                        streamXML.WriteEndDocument();
                        streamXML.Flush();
                    }
                }
            }
            catch { }
        }

        private static void WriteColor(XmlTextWriter streamXML, string element, string name, Color color)
        {
            streamXML.WriteStartElement(element);
            streamXML.WriteAttributeString("name", name);
            streamXML.WriteAttributeString("r", color.R.ToString());
            streamXML.WriteAttributeString("g", color.G.ToString());
            streamXML.WriteAttributeString("b", color.B.ToString());
            streamXML.WriteEndElement();
        }

        /// <summary>
        /// Writes the plate's preferences into its preference set; keys the plate lacks are
        /// skipped.
        /// </summary>
        protected virtual void SavePlatePrefs()
        {
            Component PrefsCml = this.m_plate.GetChildByKey(2).GetChildByKey(33);

            SetPlateValue(PrefsCml, 107, (int)BkgType);
            SetPlateValue(PrefsCml, 108, ShowBelowThresh ? 1 : 0);
            SetPlateValue(PrefsCml, 109, ThreshType);
            SetPlateValue(PrefsCml, 110, ThreshOp);
            SetPlateValue(PrefsCml, 111, ThreshValue);
        }

        private static void SetPlateValue(Component prefs, int key, object value)
        {
            Leaf child = prefs.GetChildByKey(key) as Leaf;
            if (child != null)
                child.Value = value;
        }
    }
}
