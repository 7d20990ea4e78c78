using System;
using System.Collections.Generic;
using FactoryProduct;
using System.Xml.Linq;
using System.Data.SqlClient;


namespace MasterPlexPlus_UIControls.Threshold
{
    /// <summary>
    /// A data class that save all threshold value parameters.
    /// </summary>
    public class CSMLxThresholdData
    {
        /// <summary>
        /// Method to convert class data into xml format.
        /// </summary>
        /// <returns></returns>
        public XElement ConvertToXml()
        {
            XElement xEl = new XElement("QCManager");

            // PlateType is always written empty here.
            XElement xEl_gs = new XElement("globalSetting",
                new XAttribute("PlateType", ""),
                new XAttribute("ShowMarker", IsShowMarker.ToString()),
                new XAttribute("SetOutlier", IsSetOutlier.ToString()));

            xEl.Add(xEl_gs);

            // One BeadInfo is written per key in ThresholdValue; if the dictionary is empty the
            // result holds only globalSetting, and if it is null this loop throws.
            foreach (KeyValuePair<int, CSMLxThresholdValue> kv in ThresholdValue)
            {
                int beadid = kv.Key;
                // ThresholdValue is read again by key while it is being iterated; any change to
                // the dictionary inside this loop would make the enumerator throw.
                CSMLxThresholdValue threshold_value = ThresholdValue[beadid];
                XElement xEl_bi = new XElement("BeadInfo",
                    new XAttribute("beadid", beadid.ToString()));

                xEl.Add(xEl_bi);

                // The manual method is the only one whose enabled flag is stored per bead.
                XElement xEl_method1 = new XElement("Method",
                    new XAttribute("name", "Manual"), new XAttribute("enabled", threshold_value.ManualSelected.ToString()));
                // ManualData must be non-null; the constructor always creates it, but the setter
                // can replace it with null.
                foreach (KeyValuePair<string, CMPoint<double>> kvm in threshold_value.ManualData)
                {
                    // ToString on a double follows the current culture, so a decimal comma can
                    // appear in low and high; NaN cut-offs are written as the culture's NaN text.
                    xEl_method1.Add(new XElement("Type", new XAttribute("name", kvm.Key),
                        new XAttribute("low", kvm.Value.X.ToString()),
                        new XAttribute("high", kvm.Value.Y.ToString()))
                        );
                }
                xEl_bi.Add(xEl_method1);

                XElement xEl_method2, xEl_method3, xEl_method4, xEl_method5;

                // LLOD enabled, exclude flag, number of SDs and the selected wells come from this
                // object, so every bead gets the same values; only value and avg are per bead.
                xEl_method2 = new XElement("Method",
                    new XAttribute("name", "LLOD"), new XAttribute("enabled", LLODSelected.ToString()),
                    new XAttribute("Exclude_selected", LLODExcludeSelected.ToString()),
                    new XAttribute("value", threshold_value.LLODValue.ToString()),
                    new XAttribute("avg", threshold_value.LLODAvg.ToString()),
                    new XAttribute("numsd", LLODNumSD.ToString()));

                // LLODWellList is iterated without a null check, so it must be set before saving,
                // even if it is empty; an empty list writes no SelectedWell elements.
                foreach (int wellid in LLODWellList)
                {
                    xEl_method2.Add(new XElement("SelectedWell", new XAttribute("id", wellid.ToString())));
                }
                xEl_bi.Add(xEl_method2);

                // As with LLOD, only value and avg vary per bead; HLODWellList must also be
                // non-null.
                xEl_method3 = new XElement("Method",
                    new XAttribute("name", "HLOD"), new XAttribute("enabled", HLODSelected.ToString()),
                    new XAttribute("Exclude_selected", HLODExcludeSelected.ToString()),
                    new XAttribute("value", threshold_value.HLODValue.ToString()),
                    new XAttribute("avg", threshold_value.HLODAvg.ToString()),
                    new XAttribute("numsd", HLODNumSD.ToString()));

                foreach (int wellid in HLODWellList)
                {
                    xEl_method3.Add(new XElement("SelectedWell", new XAttribute("id", wellid.ToString())));
                }
                xEl_bi.Add(xEl_method3);

                // The %CV method takes both its flag and its value from this object, so every
                // BeadInfo repeats the same settings.
                xEl_method4 = new XElement("Method",
                    new XAttribute("name", "%CV"), new XAttribute("enabled", CvSelected.ToString()), new XAttribute("value", CvValue.ToString()));

                xEl_bi.Add(xEl_method4);

                xEl_method5 = new XElement("Method",
                    new XAttribute("name", "Extrapolated values"), new XAttribute("enabled", ExtraSelected.ToString()));

                // ExtraStdMinMax starts empty, so a bead with no standard groups writes an
                // Extrapolated values method with no children.
                foreach (KeyValuePair<int, CMPoint<double>> kvm in threshold_value.ExtraStdMinMax)
                {
                    xEl_method5.Add(new XElement("StandardGroup",
                        new XAttribute("groupid", kvm.Key.ToString()),
                        new XAttribute("min", kvm.Value.X.ToString()),
                        new XAttribute("max", kvm.Value.Y.ToString())));
                }
                xEl_bi.Add(xEl_method5);
            }

            return xEl;
        }

