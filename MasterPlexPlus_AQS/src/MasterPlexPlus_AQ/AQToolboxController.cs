/*
 * Toolbox controller for AQ plates that shows only the beads and groups tabs and supplies the EC
 * percentages from the preferences. It turns those percentages into an EC table by calling
 * AQGroupCalc.GetECAnything_ByGid for each standard curve of each bead. Closing the toolbox saves
 * the preferences, so edits to the EC list persist.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using MasterPlexPlus_AQ.AQData;
namespace MasterPlexPlus_AQ
{
    /// <summary>
    /// AQS Toolbox Controller
    /// </summary>
    internal class AQToolboxController : MasterPlexPlus_UIControls.Toolbox.CSMLxToolboxController
    {
        /// <summary>
        /// Preferences holding the EC list; saved whenever the toolbox closes.
        /// </summary>
        AQPreferencesData m_prefs;
        public AQToolboxController(FenleLinPlate _plate, AQPreferencesData _prefs)
            : base(_plate)
        {
            m_prefs = _prefs;
            m_tabs = ToolboxTabs.BeadsTS | ToolboxTabs.GroupsTS;

        }
        protected override void OnToolboxClosing()
        {
            base.OnToolboxClosing();
            UpdateEClist();
        }
        /// <summary>
        /// Get EC data table. 
        /// </summary>
        /// <param name="eclist"></param>
        /// <returns></returns>
        /// <seealso cref="MasterPlexPlus_UIControls.Toolbox.CSMLxToolboxController.GetECTable"/>
        public override DataTable GetECTable(List<double> eclist)
        {
            if (eclist == null)
                return null;
            string compName = "Analyte";
            string stdName = "Standard";
            // Columns are Analyte and Standard, then an EC/LogEC pair per percentage, so 50 gives
            // EC50 and LogEC50.
            DataTable table = new DataTable("ECTable");
            table.BeginInit();
            table.Columns.Add(compName, typeof(string));
            table.Columns.Add(stdName, typeof(string));
            for (int i = 0; i < eclist.Count; i++)
            {
                string ecName = "EC" + eclist[i].ToString();
                string ecLog = "Log" + ecName;
                table.Columns.Add(ecName, typeof(string));
                table.Columns.Add(ecLog, typeof(string));
            }

            AQGroupCalc calc = new AQGroupCalc(m_plate);
            // One row per standard curve of each bead, labelled with the bead name and the curve's
            // AQ_CURVENAME.
            for (int j = 0, size1 = m_plate.BeadInfoArray.GetSize(); j < size1; j++)
            {
                FenleLinBeadInfo beadinfo = m_plate.BeadInfoArray.GetChild(j) as FenleLinBeadInfo;
                Component stddatas = beadinfo.GetChildByKey((int)AQKeyID.AQ_STDDATAS);
                for (int k = 0; k < stddatas.GetSize(); k++)
                {
                    DataRow row = table.NewRow();
                    Component stddata = stddatas.GetChild(k);
                    int _curveid = Convert.ToInt32(((Leaf)stddata.GetChildByKey((int)AQKeyID.AQ_PARAMS).GetChildByKey((int)AQKeyID.AQ_CURVEID)).Value);
                    string curvename = ((Leaf)stddata.GetChildByKey((int)AQKeyID.AQ_PARAMS).GetChildByKey((int)AQKeyID.AQ_CURVENAME)).Value.ToString();
                    row[compName] = beadinfo.BeadName;
                    row[stdName] = curvename;

                    // ec values
                    for (int l = 0; l < eclist.Count; l++)
                    {
                        // The bead's BeadId is passed as the bead index.
                        double ec = calc.GetECAnything_ByGid(beadinfo.BeadId, _curveid, eclist[l]);
                        // EC number l lands in column 2l+2 and its log in the next, so l = 0 fills
                        // columns 2 and 3 and l = 1 fills 4 and 5.
                        int index = 2 * l + 2;
                        // A NaN result leaves both cells empty.
                        if (!double.IsNaN(ec))
                        {
                            row[index] = ec.ToString(FormatStr);
                            row[index + 1] = System.Math.Log10(ec).ToString(FormatStr);
                        }
                        else
                        {
                            row[index] = string.Empty;
                            row[index + 1] = string.Empty;
                        }
                    }
                    table.Rows.Add(row);
                }
            }
            table.EndInit();
            return table;
        }
        /// <summary>
        /// get ec list
        /// </summary>
        /// <returns></returns>
        /// <seealso cref="MasterPlexPlus_UIControls.Toolbox.CSMLxToolboxController.GetEClist"/>
        public override List<double> GetEClist()
        {
            return m_prefs.ECList;
        }
        private void UpdateEClist()
        {
            m_prefs.SavePreferences();
        }
    }
}
