/*
 * Drives the QT window through the main form on qt_curve.csv and checks its results. Each test
 * opens a fresh main form, lays out the plate with Curve and fits it with Calculate or BestFit. It
 * then reads values back from the plate's component tree (Std, Model, Param) or, by reflection,
 * from the grids' row objects (DataRows, Row, Prop). Dialogs and message boxes are answered by
 * OnDialog handlers set up before the action that shows them, and Done follows that action. Every
 * test closes its plate window with CloseWithout inside the main form's using block, and exports
 * go to a fresh temporary folder deleted in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using MasterPlexPlus_AQ;
using MasterPlexPlus_AQ.AQData;
using MasterPlexPlus_UIControls;
using Xunit;
using static MasterPlexPlus.Tests.PlateData;
using static MasterPlexPlus.Tests.WindowDriver;

namespace MasterPlexPlus.Tests
{
    /// <summary>
    /// Calculations of the QT window (MasterPlexPlus_AQ) on data/qt_curve.csv: IL-6 with background in A1-A2,
    /// seven standards in duplicate in B1-H2 (10000 down to 2.44, factor 4) whose MFI follow the 4PL
    /// d + (a - d) / (1 + (x / c)^b) with a = 20, b = 1.2, c = 500, d = 20000, and unknowns:
    /// A3 and B3 one sample (conc 90 and 110), C3 above the curve's top, D3 below its bottom, E3 conc 200.
    /// </summary>
    public partial class AQCalcTests
    {
        /// <summary>
        /// Keys read through GetChildByKey and Value: WellAttr selects a well's attribute child,
        /// and WellType, Dilution and Outlier are values read under such children.
        /// </summary>
        const int WellType = 21, WellAttr = 27, Dilution = 26, Outlier = 343;

        #region jobs

        /// <summary>
        /// Fits the 4PL with a dilution of 10 on E3, then checks the fitted parameters and the data
        /// tab's concentrations for standards, one sample, wells off the curve and the diluted
        /// well.
        /// </summary>
        [Fact]
        public void CalculateFitsThe4PLAndGivesConcentrations()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = Curve(main);
                FenleLinPlate plate = Plate(main, child);
                // Showing the Dilution measure first makes the in-cell edit of E3 set the well's
                // dilution, so E3's conc 200 is reported as 200 × 10 = 2000.
                ShowMeasure(child, "Dilution");
                EditCell(child, "E3", "10");
                Assert.Equal("All calculations were completed successfully. ", Calculate(child, "4-PL Logistic"));

                // The background (20) is subtracted before the fit: a = 0, d = 19980.
                Component model = Model(plate, 0);
                // A precision of 0 compares whole numbers after rounding; b is compared to two
                // decimals.
                Assert.Equal(0.0, Param(model, "a"), 0);
                Assert.Equal(1.2, Param(model, "b"), 2);
                Assert.Equal(500.0, Param(model, "c"), 0);
                Assert.Equal(19980.0, Param(model, "d"), 0);

                List<object> rows = DataRows(child);
                // One well per standard, alternating columns. Each must give back its own
                // concentration, so Con divided by Std rounds to 1.00. Both are strings parsed
                // with the invariant culture, so the machine's decimal separator does not matter.
                foreach (string well in new[] { "B1", "C2", "D1", "E2", "F1", "G2", "H1" })
                {
                    object r = Row(rows, well);
                    Assert.Equal(1.0, double.Parse(Prop<string>(r, "Con"), CultureInfo.InvariantCulture) / double.Parse(Prop<string>(r, "Std"), CultureInfo.InvariantCulture), 2);
                }
                // A3 and B3 form one sample with conc 90 and 110. Their mean is 100, and the
                // standard deviation is sqrt((10² + 10²) / (2 − 1)) = sqrt(200) ≈ 14.14, the n − 1
                // form (dividing by n would give 10). The CV is 14.14 / 100 × 100 ≈ 14.14.
                object a3 = Row(rows, "A3");
                Assert.Equal(90.0, double.Parse(Prop<string>(a3, "Con"), CultureInfo.InvariantCulture), 0);
                // ConAvg, ConStdev and ConCv are read as doubles, while Con is a string.
                Assert.Equal(100.0, Prop<double>(a3, "ConAvg"), 0);
                Assert.Equal(Math.Sqrt(200), Prop<double>(a3, "ConStdev"), 0);
                Assert.Equal(Math.Sqrt(200) / 100 * 100, Prop<double>(a3, "ConCv"), 0);
                // Off-curve wells are reported as text prefixed ">" or "<", so they are not parsed
                // as numbers.
                Assert.StartsWith(">", Prop<string>(Row(rows, "C3"), "Con"));
                Assert.StartsWith("<", Prop<string>(Row(rows, "D3"), "Con"));
                Assert.Equal(2000.0, double.Parse(Prop<string>(Row(rows, "E3"), "Con"), CultureInfo.InvariantCulture), 0);
                CloseWithout(child);
            }
        }


        /// <summary>
        /// Compares a plain 4PL fit with Best fit on the same plate, then breaks the curve and
        /// checks that Best fit names the analyte in its warning.
        /// </summary>
        [Fact]
        public void BestFitKeepsTheLowestErrorAndListsPoorCurves()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = Curve(main);
                FenleLinPlate plate = Plate(main, child);
                Calculate(child, "4-PL Logistic");
                // The value under key 1048627 of the first standard after the 4PL fit, kept to
                // compare against after Best fit.
                double rmse4pl = Convert.ToDouble(Value(Std(plate, 0), 1048627));

                // The default rule (0) keeps the trial with the lowest RMSE: a logistic fits these
                // standards at least as well as the 4PL, and no curve is under R² 0.9.
                Assert.Equal("All calculations were completed successfully. \n\n", BestFit(child));
                // Best fit may switch the model, but only to one of these two logistic equations.
                Assert.Contains(Prop<string>(Model(plate, 0), "EquationName"), new[] { "4-PL Logistic", "5-PL Logistic" });
                // The tolerance of 1e-6 allows for rounding between the two fits.
                Assert.True(Convert.ToDouble(Value(Std(plate, 0), 1048627)) <= rmse4pl + 1e-6);
                Assert.True(Convert.ToDouble(Value(Std(plate, 0), 1048625)) >= 0.99);

                // The top standard given the lowest concentration breaks the curve.
                ShowMeasure(child, "Standards");
                // With Standards shown, the edit sets B1's standard concentration. 2 is below H's
                // 2.44, so the highest MFI now has the lowest concentration.
                EditCell(child, "B1", "2");
                string message = BestFit(child);
                // The message names the failing criterion and the analyte.
                Assert.Contains("(RSquare < 0.9)", message);
                Assert.Contains("IL-6-->", message);
                CloseWithout(child);
            }
        }


        /// <summary>
        /// Checks the curve tab's standards table, the chart with linked unknowns, and the chart's
        /// exports.
        /// </summary>
        [Fact]
        public void CurveTabShowsTheStandardsTableAndChartAndExportsIt()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = Curve(main);
                Calculate(child, "4-PL Logistic");
                // The curve tab is selected before gridView1, its standards table, is read.
                Field<DevExpress.XtraTab.XtraTabControl>(child, "mainTabCtl").SelectedTabPage = Field<DevExpress.XtraTab.XtraTabPage>(child, "curveTabPage");

                GridView table = Field<GridView>(child, "gridView1");
                List<AQGridRecord> points = Enumerable.Range(0, table.RowCount).Select(i => (AQGridRecord)table.GetRow(i)).ToList();
                // 14 rows: seven standards in duplicate.
                Assert.Equal(14, points.Count);
                AQGridRecord h1 = points.Single(r => r.Addr == "H1");
                // H1's concentration is 10000 / 4^6 = 2.44140625. The 4PL gives about 53.6 there,
                // and 53.6 − 20 background = 33.6.
                Assert.Equal(53.6, h1.Mfi, 2);
                Assert.Equal(33.6, h1.MfiBkgSub, 2);
                Assert.Equal(2.44, h1.Expected, 2);
                Assert.Equal("2.44", h1.Con);
                Assert.True(points.All(r => r.Rec == "100.00"));

                // The unknowns linked to the curve are drawn once the box is checked.
                Select(child, "B1", "A3", "B3", "E3");
                Click(child, "linkBarBtn");
                Field<CheckEdit>(child, "UnkChkEdit").Checked = true;
                DevExpress.XtraCharts.ChartControl chart = Field<DevExpress.XtraCharts.ChartControl>(child, "chartControl1");
                // The fitted line, the replicate bars, the 7 standards and the 3 linked unknowns.
                Assert.Equal(new[] { "LineSeriesView", "StockSeriesView", "PointSeriesView", "PointSeriesView" },
                    chart.Series.Cast<DevExpress.XtraCharts.Series>().Select(x => x.View.GetType().Name));
                // The fitted line's point count is not checked. The other series must hold 14
                // replicate points, 7 standards and 3 unknowns.
                Assert.Equal(new[] { 14, 7, 3 }, chart.Series.Cast<DevExpress.XtraCharts.Series>().Skip(1).Select(x => x.Points.Count));

                // The GUID keeps the folder unique per run. The finally block removes it with its
                // contents even when an assertion fails.
                string dir = Path.Combine(Path.GetTempPath(), "AQCalcTests " + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(dir);
                try
                {
                    // Each tuple holds the SaveAs filter index, the extension and the file's
                    // expected first characters: the PNG and PDF signatures, and an opening tag
                    // for HTML.
                    foreach (var export in new[] { Tuple.Create(2, "png", "\x89PNG"), Tuple.Create(4, "pdf", "%PDF"), Tuple.Create(3, "html", "<") })
                    {
                        string file = Path.Combine(dir, "curve." + export.Item2);
                        OnDialog(f => f.GetType().Name == "DialogForm", dlg => SaveAs(dlg, file, export.Item1));
                        // The popup item's handler is called directly with a null sender and null
                        // args.
                        Invoke(child, "chartPopupExport_ItemClick", null, null);
                        Done();
                        // Each byte becomes the char of the same code, so 0x89 matches the "\x89"
                        // in the PNG signature.
                        string head = new string(System.IO.File.ReadAllBytes(file).Take(4).Select(b => (char)b).ToArray());
                        Assert.StartsWith(export.Item3, head);
                    }
                }
                finally
                {
                    Directory.Delete(dir, true);
                }
                CloseWithout(child);
            }
        }


        [Fact]
        public void DataTabSortsMarkedConcentrationsNumerically()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = Curve(main);
                Calculate(child, "4-PL Logistic");
                Field<DevExpress.XtraTab.XtraTabControl>(child, "mainTabCtl").SelectedTabPage = Field<DevExpress.XtraTab.XtraTabPage>(child, "dataTabPage");
                GridView view = Field<GridView>(child, "gridView2");
                // 21 rows: 2 background wells, 14 standard wells and 5 unknowns, all of the single
                // analyte.
                Assert.Equal(21, view.RowCount);

                // "<x" sorts below x and ">x" above it.
                Field<DevExpress.XtraGrid.Columns.GridColumn>(child, "colCon").SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
                // Rows with an empty Con are dropped before the order is checked.
                List<string> order = DataRows(child).Where(r => Prop<string>(r, "Con") != "").Select(r => Prop<string>(r, "Addr")).ToList();
                // The background wells and D3 are "<2.44", under the lowest standard H1.
                Assert.Equal(new[] { "A1", "A2", "D3" }, order.Take(3).OrderBy(a => a));
                // The next row is either H well; the test accepts both.
                Assert.StartsWith("H", order[3]);
                Assert.Equal("C3", order.Last());

                CloseWithout(child);
            }
        }


        [Fact]
        public void DataTabExportsToEachFormat()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = Curve(main);
                Field<DevExpress.XtraTab.XtraTabControl>(child, "mainTabCtl").SelectedTabPage = Field<DevExpress.XtraTab.XtraTabPage>(child, "dataTabPage");
                string dir = Path.Combine(Path.GetTempPath(), "AQCalcTests " + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(dir);
                try
                {
                    // The format name is both the file's extension and part of the handler name,
                    // e.g. "CSV" calls exportToCSVbtn_ItemClick and writes table.CSV.
                    foreach (string format in new[] { "Excel", "CSV", "PDF", "HTML", "Text" })
                    {
                        string file = Path.Combine(dir, "table." + format);
                        OnDialog(f => f.GetType().Name == "DialogForm", dlg => SaveAs(dlg, file));
                        // The message box that follows the save is answered "No".
                        OnDialog(IsMessageBox, box => ClickText(box, "No"));
                        Invoke(child, "exportTo" + format + "btn_ItemClick", null, null);
                        Done();
                        // Only a non-empty file is checked; the format name labels a failing
                        // assertion.
                        Assert.True(new FileInfo(file).Length > 0, format);
                    }
                }
                finally
                {
                    Directory.Delete(dir, true);
                }
                CloseWithout(child);
            }
        }

        #endregion

        #region the plate of standards

        /// <summary>
        /// Rows of the seven standards, highest concentration first.
        /// </summary>
        private static readonly string[] Letters = { "B", "C", "D", "E", "F", "G", "H" };

        /// <summary>Opens qt_curve.csv and marks its background, standards and unknowns.</summary>
        private static Form Curve(MLxMainForm main)
        {
            Form child = main.OpenPlate(Qt(main), File("qt_curve.csv"));
            Mark(child, "bkgBarBtn", "A1", "A2");
            // Dividing by 4 after each row gives 10000, 2500, 625, 156.25, 39.0625, 9.765625 and
            // 2.44140625 for rows B to H.
            double conc = 10000;
            foreach (string r in Letters)
            {
                // The invariant culture writes the concentration with a point as the decimal
                // separator whatever the machine's culture. FillStandards is set up before each
                // Mark, and Done follows it.
                FillStandards(conc.ToString(CultureInfo.InvariantCulture));
                Mark(child, "stdBarBtn", r + "1", r + "2");
                Done();
                conc /= 4;
            }
            // A3 and B3 are marked in one call, as one sample. C3, D3 and E3 are each marked on
            // their own.
            Mark(child, "unkBarBtn", "A3", "B3");
            foreach (string w in new[] { "C3", "D3", "E3" })
                Mark(child, "unkBarBtn", w);
            return child;
        }

        /// <summary>Chooses the equation, fits all curves with the Calculate button and returns its message.</summary>
        private static string Calculate(Form child, string equation)
        {
            ComboBoxEdit eq = Field<ComboBoxEdit>(child, "eqComBx");
            // Single fails the test unless exactly one item has that EquationName.
            eq.SelectedItem = eq.Properties.Items.Cast<object>().Single(i => Prop<string>(i, "EquationName") == equation);
            // Checked, so every analyte's curve is fitted, not only the selected one's.
            Field<CheckEdit>(child, "allBeadChkEdit").Checked = true;
            string message = null;
            // The handler records the box's text and closes it with OK. message stays null if no
            // box appears.
            OnDialog(IsMessageBox, box => { message = MessageText(box); ClickText(box, "OK"); });
            // The click handler is called directly with empty EventArgs.
            Invoke(child, "calBtn_Click", null, EventArgs.Empty);
            Done();
            return message;
        }

        /// <summary>Runs Best fit from the bar and returns its message.</summary>
        private static string BestFit(Form child)
        {
            string message = null;
            OnDialog(IsMessageBox, box => { message = MessageText(box); ClickText(box, "OK"); });
            // Same message capture as Calculate, but triggered by the bar's Best fit button.
            Click(child, "bestFitBarBtn");
            Done();
            return message;
        }

        private static Component Std(FenleLinPlate plate, int std)
        {
            // The first analyte's child under key 1048608, then its std-th child; the tests pass
            // 0.
            return plate.BeadInfoArray.GetChild(0).GetChildByKey(1048608).GetChild(std);
        }

        private static Component Model(FenleLinPlate plate, int std)
        {
            Component bead = plate.BeadInfoArray.GetChild(0);
            // The same child as in Std, then its own child under key 1048888.
            return bead.GetChildByKey(1048608).GetChild(std).GetChildByKey(1048888);
        }

        private static double Param(Component model, string name)
        {
            // GetParameter takes a name and an out double. Through reflection the out value comes
            // back in args[1], which starts as NaN. The call itself must return true.
            object[] args = { name, double.NaN };
            Assert.True((bool)model.GetType().GetMethod("GetParameter", new[] { typeof(string), typeof(double).MakeByRefType() }).Invoke(model, args));
            return (double)args[1];
        }

        /// <summary>The data tab's rows (one per analyte and well).</summary>
        private static List<object> DataRows(Form child)
        {
            GridView view = Field<GridView>(child, "gridView2");
            // Rows are read by row handle 0 to RowCount − 1, so the list follows the view's
            // current sort.
            return Enumerable.Range(0, view.RowCount).Select(i => view.GetRow(i)).ToList();
        }

        private static object Row(List<object> rows, string address)
        {
            // Single fails unless exactly one row has that address.
            return rows.Single(r => Prop<string>(r, "Addr") == address);
        }

        private static T Prop<T>(object o, string name)
        {
            // The cast unboxes the property value, so T must be its exact type: string for Con,
            // double for ConAvg.
            return (T)o.GetType().GetProperty(name).GetValue(o);
        }

        private static object Invoke(object owner, string method, params object[] args)
        {
            // Finds a public or non-public instance method by name; the remaining arguments become
            // its parameters.
            return owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(owner, args);
        }

        #endregion

        #region the program and the window

        private static IFactoryProduct Qt(MLxMainForm main)
        {
            // The QT product is the one whose file extension is ".mlxq"; Single fails if there is
            // none or more than one.
            return main.ProductList.Single(p => p.GetFileExtension() == ".mlxq");
        }

        private static FenleLinPlate Plate(MLxMainForm main, Form child)
        {
            Assert.NotNull(child);
            // The window is asserted to exist before the product is asked for its plate.
            return (FenleLinPlate)Qt(main).GetPlate(child);
        }

        /// <summary>Picks the analyte in the list beside the grid.</summary>
        private static void ChooseAnalyte(Form child, string analyte)
        {
            // Every row is scanned, so if several match, the last one keeps the focus. The
            // assertion fails if none matched.
            GridView list = Field<GridView>(child, "gridView3");
            for (int i = 0; i < list.RowCount; i++)
                if (((FenleLinBeadInfo)list.GetRow(i)).BeadName == analyte)
                    list.FocusedRowHandle = i;
            Assert.Equal(analyte, ((FenleLinBeadInfo)list.GetFocusedRow()).BeadName);
        }

        /// <summary>
        /// Types the text into the first editor of the well's in-cell editor and leaves the cell,
        /// as a user edits a well.
        /// </summary>
        private static void EditCell(Form child, string address, string text)
        {
            // The cell must become current before BeginEdit. Passing false leaves the text
            // unselected, and EndEdit commits the typed text as leaving the cell does.
            DataGridView grid = Grid(child).WellGrid;
            grid.CurrentCell = Cell(child, address);
            Assert.True(grid.BeginEdit(false));
            CSMLxWellGridCellControl editor = (CSMLxWellGridCellControl)grid.EditingControl;
            editor.Controls.OfType<TextBox>().First().Text = text;
            Assert.True(grid.EndEdit());
        }

        #endregion

        #region plate values

        private static int Type(FenleLinPlate plate, string address)
        {
            // The well's type code is read under WellType in its WellAttr child.
            return Convert.ToInt32(Value(plate.GetWell(Wid(plate, address)).GetChildByKey(WellAttr), WellType));
        }

        private static Component Group(Form child, FenleLinPlate plate, string address)
        {
            object calc = Field<object>(child, "m_grpCalc");
            // The group is looked up by calling GetWellGroup on m_grpCalc through reflection.
            return (Component)calc.GetType().GetMethod("GetWellGroup").Invoke(calc, new object[] { plate.GetWell(Wid(plate, address)) });
        }

        private static bool IsOutlier(FenleLinPlate plate, string address, string analyte)
        {
            // A value of 1 under Outlier in the well's bead set for that analyte counts as an
            // outlier; any other value does not.
            return Convert.ToInt32(Value(BeadSet(plate, address, analyte), Outlier)) == 1;
        }

        #endregion
    }
}
