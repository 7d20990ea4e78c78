// Stand-in for the DevExpress.XtraPrinting.Drawing namespace (DevExpress printing), which is not to be
// had here. Written from the callers in this repository: a text Watermark is built (and never applied
// to a document by the code), so it only carries its settings.
using System.Drawing;

namespace DevExpress.XtraPrinting.Drawing
{
    public enum DirectionMode { ForwardDiagonal }

    public class Watermark
    {
        public Watermark()
        {
            Text = "";
            Font = new Font("Verdana", 36f);
            ForeColor = Color.Red;
        }

        public string Text { get; set; }
        public DirectionMode TextDirection { get; set; }
        public Font Font { get; set; }
        public Color ForeColor { get; set; }
        public int TextTransparency { get; set; }
        public bool ShowBehind { get; set; }
    }
}
