/*
 * Wraps one FenleLinPlate for a toolbox dialog. It opens the dialog modally, fills a miniplate
 * popup with the plate's wells, gathers one value per chosen well for a bead into a sample list,
 * and turns two such samples into a formatted t-test report. The EC methods throw in this class,
 * so only an overriding subclass can supply them, along with OnToolboxClosing and the tabs in
 * m_tabs. Numeric output uses FormatStr, which is "F2" unless changed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Drawing;
using Part11;
using FactoryProduct;
using FactoryProduct.FenleLinData;

namespace MasterPlexPlus_UIControls.Toolbox
{
    public class CSMLxToolboxController
    {
        public string FormatStr
        {
            get { return m_formatStr; }
            set { m_formatStr = value; }
        }
        /// <summary>
        /// A standard .NET numeric format; with "F2" a value of 3.14159 is written as "3.14".
        /// </summary>
        private string m_formatStr = "F2";
        /// <summary>
        /// Bit flags: EC is 1 and TTest is 2, so EC | TTest equals 3 and selects both. Each alias
        /// shares its value with one of these two, so it cannot be told apart from it.
        /// </summary>
        [Flags]
        public enum ToolboxTabs
        {
            None = 0,
            EC = 1,
            TTest = 2,
            // The names the products use: the EC table is offered by the products that
            // compute one (AQ, AQS); the rest is the t-test.
            ECValue = EC, Statistics = TTest,
            BeadsTS = EC, GroupsTS = TTest,
            Graph = TTest
        }
        /// <summary>
        /// Passed to the dialog as is; it stays None (0) unless a derived class assigns it.
        /// </summary>
        protected ToolboxTabs m_tabs;

        protected FenleLinPlate m_plate;
        public CSMLxToolboxController(FenleLinPlate _plate)
        {
            m_plate = _plate;
        }

        /// <summary>
        /// Blocks until the dialog closes and returns true only for DialogResult.OK.
        /// OnToolboxClosing runs whichever way the dialog was closed, before it is disposed.
        /// </summary>
        public bool ShowToolbox()
        {
            CSMLxToolboxDlg toolbox = new CSMLxToolboxDlg(this, m_tabs);
            bool rc = toolbox.ShowDialog() == System.Windows.Forms.DialogResult.OK ? true : false;
            OnToolboxClosing();
            toolbox.Dispose();
            toolbox = null;
            return rc;
        }
        protected virtual void OnToolboxClosing()
        {

        }

        public virtual DataTable GetECTable(List<double> eclist)
        {
            throw new Exception("The method is not implemented.");
        }

        public virtual List<double> GetEClist()
        {
            throw new Exception(" The method is not implemented");
        }

        /// <summary>
        /// Records a print entry for this plate through LogCommand and returns its result
        /// unchanged.
        /// </summary>
        public bool LogECPrint()
        {
            string Description = "Printed=EC/IC values";
            return LogCommand.Log(FenleLinCmd.CDRFT_Print, m_plate, Description) ? true : false;
        }

        /// <summary>
        /// Builds one CSMLxMiniPlateWell per non-null well, reading the display text and well id
        /// from the well's key-27 child. It hands them to the popup together with the plate's row
        /// and column counts. Every well gets Color.Empty, so the grid keeps its default cell
        /// background.
        /// </summary>
        public void SetDataMiniPlate(CSMLxMiniPlatePopup mPlate)
        {

            List<CSMLxMiniPlateWell> data = new List<CSMLxMiniPlateWell>();
            FenleLinUtils utils = new FenleLinUtils(m_plate);

            Component c = null;
            Component cC = null;


            
            int intWellID = -1;
            string strDisplay = "";
            for (int t = 0; t < m_plate.WellArray.GetSize(); t++)
            {
                c = m_plate.WellArray.GetChild(t);
                if (c != null)
                {
                    cC = c.GetChildByKey(27);
                    intWellID = Convert.ToInt32(((Leaf)cC.GetChildByKey(24)).Value);
                    strDisplay = ((Leaf)cC.GetChildByKey(20)).Value.ToString();

                    // int.Parse throws if this leaf's text is not an integer, which aborts the
                    // whole fill.
                    int BGColorID = int.Parse(((Leaf)cC.GetChildByKey(21)).Value.ToString());
                    Color color = Color.Empty;
                    data.Add(new CSMLxMiniPlateWell(strDisplay, intWellID, color));
                }
            }

            mPlate.SetData(data, m_plate.RowsCount, m_plate.ColsCount);
        }
        /// <summary>
        /// Holds one entry per bead child, in order. A child that is not a FenleLinBeadInfo becomes
        /// null through the as cast.
        /// </summary>
        public List<FenleLinBeadInfo> GetBeadList()
        {
            List<FenleLinBeadInfo> result = new List<FenleLinBeadInfo>();

            int count = m_plate.BeadInfoArray.GetSize();
            for (int index = 0; index < count; ++index)
            {
                result.Add(m_plate.BeadInfoArray.GetChild(index) as FenleLinBeadInfo);
            }

            return result;
        }
        /// <summary>
        /// This function will update sample under certain criteria, the sample will be updated.
        /// </summary>
        /// <param name="_sample">the container, if the data is from current we should clear the data first.</param>
        /// <param name="_bid">only done calcualte BIDs.</param>
        /// <param name="_list">wells container from GUI.</param>
        public void UpdateSample(List<double> _sample, int _bid, List<int> _list)
        {
            // Clears first, so the list holds only this call's values.
            _sample.Clear();

            for (int index = 0; index < _list.Count; index++)
            {
                // Wells that GetWell cannot find are skipped, so the sample can be shorter than
                // _list and no longer lines up with it index by index.
                Component c = m_plate.GetWell(_list[index]);
                if (c != null)
                {
                    // _bid is used as a child index under the well's key-10 child, not as a key.
                    _sample.Add(Convert.ToDouble(((Leaf)(c.GetChildByKey(10).GetChild(_bid).GetChildByKey(14))).Value));
                }
            }
        }
        /// <summary>
        /// Calcaute TTest
        /// </summary>
        /// <param name="_sample1">sample1</param>
        /// <param name="_sample2">sample2</param>
        /// <param name="_oneTailed">True means one-tailed, false means two-tailed.</param>
        /// <returns>String represent the result of calculation.</returns>
        public string CalculateTTest(IEnumerable<double> _sample1, IEnumerable<double> _sample2, bool _oneTailed)
        {
            // All the figures below are read from the calculator's properties after this one
            // Calculate call.
            FenleLinTTest calculater = new FenleLinTTest();

            calculater.Calculate(_sample1, _sample2);

            StringBuilder s = new StringBuilder();

            s.Append("------------- T-Test Starts Here -------------");
            s.Append(Environment.NewLine);
            s.Append("DESCRIPTION: ");
            s.Append(Environment.NewLine);
            s.Append("Observed difference: ");
            s.Append(calculater.DifferenceOfMean.ToString(FormatStr));
            s.Append(Environment.NewLine);
            s.Append("Standard deviation of difference: ");
            s.Append(calculater.StandardError.ToString(FormatStr));
            s.Append(Environment.NewLine);
            s.Append("T value: ");
            s.Append(calculater.TValue.ToString(FormatStr));
            s.Append(Environment.NewLine);
            s.Append("Degree of freedom: ");
            // The degree of freedom is appended without FormatStr.
            s.Append(calculater.DegreeOfFreedom);
            s.Append(Environment.NewLine);
            s.Append("P value ");
            // Only the requested p-value is written, either one-tailed or two-tailed.
            if (_oneTailed == true)
            {
                s.Append("one-tailed: " + calculater.Probability_OneTailed.ToString(FormatStr));
            }
            else
            {
                s.Append("two-tailed: " + calculater.Probability_TwoTailed.ToString(FormatStr));
            }
            s.Append(Environment.NewLine);
            s.Append("95% Confidence interval: (");
            s.Append(calculater.Interval.X.ToString(FormatStr));
            s.Append(", ");
            s.Append(calculater.Interval.Y.ToString(FormatStr));
            s.Append(")");
            s.Append(Environment.NewLine);
            // A trailing blank line separates this report from any text appended after it.
            s.Append(Environment.NewLine);
            return s.ToString();
        }

    }


}