        #region -- Properties --

        /// <summary>
        /// Property that represents if the threshold method is applied on all beads.
        /// </summary>
        public bool IsAllBeads { get; set; }

        /// <summary>
        /// Property that represents if it needs to show the markers.
        /// </summary>
        public bool IsShowMarker { get; set; }
        
        /// <summary>
        /// Property that represents if it needs to show the oultier.
        /// </summary>
        public bool IsSetOutlier { get; set; }

        /// <summary>
        /// Property that represents threshold settings.
        /// </summary>
        // <beadid, threshold method>
        public Dictionary<int, CSMLxThresholdValue> ThresholdValue { get; set; }

        /// <summary>
        /// Property that represents if the low limit of detection is applied.
        /// </summary>
        public bool LLODSelected { get; set; }

        /// <summary>
        /// Property that represents number of standard deviation of low limit threshold.
        /// </summary>
        public double LLODNumSD { get; set; }

        /// <summary>
        /// Property that represents the selected wells in low limit threshold.
        /// </summary>
        public List<int> LLODWellList { get; set; }

        /// <summary>
        /// Property that represents if the exclude wells selected in low limit threshold.
        /// </summary>
        public bool LLODExcludeSelected { get; set; }
       
        /// <summary>
        /// Property that represents if the high limit of detection is applied.
        /// </summary>
        public bool HLODSelected { get; set; }

        /// <summary>
        /// Property that represents number of standard deviation of high limit threshold.
        /// </summary>
        public double HLODNumSD { get; set; }

        /// <summary>
        /// Property that represents the selected wells in high limit threshold.
        /// </summary>
        public List<int> HLODWellList { get; set; }

        /// <summary>
        /// Property that represents if the exclude wells selected in high limit threshold.
        /// </summary>
        public bool HLODExcludeSelected { get; set; }

        /// <summary>
        /// Property that represents if the CV threshold is applied.
        /// </summary>
        public bool CvSelected { get; set; }

        /// <summary>
        /// Property that represents value of the % CV threshold.
        /// </summary>
        public double CvValue { get; set; }

        /// <summary>
        /// Property that represents if the extra threshold is applied.
        /// </summary>
        public bool ExtraSelected { get; set; }

        #endregion
    }

    /// <summary>
    /// A class that represents the threshold settings in selected bead.
    /// </summary>
    public class CSMLxThresholdValue
    {
        /// <summary>
        /// Property that represents if the manual threshold is applied.
        /// </summary>
        public bool ManualSelected { get; set; }

        /// <summary>
        /// Property that store the standards types mapped with the cut off value.
        /// </summary>
        public Dictionary<string, CMPoint<double>> ManualData { get; set; }

        /// <summary>
        /// Property that represents the group ids and the min max values in extra threshold.
        /// </summary>
        public Dictionary<int, CMPoint<double>> ExtraStdMinMax { get; set; }

        /// <summary>
        /// Property that represents the QC results.
        /// </summary>
        public Dictionary<int, CSMLxThresholdController.ThresholdMethods> QCResults { get; set; }

        /// <summary>
        /// Property that represents the low limit value.
        /// </summary>
        public double LLODValue { get; set; }

        /// <summary>
        /// Property that represents the average value of low limit value.
        /// </summary>
        public double LLODAvg { get; set; }

        /// <summary>
        /// Property that represents the high limit value.
        /// </summary>
        public double HLODValue { get; set; }

        /// <summary>
        /// Property that represents the average value of high limit value.
        /// </summary>
        public double HLODAvg { get; set; }

        /// <summary>
        /// Constructor of the threshold value that give the values default values.
        /// </summary>
        /// <param name="_manualTypes">List of standards names.</param>
        public CSMLxThresholdValue(List<string> _manualTypes)
        {
            this.ManualData = new Dictionary<string, CMPoint<double>>();

            foreach (string entry in _manualTypes)
            {
                // NaN for both low and high marks a standard type with no cut-off yet; a duplicate
                // name in _manualTypes makes Add throw.
                this.ManualData.Add(entry, new CMPoint<double>(double.NaN, double.NaN));
            }

            this.ExtraStdMinMax = new Dictionary<int, CMPoint<double>>();

            // QCResults starts empty and is not written by ConvertToXml.
            this.QCResults = new Dictionary<int, CSMLxThresholdController.ThresholdMethods>();
        }
    }
}
