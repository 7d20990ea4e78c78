using System;
using System.Windows.Forms;

using DevExpress.XtraPrinting.Preview;

namespace MasterPlexPlus_Report
{
    /// <summary>
    /// The preview window of a report the designer built: the report's pages, laid out when the
    /// window is made, with the print preview's own print and export commands.
    /// </summary>
    public class CustomReportFrm : PrintPreviewFormEx
    {
        private CustomReport m_Report;

        public CustomReportFrm(CustomReport report)
        {
            m_Report = report;
            m_Report.CreateDocument();
            this.PrintingSystem = m_Report.PrintingSystem;
            this.Text = "Report Preview";
            this.FormClosed += new FormClosedEventHandler(CustomReportFrm_FormClosed);
        }

        private void CustomReportFrm_FormClosed(object sender, FormClosedEventArgs e)
        {
            m_Report.Dispose();
        }
    }
}
