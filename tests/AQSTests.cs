/*
 * Opens the ReaderFit window through the main form and drives it as a user would, on
 * aqs_curve.csv, aqs_binding.csv or a new empty plate. OpenExport answers the single-plex import
 * wizard, LayOut marks background, standards, samples and control, and Calculate fits every curve;
 * OpenCurve combines the first two. Tests then read results from the well grid (Shown,
 * Concentrations), from the plate's components (Type, Std, WellDilution, Link) or from the
 * window's private fields. Dialogs are answered by OnDialog handlers set up before the action that
 * shows them, with Done after it. Files a test writes go to unique temporary paths and are deleted
 * again, and the toolbox's preferences file is restored afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Preview;
using DevExpress.XtraTab;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using MasterPlexPlus_UIControls;
using MasterPlexPlus_UIControls.Threshold;
using Xunit;
using static MasterPlexPlus.Tests.PlateData;
using static MasterPlexPlus.Tests.WindowDriver;

namespace MasterPlexPlus.Tests
{
    /// <summary>
    /// The ReaderFit window (MasterPlexPlus_AQS) as the program opens it: File New and Open through the main form
    /// and the ReaderFit factory it found in its folder, then the window's bars, well grid and tabs.
    /// data/aqs_curve.csv is a single-plex export (analyte "aqs_curve"): Blank in A1/A2 (MFI 50),
    /// Std1..Std7 in rows B..H, columns 1 and 2 (1000 halving down to 15.625), Sample1 in A3/A4
    /// (100), Sample2 in B3/B4 (400) and Ctrl1 in C3/C4 (300); each MFI is 50 plus the 4-PL
    /// 20000 (x/200)^1.2 / (1 + (x/200)^1.2) of its concentration. data/aqs_binding.csv: Blank
    /// A1/A2 (50), standards B (2050), C (1050) and D (250), Sample1 A3/A4 (1550).
    /// </summary>
    public class AQSTests
    {
        /// <summary>
        /// Well type codes as returned by Type.
        /// </summary>
        const int Unmarked = 0, Standard = 1, Unknown = 2, Control = 3, Background = 4;
        /// <summary>
        /// Keys read through GetChildByKey and Value for a well's attributes, its bead sets, a
        /// standard's concentration and a group's curve link.
        /// </summary>
        const int WellType = 21, WellAttr = 27, Dilution = 26, BeadSets = 10, StdValue = 1048579, StdLink = 91;
        /// <summary>
        /// Standard rows, highest concentration first.
        /// </summary>
        static readonly string[] StdRows = { "B", "C", "D", "E", "F", "G", "H" };

        #region jobs

        /// <summary>
        /// Opens the export through the wizard, saves it as a ReaderFit file, then reopens that
        /// file in a new main form and checks what was kept.
        /// </summary>
        [Fact]
        public void ExportOpensThroughTheWizardAndSavesAsAReaderFitFile()
        {
            // The GUID makes the file name unique; .mlxr is the ReaderFit product's extension.
            string file = Path.Combine(Path.GetTempPath(), "AQSTests " + Guid.NewGuid().ToString("N") + ".mlxr");
            try
            {
                // The first main form opens and saves the file. A second, fresh one reopens it, so
                // the later checks read only what was saved.
                using (MLxMainForm main = NewMain())
                {
                    Form child = OpenExport(main, "aqs_curve.csv");
                    Assert.Same(main, child.MdiParent);
                    // The window's Tag is the product that opened it.
                    Assert.Same(Aqs(main), child.Tag);
                    Assert.Equal("MasterPlex ReaderFit (aqs_curve.csv)", child.Text);
                    Assert.Equal(new[] { "aqs_curve" }, Analytes(Plate(main, child)));
                    // A3 holds concentration 100, and its MFI is 50 + 20000 × 0.5^1.2 / (1 +
                    // 0.5^1.2) ≈ 50 + 6065.39 = 6115.39. No background is marked yet, so the grid
                    // shows the raw value.
                    Assert.Equal("6115.39", Shown(child, "A3"));
                    LayOut(child);

                    OnDialog(f => f.GetType().Name == "DialogForm", dlg => SaveAs(dlg, file));
                    // The save goes through the SaveAs dialog; afterwards the title carries the
                    // new file name.
                    main.SavePlate(true);
                    Done();
                    Assert.Equal("MasterPlex ReaderFit (" + Path.GetFileName(file) + ")", child.Text);
                    child.Close();
                    // Closing the MDI child disposes it.
                    Assert.True(child.IsDisposed);
                }
                using (MLxMainForm main = NewMain())
                {
                    Form child = main.OpenPlate(Aqs(main), file);
                    FenleLinPlate plate = Plate(main, child);
                    Assert.Equal("MasterPlex ReaderFit (" + Path.GetFileName(file) + ")", child.Text);
                    // The layout made by LayOut survives the round trip: background, standard,
                    // unknown and control types.
                    Assert.Equal(new[] { Background, Standard, Standard, Unknown, Control }, new[] { "A1", "B1", "H2", "A3", "C4" }.Select(w => Type(plate, w)));
                    // Row C of the halving series: 1000 / 2 = 500.
                    Assert.Equal(500.0, Std(plate, "C2"));
                    ShowMeasure(child, "SampleName");
                    Assert.Equal("Sample1", Shown(child, "A4"));
                }
            }
            finally
            {
                // File.Delete does not throw if the save never wrote the file.
                System.IO.File.Delete(file);
            }
        }

        [Fact]
        public void NewVirtualPlateTakesPastedValuesAndLosesDeletedWells()
        {
            using (MLxMainForm main = NewMain())
            {
                // A blank 4 × 6 plate with no wells filled.
                Form child = main.NewPlate(Aqs(main), 4, 6);
                FenleLinPlate plate = Plate(main, child);
                Assert.Equal("MasterPlex ReaderFit (Untitled)", child.Text);
                Assert.Equal(4, Grid(child).WellGrid.RowCount);
                Assert.Equal(6, Grid(child).WellGrid.ColumnCount);

                Select(child, "A2");
                // Two rows of three tab-separated values. Pasted from A2 they fill A2 to A4 with
                // 100, 200, 300 and B2 to B4 with 400, 500, 600, leaving A1 empty.
                Clipboard.SetText("100\t200\t300\r\n400\t500\t600\r\n");
                // The paste dialog is answered with its raw-values button.
                OnDialog(f => f.GetType().Name == "AQSPasteDlg", dlg => Field<SimpleButton>(dlg, "bnPasteRawValues").PerformClick());
                Click(child, "iPaste");
                Done();
                Assert.Equal(new[] { "", "100.00", "300.00", "500.00" }, new[] { "A1", "A2", "A4", "B3" }.Select(w => Shown(child, w)));

                Select(child, "A3");
                OnDialog(IsMessageBox, box => ClickText(box, "OK"));
                Click(child, "iDelete");
                Done();
                // The deleted well object is gone and its cell is blank. Of the six pasted wells,
                // five remain in WellArray.
                Assert.Null(plate.GetWell(Wid(plate, "A3")));
                Assert.Equal("", Shown(child, "A3"));
                Assert.Equal(5, plate.WellArray.GetSize());
                CloseWithout(child);
            }
        }

        [Fact]
        public void MarksGroupsAndAutoFillsTheStandardSeries()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = OpenExport(main, "aqs_curve.csv");
                FenleLinPlate plate = Plate(main, child);
                // The user guide's "background" runs the bar's Background on the selected wells.
                Select(child, "A1", "A2");
                Control guide = Field<Control>(child, "UserguidegrpContainer");
                LinkLabel[] links = Descendants(guide).OfType<LinkLabel>().ToArray();
                ClickLink(links.Single(l => l.Text == "background, "));
                foreach (string row in StdRows)
                {
                    // Here FillStandards gets null, not a concentration; the values are set later
                    // by auto-fill.
                    FillStandards(null);
                    Mark(child, "stdBarBtn", row + "1", row + "2");
                    Done();
                }
                Mark(child, "unkBarBtn", "A3", "A4");
                FillStandards(null);
                // Only C3 is marked as a control, so C4 stays Unmarked.
                Mark(child, "ctlBarBtn", "C3");
                Done();
                Assert.Equal(new[] { Background, Standard, Standard, Unknown, Control, Unmarked }, new[] { "A2", "B1", "H2", "A4", "C3", "C4" }.Select(w => Type(plate, w)));
                // Background subtracted: the grid shows 6115.39 - 50.
                Assert.Equal("6065.39", Shown(child, "A3"));

                // Auto-fill works on the selected column-1 standards B1 to H1, top first.
                Select(child, StdRows.Select(r => r + "1").ToArray());
                OnDialog(f => f is CSMLxAutoFillDlg, dlg =>
                {
                    // Start 1000 with factor 2 gives 1000 / 2^k for k = 0 to 6, ending at 15.625
                    // on H1.
                    Field<TextEdit>(dlg, "startEdit").Text = "1000";
                    Field<TextEdit>(dlg, "factorEdit").Text = "2";
                    Field<SimpleButton>(dlg, "fillBtn").PerformClick();
                    Field<SimpleButton>(dlg, "okBtn").PerformClick();
                });
                Click(child, "autofillBarBtn");
                Done();
                Assert.Equal(new[] { 1000.0, 500.0, 250.0, 125.0, 62.5, 31.25, 15.625 }, StdRows.Select(r => Std(plate, r + "1")));

                // The guide's last link, "export", lies in the side panel's view and saves the data;
                // "print" previews the results of the Data tab.
                Control navBar = Field<Control>(child, "navBarControl2");
                // The visible area is where the guide's client rectangle overlaps the side
                // panel's, both in screen coordinates. The whole export link must lie inside it.
                Rectangle view = Rectangle.Intersect(guide.RectangleToScreen(guide.ClientRectangle), navBar.RectangleToScreen(navBar.ClientRectangle));
                LinkLabel export = links.Last();
                Assert.True(view.Contains(export.RectangleToScreen(export.ClientRectangle)), export.Text + " out of " + view);
                string xls = Path.Combine(Path.GetTempPath(), "AQSTests " + Guid.NewGuid().ToString("N") + ".xls");
                OnDialog(f => f.GetType().Name == "DialogForm", dlg => SaveAs(dlg, xls));
                // The message box after the save is answered "No".
                OnDialog(IsMessageBox, box => ClickText(box, "No"));
                ClickLink(export);
                Done();
                Assert.True(System.IO.File.Exists(xls));
                System.IO.File.Delete(xls);
                PrintPreviewFormEx preview = Preview(child, () => ClickLink(links.Single(l => l.Text == "print ")));
                // The preview uses the window's own printing system.
                Assert.Same(Field<PrintingSystem>(child, "printingSystem1"), Field<PrintingSystem>(preview, "printingSystem"));
                preview.Close();
                CloseWithout(child);
            }
        }

        [Fact]
        public void LinksUnknownsToTheCurveOfTheChosenStandard()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = OpenExport(main, "aqs_curve.csv");
                FenleLinPlate plate = Plate(main, child);
                FillStandards(null);
                // B1 becomes the first standard curve, which the menu later lists as Std1.
                Mark(child, "stdBarBtn", "B1");
                Done();
                // "New Standard Curve" from the standard button's menu: B2 starts a second curve,
                // then "Add to curve - Std1" puts C1 back on the first.
                Select(child, "B2");
                FillStandards(null);
                Click(child, "createStdBarBtn");
                Done();
                PopupMenu menu = (PopupMenu)Field<BarButtonItem>(child, "stdBarBtn").DropDownControl;
                // Single fails unless exactly one menu item has that caption.
                BarItem addToStd1 = menu.ItemLinks.Cast<BarItemLink>().Select(l => l.Item).Single(i => i.Caption == "Add to curve - Std1");
                Select(child, "C1");
                FillStandards(null);
                // OnClick is invoked with a single null argument, standing in for the item being
                // clicked.
                Invoke(addToStd1, "OnClick", new object[] { null });
                Done();
                // Link reads each well's group curve link: B1 and C1 share the first, B2 has the
                // second.
                int curve1 = Link(child, plate, "B1"), curve2 = Link(child, plate, "B2");
                Assert.NotEqual(curve1, curve2);
                Assert.Equal(curve1, Link(child, plate, "C1"));

                Mark(child, "unkBarBtn", "A3", "A4");
                Select(child, "B2", "A3");
                // Selecting B2 with A3 links A3's group to B2's curve. A4 was marked together with
                // A3, so it follows.
                Click(child, "linkBarBtn");
                Assert.Equal(curve2, Link(child, plate, "A4"));

                Select(child, "A4");
                // Unmarking A4 alone changes only A4; A3 stays an unknown.
                Click(child, "unmarkBarBtn");
                Assert.Equal(Unmarked, Type(plate, "A4"));
                Assert.Equal(Unknown, Type(plate, "A3"));
                CloseWithout(child);
            }
        }

        [Fact]
        public void EditsNamesStandardsAndDilutionsOfWells()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = OpenExport(main, "aqs_curve.csv");
                FenleLinPlate plate = Plate(main, child);
                // B1 and B2 start as a standard of 1000, which the later edit of B1 replaces.
                FillStandards("1000");
                Mark(child, "stdBarBtn", "B1", "B2");
                Done();

                ShowMeasure(child, "SampleName");
                // With the SampleName measure shown, the edit sets the well's sample name.
                EditCell(child, "A3", "Patient 7");
                Assert.Equal("Patient 7", SampleName(plate, "A3"));

                ShowMeasure(child, "Standards(X-axis)");
                EditCell(child, "B1", "250");
                Assert.Equal(250.0, Std(plate, "B1"));

                Select(child, "A3", "A4");
                // The dilution dialog gets 5 and OK. Both selected wells take it, checked on A4
                // here and on A3 below.
                OnDialog(f => f is CSMLxPlateDilution, dlg => { Field<TextEdit>(dlg, "dilutionEdit").Text = "5"; ClickText(dlg, "OK"); });
                Click(child, "iDilution");
                Done();
                Assert.Equal(5.0, WellDilution(plate, "A4"));
                // The in-cell editor starts from the well's dilution, and leaving it keeps it.
                ShowMeasure(child, "Dilution");
                // A null text leaves the box unchanged, so the call returns what the editor
                // started from.
                Assert.Equal("5", EditCell(child, "A3", null));
                Assert.Equal(5.0, WellDilution(plate, "A3"));
                Assert.Equal("5", Shown(child, "A3"));
                CloseWithout(child);
            }
        }

        [Fact]
        public void CalculatesAndBestFitsTheConcentrationsOfUnknowns()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = OpenCurve(main);
                Assert.Equal("All calculations were completed successfully. ", Calculate(child));
                // 100, 400 and 300 are the concentrations behind the MFI of Sample1, Sample2 and
                // Ctrl1, so the fit recovers them.
                Assert.Equal(new[] { "100.00", "400.00", "300.00" }, Concentrations(child, "A3", "B3", "C4"));

                string message = null;
                OnDialog(IsMessageBox, box => { message = MessageText(box); ClickText(box, "OK"); });
                Click(child, "bestFitBarBtn");
                Done();
                Assert.Equal("All calculations were completed successfully. ", message);
                // Best fit leaves the window on the curve tab.
                Assert.Same(Field<XtraTabPage>(child, "curveTabPage"), Field<XtraTabControl>(child, "mainTabCtl").SelectedTabPage);
                // The other replicate of each pair gives the same values.
                Assert.Equal(new[] { "100.00", "400.00", "300.00" }, Concentrations(child, "A4", "B4", "C3"));
                CloseWithout(child);
            }
        }

        [Fact]
        public void BindingAssayOpensTheResponsesAsPercentOfB0()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = OpenExport(main, "aqs_binding.csv");
                Mark(child, "bkgBarBtn", "A1", "A2");
                foreach (string row in new[] { "B", "C", "D" })
                {
                    // Row C is filled with 100, rows B and D with 1000; B1 is then set to 0.
                    FillStandards(row == "C" ? "100" : "1000");
                    Mark(child, "stdBarBtn", row + "1", row + "2");
                    Done();
                }
                Mark(child, "unkBarBtn", "A3", "A4");
                // B0: the standard of concentration zero.
                ShowMeasure(child, "Standards(X-axis)");
                // With concentration 0, row B (MFI 2050) is the B0 the binding window divides by.
                EditCell(child, "B1", "0");

                Click(child, "bindingBarBtn");
                // The binding window opens as a second MDI child, found as the only window that is
                // not child.
                Form bb0 = main.MdiChildren.Single(f => f != child);
                Assert.Equal("MasterPlex ReaderFit (aqs_binding.csv) BB0%", bb0.Text);
                Assert.Same(Aqs(main), bb0.Tag);
                ShowMeasure(bb0, "MFI-BB0(Y-axis)");
                // (MFI - 50) * 100 / (2050 - 50)
                Assert.Equal(new[] { "100.00", "50.00", "10.00", "75.00" }, new[] { "B2", "C1", "D2", "A3" }.Select(w => Shown(bb0, w)));

                bb0.Close();
                CloseWithout(child);
            }
        }

        [Fact]
        public void CurveAndDataTabsShowTheResultsAndExportThem()
        {
            string dir = TempFolder();
            try
            {
                using (MLxMainForm main = NewMain())
                {
                    Form child = OpenCurve(main);
                    Calculate(child);
                    GridView curveTable = Field<GridView>(child, "gridView1");
                    // Rows that come back null are skipped before Addr is read.
                    object b1 = Enumerable.Range(0, curveTable.RowCount).Select(i => curveTable.GetRow(i)).First(r => r != null && Prop(r, "Addr") == "B1");
                    // Prop turns each value into invariant text, so Expected reads "1000" while
                    // Con reads "1000.00".
                    Assert.Equal(new[] { "1000.00", "1000", "0.00", "100.00" }, new[] { "Con", "Expected", "Res", "Rec" }.Select(p => Prop(b1, p)));

                    string png = Path.Combine(dir, "curve.png");
                    OnDialog(f => f.GetType().Name == "DialogForm", dlg => SaveAs(dlg, png));
                    Click(child, "chartPopupExport");
                    Done();
                    // The first four bytes must be the PNG signature.
                    Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, System.IO.File.ReadAllBytes(png).Take(4));

                    ShowTab(child, "dataTabPage");
                    string csv = Path.Combine(dir, "table.csv");
                    OnDialog(f => f.GetType().Name == "DialogForm", dlg => SaveAs(dlg, csv));
                    // The message box after the save is answered "No".
                    OnDialog(IsMessageBox, box => ClickText(box, "No"));
                    Click(child, "exportToCSVbtn");
                    Done();
                    string[] lines = System.IO.File.ReadAllLines(csv);
                    Assert.StartsWith("Analyte,Well,Sample,Group,MFI,MFI - Background,Standards,Concentration", lines[0]);
                    // B3 is Sample2 in group Unk002. Its MFI 13984.61 minus the background 50
                    // gives 13934.61, the Standards column is empty, and the concentration is
                    // 400.00.
                    Assert.Contains(lines, l => l.StartsWith("aqs_curve,B3,Sample2,Unk002,13984.61,13934.61,,400.00,"));
                    CloseWithout(child);
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void PrintPreviewsTheCurveReportInLandscapeAndTheDataTable()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = OpenCurve(main);
                ShowTab(child, "curveTabPage");
                // On the curve tab, printStdBtn previews the curve report, and the printing system
                // is then set to landscape.
                PrintPreviewFormEx preview = Preview(child, () => Field<SimpleButton>(child, "printStdBtn").PerformClick());
                Assert.True(Field<PrintingSystem>(child, "printingSystem1").PageSettings.Landscape);
                preview.Close();

                ShowTab(child, "dataTabPage");
                preview = Preview(child, () => Click(child, "bnPrintPreview"));
                Assert.Same(Field<PrintingSystem>(child, "printingSystem1"), Field<PrintingSystem>(preview, "printingSystem"));
                preview.Close();
                CloseWithout(child);
            }
        }

        [Fact]
        public void ChartTabChartsTheChosenWellsAndReportExportCarriesTheCurveImage()
        {
            string dir = TempFolder();
            try
            {
                using (MLxMainForm main = NewMain())
                {
                    Form child = OpenCurve(main);
                    ShowTab(child, "chartTabPage");
                    Control view = Field<Control>(child, "chartView1");
                    Control wells = Field<Control>(view, "miniPlate");
                    // The same list is toggled twice: the first call charts those wells in a
                    // single chart, and the second removes it again.
                    Invoke(wells, "Toggle", new object[] { new List<int> { 1, 13, 25 } });
                    ChartControl chart = Field<List<ChartControl>>(view, "m_Charts").Single();
                    // 50 is the blank's MFI. 17517.92 and 15053.51 are the curve at 1000 and 500:
                    // 50 + 20000 × 5^1.2 / (1 + 5^1.2) and 50 + 20000 × 2.5^1.2 / (1 + 2.5^1.2).
                    Assert.Equal(new[] { 50.0, 17517.92, 15053.51 }, chart.Series[0].Points.Cast<SeriesPoint>().Select(p => p.Values[0]));
                    Invoke(wells, "Toggle", new object[] { new List<int> { 1, 13, 25 } });
                    Assert.Empty(Field<List<ChartControl>>(view, "m_Charts"));

                    ShowTab(child, "reportTabPage");
                    string xml = Path.Combine(dir, "report.xml");
                    OnDialog(f => f.GetType().Name == "DialogForm", dlg => SaveAs(dlg, xml));
                    // The report tab's export is run from exportMgr1's button.
                    Field<SimpleButton>(Field<Control>(child, "exportMgr1"), "bnExport").PerformClick();
                    Done();
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    doc.Load(xml);
                    // The XPath picks the StdGroup image under StdCurveImage for the analyte
                    // aqs_curve.
                    System.Xml.XmlNode image = doc.SelectSingleNode("//StdCurveImage/BeadInfo[@beadname='aqs_curve']/StdGroup");
                    // The base64 text decodes to an image that starts with "BM", the bitmap file
                    // signature.
                    Assert.Equal(new byte[] { (byte)'B', (byte)'M' }, Convert.FromBase64String(image.InnerText).Take(2));
                    CloseWithout(child);
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ThresholdsFlagConcentrationsOutOfRangeAndToolboxGivesTheEC50()
        {
            // The toolbox keeps its percentages in the preferences: the test starts from none saved.
            string prefs = (CMGlobals.g_CommonPath + "\\Data\\ReaderFit\\platepreferences\\AQPrefs.xml").Replace('\\', Path.DirectorySeparatorChar);
            // The file's bytes are saved (null if it does not exist) so the finally block can put
            // back what was there before.
            byte[] kept = System.IO.File.Exists(prefs) ? System.IO.File.ReadAllBytes(prefs) : null;
            System.IO.File.Delete(prefs);
            try
            {
                using (MLxMainForm main = NewMain())
                {
                    Form child = OpenCurve(main);
                    Calculate(child);
                    ShowTab(child, "plateTabPage");
                    OnDialog(f => f.Text == "Quality Control Manager", dlg =>
                    {
                        CheckEdit concentration = Field<CheckEdit>(dlg, "checkEdit2");
                        Assert.Equal("Concentration", concentration.Text);
                        concentration.Checked = true;
                        Field<TextEdit>(dlg, "lower2").Text = "150";
                        Field<TextEdit>(dlg, "upper2").Text = "1000";
                        Field<CheckEdit>(dlg, "showChkEdit").Checked = true;
                        Field<SimpleButton>(dlg, "applyBtn").PerformClick();
                        // OK is queued with BeginInvoke, so it is clicked after the Apply click
                        // and this handler have returned.
                        dlg.BeginInvoke((Action)(() => Field<SimpleButton>(dlg, "okBtn").PerformClick()));
                    });
                    Click(child, "qualityBarBtn");
                    Done();
                    // Sample1 (100) and Std4 (125) are below 150; Sample2 (400) is inside.
                    Assert.Equal(new[] { true, true, false, false }, new[] { "A3", "E1", "B3", "C1" }.Select(w => ((CSMLxWellGridCell)Cell(child, w)).ShowOutlier));

                    ShowTab(child, "curveTabPage");
                    DataTable ec = null;
                    OnDialog(f => f.Text == "Statistic Toolbox", dlg =>
                    {
                        foreach (string percent in new[] { "50", "90" })
                        {
                            Field<TextBox>(dlg, "ecEdit").Text = percent;
                            Field<Button>(dlg, "addECBtn").PerformClick();
                        }
                        Control grid = Field<Control>(dlg, "ecGrid");
                        // Copy keeps the rows readable after Cancel closes the dialog.
                        ec = ((DataTable)grid.GetType().GetProperty("DataSource").GetValue(grid)).Copy();
                        Field<Button>(dlg, "cancelBtn").PerformClick();
                    });
                    Field<SimpleButton>(child, "toolboxBtn").PerformClick();
                    Done();
                    Assert.Equal("Std1", ec.Rows[0]["Standard"]);
                    // EC50 200 is the c of the generating curve, and log10(200) ≈ 2.30. The curve
                    // reaches 90 percent of its span where (x/200)^1.2 = 9, so EC90 = 200 ×
                    // 9^(1/1.2) ≈ 1248.05.
                    Assert.Equal("200.00", ec.Rows[0]["EC50"]);
                    Assert.Equal("2.30", ec.Rows[0]["LogEC50"]);
                    Assert.Equal("1248.05", ec.Rows[0]["EC90"]);
                    CloseWithout(child);
                }
            }
            finally
            {
                // A file that existed before is written back; otherwise the one the test created
                // is removed.
                if (kept != null)
                    System.IO.File.WriteAllBytes(prefs, kept);
                else
                    System.IO.File.Delete(prefs);
            }
        }

        #endregion

        #region the program and the window

        private static IFactoryProduct Aqs(MLxMainForm main)
        {
            // The ReaderFit product is the one whose extension is ".mlxr"; Single fails unless
            // there is exactly one.
            return main.ProductList.Single(p => p.GetFileExtension() == ".mlxr");
        }

        private static FenleLinPlate Plate(MLxMainForm main, Form child)
        {
            Assert.NotNull(child);
            // The window is asserted to exist before the product is asked for its plate.
            return (FenleLinPlate)Aqs(main).GetPlate(child);
        }

        /// <summary>Opens a single-plex export through the import wizard.</summary>
        private static Form OpenExport(MLxMainForm main, string file)
        {
            // The wizard is accepted with its OK button, keeping its defaults.
            OnDialog(f => f is CSMLxSinglePlexWizard, f => Field<SimpleButton>(f, "okBtn").PerformClick());
            Form child = main.OpenPlate(Aqs(main), File(file));
            Done();
            return child;
        }

        /// <summary>Opens aqs_curve.csv and lays it out (LayOut).</summary>
        private static Form OpenCurve(MLxMainForm main)
        {
            Form child = OpenExport(main, "aqs_curve.csv");
            LayOut(child);
            return child;
        }

        /// <summary>
        /// Marks aqs_curve.csv: background, the seven standards (each filled with its
        /// concentration when marked), the two samples and the control.
        /// </summary>
        private static void LayOut(Form child)
        {
            Mark(child, "bkgBarBtn", "A1", "A2");
            double top = 1000;
            foreach (string row in StdRows)
            {
                // Halving from 1000 gives 1000, 500, 250, 125, 62.5, 31.25 and 15.625 for rows B
                // to H. The invariant culture keeps the decimal point whatever the culture.
                FillStandards(top.ToString(CultureInfo.InvariantCulture));
                Mark(child, "stdBarBtn", row + "1", row + "2");
                Done();
                top /= 2;
            }
            Mark(child, "unkBarBtn", "A3", "A4");
            // Sample1 and Sample2 are marked in separate calls; the data export lists B3 in group
            // Unk002.
            Mark(child, "unkBarBtn", "B3", "B4");
            FillStandards(null);
            Mark(child, "ctlBarBtn", "C3", "C4");
            Done();
        }

        /// <summary>Calculates every curve from the curve tab; returns the closing message.</summary>
        private static string Calculate(Form child)
        {
            ShowTab(child, "curveTabPage");
            // Checked, so every analyte's curve is fitted.
            Field<CheckEdit>(child, "allBeadChkEdit").Checked = true;
            string message = null;
            // The box's text is captured before OK closes it; message stays null if no box
            // appears.
            OnDialog(IsMessageBox, box => { message = MessageText(box); ClickText(box, "OK"); });
            Field<SimpleButton>(child, "calBtn").PerformClick();
            Done();
            return message;
        }

        private static string[] Concentrations(Form child, params string[] wells)
        {
            // The plate tab and the Concentration measure are selected first, so Shown reads
            // concentrations.
            ShowTab(child, "plateTabPage");
            ShowMeasure(child, "Concentration");
            return wells.Select(w => Shown(child, w)).ToArray();
        }

        private static void ShowTab(Form child, string page)
        {
            Field<XtraTabControl>(child, "mainTabCtl").SelectedTabPage = Field<XtraTabPage>(child, page);
        }

        /// <summary>
        /// Opens the well's in-cell editor, types the text into its first box (null: types
        /// nothing) and leaves the cell, as a user edits a well. Returns what the box showed.
        /// </summary>
        private static string EditCell(Form child, string address, string text)
        {
            DataGridView grid = Grid(child).WellGrid;
            grid.CurrentCell = Cell(child, address);
            Assert.True(grid.BeginEdit(false));
            TextBox box = ((CSMLxWellGridCellControl)grid.EditingControl).Controls.OfType<TextBox>().First();
            // The box's text is read before typing, so the caller sees the value the editor
            // started from.
            string shown = box.Text;
            if (text != null)
                box.Text = text;
            Assert.True(grid.EndEdit());
            return shown;
        }

        private static string TempFolder()
        {
            // The GUID makes the folder unique; callers delete it in a finally block.
            string dir = Path.Combine(Path.GetTempPath(), "AQSTests " + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        #endregion

        #region plate values

        private static int Type(FenleLinPlate plate, string address)
        {
            // The well's type code is read under WellType in its WellAttr child.
            return Convert.ToInt32(Value(plate.GetWell(Wid(plate, address)).GetChildByKey(WellAttr), WellType));
        }

        /// <summary>The standard concentration of the well (its only analyte).</summary>
        private static double Std(FenleLinPlate plate, string address)
        {
            // Reads the first bead set's standard value; aqs files have one analyte.
            return Convert.ToDouble(Value(plate.GetWell(Wid(plate, address)).GetChildByKey(BeadSets).GetChild(0), StdValue));
        }

        private static double WellDilution(FenleLinPlate plate, string address)
        {
            // The dilution is read under Dilution in the well's WellAttr child.
            return Convert.ToDouble(Value(plate.GetWell(Wid(plate, address)).GetChildByKey(WellAttr), Dilution));
        }

        /// <summary>The curve the well's group is linked to.</summary>
        private static int Link(Form child, FenleLinPlate plate, string address)
        {
            object calc = Field<object>(child, "m_grpCalc");
            // The group is looked up by calling GetWellGroup on m_grpCalc through reflection. Its
            // StdLink value is the curve it links to.
            Component group = (Component)calc.GetType().GetMethod("GetWellGroup").Invoke(calc, new object[] { plate.GetWell(Wid(plate, address)) });
            return Convert.ToInt32(Value(group, StdLink));
        }

        #endregion

        #region helpers

        private static object Invoke(object owner, string method, object[] args)
        {
            // Unlike a params method, args must be passed as an array, e.g. new object[] { null }
            // for a single null argument.
            return owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(owner, args);
        }

        /// <summary>Clicks the first link of a label, as a user's click on it does.</summary>
        private static void ClickLink(LinkLabel label)
        {
            // OnLinkClicked is protected, so it is reached by reflection. It raises LinkClicked
            // for the label's first link.
            Invoke(label, "OnLinkClicked", new object[] { new LinkLabelLinkClickedEventArgs(label.Links[0]) });
        }

        private static string Prop(object owner, string name)
        {
            // Converts the value with the invariant culture; a null value becomes an empty string.
            return Convert.ToString(owner.GetType().GetProperty(name).GetValue(owner), CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
