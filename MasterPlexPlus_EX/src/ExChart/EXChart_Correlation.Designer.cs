namespace MasterPlexPlus_EX.ExChart
{
    partial class EXChart_Correlation
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraCharts.SideBySideBarSeriesLabel sideBySideBarSeriesLabel1 = new DevExpress.XtraCharts.SideBySideBarSeriesLabel();
            DevExpress.XtraCharts.ChartTitle chartTitle1 = new DevExpress.XtraCharts.ChartTitle();
            this.Chart_Correlation = new DevExpress.XtraCharts.ChartControl();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.popupMenu_RightClick = new DevExpress.XtraBars.PopupMenu(this.components);
            this.barButtonItem_Copy = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_Export = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.Chart_Correlation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu_RightClick)).BeginInit();
            this.SuspendLayout();
            // 
            // Chart_Correlation
            // 
            this.Chart_Correlation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Chart_Correlation.Location = new System.Drawing.Point(0, 0);
            this.Chart_Correlation.Name = "Chart_Correlation";
            this.Chart_Correlation.SeriesSerializable = new DevExpress.XtraCharts.Series[0];
            sideBySideBarSeriesLabel1.LineVisible = true;
            this.Chart_Correlation.SeriesTemplate.Label = sideBySideBarSeriesLabel1;
            this.Chart_Correlation.Size = new System.Drawing.Size(483, 407);
            this.Chart_Correlation.TabIndex = 0;
            chartTitle1.Font = new System.Drawing.Font("Tahoma", 12F);
            chartTitle1.Text = "Control Treatment";
            this.Chart_Correlation.Titles.AddRange(new DevExpress.XtraCharts.ChartTitle[] {
            chartTitle1});
            this.Chart_Correlation.MouseClick += new System.Windows.Forms.MouseEventHandler(this.Chart_Correlation_MouseClick);
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItem_Copy,
            this.barButtonItem_Export});
            this.barManager1.MaxItemId = 2;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(483, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 407);
            this.barDockControlBottom.Size = new System.Drawing.Size(483, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 407);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(483, 0);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 407);
            // 
            // popupMenu_RightClick
            // 
            this.popupMenu_RightClick.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Copy),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Export)});
            this.popupMenu_RightClick.Manager = this.barManager1;
            this.popupMenu_RightClick.Name = "popupMenu_RightClick";
            this.popupMenu_RightClick.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenu_RightClick_BeforePopup);
            // 
            // barButtonItem_Copy
            // 
            this.barButtonItem_Copy.Caption = "Copy";
            this.barButtonItem_Copy.Id = 0;
            this.barButtonItem_Copy.Name = "barButtonItem_Copy";
            this.barButtonItem_Copy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Copy_ItemClick);
            // 
            // barButtonItem_Export
            // 
            this.barButtonItem_Export.Caption = "Export";
            this.barButtonItem_Export.Id = 1;
            this.barButtonItem_Export.Name = "barButtonItem_Export";
            this.barButtonItem_Export.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Export_ItemClick);
            // 
            // EXChart_Correlation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Chart_Correlation);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "EXChart_Correlation";
            this.Size = new System.Drawing.Size(483, 407);
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Chart_Correlation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu_RightClick)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraCharts.ChartControl Chart_Correlation;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.PopupMenu popupMenu_RightClick;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Copy;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Export;
    }
}
