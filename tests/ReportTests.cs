/*
 * Drives the report designer, the export manager and the preview end to end on a plate loaded from
 * CSV. It reaches their private fields and protected methods by reflection and makes the choices a
 * user would: group order, columns, markers, header boxes and charts. Each test then saves a
 * template or opens a preview and checks the result. Preview text is read back by exporting the
 * printing system to CSV and splitting each line on commas. Page counts come from the printing
 * system's page list and from the page objects in an exported PDF. Dialogs are answered by
 * OnDialog handlers registered before the click that opens them, with Done after that click, and
 * files made here are deleted in finally blocks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using DevExpress.XtraPrinting;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using MasterPlexPlus_Report;
using Xunit;
using static MasterPlexPlus.Tests.PlateData;
using static MasterPlexPlus.Tests.WindowDriver;

namespace MasterPlexPlus.Tests
{
    /// <summary>
    /// The report designer, the report it builds and the export manager of 006, on the plate of
    /// data/xponent.csv: analytes IL-6 and IL-8 in wells A1 (Std1), B1 (Std2) and C2 (Unk1).
    /// Templates go where the designer writes them, StartupPath\Data\QT\reporttemplates.
    /// </summary>
    public class ReportTests
    {
        #region jobs

        [Fact]
        public void DesignerSavesATemplateAndOpensItWithTheSameChoices()
        {
            // A fresh plate is loaded for each test, so choices made on one plate do not carry
            // into another test.
            FenleLinPlate plate = LoadPlate();
            // The "N" format gives 32 hex digits without dashes, so the template name is unique
            // per run and cannot match a template already in the shared folder.
            string name = "ReportTests " + Guid.NewGuid().ToString("N");
            string file = TemplateFile(name);
            try
            {
                using (ReportMainForm designer = NewDesigner(plate))
                {
                    // Layout returns the designer's private m_ComponentLayout; the grouping,
                    // column and marker calls below all act on it.
                    TableLayout layout = Layout(designer);
                    ChooseAnalytesByWells(layout);
                    // ChooseColumns adds columns one at a time, so the third combo box (cell 2 of
                    // row 0) is created after Well and Sample name are already set.
                    ChooseColumns(layout, "Well", "Sample name", "MFI");
                    // A column added after a pick no longer offers the names picked before it.
                    IList offered = ((DataGridViewComboBoxCell)Field<DataGridView>(layout, "dataGridView1").Rows[0].Cells[2]).Items;
                    Assert.DoesNotContain("Well", offered.Cast<string>());
                    Assert.DoesNotContain("Sample name", offered.Cast<string>());
                    // The operator leaves the header; the plate name stays in it.
                    Field<CheckBox>(designer, "chkOperator").Checked = false;
                    // AddMarker checks that the equation reads "MFI > 80" before returning, so a
                    // later failure points at the saved template and not at the marker setup.
                    AddMarker(layout, "MFI", ">", "80", Color.Red);

                    // The handler is registered first because the save dialog opens inside the
                    // bnSaveAsTemplate click; it gives the name that TemplateFile(name) turned
                    // into the expected path.
                    OnDialog(f => f is TemplateSaveDlg, f =>
                    {
                        Find(f, "txtName").Text = name;
                        Find(f, "txtNotes").Text = "two analytes";
                        ((Button)Find(f, "bnOK")).PerformClick();
                    });
                    Field<Button>(designer, "bnSaveAsTemplate").PerformClick();
                    Done();
                    designer.Close();
                }
                // The path checked is the one built from the same name, so this confirms where the
                // designer writes templates.
                Assert.True(System.IO.File.Exists(file));

                // The second designer is built from the saved file, so every choice asserted below
                // must come from the template rather than from the first designer.
                using (ReportMainForm designer = new ReportMainForm(file, plate))
                {
                    // As in NewDesigner, the plate and report types are set and the form is shown
                    // and pumped before its controls are read.
                    designer.SetPlate(plate, ExportMgr.GetReportTypes());
                    designer.Show();
                    Application.DoEvents();
                    TableLayout layout = Layout(designer);

                    // The expected order is the one ChooseAnalytesByWells set: Analytes, then
                    // Wells, with the untouched third level showing None.
                    Assert.Equal("Analytes", layout.groupOrder1.Text);
                    Assert.Equal("Wells", layout.groupOrder2.Text);
                    Assert.Equal("None", layout.groupOrder3.Text);
                    Assert.Equal(new[] { "Well", "Sample name", "MFI" }, Columns(layout));
                    Assert.False(Field<CheckBox>(designer, "chkOperator").Checked);
                    Assert.True(Field<CheckBox>(designer, "chkPlateName").Checked);
                    // The header labels are read from m_Header itself, so the check covers what
                    // the header builds and not only the checkbox state.
                    string[] header = Field<ReportHeader>(designer, "m_Header").labels.Values.Select(l => l.Text).ToArray();
                    Assert.DoesNotContain("Operator", header);
                    Assert.Contains("Plate name", header);
                    // Single fails if the template brought back more or fewer than one marker.
                    Marker marker = layout.GetMarkers().Values.Single();
                    Assert.Equal("MFI > 80", marker.Equation);
                    Assert.Equal(Color.Red, marker.MarkerColor);
                    designer.Close();
                }
            }
            finally
            {
                // The file is deleted in finally, so a failed assertion still clears the shared
                // template folder.
                System.IO.File.Delete(file);
            }
        }

        [Fact]
        public void TemplateSavedBeforeAnyOrderIsChosenOpensAgain()
        {
            FenleLinPlate plate = LoadPlate();
            string name = "ReportTests " + Guid.NewGuid().ToString("N");
            string file = TemplateFile(name);
            try
            {
                // Passing false means no group level is ever clicked, so the template is saved
                // with no group order at all.
                SaveTemplate(plate, name, false, "Well");
                using (ReportMainForm designer = new ReportMainForm(file, plate))
                {
                    // Such a template must still open, and its first group level comes back as
                    // None.
                    Assert.Equal("None", Layout(designer).groupOrder1.Text);
                    designer.Close();
                }
            }
            finally
            {
                System.IO.File.Delete(file);
            }
        }

        [Fact]
        public void ReportFromATemplateHoldsTheChosenColumnsAndExportsItsPagesToPdf()
        {
            FenleLinPlate plate = LoadPlate();
            string name = "ReportTests " + Guid.NewGuid().ToString("N");
            string file = TemplateFile(name);
            string pdf = Path.Combine(Path.GetTempPath(), name + ".pdf");
            try
            {
                // The template groups by analytes, then wells, with three columns; these are the
                // captions and cells the preview rows are compared to.
                SaveTemplate(plate, name, "Well", "Sample name", "MFI");

                using (Form host = new Form())
                {
                    // The report tab of a product window: the export manager on the window's plate,
                    // its list read again when the program says templates changed.
                    ExportMgr manager = new ExportMgr { Dock = DockStyle.Fill };
                    host.Controls.Add(manager);
                    // The test expects the manager's list to include the templates in
                    // StartupPath\Data\QT\reporttemplates, where TemplateFile put this one.
                    manager.SetPlate(plate, "\\Data\\QT\\");
                    // Subscribing PopulateFileList to the static event lets the raise below refill
                    // the grid. It is removed in finally so later raises do not reach this manager
                    // after its form is gone.
                    CMGlobals.OnUpdateExpMgr += manager.PopulateFileList;
                    try
                    {
                        host.Show();
                        // The event is raised after Show, so the list is read again with the new
                        // template already on disk.
                        CMGlobals.OnUpdateExpMgr();
                        DataGridView list = Field<DataGridView>(manager, "gridTemplates");
                        // Single fails if the template is missing from the list or listed twice.
                        DataGridViewRow row = list.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["colName"].Value == name);
                        // Setting CurrentCell selects the row, and that row is the template
                        // bnReport reports on.
                        list.CurrentCell = row.Cells[0];

                        Field<Button>(manager, "bnReport").PerformClick();
                        Application.DoEvents();
                    }
                    finally
                    {
                        CMGlobals.OnUpdateExpMgr -= manager.PopulateFileList;
                    }

                    // Single fails unless exactly one preview form is open after the report click.
                    CustomReportFrm preview = Application.OpenForms.OfType<CustomReportFrm>().Single();
                    List<string[]> rows = Rows(preview.PrintingSystem);
                    // The expected rows are the column captions, one group row per analyte and one
                    // row per well with MFI to two decimals. For example, IL-6 has A1 at 100.50
                    // and C2 at 75.25, and IL-8 has A1 at 200.25 and B1 at 60.00.
                    Assert.Contains(rows, r => r.SequenceEqual(new[] { "Well", "Sample name", "MFI" }));
                    Assert.Contains(rows, r => r.SequenceEqual(new[] { "Analytes: IL-6" }));
                    Assert.Contains(rows, r => r.SequenceEqual(new[] { "A1", "Std1", "100.50" }));
                    Assert.Contains(rows, r => r.SequenceEqual(new[] { "C2", "Unk1", "75.25" }));
                    Assert.Contains(rows, r => r.SequenceEqual(new[] { "Analytes: IL-8" }));
                    Assert.Contains(rows, r => r.SequenceEqual(new[] { "A1", "Std1", "200.25" }));
                    Assert.Contains(rows, r => r.SequenceEqual(new[] { "B1", "Std2", "60.00" }));
                    // HeaderValue takes the cell after the "Plate name: " caption, here the
                    // session name MySession.
                    Assert.Equal("MySession", HeaderValue(rows, "Plate name: "));

                    int pages = Pages(preview.PrintingSystem);
                    Assert.Equal(1, pages);
                    ExportToPdf(preview.PrintingSystem, pdf);
                    // The exported PDF must hold as many page objects as the preview laid out.
                    Assert.Equal(pages, PdfPages(pdf));

                    // The designer the manager opened closes with the preview.
                    preview.Close();
                    // DoEvents lets the close finish before the check that no designer form
                    // remains open.
                    Application.DoEvents();
                    Assert.Empty(Application.OpenForms.OfType<ReportMainForm>());
                }
            }
            finally
            {
                System.IO.File.Delete(file);
                System.IO.File.Delete(pdf);
            }
        }

        /// <summary>
        /// From the program: the charts of a QT window's chart tab are offered in Tools ▸ Report
        /// Designer with that window active and go into the preview; the report leaves the plate
        /// whole (C2 lies after the empty C1), so a save after it keeps every well.
        /// </summary>
        [Fact]
        public void ReportWithTheChartTabsChartsHoldsThemAndLeavesThePlateWhole()
        {
            // The plate is saved to this temporary .mlxq file and read back at the end to check
            // that its wells survived the report.
            string file = Path.Combine(Path.GetTempPath(), "ReportTests " + Guid.NewGuid().ToString("N") + ".mlxq");
            try
            {
                using (MLxMainForm main = NewMain())
                {
                    // Single picks the one product whose files end in .mlxq and fails if none or
                    // several do.
                    IFactoryProduct qt = main.ProductList.Single(p => p.GetFileExtension() == ".mlxq");
                    Form child = main.OpenPlate(qt, File("xponent.csv"));
                    FenleLinPlate plate = (FenleLinPlate)qt.GetPlate(child);
                    // The chart tab is made the selected page so the main window offers its charts
                    // to the designer.
                    Field<DevExpress.XtraTab.XtraTabControl>(child, "mainTabCtl").SelectedTabPage = Field<DevExpress.XtraTab.XtraTabPage>(child, "chartTabPage");
                    MasterPlexPlus_Chart.ChartView view = Field<MasterPlexPlus_Chart.ChartView>(child, "chartView1");
                    Control miniPlate = Field<Control>(view, "miniPlate");
                    // Toggle is invoked with the well ids of A1 and B1; these two picked wells
                    // give the two charts counted below.
                    miniPlate.GetType().GetMethod("Toggle").Invoke(miniPlate, new object[] { new List<int> { Wid(plate, "A1"), Wid(plate, "B1") } });
                    Field<ComboBox>(view, "chartTypeCBx").SelectedItem = "Well Group";

                    // Passing null opens the designer for the active window, which is the plate
                    // window just opened.
                    ReportMainForm designer = main.OpenReportDesigner(null);
                    TableLayout layout = Layout(designer);
                    ChooseAnalytesByWells(layout);
                    ChooseColumns(layout, "Well", "MFI");
                    // A threshold on a decimal value is compared as a number.
                    AddMarker(layout, "MFI", ">", "80.5", Color.Red);
                    Field<CheckBox>(designer, "chkCreateCharts").Checked = true;
                    layout.numCharts.SelectedItem = "2";
                    // The group of the tab's charts, one chart a picked well; the user adds the group.
                    DevExpress.XtraTreeList.TreeList tree = Field<DevExpress.XtraTreeList.TreeList>(designer, "treeList1");
                    // The tree list keeps a TreeView in its private field tree; selecting that
                    // view's single root node makes the chart group the focused node.
                    TreeView nodes = Field<TreeView>(tree, "tree");
                    nodes.SelectedNode = nodes.Nodes.Cast<TreeNode>().Single();
                    // The focused group has one child per picked well, two here.
                    Assert.Equal(2, tree.FocusedNode.Nodes.Count);
                    Field<DevExpress.XtraEditors.SimpleButton>(designer, "bnAddToReport").PerformClick();

                    Field<Button>(designer, "bnPreview").PerformClick();
                    Application.DoEvents();
                    CustomReportFrm preview = Application.OpenForms.OfType<CustomReportFrm>().Single();
                    try
                    {
                        CustomReport report = Field<CustomReport>(preview, "m_Report");
                        DevExpress.XtraReports.UI.DetailBand body = Field<DevExpress.XtraReports.UI.DetailBand>(report, "Body");
                        // The report body must hold one XRChart per chart in the group.
                        Assert.Equal(2, body.Controls.OfType<DevExpress.XtraReports.UI.XRChart>().Count());
                        // C2 still appears even though C1 before it is empty, so the table keeps
                        // the well after the empty one.
                        Assert.Contains(Rows(preview.PrintingSystem), r => r.SequenceEqual(new[] { "C2", "75.25" }));
                        // The table on the first page, both charts on the next.
                        Assert.Equal(2, Pages(preview.PrintingSystem));

                        // Table turned on after the charts: the charts come first, each part on its own
                        // page after the header's (header, charts, table).
                        preview.Close();
                        // Turning the table off and on again places it after the charts in the
                        // order of report parts.
                        Field<CheckBox>(designer, "chkCreatetable").Checked = false;
                        Field<CheckBox>(designer, "chkCreatetable").Checked = true;
                        Field<Button>(designer, "bnPreview").PerformClick();
                        Application.DoEvents();
                        preview = Application.OpenForms.OfType<CustomReportFrm>().Single();
                        body = Field<DevExpress.XtraReports.UI.DetailBand>(Field<CustomReport>(preview, "m_Report"), "Body");
                        Assert.Equal(2, body.Controls.OfType<DevExpress.XtraReports.UI.XRChart>().Count());
                        Assert.Contains(Rows(preview.PrintingSystem), r => r.SequenceEqual(new[] { "C2", "75.25" }));
                        // The expected count is three pages: the header page, the charts page and
                        // the table page.
                        Assert.Equal(3, Pages(preview.PrintingSystem));
                    }
                    finally
                    {
                        // The preview and designer are closed in finally, so the plate save below
                        // runs with both of them gone.
                        preview.Close();
                        designer.Close();
                    }

                    // The save dialog is matched by its type name and answered with the temporary
                    // path; the handler must exist before SavePlate(true) opens it.
                    OnDialog(f => f.GetType().Name == "DialogForm", dlg => SaveAs(dlg, file));
                    main.SavePlate(true);
                    Done();
                    CloseWithout(child);
                }
                // A new main form reads the saved file, so the checks see only what was written to
                // disk.
                using (MLxMainForm main = NewMain())
                {
                    IFactoryProduct qt = main.ProductList.Single(p => p.GetFileExtension() == ".mlxq");
                    FenleLinPlate plate = (FenleLinPlate)qt.GetPlate(main.OpenPlate(qt, file));
                    // Three wells in the well array (A1, B1 and C2) show that the report dropped
                    // none of them.
                    Assert.Equal(3, plate.GetChildByKey(FenleLinKeys.CML_WELL_ARRAY).GetSize());
                    // C2's IL-6 MFI must match 75.25 to two decimal places.
                    Assert.Equal(75.25, Mfi(plate, "C2", "IL-6"), 2);
                }
            }
            finally
            {
                System.IO.File.Delete(file);
            }
        }

        [Fact]
        public void NoColumnChosenIsRefusedWithItsMessage()
        {
            FenleLinPlate plate = LoadPlate();
            using (ReportMainForm designer = NewDesigner(plate))
            {
                ChooseAnalytesByWells(Layout(designer));

                // message stays null if no message box appears, and the Equal below then fails.
                string message = null;
                OnDialog(IsMessageBox, f =>
                {
                    // The text is read from the message box's private msgbox_text field; the box
                    // is then closed so the preview click can return.
                    message = (string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
                    f.Close();
                });
                Field<Button>(designer, "bnPreview").PerformClick();
                Done();

                // With no column set, the preview is refused with this text and no preview form
                // opens.
                Assert.Equal("Please select column names and orders", message);
                Assert.Empty(Application.OpenForms.OfType<CustomReportFrm>());
                designer.Close();
            }
        }

        #endregion

        #region designer

        private static FenleLinPlate LoadPlate()
        {
            FenleLinPlateBuilder builder = new FenleLinPlateBuilder();
            // The same builder goes to the loader and to Load, which returns the plate that
            // builder assembled.
            return Load(new FenleLinCsvLoader(File("xponent.csv"), builder), builder);
        }

        /// <summary>
        /// The template file the designer writes for that name; the program makes the folder.
        /// </summary>
        private static string TemplateFile(string name)
        {
            // The folder is built from Application.StartupPath, the same root as the designer's
            // template folder.
            string folder = Path.Combine(Application.StartupPath, "Data", "QT", "reporttemplates");
            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, name + ".xml");
        }

        private static ReportMainForm NewDesigner(Component plate)
        {
            ReportMainForm designer = new ReportMainForm();
            designer.SetPlate(plate, ExportMgr.GetReportTypes());
            // DoEvents after Show lets the form finish loading before tests touch its controls.
            designer.Show();
            Application.DoEvents();
            return designer;
        }

        private static TableLayout Layout(ReportMainForm designer)
        {
            return Field<TableLayout>(designer, "m_ComponentLayout");
        }

        /// <summary>
        /// Clicks the grouping levels as the user does: the first once (Analytes), the second
        /// twice (Replicates, then Wells).
        /// </summary>
        private static void ChooseAnalytesByWells(TableLayout layout)
        {
            // Raise calls the protected OnClick directly. One click turns the first level to
            // Analytes, and two clicks move the second level through Replicates to Wells, as the
            // asserts check.
            Raise(layout.groupOrder1, "OnClick", EventArgs.Empty);
            Raise(layout.groupOrder2, "OnClick", EventArgs.Empty);
            Raise(layout.groupOrder2, "OnClick", EventArgs.Empty);
            Assert.Equal("Analytes", layout.groupOrder1.Text);
            Assert.Equal("Wells", layout.groupOrder2.Text);
        }

        /// <summary>
        /// Fills the first column and adds one more column (the + button) for each further name.
        /// </summary>
        private static void ChooseColumns(TableLayout layout, params string[] names)
        {
            // Column 0 exists from the start, so AddColumn runs only for the second and later
            // names; three names cause two AddColumn calls.
            for (int i = 0; i < names.Length; i++)
            {
                if (i > 0)
                    layout.AddColumn();
                layout.SetColItem(i, names[i]);
            }
            // The check confirms that each name landed in its own column in order.
            Assert.Equal(names, Columns(layout));
        }

        private static string[] Columns(TableLayout layout)
        {
            return layout.GetProperties().Columns.Cast<string>().ToArray();
        }

        /// <summary>
        /// Adds a threshold marker and sets it with its Edit and OK button and its colour.
        /// </summary>
        private static void AddMarker(TableLayout layout, string left, string op, string right, Color color)
        {
            layout.AddThresholdMarker();
            // The markers are read by a key equal to their count, so the newest marker is fetched;
            // after the first AddThresholdMarker the key is 1.
            Marker marker = layout.GetMarkers()[layout.GetMarkers().Count];
            Button edit = Field<Button>(marker, "bnEdit");
            // The first Edit click opens the equation fields for editing, and the same button
            // clicked again after they are set acts as OK.
            edit.PerformClick();
            marker.comboEqLeft.SelectedItem = left;
            marker.comboEqOp.SelectedItem = op;
            // The right side is set through EditValue rather than SelectedItem, so a typed number
            // such as 80.5 can be entered.
            marker.comboEqRight.EditValue = right;
            edit.PerformClick();
            Field<DevExpress.XtraEditors.ColorEdit>(marker, "colorEdit1").Color = color;
            // Equation joins left, op and right with single spaces, for example "MFI > 80".
            Assert.Equal(left + " " + op + " " + right, marker.Equation);
        }

        /// <summary>
        /// Saves a template grouped by analytes and wells with those columns.
        /// </summary>
        private static void SaveTemplate(Component plate, string name, params string[] columns)
        {
            SaveTemplate(plate, name, true, columns);
        }

        private static void SaveTemplate(Component plate, string name, bool byAnalytesAndWells, params string[] columns)
        {
            using (ReportMainForm designer = NewDesigner(plate))
            {
                TableLayout layout = Layout(designer);
                if (byAnalytesAndWells)
                    ChooseAnalytesByWells(layout);
                ChooseColumns(layout, columns);
                // This dialog is answered with the name only, leaving the notes empty.
                OnDialog(f => f is TemplateSaveDlg, f =>
                {
                    Find(f, "txtName").Text = name;
                    ((Button)Find(f, "bnOK")).PerformClick();
                });
                Field<Button>(designer, "bnSaveAsTemplate").PerformClick();
                Done();
                designer.Close();
            }
        }

        #endregion

        #region report pages

        /// <summary>
        /// The text of the laid-out pages, one array per printed row (the CSV export).
        /// </summary>
        private static List<string[]> Rows(PrintingSystem ps)
        {
            // GetTempFileName creates an empty file, which the export writes into and finally
            // deletes.
            string csv = Path.GetTempFileName();
            try
            {
                ps.ExportToCsv(csv);
                // Each CSV line becomes one row, and its cells are split on commas.
                return System.IO.File.ReadAllLines(csv).Select(l => l.Split(',')).ToList();
            }
            finally
            {
                System.IO.File.Delete(csv);
            }
        }

        /// <summary>
        /// The value printed after a header caption (captions and values alternate in a row).
        /// </summary>
        private static string HeaderValue(List<string[]> rows, string caption)
        {
            // The first row that holds the caption is used, and the value is the next cell, so a
            // row such as "Plate name: ", "MySession" gives MySession.
            string[] row = rows.First(r => r.Contains(caption));
            return row[Array.IndexOf(row, caption) + 1];
        }

        // The stand-in keeps the page list and the PDF export internal (the preview window uses
        // them); the tests reach them as the window does.
        private static int Pages(PrintingSystem ps)
        {
            // Pages is looked up whether public or not, and its count is the number of laid-out
            // pages.
            return ((IList)typeof(PrintingSystem).GetProperty("Pages", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(ps)).Count;
        }

        private static void ExportToPdf(PrintingSystem ps, string file)
        {
            // The ExportToPdf overload is chosen by its single string parameter.
            typeof(PrintingSystem).GetMethod("ExportToPdf", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new[] { typeof(string) }, null).Invoke(ps, new object[] { file });
        }

        private static int PdfPages(string file)
        {
            // ISO-8859-1 maps every byte to one character, so the binary parts of the PDF read
            // without loss and the regex can scan the whole file.
            string text = System.IO.File.ReadAllText(file, System.Text.Encoding.GetEncoding("ISO-8859-1"));
            // The lookahead matches "/Type /Page" but not "/Type /Pages", so each match counts one
            // page object and not the page tree.
            return Regex.Matches(text, @"/Type\s*/Page(?![a-zA-Z])").Count;
        }

        #endregion

        #region helpers

        private static T Field<T>(object owner, string name)
        {
            // Instance fields are read by name whether public or private; a wrong name makes
            // GetField return null and GetValue throw.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
        }

        private static void Raise(Control control, string method, EventArgs e)
        {
            // Invoking a protected method such as OnClick raises the control's event as a real
            // click would.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        private static Control Find(Control form, string name)
        {
            // The search covers all nested controls, and Single fails if the name is missing or
            // used twice.
            return form.Controls.Find(name, true).Single();
        }

        #endregion
    }
}
