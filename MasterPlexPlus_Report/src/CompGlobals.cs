using System.Collections.Generic;
using System.Drawing;

namespace MasterPlexPlus_Report
{
    /// <summary>
    /// Settings of one TableLayout: its scale and width, the column items it offers, the three
    /// grouping levels and the threshold markers. TableLayout assigns the item dictionaries; the
    /// marker dictionary is created here, and the marker count starts at 0.
    /// </summary>
    public class CompGlobals
    {
        private double m_Scale;
        private int m_DefaultWidth;
        private Dictionary<string, int> m_TableItems;
        private Dictionary<string, int> m_AvailableItems;
        private Size m_dgSize;
        private string m_sOrder1 = "";
        private string m_sOrder2 = "";
        private string m_sOrder3 = "";
        private int m_NumMarkers;
        /// <summary>
        /// Keyed 1..NumMarkers; TableLayout adds and removes markers at the top key only.
        /// </summary>
        private Dictionary<int, Marker> m_Markers;

        public CompGlobals()
        {
            m_NumMarkers = 0;
            m_Markers = new Dictionary<int, Marker>();
        }

        public double Scale
        {
            get { return m_Scale; }
            set { m_Scale = value; }
        }

        /// <summary>
        /// The page width less both margins, in page units before scaling.
        /// </summary>
        public int DefaultWidth
        {
            get { return m_DefaultWidth; }
            set { m_DefaultWidth = value; }
        }

        /// <summary>
        /// Every column item with its index.
        /// </summary>
        public Dictionary<string, int> TableItems
        {
            get { return m_TableItems; }
            set { m_TableItems = value; }
        }

        /// <summary>
        /// The column items a new column still offers.
        /// </summary>
        public Dictionary<string, int> AvailableItems
        {
            get { return m_AvailableItems; }
            set { m_AvailableItems = value; }
        }

        /// <summary>
        /// The size of the column grid with one column.
        /// </summary>
        public Size dgSize
        {
            get { return m_dgSize; }
            set { m_dgSize = value; }
        }

        public string sOrder1
        {
            get { return m_sOrder1; }
            set { m_sOrder1 = value; }
        }

        public string sOrder2
        {
            get { return m_sOrder2; }
            set { m_sOrder2 = value; }
        }

        public string sOrder3
        {
            get { return m_sOrder3; }
            set { m_sOrder3 = value; }
        }

        public int NumMarkers
        {
            get { return m_NumMarkers; }
            set { m_NumMarkers = value; }
        }

        public Dictionary<int, Marker> Markers
        {
            get { return m_Markers; }
            set { m_Markers = value; }
        }
    }
}
