using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using FactoryProduct;
using FactoryProduct.FenleLinData;

namespace MasterPlexPlus_UIControls.Threshold
{
    public class CSMLxThresholdController
    {
        #region Constructors

        public CSMLxThresholdController(FenleLinPlate plate)
        {
            m_plate = plate;
        }
        #endregion

        #region Fields

        protected ThresholdMethods m_tabs;
        protected internal FenleLinPlate m_plate;
        private CSMLxThresholdDlg m_dlg = null;
        private string m_formatStr = "F2";

        public string platetype;
        #endregion

        #region Properties 

        public string FormatStr
        {
            get { return m_formatStr; }
            set { m_formatStr = value; }
        }

        /// <summary>
        /// Path for xml data. Used by N2N for input data.
        /// </summary>
        public virtual string DataPath { get; set; }   

        protected CSMLxThresholdData m_thresholdData;

        /// <summary>
        /// Return data for threshold calculations
        /// </summary>
        public virtual CSMLxThresholdData ThresholdData
        {
            get { throw new Exception("ThresholdData Property is not implemented."); }
        }

        private List<FenleLinBeadInfo> m_beadlist;

        /// <summary>
        /// List of Beads for Threshold UI functionality
        /// </summary>
        public List<FenleLinBeadInfo> BeadList 
        {
            get 
            {
                // The bead list is built once and cached; Init is what invalidates it when the
                // plate's bead count changes.
                if (m_beadlist == null)
                {
                    m_beadlist = new List<FenleLinBeadInfo>();
                    int count = m_plate.BeadInfoArray.GetSize();
                    for (int i = 0; i < count; i++)
                    {
                        m_beadlist.Add(m_plate.BeadInfoArray.GetChild(i) as FenleLinBeadInfo); 
                    }
                }

                return m_beadlist;
            }

        }
        #endregion

        #region Method

