/*
 * Holds report layout and display settings as plain mutable state: page size and margins, a
 * look-and-feel string, precision, scale, a table rectangle, drawing flags, an ordered list of
 * names and three equation strings. Every property reads and writes its backing field directly,
 * with no validation or change notification, so a getter returns whatever the last setter stored.
 * Apart from the equation strings, which start empty, the constructor supplies the only
 * non-default starting values.
 */
using System.Collections;
using System.Drawing;

namespace MasterPlexPlus_Report
{
    public class Globals
    {
        private int m_PageWidth;
        private int m_PageHeight;
        private int m_TopMargin;
        private int m_BotMargin;
        private int m_LMargin;
        private int m_RMargin;
        /// <summary>
        /// This field has no initializer, so sLookandFeel returns null until it is assigned.
        /// </summary>
        private string m_LookandFeel;
        private int m_Precision;
        private bool m_chk1000;
        private double m_Scale;
        private Rectangle m_TableRect;
        private bool m_DrawTablelayout;
        private bool m_DrawChartLayout;
        private bool m_DrawOrder1;
        private bool m_DrawOrder2;
        private bool m_DrawOrder3;
        
        /// <summary>
        /// The getter hands out this same list object, so a caller adding, removing or reordering
        /// entries through Orders changes the stored state directly.
        /// </summary>
        private ArrayList m_Orders;

        /// <summary>
        /// These start as empty strings rather than null, so string operations on them work before
        /// any assignment.
        /// </summary>
        private string m_EqLeft = "";
        private string m_EqOp = "";
        private string m_EqRight = "";

        public int iPageWidth
        {
            get { return m_PageWidth; }
            set { m_PageWidth = value; }
        }

        public int iPageHeight
        {
            get { return m_PageHeight; }
            set { m_PageHeight = value; }
        }

        public int iTopMargin
        {
            get { return m_TopMargin; }
            set { m_TopMargin = value; }
        }

        public int iBotMargin
        {
            get { return m_BotMargin; }
            set { m_BotMargin = value; }
        }

        public int iLMargin
        {
            get { return m_LMargin; }
            set { m_LMargin = value; }
        }

        public int iRMargin
        {
            get { return m_RMargin; }
            set { m_RMargin = value; }
        }

        public string sLookandFeel
        {
            get { return m_LookandFeel; }
            set { m_LookandFeel = value; }
        }

        public int iPrecision
        {
            get { return m_Precision; }
            set { m_Precision = value; }
        }
        
        public bool bChk1000
        {
            get { return m_chk1000; }
            set { m_chk1000 = value; }
        }

        public double dScale
        {
            get { return m_Scale; }
            set { m_Scale = value; }
        }

        /// <summary>
        /// Rectangle is a struct, so the getter returns a copy; changing members of that copy
        /// leaves the stored rectangle as it was, and a caller must assign a whole new value.
        /// </summary>
        public Rectangle rTableRect
        {
            get { return m_TableRect; }
            set { m_TableRect = value; }
        }

        public bool drawTableLayout
        {
            get { return m_DrawTablelayout; }
            set { m_DrawTablelayout = value; }
        }

        public bool drawChartLayout
        {
            get { return m_DrawChartLayout; }
            set { m_DrawChartLayout = value; }
        }

        public bool drawOrder1
        {
            get { return m_DrawOrder1; }
            set { m_DrawOrder1 = value; }
        }

        public bool drawOrder2
        {
            get { return m_DrawOrder2; }
            set { m_DrawOrder2 = value; }
        }

        public bool drawOrder3
        {
            get { return m_DrawOrder3; }
            set { m_DrawOrder3 = value; }
        }

        /// <summary>
        /// The setter replaces the list outright and accepts any value, including null.
        /// </summary>
        public ArrayList Orders
        {
            get { return m_Orders; }
            set { m_Orders = value; }
        }

        public Globals()
        {
            m_TableRect = new Rectangle();
            m_Orders = new ArrayList();

            // The add order sets the starting sequence: index 0 is "Analytes", 1 is "Replicates",
            // 2 is "Wells".
            m_Orders.Add("Analytes");
            m_Orders.Add("Replicates");
            m_Orders.Add("Wells");
        }

        public string s_EqLeft
        {
            get { return m_EqLeft; }
            set { m_EqLeft = value; }
        }

        public string s_EqOp
        {
            get { return m_EqOp; }
            set { m_EqOp = value; }
        }

        public string s_EqRight
        {
            get { return m_EqRight; }
            set { m_EqRight = value; }
        }
    }
}
