using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraCharts;
using FactoryProduct.FenleLinData;
using MasterPlexPlus_Chart;
using MasterPlexPlus_Report;
using Xunit;
using static MasterPlexPlus.Tests.PlateData;
using static MasterPlexPlus.Tests.WindowDriver;

namespace MasterPlexPlus.Tests
{
    /// <summary>
    /// The Charts and Report tabs of the QT window on data/qt_curve.csv (see AQCalcTests.cs):
    /// after the 4PL fit A3 is Sample1 at conc 90, B1 Std1 at 10000, E3 "Diluted" at 200, and
    /// every well counts 50 beads.
    /// </summary>
    public partial class AQCalcTests
    {
        #region jobs

        [Fact]
        public void ChartTabDrawsThePickedWellsValuesInEachChartType()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = Curve(main);
                FenleLinPlate plate = Plate(main, child);
                Calculate(child, "4-PL Logistic");
                ChartView view = OpenChartTab(child);
                PickWells(view, plate, "A3", "B1", "E3");

                var expected = new Dictionary<string, double[]>
                {
                    // MFI from the file, rounded to 2 decimals.
                    { "Raw MFI", new[] { 2283.15, 19465.94, 5011.49 } },
                    { "Count", new[] { 50.0, 50.0, 50.0 } },
                    { "Concentration", new[] { 90.0, 10000.0, 200.0 } },
                };
                foreach (string type in new[] { "Well Group", "Single Analyte", "Group by Analyte", "Group by Sample name" })
                {
                    foreach (var data in expected)
                    {
                        Choose(view, type, data.Key, false);
                        // One chart a well for "Well Group", else one chart of all the wells.
                        Assert.Equal(type == "Well Group" ? 3 : 1, Charts(view).Count);
                        Dictionary<string, double> bars = Bars(view, type);
                        Assert.Equal(new[] { "Sample1(A3)", "Std1(B1)", "Diluted(E3)" }, bars.Keys);
                        Assert.Equal(data.Value, bars.Values.ToArray(), new Near(0.005));
                    }
                }

