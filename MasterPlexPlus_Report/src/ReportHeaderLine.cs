using System.Drawing;

namespace MasterPlexPlus_Report
{
    /// <summary>
    /// The drop line the designer draws above the header label a dragged label would land on.
    /// An empty line (the parameterless constructor) is not drawn.
    /// </summary>
    public class ReportHeaderLine
    {
        public Rectangle theLine;

        private int m_Index;
        private string m_Text;

        public ReportHeaderLine()
        {
            theLine = new Rectangle();
            m_Index = -1;
            m_Text = "";
        }

        /// <summary>
        /// A line for the label in slot index with the given text.
        /// </summary>
        public ReportHeaderLine(int index, string text)
        {
            theLine = new Rectangle();
            m_Index = index;
            m_Text = text;
        }

        public void setRect(Point location, Size size)
        {
            theLine = new Rectangle(location, size);
        }
    }
}
