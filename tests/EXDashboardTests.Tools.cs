/*
 * Drives the EX plate window through its report, preferences, QC and chart tools on ex_layout.csv.
 * Each test opens a main form with NewMain, opens the plate, then works the window's controls
 * found by field name, and checks written files, grid texts or the plate's stored values. A modal
 * dialog is answered by a handler queued with OnDialog before the click that raises it, and Done
 * waits for the queued handlers to run. Tests that write a shared template, preference file or
 * export restore or delete it in a finally block, so one run does not change what the next sees.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using MasterPlexPlus_Report;
using MasterPlexPlus_UIControls;
using Xunit;
using static MasterPlexPlus.Tests.PlateData;
using static MasterPlexPlus.Tests.WindowDriver;

namespace MasterPlexPlus.Tests
{
    /// <summary>
    /// The EX window's tools on data/ex_layout.csv: the report tab's export manager, the
    /// preferences, QC thresholding, and the error bars of the
    /// control/treatment chart.
    /// </summary>
    public partial class EXDashboardTests
    {
        /// <summary>
        /// Value indexes handed to Num and Value; the asserts below read the group's MFI standard
        /// deviation, MFI average and the outlier flag through them.
        /// </summary>
        const int MfiStdev = 158, MfiAvg = 305, Outlier = 343;

        #region jobs

        /// <summary>
        /// A template saved from Tools ▸ Report Designer appears on the report tab; the report
        /// built from it holds the plate's MFIs and the preview exports it.
        /// </summary>
        [Fact]
        public void ReportTabBuildsTheReportOfASavedTemplateAndExportsIt()
        {
            // A fresh name for each run keeps the template and CSV from meeting earlier runs'
            // files and lets the finally block delete exactly them.
            string name = "EXDashboardTests " + Guid.NewGuid().ToString("N");
            // The template goes into the program's shared template folder, which is why it must be
            // deleted even when an assert fails.
            string template = Path.Combine(MLxMainForm.ReportTemplatePath, name + ".xml");
            string csv = Path.Combine(Path.GetTempPath(), name + ".csv");
            try
            {
                using (MLxMainForm main = NewMain())
                {
                    Form child = main.OpenPlate(Ex(main), File("ex_layout.csv"));
                    ReportMainForm designer = main.OpenReportDesigner(null);
                    TableLayout layout = Field<TableLayout>(designer, "m_ComponentLayout");
                    // Analytes, then (Replicates,) Wells.
                    Raise(layout.groupOrder1, "OnClick", EventArgs.Empty);
                    // The second order button is clicked twice to reach the grouping named in the
                    // comment above; changing the count changes how the report groups its rows.
                    Raise(layout.groupOrder2, "OnClick", EventArgs.Empty);
                    Raise(layout.groupOrder2, "OnClick", EventArgs.Empty);
                    // Column 0 shows the well and a second column is added for MFI, so each data
                    // row of the exported CSV is a pair such as "B1,100.00".
                    layout.SetColItem(0, "Well");
                    layout.AddColumn();
                    layout.SetColItem(1, "MFI");
                    // Queued before the save button because the template dialog is modal; the
                    // handler types the name and presses OK itself.
                    OnDialog(f => f is TemplateSaveDlg, f =>
                    {
                        Find(f, "txtName").Text = name;
                        ((Button)f.Controls.Find("bnOK", true).Single()).PerformClick();
                    });
                    Field<Button>(designer, "bnSaveAsTemplate").PerformClick();
                    Done();
                    designer.Close();

                    Field<XtraTabControl>(child, "xtraTabControl1").SelectedTabPage = Field<XtraTabPage>(child, "xtraTabExport");
                    Control manager = Field<Control>(child, "exportMgr1");
                    DataGridView list = Field<DataGridView>(manager, "gridTemplates");
                    // Selects the saved template's row; Single fails if the template was not
                    // listed or appears twice.
                    list.CurrentCell = list.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["colName"].Value == name).Cells[0];
                    Field<SimpleButton>(manager, "bnReport").PerformClick();
                    // Lets the preview form open before OpenForms is searched for it.
                    Application.DoEvents();

                    CustomReportFrm preview = Application.OpenForms.OfType<CustomReportFrm>().Single();
                    OnDialog(f => f.GetType().Name == "DialogForm", dlg => SaveAs(dlg, csv));
                    // The export item is found by its text across every tool strip of the preview.
                    Descendants(preview).OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).Single(i => i.Text == "Export CSV").PerformClick();
                    Done();
                    preview.Close();
                    Application.DoEvents();

                    // Each line is split on commas so rows compare cell by cell; the analyte
                    // headers come out as one-cell rows.
                    string[][] rows = System.IO.File.ReadAllLines(csv).Select(l => l.Split(',')).ToArray();
                    Assert.Contains(rows, r => r.SequenceEqual(new[] { "Analytes: IL-6" }));
                    // IL-6 MFI of B1 is 100 and of E1 500; GAPDH's C2 reads 1100, checked under
                    // its own header.
                    Assert.Contains(rows, r => r.SequenceEqual(new[] { "B1", "100.00" }));
                    Assert.Contains(rows, r => r.SequenceEqual(new[] { "E1", "500.00" }));
                    Assert.Contains(rows, r => r.SequenceEqual(new[] { "Analytes: GAPDH" }));
                    Assert.Contains(rows, r => r.SequenceEqual(new[] { "C2", "1100.00" }));
                    CloseWithout(child);
                }
            }
            finally
            {
                // Deleting a file that was never written does not throw, so cleanup runs whether
                // the test got that far or not.
                System.IO.File.Delete(template);
                System.IO.File.Delete(csv);
            }
        }

        /// <summary>
        /// The number format chosen in the window's preferences is applied to the open window's
        /// grid and read back by the next window; the plate's threshold (MFI below 150) marks
        /// the wells under it.
        /// </summary>
        [Fact]
        public void PreferencesAreAppliedToTheOpenWindowAndReadByTheNext()
        {
            // The preferences file all EX windows read; its backslashes are turned into the
            // platform's separator.
            string file = Path.Combine((CMGlobals.g_CommonPath + "\\Data\\EX\\platepreferences\\").Replace('\\', Path.DirectorySeparatorChar), "EXPrefs.xml");
            // The file's bytes are kept so the finally block can put them back; null means no file
            // existed and it is deleted instead.
            byte[] saved = System.IO.File.Exists(file) ? System.IO.File.ReadAllBytes(file) : null;
            try
            {
                using (MLxMainForm main = NewMain())
                {
                    Form child = main.OpenPlate(Ex(main), File("ex_layout.csv"));
                    // A format other than the one kept from earlier runs.
                    string format = Shown(child, "B1") == "100.000" ? "F1" : "F3";
                    OnDialog(f => f.Text == "Preferences", dlg =>
                    {
                        Field<ComboBoxEdit>(dlg, "formatCbx").SelectedItem = format;
                        Field<CheckEdit>(dlg, "showThreshChk").Checked = true;
                        Field<ComboBoxEdit>(dlg, "threshTypeCbx").SelectedItem = "MFI";
                        Field<ComboBoxEdit>(dlg, "threshOpCbx").SelectedItem = "<";
                        // With "<" and 150, every well whose MFI is below 150 is marked.
                        Field<SpinEdit>(dlg, "threshValueSpin").Value = 150;
                        Field<SimpleButton>(dlg, "okBtn").PerformClick();
                    });
                    Click(child, "Preferences_BarButton");
                    Done();
                    // F1 gives "100.0" and F3 "100.000", so B1 shows the chosen format without
                    // reopening the window.
                    Assert.Equal(100.0.ToString(format), Shown(child, "B1"));
                    // IL-6: A1 10, A2 20, B1 100, B2 110 are below 150; C1 200, E1 500 are not.
                    Assert.Equal(new[] { true, true, true, true, false, false },
                        new[] { "A1", "A2", "B1", "B2", "C1", "E1" }.Select(w => ((CSMLxWellGridCell)Cell(child, w)).ShowOutlier));

                    // A second window on the same file reads the saved preferences, so E1's 500
                    // appears in the same format.
                    Form next = main.OpenPlate(Ex(main), File("ex_layout.csv"));
                    Assert.Equal(500.0.ToString(format), Shown(next, "E1"));
                    CloseWithout(next);
                    CloseWithout(child);
                }
            }
            finally
            {
                // Restores the earlier preferences so later tests and runs start from them.
                if (saved != null)
                    System.IO.File.WriteAllBytes(file, saved);
                else
                    System.IO.File.Delete(file);
            }
        }

        /// <summary>
        /// QC from the bar with a manual raw-MFI range of 105..1000 for IL-6 marks the wells
        /// outside it and, with "set outlier", leaves them out of their group's statistics; the
        /// report tab's XML export carries the settings.
        /// </summary>
        [Fact]
        public void QcThresholdFromTheBarFlagsAndSetsOutliersOutOfRange()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = main.OpenPlate(Ex(main), File("ex_layout.csv"));
                FenleLinPlate plate = Plate(main, child);
                Mark(child, "barButt_C", "B1", "B2");
                Mark(child, "barBut_T", "C1", "C2");
                // Before QC the control group B1, B2 averages (100 + 110) / 2 = 105, the same
                // number used as the lower bound.
                Assert.Equal(105, Num(plate, "B2", MfiAvg));
                OnDialog(f => f.Text == "Quality Control Manager", dlg =>
                {
                    CheckEdit mfi = Field<CheckEdit>(dlg, "checkEdit1");
                    // Guards that checkEdit1 really is the raw-MFI switch the range below belongs
                    // to.
                    Assert.Equal("Raw MFI", mfi.Text);
                    mfi.Checked = true;
                    // With 105..1000, B1 at 100 falls below while B2 at 110 stays inside.
                    Field<TextEdit>(dlg, "lower1").Text = "105";
                    Field<TextEdit>(dlg, "upper1").Text = "1000";
                    Field<CheckEdit>(dlg, "showChkEdit").Checked = true;
                    Field<CheckEdit>(dlg, "setOutlierChkEdit").Checked = true;
                    Field<SimpleButton>(dlg, "applyBtn").PerformClick();
                    OnDialog(IsMessageBox, box => ClickText(box, "OK"));
                    // Posted with BeginInvoke so OK is pressed after this handler returns, leaving
                    // the queued message-box handler to answer a box raised meanwhile.
                    dlg.BeginInvoke((Action)(() => Field<SimpleButton>(dlg, "okBtn").PerformClick()));
                });
                Click(child, "qualityBarBtn");
                Done();
                // IL-6: A1 10, A2 20, B1 100 are below 105; B2 110, C1 200, E1 500 are inside.
                string[] wells = { "A1", "A2", "B1", "B2", "C1", "E1" };
                Assert.Equal(new[] { true, true, true, false, false, false }, wells.Select(w => ((CSMLxWellGridCell)Cell(child, w)).ShowOutlier));
                // The stored outlier flag is 1 exactly for the wells outside the range.
                Assert.Equal(new[] { 1, 1, 1, 0, 0, 0 }, wells.Select(w => Convert.ToInt32(Value(BeadSet(plate, w, "IL-6"), Outlier))));
                // GAPDH's B1 keeps flag 0 because the range was set for IL-6 only.
                Assert.Equal(0, Convert.ToInt32(Value(BeadSet(plate, "B1", "GAPDH"), Outlier)));
                // The control group keeps only B2.
                Assert.Equal(110, Num(plate, "B1", MfiAvg));

                // The report tab's XML export carries the settings.
                string xml = Path.Combine(Path.GetTempPath(), "EXDashboardTests " + Guid.NewGuid().ToString("N") + ".xml");
                // The exported XML is deleted in the finally block even when an assert fails.
                try
                {
                    Field<XtraTabControl>(child, "xtraTabControl1").SelectedTabPage = Field<XtraTabPage>(child, "xtraTabExport");
                    OnDialog(f => f.GetType().Name == "DialogForm", dlg => SaveAs(dlg, xml));
                    Field<SimpleButton>(Field<Control>(child, "exportMgr1"), "bnExport").PerformClick();
                    Done();
                    System.Xml.Linq.XElement qc = System.Xml.Linq.XDocument.Load(xml).Root.Element("QCManager");
                    Assert.Equal("EXThresholdController", (string)qc.Element("globalSetting").Attribute("PlateType"));
                    // The BeadInfo with beadid "0" is the entry that holds the manual method set
                    // in the dialog.
                    System.Xml.Linq.XElement manual = qc.Elements("BeadInfo").Single(b => (string)b.Attribute("beadid") == "0").Element("Method");
                    Assert.Equal("True", (string)manual.Attribute("enabled"));
                    System.Xml.Linq.XElement range = manual.Elements("Type").Single(t => (string)t.Attribute("name") == "Raw MFI");
                    // Low and high are read as strings, so the export must write them exactly as
                    // typed.
                    Assert.Equal(new[] { "105", "1000" }, new[] { (string)range.Attribute("low"), (string)range.Attribute("high") });
                }
                finally
                {
                    System.IO.File.Delete(xml);
                }
                CloseWithout(child);
            }
        }

        /// <summary>
        /// The control/treatment chart draws each control group's treatment wells with a bar of
        /// their mean ± standard deviation, the same standard deviation the program gives the
        /// treatment group: C1, C2 read 200 and 220, mean 210, SD 20 / √2 = 14.14.
        /// </summary>
        [Fact]
        public void ControlTreatmentChartBarsAreTheTreatmentMeanPlusMinusItsSd()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = main.OpenPlate(Ex(main), File("ex_layout.csv"));
                FenleLinPlate plate = Plate(main, child);
                Mark(child, "barButt_C", "B1", "B2");
                Mark(child, "barBut_T", "C1", "C2");
                Select(child, "B1", "C1");
                Click(child, "barBut_LinkGrp");
                // A second control with a single treatment well (D2, 400): no spread.
                Mark(child, "barButt_C", "D1");
                Mark(child, "barBut_T", "D2");
                Select(child, "D1", "D2");
                Click(child, "barBut_LinkGrp");
                ChooseAnalyte(child, plate, "IL-6");
                Control chart = Drop(child, "Control Treatment Chart", 1);
                DevExpress.XtraCharts.ChartControl plot = Descendants(chart).OfType<DevExpress.XtraCharts.ChartControl>().First();

                // C1, C2 read 200 and 220: deviations ±10 give a sample SD of √((100 + 100) / 1) =
                // 14.14, that is 20 / √2.
                double sd = 20 / Math.Sqrt(2);
                Assert.Equal(sd, Num(plate, "C1", MfiStdev), 6);
                DevExpress.XtraCharts.Series bars = plot.Series.Cast<DevExpress.XtraCharts.Series>().Single(s => s.View is DevExpress.XtraCharts.StockSeriesView);
                // Each control group yields two points, so both the group's argument and their
                // count are checked.
                Assert.Equal(new[] { "Ctrl001", "Ctrl001", "Ctrl002", "Ctrl002" }, bars.Points.Cast<DevExpress.XtraCharts.SeriesPoint>().Select(p => p.Argument));
                foreach (DevExpress.XtraCharts.SeriesPoint bar in bars.Points)
                {
                    // Ctrl002 has only D2 at 400, so its bar collapses to the mean with no spread.
                    double mean = bar.Argument == "Ctrl001" ? 210 : 400, spread = bar.Argument == "Ctrl001" ? sd : 0;
                    // The first two values are the bar's ends; Min and Max make the check
                    // independent of their order.
                    Assert.Equal(mean - spread, bar.Values.Take(2).Min(), 6);
                    Assert.Equal(mean + spread, bar.Values.Take(2).Max(), 6);
                }
                CloseWithout(child);
            }
        }

        /// <summary>
        /// The chart tab draws the picked wells' values (IL-6 MFI of B1, C1: 100, 200; their
        /// counts 52, 54) and no chart once every well is unpicked again.
        /// </summary>
        [Fact]
        public void ChartTabChartsThePickedWellsAndNoneWhenAllAreUnpicked()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = main.OpenPlate(Ex(main), File("ex_layout.csv"));
                Field<XtraTabControl>(child, "xtraTabControl1").SelectedTabPage = Field<XtraTabPage>(child, "chartTabPage");
                Control view = Field<Control>(child, "chartView1");
                Field<ComboBox>(view, "chartTypeCBx").SelectedItem = "Group by Analyte";
                Control wells = Field<Control>(view, "miniPlate");
                // Toggle is found by reflection at any visibility; the list picks the two wells
                // whose values are read below.
                wells.GetType().GetMethod("Toggle", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(wells, new object[] { new List<int> { 13, 25 } });
                // Reads the first value of the first point of every series on every chart, and is
                // called again after each change.
                Func<IEnumerable<double>> values = () => Field<List<DevExpress.XtraCharts.ChartControl>>(view, "m_Charts")
                    .SelectMany(c => c.Series.Cast<DevExpress.XtraCharts.Series>()).Select(s => s.Points[0].Values[0]);
                Assert.Equal(new[] { 100.0, 200.0 }, values());
                Field<ComboBox>(view, "dataTypeCBx").SelectedItem = "Count";
                // Switching the data type to Count redraws the same two wells with their counts.
                Assert.Equal(new[] { 52.0, 54.0 }, values());

                // Toggling the same two wells again unpicks them, leaving no well chosen.
                wells.GetType().GetMethod("Toggle", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(wells, new object[] { new List<int> { 13, 25 } });
                Assert.Empty(values());
                CloseWithout(child);
            }
        }

        #endregion
    }
}