                // The wells picked again are dropped, and their chart with them.
                PickWells(view, plate, "A3", "B1", "E3");
                Assert.Empty(Charts(view));
                CloseWithout(child);
            }
        }

        [Fact]
        public void ChartTabReplicatesShowEachGroupsMeanAndSigma()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = Curve(main);
                FenleLinPlate plate = Plate(main, child);
                Calculate(child, "4-PL Logistic");
                ChartView view = OpenChartTab(child);
                PickWells(view, plate, "A3", "B1", "B2", "B3");

                // Sample1 (A3, B3: conc 90 and 110) is 100 ± √200, Std1 (B1, B2) 10000 ± 0; the
                // counts are 50 ± 0. Both standards wells make one group.
                double sigma = Math.Sqrt(200);
                Choose(view, "Well Group", "Concentration", true);
                Assert.Equal(new[] { "Selected analytes in group Unk001", "Selected analytes in group Std1_001" }, Charts(view).Select(c => c.Titles[0].Text));
                Assert.Equal(new[] { 100.0, 10000.0 }, Charts(view).Select(c => c.Series[0].Points.Single().Values[0]), new Near(0.005));
                Assert.Equal(new[] { 100 - sigma, 100 + sigma }, ErrorBar(Charts(view)[0], "IL-6"), new Near(1e-3));

                Choose(view, "Single Analyte", "Concentration", true);
                Assert.Equal(new Dictionary<string, double> { { "Unk001", 100 }, { "Std1_001", 10000 } }, Bars(view, "Single Analyte"));
                Assert.Equal(new[] { 100 - sigma, 100 + sigma }, ErrorBar(Charts(view).Single(), "Unk001"), new Near(1e-3));

                // The raw MFI of Sample1 (2283.151, 2813.201) is 2548.18 ± 530.05 / √2, not the
                // background-subtracted mean the window keeps for the group (2528.18).
                Choose(view, "Well Group", "Raw MFI", true);
                Assert.Equal(2548.18, Charts(view)[0].Series[0].Points.Single().Values[0], 2);
                Assert.Equal(new[] { 2548.176 - 374.8, 2548.176 + 374.8 }, ErrorBar(Charts(view)[0], "IL-6"), new Near(0.05));

                // The counts' mean and sigma are worked out over the group's wells.
                Choose(view, "Single Analyte", "Count", true);
                Assert.Equal(new Dictionary<string, double> { { "Unk001", 50 }, { "Std1_001", 50 } }, Bars(view, "Single Analyte"));
                Assert.Equal(new[] { 50.0, 50.0 }, ErrorBar(Charts(view).Single(), "Std1_001"));

                // The two "Group by" charts have no replicate view.
                Choose(view, "Group by Analyte", "Count", true);
                Assert.False(Field<CheckBox>(view, "replicateChk").Enabled);
                Assert.Equal(4, Charts(view).Single().Series.Count);
                CloseWithout(child);
            }
        }

        [Fact]
        public void ChartTabRedrawsARenamedAnalyte()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = Curve(main);
                FenleLinPlate plate = Plate(main, child);
                ChartView view = OpenChartTab(child);
                PickWells(view, plate, "A3", "B1");
                Choose(view, "Group by Sample name", "Raw MFI", false);

                // The analyte's name edited in the analyte list's menu.
                ChooseAnalyte(child, "IL-6");
                Field<DevExpress.XtraBars.BarEditItem>(child, "beadNameEdit").EditValue = "IL-6 new";

                Assert.Equal(new[] { "IL-6 new" }, Field<CheckedListBox>(view, "analyteLBx").CheckedItems.Cast<string>());
                Series series = Charts(view).Single().Series.Cast<Series>().Single();
                Assert.Equal("IL-6 new", series.Name);
                Assert.Equal(new[] { 2283.15, 19465.94 }, series.Points.Select(p => p.Values[0]), new Near(0.005));
                CloseWithout(child);
            }
        }

        [Fact]
        public void ReportTabMakesTheReportOfASavedTemplateFromThePlate()
        {
            string name = "AQCalcTests " + Guid.NewGuid().ToString("N");
            using (MLxMainForm main = NewMain())
            {
                Form child = Curve(main);
                Calculate(child, "4-PL Logistic");
                try
                {
                    SaveReportTemplate(main, name, "Well", "Sample name", "MFI", "Concentration");

                    // The tab lists the template once the designer has closed.
                    ExportMgr manager = OpenReportTab(child);
                    DataGridView list = Field<DataGridView>(manager, "gridTemplates");
                    list.CurrentCell = list.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["colName"].Value == name).Cells[0];
                    Field<Button>(manager, "bnReport").PerformClick();
                    Application.DoEvents();

                    CustomReportFrm preview = Application.OpenForms.OfType<CustomReportFrm>().Single();
                    List<string[]> rows = ReportRows(preview);
                    preview.Close();
                    Application.DoEvents();
                    Assert.Contains(rows, r => r.SequenceEqual(new[] { "Well", "Sample name", "MFI", "Concentration" }));
                    Assert.Contains(rows, r => r.SequenceEqual(new[] { "Analytes: IL-6" }));
                    Assert.Contains(rows, r => r.SequenceEqual(new[] { "A3", "Sample1", "2283.15", "90.00" }));
                    Assert.Contains(rows, r => r.SequenceEqual(new[] { "B1", "Std1", "19465.94", "10000.00" }));
                    Assert.Contains(rows, r => r.SequenceEqual(new[] { "E3", "Diluted", "5011.49", "200.00" }));
                    Assert.Equal(21 + 2, rows.SkipWhile(r => r[0] != "Well").Count());
                    string[] header = rows.First(r => r.Contains("Plate name: "));
                    Assert.Equal("Curve", header[Array.IndexOf(header, "Plate name: ") + 1]);
                }
                finally
                {
                    System.IO.File.Delete(Path.Combine(MLxMainForm.ReportTemplatePath, name + ".xml"));
                }
                CloseWithout(child);
            }
        }

        [Fact]
        public void ReportTabExportsThePlateWithItsCurveImages()
        {
            string file = Path.Combine(Path.GetTempPath(), "AQCalcTests " + Guid.NewGuid().ToString("N") + ".xml");
            using (MLxMainForm main = NewMain())
            {
                Form child = Curve(main);
                Calculate(child, "4-PL Logistic");
                ExportMgr manager = OpenReportTab(child);
                try
                {
                    OnDialog(f => f.GetType().Name == "DialogForm", dlg => SaveAs(dlg, file));
                    Field<Button>(manager, "bnExport").PerformClick();
                    Done();

                    XmlDocument doc = new XmlDocument();
                    doc.Load(file);
                    // A3's bead: MFI (key 14) and concentration (1048580) of the plate.
                    XmlNode a3 = doc.SelectSingleNode("//K_27[K_25='A3']/..");
                    Assert.Equal("2283.151", a3.SelectSingleNode("K_10/K_11/K_14").InnerText);
                    Assert.Equal(90.0, double.Parse(a3.SelectSingleNode("K_10/K_11/K_1048580").InnerText, System.Globalization.CultureInfo.InvariantCulture), 3);
                    // The window adds the standard curve of each analyte as a bitmap.
                    XmlNode curve = doc.SelectSingleNode("//StdCurveImage/BeadInfo[@beadname='IL-6']/StdGroup");
                    Assert.Equal("0", curve.Attributes["groupid"].Value);
                    Assert.Equal("BM", new string(Convert.FromBase64String(curve.InnerText).Take(2).Select(b => (char)b).ToArray()));
                }
                finally
                {
                    System.IO.File.Delete(file);
                }
                CloseWithout(child);
            }
        }

        [Fact]
        public void ReportTabAsksForATemplateWhenNoneIsChosen()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = Curve(main);
                ExportMgr manager = OpenReportTab(child);
                Field<DataGridView>(manager, "gridTemplates").CurrentCell = null;
                string message = null;
                OnDialog(IsMessageBox, box => { message = MessageText(box); ClickText(box, "OK"); });
                Field<Button>(manager, "bnReport").PerformClick();
                Done();
                Assert.Equal("Please select a report template", message);
                Assert.Empty(Application.OpenForms.OfType<ReportMainForm>());
                CloseWithout(child);
            }
        }

        #endregion

        #region the chart tab

        /// <summary>Opens the Charts tab and returns its view.</summary>
        private static ChartView OpenChartTab(Form child)
        {
            Field<DevExpress.XtraTab.XtraTabControl>(child, "mainTabCtl").SelectedTabPage = Field<DevExpress.XtraTab.XtraTabPage>(child, "chartTabPage");
            return Field<ChartView>(child, "chartView1");
        }

        /// <summary>Picks the wells on the view's mini plate, as clicks on them do.</summary>
        private static void PickWells(ChartView view, FenleLinPlate plate, params string[] addresses)
        {
            Invoke(Field<Control>(view, "miniPlate"), "Toggle", addresses.Select(a => Wid(plate, a)).ToList());
        }

        /// <summary>Chooses chart type, data type and the replicate box in the view's selectors.</summary>
        private static void Choose(ChartView view, string chartType, string dataType, bool replicates)
        {
            Field<ComboBox>(view, "chartTypeCBx").SelectedItem = chartType;
            Field<ComboBox>(view, "dataTypeCBx").SelectedItem = dataType;
            CheckBox replicate = Field<CheckBox>(view, "replicateChk");
            if (replicate.Enabled)
                replicate.Checked = replicates;
        }

        /// <summary>The charts the view shows.</summary>
        private static List<ChartControl> Charts(ChartView view)
        {
            return Field<List<ChartControl>>(view, "m_Charts");
        }

        /// <summary>
        /// The bars of the analyte IL-6 the view shows, by well ("Sample1(A3)") or group: a
        /// "Well Group" chart is a well (named in its title), a "Group by Analyte" series is a
        /// well, else a point is.
        /// </summary>
        private static Dictionary<string, double> Bars(ChartView view, string chartType)
        {
            Dictionary<string, double> bars = new Dictionary<string, double>();
            foreach (ChartControl chart in Charts(view))
            {
                foreach (Series series in chart.Series.Cast<Series>().Where(s => !(s.View is StockSeriesView)))
                {
                    foreach (SeriesPoint point in series.Points)
                    {
                        string analyte = chartType == "Group by Sample name" ? series.Name : chartType == "Single Analyte" ? chart.Titles[0].Text : point.Argument;
                        Assert.Contains("IL-6", analyte);
                        string well = chartType == "Well Group" ? chart.Titles[0].Text.Split(' ').Last() : chartType == "Group by Analyte" ? series.Name : point.Argument;
                        bars.Add(well, point.Values[0]);
                    }
                }
            }
            return bars;
        }

        /// <summary>The low and high end of the error bar drawn at the argument.</summary>
        private static double[] ErrorBar(ChartControl chart, string argument)
        {
            Series errors = chart.Series.Cast<Series>().Single(s => s.View is StockSeriesView);
            // Two stock points an argument: low..high, then open and close at the high end.
            double[] span = errors.Points.First(p => p.Argument == argument).Values;
            return new[] { span[0], span[1] };
        }

        private class Near : IEqualityComparer<double>
        {
            private readonly double tolerance;
            public Near(double tolerance) { this.tolerance = tolerance; }
            public bool Equals(double x, double y) { return Math.Abs(x - y) <= tolerance; }
            public int GetHashCode(double d) { return 0; }
        }

        #endregion

        #region the report tab

        private static ExportMgr OpenReportTab(Form child)
        {
            Field<DevExpress.XtraTab.XtraTabControl>(child, "mainTabCtl").SelectedTabPage = Field<DevExpress.XtraTab.XtraTabPage>(child, "reportTabPage");
            return Field<ExportMgr>(child, "exportMgr1");
        }

        /// <summary>
        /// Saves a template from Tools ▸ Report Designer on the window's plate: grouped by analytes
        /// then wells (the first level clicked once, the second twice), with those columns.
        /// </summary>
        private static void SaveReportTemplate(MLxMainForm main, string name, params string[] columns)
        {
            ReportMainForm designer = main.OpenReportDesigner(null);
            TableLayout layout = Field<TableLayout>(designer, "m_ComponentLayout");
            Invoke(layout.groupOrder1, "OnClick", EventArgs.Empty);
            Invoke(layout.groupOrder2, "OnClick", EventArgs.Empty);
            Invoke(layout.groupOrder2, "OnClick", EventArgs.Empty);
            for (int i = 0; i < columns.Length; i++)
            {
                if (i > 0)
                    layout.AddColumn();
                layout.SetColItem(i, columns[i]);
            }
            OnDialog(f => f is TemplateSaveDlg, f =>
            {
                f.Controls.Find("txtName", true).Single().Text = name;
                ((Button)f.Controls.Find("bnOK", true).Single()).PerformClick();
            });
            Field<Button>(designer, "bnSaveAsTemplate").PerformClick();
            Done();
            designer.Close();
        }

        /// <summary>The printed rows of the report, one array a row (its CSV export).</summary>
        private static List<string[]> ReportRows(CustomReportFrm preview)
        {
            string csv = Path.GetTempFileName();
            try
            {
                preview.PrintingSystem.ExportToCsv(csv);
                return System.IO.File.ReadAllLines(csv).Select(l => l.Split(',')).ToList();
            }
            finally
            {
                System.IO.File.Delete(csv);
            }
        }

        #endregion
    }
}
