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
    /// already holds them. The words of a step that name an item of the window's bar are links
    /// that run the item.
    /// </summary>
    public class CSMLxUserGuide : XtraUserControl
    {
        /// <summary>
        /// A word of the guide and the caption of the bar item it runs.
        /// </summary>
        private static readonly string[,] Links = {
            { "Paste", "Paste..." }, { "background", "Background" }, { "standards", "Standard" },
            { "controls", "Control" }, { "unknowns", "Unknown" }, { "AutoFill", "AutoFill" },
            { "dilutions", "Dilution" }, { "thresholds", "Thresholds" }, { "print", "Print Preview" },
            { "export", "Export As Printed" } };

        private FenleLinPlateType m_platetype;
        private string m_datapath;
        private BarManager m_barManager;
        private FlowLayoutPanel guidePanel;

        public CSMLxUserGuide(FenleLinPlateType platetype, string datapath, BarManager barManager)
        {
            m_platetype = platetype;
            m_datapath = datapath;
            m_barManager = barManager;

            // One control a word, so that the lines wrap to the panel and each link is a control
            // of its own. The panel grows to its lines and the guide scrolls it.
            guidePanel = new FlowLayoutPanel();
            guidePanel.Dock = DockStyle.Top;
            guidePanel.AutoSize = true;
            this.AutoScroll = true;
            this.BackColor = Color.White;
            foreach (string line in GuideText().Split(new string[] { Environment.NewLine }, StringSplitOptions.None))
            {
                Control word = null;
                foreach (string text in line.Split(' '))
                {
                    word = Word(text + " ");
                    guidePanel.Controls.Add(word);
                }
                guidePanel.SetFlowBreak(word, true);
            }
            this.Controls.Add(guidePanel);
        }

        /// <summary>
        /// A word of the guide: a link when it names an item of the bar, the punctuation around it
        /// left out of the link.
        /// </summary>
        private Control Word(string text)
        {
            for (int i = 0; i < Links.GetLength(0); i++)
            {
                int at = text.IndexOf(Links[i, 0], StringComparison.Ordinal);
                BarItem item = at >= 0 ? FindItem(Links[i, 1]) : null;
                if (item != null)
                {
                    LinkLabel link = new LinkLabel();
                    link.AutoSize = true;
                    link.Margin = Padding.Empty;
                    link.Text = text;
                    link.Links.Clear();
                    link.Links.Add(at, Links[i, 0].Length, item);
                    link.LinkClicked += new LinkLabelLinkClickedEventHandler(link_LinkClicked);
                    return link;
                }
            }
            Label label = new Label();
            label.AutoSize = true;
            label.Margin = Padding.Empty;
            label.Text = text;
            return label;
        }

        private BarItem FindItem(string caption)
        {
            foreach (BarItem item in m_barManager.Items)
            {
                if (item.Caption == caption)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Raised with the bar item as sender before a link runs it, so that the window can bring up
        /// what the item works on.
        /// </summary>
        public event EventHandler LinkRunning;

        private void link_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            BarItem item = (BarItem)e.Link.LinkData;
            if (LinkRunning != null)
                LinkRunning(item, EventArgs.Empty);
            item.PerformClick();
        }

        private string GuideText()
        {
            string nl = Environment.NewLine;
            string text = "";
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
