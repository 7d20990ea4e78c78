using System.Collections;

namespace MasterPlexPlus_Report
{
    /// <summary>
    /// What one report table shows: the column names in order, the grouping orders (one to three
    /// of "Analytes", "Replicates", "Wells"), the threshold markers, the replicate a "Replicates"
    /// order reports and the lambda expression. The lists start empty; the strings start as "".
    /// </summary>
    public class ReportTableProperties
    {
        /// <summary>
        /// Column names (strings) in the order the layout shows them.
        /// </summary>
        private ArrayList m_Columns;
        private ArrayList m_Orders;
        /// <summary>
        /// Marker controls whose First names the column they colour.
        /// </summary>
        private ArrayList m_Thresholds;
        private string m_Replicate = "";
        private string m_Lambda = "";

        public ReportTableProperties()
        {
            m_Columns = new ArrayList();
            m_Orders = new ArrayList();
            m_Thresholds = new ArrayList();
        }

        public ArrayList Columns
        {
            get { return m_Columns; }
            set { m_Columns = value; }
        }

        public ArrayList Orders
        {
            get { return m_Orders; }
            set { m_Orders = value; }
        }

        public ArrayList Thresholds
        {
            get { return m_Thresholds; }
            set { m_Thresholds = value; }
        }

        /// <summary>
        /// The replicate type name (for example "Standard") that a "Replicates" order reports.
        /// </summary>
        public string Replicate
        {
            get { return m_Replicate; }
            set { m_Replicate = value; }
        }

        /// <summary>
        /// "name op operand", for example "MFI-background x 2".
        /// </summary>
        public string Lambda
        {
            get { return m_Lambda; }
            set { m_Lambda = value; }
        }
    }
}
