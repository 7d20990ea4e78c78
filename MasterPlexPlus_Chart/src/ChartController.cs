using System;
using System.Collections;
using System.Collections.Generic;
using DevExpress.XtraCharts;
using FactoryProduct;
using FactoryProduct.FenleLinData;

namespace MasterPlexPlus_Chart
{
    /// <summary>
    /// Base of a product's chart controller. The product's constructor sets m_View, m_Plate,
    /// m_DataTypes and chartSettings, fills the lists through the Init/Add overrides, initializes
    /// the view and subscribes m_View_OnPropertyChanged to it; the overrides turn each choice the
    /// view reports into charts (PreProcessCharts, GenerateChart) and push them back with
    /// UpdateView.
    /// </summary>
    public class ChartController
    {
        #region Fields
        protected ChartView m_View;
        protected FenleLinPlate m_Plate;
        /// <summary>
        /// Data type name shown to the user to the leaf key read from a well's bead.
        /// </summary>
        protected Dictionary<string, int> m_DataTypes;
        protected ChartSettings chartSettings;
        #endregion

        #region Overridables
        /// <summary>
        /// Adds the plate's analytes to chartSettings.Analytes.
        /// </summary>
        protected virtual void InitAddAnalytes()
        {
        }

        /// <summary>
        /// Adds the chart type names to chartSettings.ChartTypes.
        /// </summary>
        protected virtual void InitAddChartTypes()
        {
        }

        /// <summary>
        /// Fills m_DataTypes and chartSettings.DataTypes.
        /// </summary>
        protected virtual void InitAddDataTypes()
        {
        }

        /// <summary>
        /// Fills chartSettings.Wells and chartSettings.Groups from the plate.
        /// </summary>
        protected virtual void AddWells()
        {
        }

        /// <summary>
        /// Handles a choice reported by the view.
        /// </summary>
        protected virtual void m_View_OnPropertyChanged(object sender, AppSettings settings)
        {
        }

        /// <summary>
        /// Builds chartSettings.Charts for a choice.
        /// </summary>
        protected virtual void PreProcessCharts(AppSettings settings)
        {
        }

        /// <summary>
        /// Fills one chart (a clone of AppSettings.Chart) from the data PreProcessCharts packed.
        /// </summary>
        protected virtual void GenerateChart(ChartControl chart, ArrayList args, string type, bool isReplicate)
        {
        }
        #endregion

        #region Public
        /// <summary>
        /// The plate changed (calculation, dispense, renamed analyte): the lists are built again,
        /// the view keeps what is still there of the user's choice, and the charts are redrawn
        /// from it.
        /// </summary>
        public void ResetPlate()
        {
            chartSettings.Rows = m_Plate.RowsCount;
            chartSettings.Columns = m_Plate.ColsCount;
            chartSettings.Analytes.Clear();
            chartSettings.ChartTypes.Clear();
            chartSettings.AQSColors.Clear();
            chartSettings.Charts.Clear();
            InitAddAnalytes();
            InitAddChartTypes();
            InitAddDataTypes();
            AddWells();
            chartSettings.NeedsUpdateCharts = true;

            if (m_View != null)
            {
                m_View.Initialize(chartSettings);
                UpdateChartView();
            }
        }

        /// <summary>
        /// Redraws the charts from the choice the view shows now (the chart tab was opened).
        /// </summary>
        public void UpdateChartView()
        {
            if (m_View != null)
                m_View_OnPropertyChanged(m_View, m_View.GetAppSettings());
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Turns well ids into "row,column" strings counted from zero; on 12 columns well 14
        /// gives "1,1".
        /// </summary>
        /// <param name="wells">well id to well name</param>
        /// <returns>one address a well, in the order of the wells</returns>
        protected List<string> GetWellStrAddr(Dictionary<int, string> wells)
        {
            FenleLinUtils utils = new FenleLinUtils(m_Plate);
            List<string> addrs = new List<string>();
            int row = 0, col = 0;

            foreach (int wid in wells.Keys)
            {
                utils.IDToComponents(wid, ref row, ref col);
                addrs.Add((row - 1).ToString() + "," + (col - 1).ToString());
            }
            return addrs;
        }

        /// <summary>
        /// Mean and standard deviation of one bead value over the wells of a group. Wells whose
        /// bead is excluded (leaf 343 not 0) and values that are not numbers are left out.
        /// </summary>
        /// <param name="group">group (its well id array is leaf 90)</param>
        /// <param name="bid">bead id (leaf 19) of the analyte</param>
        /// <param name="key">leaf key of the value, e.g. 16 for the count</param>
        /// <returns>[mean, sigma]</returns>
        protected ArrayList Calculate(Component group, int bid, int key)
        {
            FenleLinAvgCVCalc calc = new FenleLinAvgCVCalc();
            Component wellIds = group.GetChildByKey((int)FenleLinKeyID.WELLIDARRAY);

            for (int i = 0; wellIds != null && i < wellIds.GetSize(); i++)
            {
                Component well = m_Plate.GetWell(Convert.ToInt32(((Leaf)wellIds.GetChild(i)).Value));
                if (well == null)
                    continue;

                Component bead = FindBead(well, bid);
                if (bead == null)
                    continue;

                Component excluded = bead.GetChildByKey(FenleLinKeys.CML_HIDDEN);
                if (excluded != null && Convert.ToInt32(((Leaf)excluded).Value) != 0)
                    continue;

                Component value = bead.GetChildByKey(key);
                double result;
                if (value != null && double.TryParse(((Leaf)value).Value.ToString(), out result))
                    calc.AddValues(result);
            }
            calc.Calculate();

            ArrayList meanSigma = new ArrayList();
            meanSigma.Add(calc.Avg);
            meanSigma.Add(calc.Stdv);
            return meanSigma;
        }

        /// <summary>
        /// Mean and standard deviation over a group for each analyte.
        /// </summary>
        /// <param name="group">group</param>
        /// <param name="analytes">analyte names</param>
        /// <param name="key">leaf key of the value</param>
        /// <returns>analyte name to [mean, sigma]</returns>
        protected Dictionary<string, ArrayList> Calculate(Component group, List<string> analytes, int key)
        {
            ChartUtility utility = new ChartUtility();
            Dictionary<string, ArrayList> values = new Dictionary<string, ArrayList>();

            foreach (string analyte in analytes)
            {
                if (!values.ContainsKey(analyte))
                    values.Add(analyte, Calculate(group, utility.GetBeadID(m_Plate, analyte), key));
            }
            return values;
        }

        /// <summary>
        /// The bead of a well with bead id bid; a well whose beads carry no id leaf is indexed by
        /// bid.
        /// </summary>
        private Component FindBead(Component well, int bid)
        {
            Component beads = well.GetChildByKey(FenleLinKeys.CML_BEADSET_ARRAY);
            if (beads == null)
                return null;

            for (int i = 0; i < beads.GetSize(); i++)
            {
                Component id = beads.GetChild(i).GetChildByKey(FenleLinKeys.CML_BEAD_INFO);
                if (id != null && Convert.ToInt32(((Leaf)id).Value) == bid)
                    return beads.GetChild(i);
            }

            if (bid >= 0 && bid < beads.GetSize() && beads.GetChild(bid).GetChildByKey(FenleLinKeys.CML_BEAD_INFO) == null)
                return beads.GetChild(bid);
            return null;
        }
        #endregion
    }
}
