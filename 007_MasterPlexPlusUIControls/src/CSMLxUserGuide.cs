using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using FactoryProduct.FenleLinData;

namespace MasterPlexPlus_UIControls
{
    /// <summary>
    /// Side panel that lists the steps of working a plate, from entering the data to the results.
    /// A virtual plate starts with typing or pasting the response values; a plate read from a file
    /// already holds them.
    /// </summary>
    public class CSMLxUserGuide : XtraUserControl
    {
        private FenleLinPlateType m_platetype;
        private string m_datapath;
        private BarManager m_barManager;
        private MemoEdit guideMemo;

        public CSMLxUserGuide(FenleLinPlateType platetype, string datapath, BarManager barManager)
        {
            m_platetype = platetype;
            m_datapath = datapath;
            m_barManager = barManager;

            guideMemo = new MemoEdit();
            guideMemo.Dock = DockStyle.Fill;
            guideMemo.ReadOnly = true;
            guideMemo.BackColor = Color.White;
            guideMemo.Text = GuideText();
            this.Controls.Add(guideMemo);
        }

        private string GuideText()
        {
            string nl = Environment.NewLine;
            string text = "User Guide" + nl + nl;
            int step = 1;
            if (m_platetype == FenleLinPlateType.ptVirtual)
                text += (step++) + ". Type or paste the response values of the wells (Paste: Ctrl+V)." + nl;
            text += (step++) + ". Select wells and mark them as background, standards, controls or unknowns; drag the corner of a marked group to repeat it." + nl;
            text += (step++) + ". Fill the standard values (AutoFill) and the dilutions of the samples." + nl;
            text += (step++) + ". Choose an equation and calculate the curves." + nl;
            text += (step++) + ". Check the curves and the QC thresholds, then print or export the results." + nl;
            return text;
        }
    }
}
