/*
 * Builds a white, bordered control where the picture box fills the space above a 16-pixel bottom
 * label, and Zoom mode scales the bitmap without changing its aspect ratio.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MasterPlexPlus_Report
{
    /// <summary>
    /// A chart thumbnail in the designer's chart layout: the chart's picture scaled into the
    /// control, with the chart name under it. TableLayout names it rootName + chartName and places
    /// it; SetSize gives its size.
    /// </summary>
    public class ChartObject : UserControl
    {
        private PictureBox pictureChart;
        private Label labelName;

        public ChartObject(string rootName, string chartName, Bitmap chartBmp)
        {
            InitializeComponent();

            this.pictureChart.Image = chartBmp;
            this.labelName.Text = chartName;
        }

        private void InitializeComponent()
        {
            this.pictureChart = new PictureBox();
            this.labelName = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureChart)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureChart
            // 
            this.pictureChart.Dock = DockStyle.Fill;
            this.pictureChart.Name = "pictureChart";
            this.pictureChart.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureChart.TabIndex = 0;
            this.pictureChart.TabStop = false;
            // 
            // labelName
            // 
            this.labelName.Dock = DockStyle.Bottom;
            this.labelName.Name = "labelName";
            this.labelName.Size = new Size(150, 16);
            this.labelName.TabIndex = 1;
            this.labelName.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // ChartObject
            // 
            this.BackColor = Color.White;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(this.pictureChart);
            this.Controls.Add(this.labelName);
            this.Name = "ChartObject";
            this.Size = new Size(150, 150);
            ((System.ComponentModel.ISupportInitialize)(this.pictureChart)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Resizing reruns docking, so the label keeps its 16-pixel height and the picture zooms
        /// into what remains.
        /// </summary>
        public void SetSize(Size size)
        {
            this.Size = size;
        }
    }
}
