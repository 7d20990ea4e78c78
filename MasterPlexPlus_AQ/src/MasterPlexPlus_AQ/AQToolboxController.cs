/*
 * Runs the toolbox for a plate with the statistics and EC value tabs enabled, and takes its EC
 * percentages from a preferences object that is saved when the toolbox closes. GetECTable uses
 * AQGroupCalc to turn every bead's standard curves into rows of EC values and their base-10 logs.
 */
using System;
using System.Collections.Generic;
using System.Data;

using FactoryProduct;
using FactoryProduct.FenleLinData;
using MasterPlexPlus_UIControls.Toolbox;
using MasterPlexPlus_AQ.AQData;

namespace MasterPlexPlus_AQ
{
    class AQToolboxController : CSMLxToolboxController
    {
        private AQPreferencesData m_prefs;

        public AQToolboxController(FenleLinPlate _plate, AQPreferencesData _prefs)
            : base(_plate)
        {
            m_prefs = _prefs;
            // Only these two tabs are enabled for this toolbox.
            m_tabs = ToolboxTabs.Statistics | ToolboxTabs.ECValue;
        }

        protected override void OnToolboxClosing()
        {
            base.OnToolboxClosing();
            // Runs after the base closing logic, so preferences are saved last.
            UpdateEClist();
        }

        /// <summary>
        /// Returns null for a null list. Columns are Analyte, Standard, then an EC/LogEC pair for
        /// each percentage: {50, 90} gives EC50, LogEC50, EC90, LogEC90. Repeated percentages
        /// produce duplicate column names, which DataTable rejects.
        /// </summary>
        public override DataTable GetECTable(List<double> eclist)
        {
            if (eclist == null)
                return null;

            string analyteCol = "Analyte";
            string standardCol = "Standard";
            DataTable table = new DataTable("ECTable");
            table.BeginInit();
            table.Columns.Add(analyteCol, typeof(string));
            table.Columns.Add(standardCol, typeof(string));
            for (int i = 0; i < eclist.Count; i++)
            {
                string ecCol = "EC" + eclist[i].ToString();
                string logCol = "Log" + ecCol;
                table.Columns.Add(ecCol, typeof(string));
                table.Columns.Add(logCol, typeof(string));
            }

            AQGroupCalc calc = new AQGroupCalc(m_plate);
            for (int count = m_plate.BeadInfoArray.GetSize(), b = 0; b < count; b++)
            {
                FenleLinBeadInfo bead = m_plate.BeadInfoArray.GetChild(b) as FenleLinBeadInfo;
                Component stddataarray = ((Component)bead).GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_STDDATA_ARRAY);
                // One row for each standard data entry of each bead, labeled by the type under its
                // pointer.
                for (int s = 0; s < stddataarray.GetSize(); s++)
                {
                    DataRow row = table.NewRow();
                    Component stddata = stddataarray.GetChild(s);
                    int curveid = Convert.ToInt32(((Leaf)stddata.GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_POINTER).GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_CURVEID)).Value);
                    string stdname = ((Leaf)stddata.GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_POINTER).GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_TYPE)).Value.ToString();
                    row[analyteCol] = bead.BeadName;
                    row[standardCol] = stdname;
                    for (int i = 0; i < eclist.Count; i++)
                    {
                        double ec = calc.GetECAnything_ByGid(bead.BeadId, curveid, eclist[i]);
                        // Pair i starts after the two name columns: for i = 1 the EC cell is at
                        // index 4 and its log at 5.
                        int col = 2 * i + 2;
                        // NaN, meaning no fitted curve or an unrecognized equation, leaves both
                        // cells empty. Other values are formatted with the inherited FormatStr.
                        if (!double.IsNaN(ec))
                        {
                            row[col] = ec.ToString(FormatStr);
                            row[col + 1] = Math.Log10(ec).ToString(FormatStr);
                        }
                        else
                        {
                            row[col] = string.Empty;
                            row[col + 1] = string.Empty;
                        }
                    }
                    table.Rows.Add(row);
                }
            }
            table.EndInit();
            return table;
        }

        public override List<double> GetEClist()
        {
            return m_prefs.ECList;
        }

        /// <summary>
        /// Saves m_prefs, the object whose ECList GetEClist returns.
        /// </summary>
        private void UpdateEClist()
        {
            m_prefs.SavePreferences();
        }
    }
}
