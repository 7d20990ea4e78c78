namespace MasterPlexPlus_EX.ExChart {
    partial class EXChart_WellChart {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraCharts.SideBySideBarSeriesLabel sideBySideBarSeriesLabel1 = new DevExpress.XtraCharts.SideBySideBarSeriesLabel();
            this.Chart_Wells = new DevExpress.XtraCharts.ChartControl();
            this.csmLxMiniPlatePopup1 = new MasterPlexPlus_UIControls.CSMLxMiniPlatePopup();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barButtonItem_Copy = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_Export = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenu_RightClick = new DevExpress.XtraBars.PopupMenu(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.Chart_Wells)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.csmLxMiniPlatePopup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu_RightClick)).BeginInit();
            this.SuspendLayout();
            // 
            // Chart_Wells
            // 
            this.Chart_Wells.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Chart_Wells.Location = new System.Drawing.Point(0, 0);
            this.Chart_Wells.Name = "Chart_Wells";
            this.Chart_Wells.RuntimeSelection = true;
            this.Chart_Wells.SeriesSerializable = new DevExpress.XtraCharts.Series[0];
            sideBySideBarSeriesLabel1.LineVisible = true;
            this.Chart_Wells.SeriesTemplate.Label = sideBySideBarSeriesLabel1;
            this.Chart_Wells.Size = new System.Drawing.Size(437, 409);
            this.Chart_Wells.TabIndex = 0;
            this.Chart_Wells.ObjectHotTracked += new DevExpress.XtraCharts.HotTrackEventHandler(this.Chart_Wells_ObjectHotTracked);
            this.Chart_Wells.MouseClick += new System.Windows.Forms.MouseEventHandler(this.Chart_Wells_MouseClick);
            this.Chart_Wells.ObjectSelected += new DevExpress.XtraCharts.HotTrackEventHandler(this.Chart_Wells_ObjectSelected);
            // 
            // csmLxMiniPlatePopup1
            // 
            this.csmLxMiniPlatePopup1.AutoSize = true;
            this.csmLxMiniPlatePopup1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.csmLxMiniPlatePopup1.GridFont = new System.Drawing.Font("Microsoft Sans Serif", 6.5F);
            this.csmLxMiniPlatePopup1.Location = new System.Drawing.Point(0, 0);
            this.csmLxMiniPlatePopup1.Manager = this.barManager1;
            this.csmLxMiniPlatePopup1.MaximumSize = new System.Drawing.Size(640, 480);
            this.csmLxMiniPlatePopup1.Name = "csmLxMiniPlatePopup1";
            this.csmLxMiniPlatePopup1.Size = new System.Drawing.Size(400, 200);
            this.csmLxMiniPlatePopup1.TabIndex = 0;
            this.csmLxMiniPlatePopup1.Visible = false;
            this.csmLxMiniPlatePopup1.OnCSMLxMiniPlateSelection += new MasterPlexPlus_UIControls.CSMLxMiniPlatePopup.OnCSMLxMiniPlateSelectionHandler(this.csmLxMiniPlatePopup1_OnCSMLxMiniPlateSelection);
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
            this.barManager1.MaxItemId = 6;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(437, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 409);
            this.barDockControlBottom.Size = new System.Drawing.Size(437, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 409);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(437, 0);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 409);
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
            // popupMenu_RightClick
            // 
            this.popupMenu_RightClick.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Copy),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Export)});
            this.popupMenu_RightClick.Manager = this.barManager1;
            this.popupMenu_RightClick.Name = "popupMenu_RightClick";
            this.popupMenu_RightClick.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenu_RightClick_BeforePopup);
            // 
            // EXChart_WellChart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Chart_Wells);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "EXChart_WellChart";
            this.Size = new System.Drawing.Size(437, 409);
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Chart_Wells)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.csmLxMiniPlatePopup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu_RightClick)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraCharts.ChartControl Chart_Wells;
        private MasterPlexPlus_UIControls.CSMLxMiniPlatePopup csmLxMiniPlatePopup1;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Copy;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Export;
        private DevExpress.XtraBars.PopupMenu popupMenu_RightClick;
    }
}
