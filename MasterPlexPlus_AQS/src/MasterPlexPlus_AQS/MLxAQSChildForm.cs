/*
 * Holds the state of a WinForms child form built on DevExpress controls, and its cleanup. The form
 * keeps tab pages, grids, a chart, bar menus, print links and an export manager as control fields,
 * next to its working state: a plate, a chart controller, a group calculator, preferences and a
 * well grid. Dispose ties these together on close. It first removes the form's handlers from the
 * static CMGlobals update events. Then it disposes the heavy controls one by one and drops its
 * references to the calculator and plate. The components container and the base form are released
 * last.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Xml.Serialization;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraPrinting;
using DevExpress.XtraBars.Ribbon;

using uCalcNET;
using FactoryProduct;
using MasterPlexPlus_Chart;
using MasterPlexPlus_Report;
using MasterPlexPlus_UIControls;
using MasterPlexPlus_AQ;

namespace MasterPlexPlus_AQS
{
    public partial class MLxAQSChildForm : XtraForm
    {
        /// <summary>
        /// Container for the components registered with it; Dispose releases it only on the
        /// disposing path and only after the controls that Dispose releases by name, so those
        /// controls are gone before the container's own cleanup runs.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.Docking.DockManager dockManager1;
        private DevExpress.XtraBars.Docking.DockPanel dockPanel2;
        private DevExpress.XtraBars.Docking.ControlContainer dockPanel2_Container;
        private DevExpress.XtraTab.XtraTabControl mainTabCtl;
        private DevExpress.XtraTab.XtraTabPage plateTabPage;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox2;
        private DevExpress.XtraEditors.ComboBoxEdit gridData2CBx;
        private DevExpress.XtraEditors.CheckEdit gridData2CE;
        private DevExpress.XtraEditors.ComboBoxEdit gridData1CBx;
        private System.Windows.Forms.ImageList imageList1;
        private DevExpress.XtraTab.XtraTabPage curveTabPage;
        private DevExpress.XtraTab.XtraTabPage dataTabPage;
        private DevExpress.XtraTab.XtraTabPage chartTabPage;
        private DevExpress.XtraTab.XtraTabPage reportTabPage;
        private DevExpress.XtraEditors.PanelControl curveSidePanel;
        private DevExpress.XtraNavBar.NavBarControl navBarControl1;
        private DevExpress.XtraNavBar.NavBarGroup optionNavGrp;
        private DevExpress.XtraNavBar.NavBarGroup optimalNavGrp;
        private DevExpress.XtraNavBar.NavBarGroupControlContainer navBarGroupControlContainer2;
        private DevExpress.XtraNavBar.NavBarGroupControlContainer navBarGroupControlContainer3;
        private DevExpress.XtraEditors.CheckEdit weightChkEdit;
        private DevExpress.XtraEditors.ComboBoxEdit weightComBx;
        private DevExpress.XtraEditors.CheckEdit fixChkEdit;
        private DevExpress.XtraEditors.SimpleButton calBtn;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        private DevExpress.XtraGrid.GridControl curveGridCtl;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraCharts.ChartControl chartControl1;
        private DevExpress.XtraEditors.CheckEdit yLogChkEdit;
        private DevExpress.XtraEditors.CheckEdit xLogChkEdit;
        private System.Windows.Forms.ImageList imageList2;
        private DevExpress.XtraGrid.GridControl dataGrid;
        private DevExpress.XtraGrid.Columns.GridColumn wellCol;
        private DevExpress.XtraGrid.Columns.GridColumn sampleCol;
        private DevExpress.XtraGrid.Columns.GridColumn outliersCol;
        private DevExpress.XtraGrid.Columns.GridColumn calCol;
        private DevExpress.XtraGrid.Columns.GridColumn ExpCol;
        private DevExpress.XtraGrid.Columns.GridColumn resCol;
        private DevExpress.XtraGrid.Columns.GridColumn RecCol;
        private DevExpress.XtraGrid.Columns.GridColumn bkgCol;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControl1;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar grpToolBar;
        private DevExpress.XtraBars.BarButtonItem bkgBarBtn;
        private DevExpress.XtraBars.BarButtonItem stdBarBtn;
        private DevExpress.XtraBars.BarButtonItem unkBarBtn;
        private DevExpress.XtraBars.BarButtonItem ctlBarBtn;
        private DevExpress.XtraBars.BarAndDockingController barAndDockingController1;
        private DevExpress.XtraBars.BarButtonItem regBarBtn;
        private DevExpress.XtraBars.BarButtonItem autofillBarBtn;
        private DevExpress.XtraBars.BarButtonItem unmarkBarBtn;
        private DevExpress.XtraBars.BarButtonItem linkBarBtn;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit2;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox3;
        private DevExpress.XtraGrid.Columns.GridColumn stdCol;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl2;
        private DevExpress.XtraEditors.ImageListBoxControl beadListBx;
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraEditors.PanelControl panelControl2;
        private DevExpress.XtraEditors.SplitterControl splitterControl1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn2;
        private DevExpress.XtraGrid.Columns.GridColumn beadCol;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit3;
        private DevExpress.XtraBars.BarButtonItem iAspirate;
        private DevExpress.XtraBars.PopupMenu pptPopupMenu;
        private DevExpress.XtraBars.BarButtonItem iDispense;
        private DevExpress.XtraBars.BarButtonItem iClear;
        private System.Windows.Forms.ImageList imageList4;
        private DevExpress.XtraEditors.TextEdit txtWellBottom;
        private DevExpress.XtraEditors.TextEdit txtWellTop;
        private DevExpress.XtraBars.BarButtonItem templateBarBtn;
        private DevExpress.XtraBars.BarButtonItem prefsBarBtn;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraBars.BarButtonItem barButtonItem4;
        private DevExpress.XtraBars.BarButtonItem barButtonItem5;
        private DevExpress.XtraBars.BarButtonItem barButtonItem6;
        private DevExpress.XtraBars.BarButtonItem barButtonItem7;
        private DevExpress.XtraEditors.RadioGroup stdRGrp;
        private DevExpress.XtraPrinting.PrintingSystem printingSystem1;
        private DevExpress.XtraPrinting.PrintableComponentLink printableComponentLink1;
        private DevExpress.XtraBars.BarButtonItem subBkgBarBtn;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem bnCustCol;
        private DevExpress.XtraBars.BarButtonItem bnPrintPreview;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControl2;
        private DevExpress.XtraEditors.SimpleButton printStdBtn;
        private DevExpress.XtraPrinting.PrintableComponentLink curveGridLink;
        private DevExpress.XtraPrinting.PrintableComponentLink stdChartLink;
        private DevExpress.XtraPrintingLinks.CompositeLink stdCompositeLink;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        private DevExpress.XtraGrid.Columns.GridColumn colBeadname;
        private DevExpress.XtraGrid.Columns.GridColumn colWell;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraGrid.Columns.GridColumn colMfi;
        private DevExpress.XtraGrid.Columns.GridColumn colCon;
        private DevExpress.XtraGrid.Columns.GridColumn colOutlier;
        private DevExpress.XtraGrid.Columns.GridColumn colGrpName;
        private DevExpress.XtraGrid.Columns.GridColumn colStd;
        private DevExpress.XtraGrid.Columns.GridColumn colResidual;
        private DevExpress.XtraGrid.Columns.GridColumn colRecovery;
        private DevExpress.XtraGrid.Columns.GridColumn colMfiAvg;
        private DevExpress.XtraGrid.Columns.GridColumn colMfistdev;
        private DevExpress.XtraGrid.Columns.GridColumn colMfiCv;
        private DevExpress.XtraBars.BarButtonItem bestFitBarBtn;
        private DevExpress.Utils.ImageCollection imageCollection1;
        private DevExpress.XtraBars.BarButtonItem iDilution;
        private DevExpress.XtraBars.BarButtonItem bnExportData;
        private DevExpress.XtraBars.BarButtonItem chartPopupCopy;
        private DevExpress.XtraBars.PopupMenu chartPopupMenu;
        private DevExpress.XtraBars.BarButtonItem chartPopupExport;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit1;
        private DevExpress.XtraBars.PopupMenu exportPopupMenu;
        private DevExpress.XtraBars.BarButtonItem exportToExcelbtn;
        private DevExpress.XtraBars.BarButtonItem exportToHTMLbtn;
        private DevExpress.XtraBars.BarButtonItem exportToPDFbtn;
        private DevExpress.XtraBars.BarButtonItem barButtonItem13;
        private DevExpress.XtraGrid.Columns.GridColumn mfiAvgCol;
        private DevExpress.XtraGrid.Columns.GridColumn mfiStdevCol;
        private DevExpress.XtraGrid.Columns.GridColumn mfiCvCol;
        private DevExpress.XtraGrid.Columns.GridColumn conAvgCol;
        private DevExpress.XtraGrid.Columns.GridColumn conStdevCol;
        private DevExpress.XtraGrid.Columns.GridColumn conCvCol;
        private DevExpress.XtraBars.BarSubItem barSubItem1;
        private DevExpress.XtraBars.BarListItem barListItem1;
        private DevExpress.XtraBars.BarButtonItem exportToCSVbtn;
        private DevExpress.XtraBars.BarButtonItem exportToTextbtn;
        private DevExpress.XtraGrid.Columns.GridColumn colConAvg;
        private DevExpress.XtraGrid.Columns.GridColumn colConStdev;
        private DevExpress.XtraGrid.Columns.GridColumn colConCv;
        /// <summary>
        /// Export manager whose PopulateFileList method is the handler Dispose removes from
        /// CMGlobals.OnUpdateExpMgr. Dispose later disposes it and sets it to null, and that null
        /// is what the guard around the unsubscribe tests on a later Dispose call.
        /// </summary>
        private MasterPlexPlus_Report.ExportMgr exportMgr1;
        private DevExpress.XtraGrid.Columns.GridColumn colDilution;
        private DevExpress.XtraGrid.Columns.GridColumn colMFIbkgsub;
        private DevExpress.XtraGrid.Columns.GridColumn mfiBkgCol;
        private DevExpress.XtraEditors.ComboBoxEdit eqComBx;
        private DevExpress.XtraEditors.CheckEdit allBeadChkEdit;
        private DevExpress.XtraEditors.PictureEdit eqPic;
        private DevExpress.XtraEditors.CheckEdit bestFitChkEdit;
        /// <summary>
        /// Chart view control that Dispose releases by name and then sets to null, so a repeated
        /// Dispose call skips it.
        /// </summary>
        private MasterPlexPlus_Chart.ChartView chartView1;
        private DevExpress.XtraBars.BarButtonItem copyEqBarBtn;
        private DevExpress.XtraEditors.CheckEdit unkChkEdit;
        private DevExpress.XtraBars.BarSubItem barSubItem2;
        private DevExpress.XtraBars.BarButtonItem bnDataTableTmp;
        private DevExpress.Utils.ToolTipController toolTipController1;
        private DevExpress.XtraBars.BarButtonItem qualityBarBtn;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraBars.BarEditItem beadNameEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraBars.PopupMenu beadListPopupMenu;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit4;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.GroupControl groupControl2;
        private DevExpress.XtraEditors.GroupControl groupControl3;
        private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit repositoryItemPictureEdit1;
        private DevExpress.XtraBars.BarButtonItem bnMergeCells;
        private DevExpress.XtraBars.BarButtonItem iDelete;
        private DevExpress.XtraBars.BarButtonItem iPaste;
        private DevExpress.XtraGrid.Columns.GridColumn colEC50;
        private DevExpress.XtraBars.BarEditItem txtXAxis;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        private DevExpress.XtraBars.BarEditItem txtYAxis;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit3;
        private DevExpress.XtraBars.BarEditItem txtOptional;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit4;
        private DevExpress.XtraBars.BarButtonItem bnChartProperties;
        private DevExpress.XtraGrid.Columns.GridColumn mfiCol;
        private DevExpress.XtraNavBar.NavBarGroupControlContainer navBarGroupControlContainer1;
        private DevExpress.XtraEditors.SimpleButton toolboxBtn;
        private DevExpress.XtraNavBar.NavBarGroup navBarGroup1;
        private DevExpress.XtraBars.BarButtonItem bnMergeOn;
        private DevExpress.XtraBars.BarButtonItem bnMergeOff;
        private DevExpress.XtraBars.PopupMenu popupMergeCells;
        private DevExpress.Utils.ImageCollection imageCollection2;
        private DevExpress.XtraGrid.Columns.GridColumn colQCManager;
        private DevExpress.XtraBars.BarButtonItem bindingBarBtn;
        private DevExpress.XtraBars.PopupMenu stdPopupMenu;
        private DevExpress.XtraBars.BarButtonItem createStdBarBtn;
        private DevExpress.XtraNavBar.NavBarControl navBarControl2;
        private DevExpress.XtraNavBar.NavBarGroup Userguidegrp;
        private DevExpress.XtraNavBar.NavBarGroupControlContainer UserguidegrpContainer;
        private DevExpress.XtraNavBar.NavBarGroupControlContainer beadlistgrpContainer;
        private DevExpress.XtraNavBar.NavBarGroup beadlistgrp;

        /// <summary>
        /// Internal, so other types in this assembly can read or replace the plate directly;
        /// Dispose drops this reference only inside the m_grpCalc check, so it is cleared only when
        /// the calculator field is still set.
        /// </summary>
        internal FactoryProduct.FenleLinData.FenleLinPlate m_plate;
        AQSChartController m_ChartController;
        FactoryProduct.Component m_eqArray;
        CSMLxAutoFillDlg m_autofillDlg;
        bool m_show;           // able to show curve with print button
        bool m_dirty;          // did the curve configuration changed
        bool m_recalc;
        /// <summary>
        /// The explicit false is the same as the default value of a bool field, so the form starts
        /// with this flag off.
        /// </summary>
        bool m_log = false;
        AQSGroupCalc m_grpCalc;
        AQPreferencesData m_Prefs;
        /// <summary>
        /// Declared among the state fields rather than with the other control fields, yet Dispose
        /// releases it in the same check, dispose and set-to-null way as the grids and chart.
        /// </summary>
        CSMLxWellGrid csmLxWellGrid1;
        /// <summary>
        /// Dictionary keyed by string with the default comparer, so lookups are ordinal and
        /// case-sensitive, and adding a key twice with Add throws while the indexer overwrites.
        /// </summary>
        Dictionary<String, int> m_SingleAnalytes;
        AQCurvePlotter m_plotter;
        bool m_isBB0;
        AQSThresholdController m_thresholdController;

        /// <summary>
        /// Follows the Dispose(bool) pattern. When disposing is true, it unhooks the static
        /// handlers, disposes each heavy control and sets its field to null, clears the calculator
        /// and plate references, and then disposes the components container. When disposing is
        /// false, only base.Dispose runs, because other managed objects may already be finalized on
        /// that path. Each release is guarded by a null check and followed by setting the field to
        /// null, so a second call skips the work already done.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Everything inside this block touches other managed objects, so it runs only when
            // Dispose is called explicitly or by the form closing, and never on the finalizer
            // path.
            if (disposing)
            {
                // Static events on CMGlobals keep a reference to each handler's target. Without
                // removing these two handlers, a closed form and its export manager would stay
                // reachable and keep getting update calls. A new delegate with the same target and
                // method removes the existing subscription. This must come before exportMgr1 is
                // set to null below, because building this delegate reads exportMgr1.
                // Mono disposes a closed MDI child twice; on the second call exportMgr1 is
                // already released and the handler already removed.
                if (exportMgr1 != null)
                    CMGlobals.OnUpdateExpMgr -= new UpdateDelegate(exportMgr1.PopulateFileList);
                // No null guard is needed here: the delegate is built from a method on this form
                // itself, not from a field that an earlier Dispose call may have cleared.
                CMGlobals.OnUpdatePrefs -= new UpdateDelegate(prefDlg_OnApply);

                // The chart view is disposed and its field is set to null. The null lets a
                // repeated Dispose call pass over it, and it also drops the form's reference so
                // the control can be collected even if something still holds the form.
                if (chartView1 != null)
                {
                    chartView1.Dispose();
                    chartView1 = null;
                }

                // Setting exportMgr1 to null is what makes the earlier guard skip the unsubscribe
                // and the dispose when Dispose runs again. Without it, the second call would
                // dispose the manager twice.
                if (exportMgr1 != null)
                {
                    exportMgr1.Dispose();
                    exportMgr1 = null;
                }

                // The grid views are released before their grid controls curveGridCtl and dataGrid
                // further down. Each is set to null, so the form no longer refers to a disposed
                // view.
                if (gridView1 != null)
                {
                    gridView1.Dispose();
                    gridView1 = null;
                }

                // Same check, dispose and set-to-null step as for gridView1, applied to the second
                // grid view.
                if (gridView2 != null)
                {
                    gridView2.Dispose();
                    gridView2 = null;
                }

                // Disposes the curve grid control after the views, then clears the field so later
                // calls see null.
                if ( curveGridCtl != null )
                {
                    curveGridCtl.Dispose();
                    curveGridCtl = null;
                }

                // Disposes the data grid control and clears the field, following the same pattern
                // as the curve grid.
                if ( dataGrid != null )
                {
                    dataGrid.Dispose();
                    dataGrid = null;
                }

                // Disposes the chart control and sets the field to null; like the others, a second
                // Dispose call finds null and does nothing here.
                if (chartControl1 != null)
                {
                    chartControl1.Dispose();
                    chartControl1 = null;
                }

                // Disposes the well grid and clears the field, so a second call does not reach a
                // disposed grid.
                if (csmLxWellGrid1 != null)
                {
                    csmLxWellGrid1.Dispose();
                    csmLxWellGrid1 = null;
                }

                // Only the references are dropped here; neither the calculator nor the plate is
                // disposed, so any resources they hold are left to whatever else owns them. Both
                // fields are cleared together under this one check on m_grpCalc.
                if (m_grpCalc != null) 
                {
                    m_grpCalc = null;
                    m_plate = null;
                }
            }

            // The container is disposed after all the named controls. The disposing test is
            // repeated here so the finalizer path still leaves the container alone.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Runs on both paths, so the XtraForm and Form cleanup, including releasing the window
            // handle, happens whether disposing is true or false.
            base.Dispose(disposing);
        }
    }
}
