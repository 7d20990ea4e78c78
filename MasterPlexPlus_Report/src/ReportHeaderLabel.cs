using System.Drawing;

namespace MasterPlexPlus_Report
{
    /// <summary>
    /// One field of the report header: the text shown in the designer and as the caption in the
    /// report, a tag (the plate field it prints, or for report date and time the value itself),
    /// where it sits in the designer, and its font and colours. Rect, Location and Size are kept
    /// in step, as in ReportHeader.
    /// </summary>
    public class ReportHeaderLabel
    {
        private string m_Text;
        private string m_Tag;
        private Rectangle m_Rect;
        private Size m_Size;
        private Point m_Location;
        private Font m_Font;
        private Color m_FontColor;
        private Color m_bgColor;

        public ReportHeaderLabel(string text, string tag)
        {
            m_Text = text;
            m_Tag = tag;
            m_Rect = new Rectangle();
            m_Font = new Font("Microsoft Sans Serif", 12);
            // The designer fills each label with bgColor and writes its text in FontColor.
            m_FontColor = Color.Black;
            m_bgColor = Color.LightGray;
        }

        public string Text
        {
            set { m_Text = value; }
            get { return m_Text; }
        }

        public string tag
        {
            set { m_Tag = value; }
            get { return m_Tag; }
        }

        public Rectangle Rect
        {
            set { m_Rect = value; m_Size = m_Rect.Size; m_Location = m_Rect.Location; }
            get { return m_Rect; }
        }

        public Size Size
        {
            set { m_Size = value; m_Rect.Size = value; }
            get { return m_Size; }
        }

        public Point Location
        {
            set { m_Location = value; m_Rect.Location = value; }
            get { return m_Location; }
        }

        public Font Font
        {
            set { m_Font = value; }
            get { return m_Font; }
        }

        public Color FontColor
        {
            set { m_FontColor = value; }
            get { return m_FontColor; }
        }

        public Color bgColor
        {
            set { m_bgColor = value; }
            get { return m_bgColor; }
        }
    }
}