        /// <summary>
        /// Display Threshold Dialog. If OK button is pressed initiate threshold calculations
        /// </summary>
        public bool ShowDlg()
        {
            Init();

            // The dialog is created once and reused; Init sets it to null when the beads change so
            // a new one is built.
            if (m_dlg == null)
            {
                m_dlg = new CSMLxThresholdDlg(this, m_tabs);
            }

            bool result = false;

            if (m_dlg.ShowDialog() == DialogResult.OK)
            {
                Calculate();
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Perform threshold calculations.
        /// </summary>
        public virtual void Calculate()
        {
            // QC results are cleared first because every calculation below only adds flags;
            // without this, flags from an earlier run would persist.
            ClearResults();
            CalculateManual();
            CalculateLLOD();
            CalculateHLOD();
            CalculateCV();
            CalculateSTD();

            // Outliers are marked only after all methods have run, so each well's combined flags
            // are known before it is written.
            if (ThresholdData.IsSetOutlier)
            {
                SetOutliers();
            }
        }

        /// <summary>
        /// Return the threshold values of the given bead.
        /// </summary>
        public CSMLxThresholdValue GetBeadValue(object obj)
        {
            FenleLinBeadInfo bead = obj as FenleLinBeadInfo;

            if (bead != null)
            {
                //locate the corresponding bead's threshold values
                return ThresholdData.ThresholdValue[bead.BeadId];
            }

            return null;
        }

        public void SetDataMiniPlate(CSMLxMiniPlatePopup mPlate)
        {
            List<CSMLxMiniPlateWell> plateWellList = new List<CSMLxMiniPlateWell>();

            FenleLinUtils Utils = new FenleLinUtils(m_plate);

            FactoryProduct.Component WellComp;
            FactoryProduct.Component WellHeader;
            int WellId = -1;
            string WellPosition = "";
            
            for (int w = 0; w < m_plate.WellArray.GetSize(); w++)
            {
                WellComp = m_plate.WellArray.GetChild(w);
                if (WellComp != null)
                {
                    WellHeader = WellComp.GetChildByKey(27);  
                    WellId = Convert.ToInt32(((Leaf)WellHeader.GetChildByKey(24)).Value);
                    WellPosition = ((Leaf)WellHeader.GetChildByKey(20)).Value.ToString();
                    int.Parse(((Leaf)WellHeader.GetChildByKey(21)).Value.ToString());
                    
                    // Empty Color
                    Color clrEmpty = new Color();
                    clrEmpty = Color.Empty;
                    plateWellList.Add(new CSMLxMiniPlateWell(WellPosition, WellId, clrEmpty));
                }
            }

            // Every well is passed with an empty colour, so the mini plate shows positions only
            // and no QC state.
            mPlate.SetData(plateWellList, m_plate.RowsCount, m_plate.ColsCount); 
        }

        /// <summary>
        /// XML Convention Code Review.
        /// PlateType added in <globalSetting/> element.
        /// </summary>
        public XElement GetXmlOutput()
        {
            var xml = ThresholdData.ConvertToXml();

            //cache monitor type
            Type plateType = this.GetType();
            // The runtime type name is stored, so a derived controller writes its own class name
            // as the plate type.
            this.platetype = plateType.Name.ToString();
            // This requires the XML from ConvertToXml to already contain a globalSetting element
            // with a PlateType attribute.
            xml.Element("globalSetting").Attribute("PlateType").SetValue(platetype);

            return xml;
        }

        private void Init()
        {
            // If the plate's bead count changed since the bead list was cached, the cached list,
            // threshold data and dialog are dropped so they are rebuilt for the new beads.
            if (ThresholdData != null && BeadList.Count != m_plate.BeadInfoArray.GetSize())
            {
                //need to update the bead information, clear references.
                m_beadlist = null;
                m_thresholdData = null;
                m_dlg = null;
            }
        }
        private void ClearResults()
        {
            foreach (var bead in BeadList)
            {
                var qc = ThresholdData.ThresholdValue[bead.BeadId].QCResults;
                qc.Clear();
            }            
        }

        #region Calculate Thresholds
        /// <summary>
        /// Manual limits are selected specifically by the user for the analysis plate and 
        /// are not calculated values. As such, no code is implemented to calculate the
        /// low and high value limits.
        /// </summary>
        protected virtual void CalculateManual()
        {
            throw new Exception("CalculateManual() Method is not implemented.");
        }

        /// <summary>
        /// Calculate LLOD based on user defined parameters.
        /// </summary>
        private void CalculateLLOD()
        {
            if (!ThresholdData.LLODSelected)
            {
                return;
            }

            foreach (var bead in BeadList)
            {
                var beadId = bead.BeadId;

                //calc average and cv for each analyte bead in the selected wells.
                var llodCalc = new FenleLinAvgCVCalc();

                foreach (var wellId in ThresholdData.LLODWellList)
                {
                    double val = Convert.ToDouble(((Leaf)m_plate.GetWell(wellId).GetChildByKey(10).GetChild(beadId).GetChildByKey(14)).Value);
                    llodCalc.AddValues(val);
                }
                llodCalc.Calculate();

                //save the calculated values in the threshold data
                var tv = ThresholdData.ThresholdValue[beadId];
                tv.LLODAvg = llodCalc.Avg;
                // The lower limit is the mean of the selected wells plus LLODNumSD standard
                // deviations, e.g. avg 100, SD 5, numsd 3 gives 115. A negative numsd moves the
                // limit below the mean.
                tv.LLODValue = llodCalc.Avg + ThresholdData.LLODNumSD * llodCalc.Stdv;

                var qc = tv.QCResults;

                int wellNum = m_plate.WellArray.GetSize();

                //for control wells, compare the consolidated data to the bead limits.
                for (int ctr = 0; ctr < wellNum; ctr++)
                {
                    //change for QC to use TrimMean50 not TrimMean50 - BKGND
                    var wellComp = m_plate.WellArray.GetChild(ctr);
                    var wellId = Convert.ToInt32(((Leaf)wellComp.GetChildByKey(24)).Value);
                    var data = Convert.ToDouble(((Leaf)wellComp.GetChildByKey(10).
                        GetChild(beadId).GetChildByKey(14)).Value);

                    // Every well on the plate is compared, including the selected wells
                    // themselves, so a well used to build the limit can also be flagged by it.
                    if (data < tv.LLODValue)
                    {
                        // One dictionary entry per well holds all methods as bit flags; the entry
                        // is created once and later methods OR their bit in, so LLOD, ULOD and CV
                        // can all mark the same well.
                        if (!qc.ContainsKey(wellId))
                            qc.Add(wellId, ThresholdMethods.None);
                        qc[wellId] |= ThresholdMethods.LLOD;
                    }
                }
            }
        }

        /// <summary>
        /// Calculate HLOD based on user defined parameters.
        /// </summary>
        private void CalculateHLOD()
        {
            if (!ThresholdData.HLODSelected)
            {
                return;
            }

            foreach (var bead in BeadList)
            {
                //calc average and cv for each analyte bead in the selected wells.
                var beadId = bead.BeadId;
                var hlodCalc = new FenleLinAvgCVCalc();

                foreach (var wellId in ThresholdData.HLODWellList)
                {
                    var well = m_plate.GetWell(wellId);
                    var beadResult = well.GetChildByKey(10).GetChild(beadId).GetChildByKey(14);

                    double val = Convert.ToDouble(((Leaf)beadResult).Value);
                    hlodCalc.AddValues(val);
                }
                hlodCalc.Calculate();

                //save the calculated values in the threshold data
                var tv = ThresholdData.ThresholdValue[beadId];
                tv.HLODAvg = hlodCalc.Avg;
                // Same construction as the lower limit, e.g. avg 2000, SD 100, numsd 2 gives 2200;
                // only values strictly above it are flagged.
                tv.HLODValue = hlodCalc.Avg + ThresholdData.HLODNumSD * hlodCalc.Stdv;

                var qc = tv.QCResults;

                int wellNum = m_plate.WellArray.GetSize();

                //for control wells, compare the consolidated data to the bead limits.
                for (int ctr = 0; ctr < wellNum; ctr++)
                {
                    //change for QC to use TrimMean50 not TrimMean50 - BKGND
                    var wellComp = m_plate.WellArray.GetChild(ctr);
                    var wellId = Convert.ToInt32(((Leaf)wellComp.GetChildByKey(24)).Value);
                    var data = Convert.ToDouble(((Leaf)wellComp.GetChildByKey(10).
                        GetChild(beadId).GetChildByKey(14)).Value);

                    if (data > tv.HLODValue)
                    {
                        if (!qc.ContainsKey(wellId))
                            qc.Add(wellId, ThresholdMethods.None);
                        // The upper limit is recorded under the ULOD flag even though the settings
                        // call it HLOD.
                        qc[wellId] |= ThresholdMethods.ULOD;
                    }
                }
            }
        }

        /// <summary>
        /// Calculates Assay CV threshold.
        /// </summary>
        private void CalculateCV()
        {
            if (!ThresholdData.CvSelected)
            {
                return;
            }

            foreach (var bead in BeadList)
            {
                //calc CV for each analyte bead subjected to exclusions
                var beadId = bead.BeadId;
                var qc = ThresholdData.ThresholdValue[beadId].QCResults;

                int wellNum = m_plate.WellArray.GetSize();

                for (int ctr1 = 0; ctr1 < wellNum; ctr1++)
                {
                    FactoryProduct.Component child = m_plate.WellArray.GetChild(ctr1);
                    int header = Convert.ToInt32(((Leaf)child.GetChildByKey(24)).Value);
                    int data = Convert.ToInt32(((Leaf)child.GetChildByKey(21)).Value);
                    double val1 = Convert.ToDouble(((Leaf)child.GetChildByKey(10).GetChild(beadId).GetChildByKey(305)).Value);
                    double val2 = Convert.ToDouble(((Leaf)child.GetChildByKey(10).GetChild(beadId).GetChildByKey(158)).Value);
                    double val = 0;
                    // When the denominator is zero the CV stays 0, so the well is never flagged on
                    // CV for that bead instead of dividing by zero.
                    if (val1 != 0)
                        val = (double)((val2 * 100) / val1);
                    if (val > ThresholdData.CvValue)
                    {
                        if (!qc.ContainsKey(header))
                            qc.Add(header, ThresholdMethods.None);
                        qc[header] |= ThresholdMethods.CV;
                    }
                }
            }
        }

        /// <summary>
        /// Calculates STD threshold.
        /// </summary>
        protected virtual void CalculateSTD()
        {
            throw new Exception("CalculateSTD() Method is not implemented.");
        }

        /// <summary>
        /// Set outlier value.
        /// </summary>
        protected virtual void SetOutliers()
        {
            foreach (var bead in ThresholdData.ThresholdValue)
            {
                int bead_id = bead.Key;

                var qc = bead.Value.QCResults;

                foreach (var well in qc)
                {
                    if (well.Value != ThresholdMethods.None)
                    {
                        bool mark_outlier;

                        mark_outlier = true;

                        // A flagged well that was itself selected as a limit well is spared when
                        // its method is on and its exclude option is set. The check is not per
                        // method: a well flagged only on CV is still spared if it is in an
                        // excluded LLOD or HLOD list.
                        if (ThresholdData.LLODSelected && (ThresholdData.LLODExcludeSelected && ThresholdData.LLODWellList.Contains(well.Key)))
                            mark_outlier = false;
                        else if (ThresholdData.HLODSelected && (ThresholdData.HLODExcludeSelected && ThresholdData.HLODWellList.Contains(well.Key)))
                            mark_outlier = false;

                        if (mark_outlier)
                        {
                            FactoryProduct.Component child = m_plate.GetWell(well.Key).GetChildByKey(10).GetChild(bead_id).GetChildByKey(343);

                            ((Leaf)child).Value = 1;
                        }
                    }
                }
            }
        }

        #region UI support methods (GUI handlers)

        /// <summary>
        /// This is the method that updates the grid result based on one user type
        /// In test only.
        /// </summary>
        public DataTable updateResultGrid(ThresholdMethods mthd)
        {
            DataTable dt = new DataTable();
            DataRow dr;
            string columnName = "Analyte";
            string columnNameLLOD = "LLOD Value";
            string columnNameULOD = "ULOD Value";
            dt.Columns.Add(columnName);
            
            if (mthd == ThresholdMethods.LLOD)
            {
                // The limits are recomputed before the table is built so it shows values for the
                // current settings; the QC flags from that run are added to the existing results
                // too.
                CalculateLLOD(); //refresh the data 

                dt.Columns.Add(columnNameLLOD); //affect only this method

                foreach (var bead in BeadList)
                {
                    dr = dt.NewRow();
                    dr[columnName] = bead.BeadName;
                    // This reads the field directly instead of ThresholdData, so it depends on a
                    // derived class having filled m_thresholdData.
                    dr[columnNameLLOD] = string.Format("{0:" + FormatStr + "}", m_thresholdData.ThresholdValue[bead.BeadId].LLODValue);                    
                    dt.Rows.Add(dr);
                }
            }
            else if (mthd == ThresholdMethods.ULOD)
            {
                CalculateHLOD(); //refresh the data

                dt.Columns.Add(columnNameULOD); //affect only this method

                foreach (var bead in BeadList)
                {
                    dr = dt.NewRow();
                    dr[columnName] = bead.BeadName;
                    dr[columnNameULOD] = string.Format("{0:" + FormatStr + "}", m_thresholdData.ThresholdValue[bead.BeadId].HLODValue);
                    dt.Rows.Add(dr);
                }
            }
            return dt;
        }


        /// <summary>
        /// This is the method that handles the QC Setting load functionality
        /// In test only.
        /// </summary>
        public void LoadQCSettings()
        {
            XElement qc_setting = m_dlg.qcsetting;

            //Manual
            XNode beadInfoData = qc_setting.Element("QCManager").Element("BeadInfo");

            // Bead settings are read by position: the Nth BeadInfo sibling is applied to the Nth
            // bead in BeadList, so the XML order must match the plate's bead order.
            foreach (var bead in BeadList)
            {
                if (beadInfoData != null)
                {
                    XNode manual = (beadInfoData as XElement).Element("Method");

                    //find out whether user selects or not on the method tab
                    CSMLxThresholdValue modify = m_thresholdData.ThresholdValue[bead.BeadId];

                    modify.ManualSelected = (bool)(manual as XElement).Attribute("enabled");

                    XNode manualType = (manual as XElement).Element("Type");

                    // Manual ranges are likewise taken positionally from successive Type siblings.
                    // A missing or unparsable low or high becomes NaN, and every comparison
                    // against NaN is false.
                    foreach (var mt in modify.ManualData)
                    {
                        string min_str = (string)(manualType as XElement).Attribute("low");
                        double min;
                        mt.Value.X = double.TryParse(min_str, out min) ? min : double.NaN;

                        string max_str = (string)(manualType as XElement).Attribute("high");
                        double max;
                        mt.Value.Y = double.TryParse(max_str, out max) ? max : double.NaN;

                        manualType = manualType.NextNode;
                    }

                    //go to the next bead
                    beadInfoData = beadInfoData.NextNode;
                }
            }

            //Others LLOD, HLOD,... fally into place of the thresholdData
            if (qc_setting.Element("QCManager").Element("BeadInfo") != null)
            {
                //Global Setting: ShowMarker and SetOutlier
                m_thresholdData.IsShowMarker = (bool)(qc_setting.Element("QCManager").Element("globalSetting").Attribute("ShowMarker"));
                m_thresholdData.IsSetOutlier = (bool)(qc_setting.Element("QCManager").Element("globalSetting").Attribute("SetOutlier"));

                //-all the methods
                //LLOD
                XNode llodData;

                // The method elements are expected in a fixed order after Method: LLOD, then HLOD,
                // then CV, then EXTRA. Only the first BeadInfo is read for these plate-wide
                // settings.
                llodData = (qc_setting.Element("QCManager").Element("BeadInfo").
                    Element("Method") as XElement).NextNode;

                m_thresholdData.LLODSelected = (bool)((llodData) as XElement).Attribute("enabled");
                m_thresholdData.LLODExcludeSelected = (bool)((llodData) as XElement).Attribute("Exclude_selected");

                string llodNumSDStr = (string)((llodData) as XElement).Attribute("numsd");
                double llodNumSD;
                // An unparsable numsd becomes NaN, which makes the computed limit NaN and stops
                // that method from flagging any well.
                m_thresholdData.LLODNumSD = double.TryParse(llodNumSDStr, out llodNumSD) ? llodNumSD : double.NaN;

                XNode llodWellList = ((llodData) as XElement).Element("SelectedWell");
                
                // The well list is cleared before loading so the XML replaces the selection rather
                // than adding to it.
                m_thresholdData.LLODWellList.Clear();

                // Every sibling after the first SelectedWell is read as a well id, so each must
                // carry an integer id attribute.
                while (llodWellList != null)
                {
                    m_thresholdData.LLODWellList.Add((int)((llodWellList) as XElement).Attribute("id"));
                    llodWellList = llodWellList.NextNode;
                }

                //HLOD
                llodData = llodData.NextNode;

                m_thresholdData.HLODSelected = (bool)((llodData) as XElement).Attribute("enabled");
                m_thresholdData.HLODExcludeSelected = (bool)((llodData) as XElement).Attribute("Exclude_selected");

                string hlodNumSDStr = (string)((llodData) as XElement).Attribute("numsd");
                double hlodNumSD;
                m_thresholdData.HLODNumSD = double.TryParse(hlodNumSDStr, out hlodNumSD) ? hlodNumSD : double.NaN;

                llodWellList = ((llodData) as XElement).Element("SelectedWell");

                m_thresholdData.HLODWellList.Clear();

                while (llodWellList != null)
                {
                    m_thresholdData.HLODWellList.Add((int)((llodWellList) as XElement).Attribute("id"));
                    llodWellList = llodWellList.NextNode;
                }

                //CV
                llodData = llodData.NextNode;
                m_thresholdData.CvSelected = (bool)((llodData) as XElement).Attribute("enabled");

                string cvStr = (string)((llodData) as XElement).Attribute("value");
                double cv;
                // With a NaN CV limit no well exceeds it, so CV flags nothing.
                m_thresholdData.CvValue = double.TryParse(cvStr, out cv) ? cv : double.NaN;

                //EXTRA
                llodData = llodData.NextNode;
                m_thresholdData.ExtraSelected = (bool)((llodData) as XElement).Attribute("enabled");
            }          
        }
        #endregion

        #endregion

        #endregion

        #region Quantitative methods
        /// <summary>
        /// Threshold Methods
        /// </summary>
        [Flags]
        public enum ThresholdMethods
        {
            None = 0,   // No threshold
            Manual = 1, // Manual range
            LLOD = 2,   // Lower limit
            ULOD = 4,   // Upper limit
            CV = 8,     // Coefficient of variation
            Extrapolated = 16,  // Do not count if analyte is above upper asympotote
            // The names the products use. The limits of detection (LLOD, ULOD) are the
            // "threshold settings"; NC (negative controls) is the lower limit, Hll the upper one,
            // and Std the replicate spread (%CV).
            ThresholdNone = None, ThresholdManual = Manual, ThresholdCV = CV,
            ThresholdExtraStd = Extrapolated, ExtraStds = Extrapolated,
            ThresholdSettings = LLOD | ULOD,
            ThresholdMethodsAll = Manual | LLOD | ULOD | CV | Extrapolated,
            NC = LLOD, Hll = ULOD, Std = CV
        }

        #endregion
    }
}
