namespace MasterPlexPlus_EX.ExChart
{
    partial class EXChart_AnalyteComparison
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
        /// 
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraCharts.SideBySideBarSeriesLabel sideBySideBarSeriesLabel4 = new DevExpress.XtraCharts.SideBySideBarSeriesLabel();
            DevExpress.XtraCharts.SideBySideBarSeriesLabel sideBySideBarSeriesLabel5 = new DevExpress.XtraCharts.SideBySideBarSeriesLabel();
            DevExpress.XtraCharts.ChartTitle chartTitle1 = new DevExpress.XtraCharts.ChartTitle();
            this.chartControl1 = new DevExpress.XtraCharts.ChartControl();
            this.Chart_AnalyteComparison = new DevExpress.XtraCharts.ChartControl();
            this.popupMenu_Analyte = new DevExpress.XtraBars.PopupMenu(this.components);
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barButtonItem_Copy = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_Export = new DevExpress.XtraBars.BarButtonItem();
            this.barCheckItem1 = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItem2 = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItem3 = new DevExpress.XtraBars.BarCheckItem();
            this.popupMenu_RightClick = new DevExpress.XtraBars.PopupMenu(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.chartControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Chart_AnalyteComparison)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu_Analyte)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu_RightClick)).BeginInit();
            this.SuspendLayout();
            // 
            // chartControl1
            // 
            this.chartControl1.Location = new System.Drawing.Point(0, 0);
            this.chartControl1.Name = "chartControl1";
            this.chartControl1.SeriesSerializable = new DevExpress.XtraCharts.Series[0];
            sideBySideBarSeriesLabel4.LineVisible = true;
            this.chartControl1.SeriesTemplate.Label = sideBySideBarSeriesLabel4;
            this.chartControl1.Size = new System.Drawing.Size(300, 200);
            this.chartControl1.TabIndex = 0;
            // 
            // Chart_AnalyteComparison
            // 
            this.Chart_AnalyteComparison.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Chart_AnalyteComparison.Location = new System.Drawing.Point(0, 0);
            this.Chart_AnalyteComparison.Name = "Chart_AnalyteComparison";
            this.Chart_AnalyteComparison.RuntimeSelection = true;
            this.Chart_AnalyteComparison.SeriesSerializable = new DevExpress.XtraCharts.Series[0];
            sideBySideBarSeriesLabel5.LineVisible = true;
            this.Chart_AnalyteComparison.SeriesTemplate.Label = sideBySideBarSeriesLabel5;
            this.Chart_AnalyteComparison.Size = new System.Drawing.Size(447, 401);
            this.Chart_AnalyteComparison.TabIndex = 0;
            chartTitle1.Font = new System.Drawing.Font("Tahoma", 12F);
            chartTitle1.Text = "Analyte Comparison";
            this.Chart_AnalyteComparison.Titles.AddRange(new DevExpress.XtraCharts.ChartTitle[] {
            chartTitle1});
            this.Chart_AnalyteComparison.MouseClick += new System.Windows.Forms.MouseEventHandler(this.Chart_AnalyteComparison_MouseClick);
            this.Chart_AnalyteComparison.ObjectSelected += new DevExpress.XtraCharts.HotTrackEventHandler(this.Chart_AnalyteComparison_ObjectSelected);
            this.Chart_AnalyteComparison.ObjectHotTracked += new DevExpress.XtraCharts.HotTrackEventHandler(this.Chart_AnalyteComparison_ObjectHotTracked);
            // 
            // popupMenu_Analyte
            // 
            this.popupMenu_Analyte.Manager = this.barManager1;
            this.popupMenu_Analyte.Name = "popupMenu_Analyte";
            this.popupMenu_Analyte.CloseUp += new System.EventHandler(this.popupMenu_Analyte_CloseUp);
            this.popupMenu_Analyte.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenu_Analyte_BeforePopup);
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
            this.barButtonItem_Export,
            this.barCheckItem1,
            this.barCheckItem2,
            this.barCheckItem3});
            this.barManager1.MaxItemId = 5;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(447, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 401);
            this.barDockControlBottom.Size = new System.Drawing.Size(447, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 401);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(447, 0);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 401);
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
            // barCheckItem1
            // 
            this.barCheckItem1.Caption = "barCheckItem1";
            this.barCheckItem1.Id = 2;
            this.barCheckItem1.Name = "barCheckItem1";
            // 
            // barCheckItem2
            // 
            this.barCheckItem2.Caption = "MFI";
            this.barCheckItem2.Id = 3;
            this.barCheckItem2.Name = "barCheckItem2";
            // 
            // barCheckItem3
            // 
            this.barCheckItem3.Caption = "Normalized";
            this.barCheckItem3.Id = 4;
            this.barCheckItem3.Name = "barCheckItem3";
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
            // EXChart_AnalyteComparison
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Chart_AnalyteComparison);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "EXChart_AnalyteComparison";
            this.Size = new System.Drawing.Size(447, 401);
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Chart_AnalyteComparison)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu_Analyte)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu_RightClick)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraCharts.ChartControl chartControl1;
        private DevExpress.XtraCharts.ChartControl Chart_AnalyteComparison;
        private DevExpress.XtraBars.PopupMenu popupMenu_Analyte;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Copy;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Export;
        private DevExpress.XtraBars.PopupMenu popupMenu_RightClick;
        private DevExpress.XtraBars.BarCheckItem barCheckItem1;
        private DevExpress.XtraBars.BarCheckItem barCheckItem2;
        private DevExpress.XtraBars.BarCheckItem barCheckItem3;
    }
}
