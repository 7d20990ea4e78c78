/*
 * Drives the UIControls library's grids, clipboard, template managers, QC and toolbox controllers
 * and fill dialogs as xUnit facts, each on a fresh plate that LoadPlate builds from plate_4x6.xml
 * through ProductBuilder. A test that opens a modal form first registers its handling with
 * OnDialog, then calls ShowDialog or ShowDlg, which blocks until the handler closes the form, and
 * then calls Done. Private fields and protected OnXxx input methods are reached by reflection
 * through Field and Raise. PlateThreshold and FittedCurveToolbox subclass the library's
 * controllers to supply the threshold data and EC table that the tests read back. The plate
 * helpers walk the plate's component tree by numeric keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using MasterPlexPlus_UIControls;
using MasterPlexPlus_UIControls.Threshold;
using MasterPlexPlus_UIControls.Toolbox;
using Xunit;
using static MasterPlexPlus.Tests.WindowDriver;

namespace MasterPlexPlus.Tests
{
    /// <summary>
    /// The shared controls and dialogs of 007, driven as the products drive them, on the 4 x 6
    /// plate of data/plate_4x6.xml: standards S1 (A1,B1) and S2 (C1,D1), unknowns Sample1 (A3,B3),
    /// background wells D5 and D6.
    /// </summary>
    public class UIControlsTests
    {
        /// <summary>
        /// Each of these two values is used both as a key that ProductBuilder turns into a double
        /// leaf and as the key that BeadValue reads back.
        /// </summary>
        const int StdValue = 1048579;      // the QT products' standard value of a bead set
        const int SampleAmount = 2097162;  // the EX product's sample amount of a bead set

        #region jobs

        [Fact]
        public void WellGridShowsTwoMeasuresPerCell()
        {
            // Each test loads its own plate, so edits made by one test cannot reach another.
            FenleLinPlate plate = LoadPlate();
            using (Form host = new Form())
            {
                CSMLxWellGrid grid = ShowGrid(plate, host);
                // A4 shows its MFI only, as with the second measure switched off.
                MLxWellData a4 = (MLxWellData)grid.WellGrid.Rows[0].Cells[3].Value;
                // ShowGrid puts the MFI at index 0 and the sample name at index 1, so removing
                // index 1 leaves A4 with its MFI only.
                a4.DisplayedValues.RemoveAt(1);

                // The grid is drawn into a bitmap, and the test counts dark pixels in the upper
                // and lower halves of the cells; text drawn in a half shows up as ink there.
                using (Bitmap bmp = Paint(grid))
                {
                    // GetCellDisplayRectangle takes the column first: column 2, row 0 is A3, and
                    // column 3, row 0 is A4.
                    Rectangle a3 = grid.WellGrid.GetCellDisplayRectangle(2, 0, false);
                    Rectangle a4Rect = grid.WellGrid.GetCellDisplayRectangle(3, 0, false);
                    Assert.True(Ink(bmp, TopHalf(a3)) > 0, "MFI of A3 drawn");
                    Assert.True(Ink(bmp, BottomHalf(a3)) > 0, "sample name of A3 drawn");
                    Assert.True(Ink(bmp, TopHalf(a4Rect)) > 0, "MFI of A4 drawn");
                    // A4's lower half must stay blank because its second displayed value was
                    // removed above.
                    Assert.Equal(0, Ink(bmp, BottomHalf(a4Rect)));
                }
            }
        }

        [Fact]
        public void WellGridSelectsTheGroupWhoseBorderIsClicked()
        {
            FenleLinPlate plate = LoadPlate();
            using (Form host = new Form())
            {
                CSMLxWellGrid grid = ShowGrid(plate, host);
                List<MLxWellData> mouseUp = new List<MLxWellData>();
                // Collects every well the grid reports on mouse-up, so the test can check that one
                // click gives exactly one report.
                grid.OnDgViewMouseUp += (s, wd) => mouseUp.Add(wd);
                // Only the drawing pass is wanted here, so the bitmap is disposed at once.
                Paint(grid).Dispose();

                // A click on the top edge of C1 (group S2, C1 and D1) selects the whole group.
                grid.WellGrid.ClearSelection();
                // Column 0, row 2 is C1.
                Rectangle c1 = grid.WellGrid.GetCellDisplayRectangle(0, 2, false);
                // The cell event gets the point 2 pixels below C1's top edge in cell coordinates,
                // and the inner MouseEventArgs gets the same point in grid coordinates.
                Raise(grid.WellGrid, "OnCellMouseClick", new DataGridViewCellMouseEventArgs(0, 2, c1.Width / 2, 2,
                    new MouseEventArgs(MouseButtons.Left, 1, c1.X + c1.Width / 2, c1.Y + 2, 0)));
                // MarkAutoGroup runs after the click, and the selection is read only after it.
                grid.MarkAutoGroup();

                Assert.Contains("C1", Selected(grid));
                Assert.Contains("D1", Selected(grid));
                Assert.Single(mouseUp);
                // The reported well data carries the plate's well in Object, so GroupName can look
                // up its group from it.
                Assert.Equal("S2", GroupName(plate, (Component)mouseUp[0].Object));
            }
        }

        [Fact]
        public void DraggingTheCornerOfAGroupRepeatsIt()
        {
            FenleLinPlate plate = LoadPlate();
            using (Form host = new Form())
            {
                CSMLxWellGrid grid = ShowGrid(plate, host);
                // This stays null unless OnGroupsCreated fires, which the NotNull check below
                // relies on.
                Dictionary<int, ArrayList> created = null;
                grid.OnGroupsCreated += (s, groups) => created = groups;

                // Select group S1 (A1, B1) and let the grid take it as the pattern.
                grid.WellGrid.ClearSelection();
                // Rows[0].Cells[0] is A1 and Rows[1].Cells[0] is B1, the two wells of S1.
                grid.WellGrid.Rows[0].Cells[0].Selected = true;
                grid.WellGrid.Rows[1].Cells[0].Selected = true;
                grid.MarkAutoGroup();
                // The grid is drawn after the group is marked and before any mouse input is
                // raised.
                Paint(grid).Dispose();

                // Drag the corner handle of B1 down to D1.
                Rectangle b1 = grid.WellGrid.GetCellDisplayRectangle(0, 1, false);
                Rectangle d1 = grid.WellGrid.GetCellDisplayRectangle(0, 3, false);
                // The press lands 4 pixels inside B1's bottom-right corner, in grid coordinates.
                Raise(grid.WellGrid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, b1.Right - 4, b1.Bottom - 4, 0));
                // The move and the release both go to the centre of D1, two rows below B1, so the
                // two-row pattern is repeated once, onto C1 and D1.
                Raise(grid.WellGrid, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, d1.X + d1.Width / 2, d1.Y + d1.Height / 2, 0));
                Raise(grid.WellGrid, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, d1.X + d1.Width / 2, d1.Y + d1.Height / 2, 0));

                Assert.NotNull(created);
                ArrayList copies = created[1];   // the standards' group type
                Assert.Single(copies);
                // The cells are mapped to addresses and sorted, so the check does not depend on
                // the order in which the grid lists them.
                Assert.Equal(new[] { "C1", "D1" }, ((ArrayList)copies[0]).Cast<CSMLxWellGridCell>().Select(Address).OrderBy(a => a));
            }
        }

        [Fact]
        public void ClipboardCopiesAndPastesSampleAndGroupNames()
        {
            FenleLinPlate plate = LoadPlate();
            // A5 gets a name of its own, so the check at the end can show that a two-row paste at
            // A4 stops at B4.
            SetSampleName(plate, "A5", "Keep");
            CSMLxClipboard clipboard = new CSMLxClipboard(plate);
            // From here on, any message box fails the test instead of waiting for an answer.
            NoPrompt();

            // Sample names of A3:B3 pasted at A4, next to the named well A5.
            string names = clipboard.CopySampleNames(new List<CMPoint<int>> { new CMPoint<int>(1, 3), new CMPoint<int>(2, 3) });
            // The copied text holds two rows, so a paste starting at A4 fills A4 and then B4.
            clipboard.PasteSampleNames(Wid(plate, "A4"), names);
            Assert.Equal("Sample1", SampleName(plate, "A4"));
            Assert.Equal("Sample1", SampleName(plate, "B4"));
            Assert.Equal("Keep", SampleName(plate, "A5"));

            // The group names of the unknowns are copied; a new name pasted on A1 renames S1.
            Assert.Equal("Sample1\t\r\nSample1\t\r\n", clipboard.CopyGroupNames(new List<CMPoint<int>> { new CMPoint<int>(1, 3), new CMPoint<int>(2, 3) }));
            // Two lines pasted from A1 cover A1 and B1, which are both in S1, so S1 is renamed and
            // S2 keeps its name.
            clipboard.PasteGroupNames(Wid(plate, "A1"), "High\r\nHigh\r\n");
            Assert.Equal("High", GroupName(plate, plate.GetWell(Wid(plate, "B1"))));
            Assert.Equal("S2", GroupName(plate, plate.GetWell(Wid(plate, "C1"))));
            // Done is called after the last step that could show a message box.
            Done();
        }

        [Fact]
        public void PlateTemplateIsSavedListedAndApplied()
        {
            FenleLinPlate plate = LoadPlate();
            // The folder name is unique to this run, so templates from other runs never appear in
            // the list that is checked.
            string folder = TempFolder();
            CSMLxTemplateMgrPlate mgr = new CSMLxTemplateMgrPlate(folder, ".mxtq", plate);
            string listed = null;
            // The handler saves, reads the first list entry, then applies; apply is the step that
            // returns OK from ShowDialog.
            OnDialog("CSMLxPlateTemplate", form =>
            {
                Find(form, "nameEdit").Text = "Two standards";
                Find(form, "descEdit").Text = "S1, S2 and Sample1";
                Click(form, "saveBtn");
                // After the save, the new template is the first item in the list.
                listed = ((ListView)Find(form, "templateList")).Items[0].Text;
                Click(form, "applyBtn");
            });
            DialogResult result = new CSMLxPlateTemplate(mgr, plate).ShowDialog();
            Done();

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("Two standards", listed);
            // Load returns the template as an XmlDocument, and its Name element holds the name
            // typed into the dialog.
            XmlDocument doc = (XmlDocument)mgr.Load(mgr.LoadFileName);
            Assert.Equal("Two standards", doc.DocumentElement.SelectSingleNode("Name").InnerText);
            // Applied onto a new plate, the template gives the same wells and groups.
            FenleLinPlateBuilder builder = new FenleLinPlateBuilder();
            // A plain FenleLinPlateBuilder is used here, not ProductBuilder, with the same 5 that
            // LoadPlate passes.
            Assert.True(new FenleLinXmlLoader(doc, builder, 5).BuildObject());
            FenleLinPlate applied = (FenleLinPlate)builder.GetRoot();
            // 24 wells is the 4 x 6 layout of the source plate.
            Assert.Equal(24, applied.WellArray.GetSize());
            // Wid uses the source plate's addressing, which gives the right ids because the
            // rebuilt plate has the same layout.
            Assert.Equal("S2", GroupName(applied, applied.GetWell(Wid(plate, "D1"))));
            Assert.Equal("Sample1", GroupName(applied, applied.GetWell(Wid(plate, "B3"))));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void DataGridLayoutTemplateIsSavedListedAndApplied()
        {
            // The one-row table just gives the DevExpress view real columns whose width and
            // visibility can be saved.
            DataTable table = new DataTable();
            table.Columns.Add("Well");
            table.Columns.Add("MFI", typeof(double));
            table.Columns.Add("Conc", typeof(double));
            table.Rows.Add("A1", 20000.0, 100.0);
            using (Form host = new Form())
            {
                DevExpress.XtraGrid.GridControl gridControl = new DevExpress.XtraGrid.GridControl();
                host.Controls.Add(gridControl);
                gridControl.DataSource = table;
                DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)gridControl.MainView;
                // PopulateColumns creates one column for each table column, so view.Columns["MFI"]
                // and view.Columns["Conc"] exist below.
                view.PopulateColumns();
                host.Show();
                // These two settings form the layout that the template saves.
                view.Columns["MFI"].Width = 150;
                view.Columns["Conc"].Visible = false;

                string folder = TempFolder();
                // The data-grid manager is handed the view itself, and the layout it saves is the
                // one set on that view.
                CSMLxTemplateMgrDataGrid mgr = new CSMLxTemplateMgrDataGrid(folder, view);
                OnDialog("CSMLxPlateTemplate", form =>
                {
                    Find(form, "nameEdit").Text = "Narrow";
                    Click(form, "saveBtn");
                    // Setting DialogResult closes the modal dialog after the save, with Cancel and
                    // without applying anything.
                    form.DialogResult = DialogResult.Cancel;
                });
                // The data-grid manager is used with the same dialog, and no plate is passed.
                new CSMLxPlateTemplate(mgr, null).ShowDialog();
                Done();

                // The layout changes; choosing the saved template brings it back.
                view.Columns["MFI"].Width = 75;
                view.Columns["Conc"].Visible = true;
                string listed = null;
                OnDialog("CSMLxPlateTemplate", form =>
                {
                    listed = ((ListView)Find(form, "templateList")).Items[0].Text;
                    Click(form, "applyBtn");
                });
                DialogResult shown = new CSMLxPlateTemplate(mgr, null).ShowDialog();
                Done();
                Assert.Equal(DialogResult.OK, shown);
                // The width and visibility checks below are made after this Load of the chosen
                // file.
                mgr.Load(mgr.LoadFileName);

                Assert.Equal("Narrow", listed);
                Assert.Equal(150, view.Columns["MFI"].Width);
                Assert.False(view.Columns["Conc"].Visible);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void QCThresholdsMarkTheirOutliers()
        {
            FenleLinPlate plate = LoadPlate();
            PlateThreshold controller = new PlateThreshold(plate);
            OnDialog(f => f.Text == "Quality Control Manager", form =>
            {
                // LLOD: background wells D5, D6 (10, 14) + 3 SD = 20.5; ULOD: S1 wells A1, B1
                // (20000, 21000) + 2 SD = 21914; %CV over 20.
                Check(form, "llodChk");
                Field<ComboBox>(form, "llodCmBx").Text = "3";
                Field<CSMLxMiniPlatePopup>(form, "miniPlatePopup").SelectWells(new List<int> { 23, 24 });
                Check(form, "hlodchk");
                Field<ComboBox>(form, "hlodCombo").Text = "2";
                Field<CSMLxMiniPlatePopup>(form, "hlodMiniPlatePopup").SelectWells(new List<int> { 1, 7 });
                Check(form, "cvChk");
                Field<TextBox>(form, "cvEdit").Text = "20";
                Check(form, "setOutlierChkEdit");
                // BeginInvoke posts the OK click to the message loop, so it runs after this
                // handler has returned rather than inside it.
                form.BeginInvoke((Action)(() => Field<Button>(form, "okBtn").PerformClick()));
            });
            // A message box is expected after OK, and it is answered with its OK button; this is
            // registered before ShowDlg because ShowDlg blocks.
            OnDialog(IsMessageBox, box => ClickText(box, "OK"));
            bool shown = controller.ShowDlg();
            Done();
            Assert.True(shown);

            // PlateThreshold keys ThresholdValue by BeadId, so entry 0 is bead 0. QCResults maps
            // each flagged well id to the check that flagged it.
            Dictionary<int, CSMLxThresholdController.ThresholdMethods> qc = controller.ThresholdData.ThresholdValue[0].QCResults;
            Assert.Equal(CSMLxThresholdController.ThresholdMethods.LLOD, qc[Wid(plate, "C6")]);
            Assert.Equal(CSMLxThresholdController.ThresholdMethods.LLOD, qc[Wid(plate, "D5")]);
            Assert.Equal(CSMLxThresholdController.ThresholdMethods.LLOD, qc[Wid(plate, "D6")]);
            Assert.Equal(CSMLxThresholdController.ThresholdMethods.ULOD, qc[Wid(plate, "A6")]);
            Assert.Equal(CSMLxThresholdController.ThresholdMethods.CV, qc[Wid(plate, "B6")]);
            // Exactly five wells are flagged: three by LLOD, one by ULOD and one by CV.
            Assert.Equal(5, qc.Count);
            // Flagged wells become outliers, but not the selected limit wells (D5, D6).
            Assert.Equal(1, Outlier(plate, "C6"));
            Assert.Equal(1, Outlier(plate, "A6"));
            Assert.Equal(1, Outlier(plate, "B6"));
            Assert.Equal(0, Outlier(plate, "D5"));
            Assert.Equal(0, Outlier(plate, "A2"));
        }

        [Fact]
        public void QCTemplateIsSavedAndLoaded()
        {
            FenleLinPlate plate = LoadPlate();
            PlateThreshold controller = new PlateThreshold(plate);
            // A unique subfolder under the common path keeps this run's .mxqc files apart from any
            // others.
            controller.DataPathValue = "\\UIControlsTests\\" + Guid.NewGuid().ToString("N") + "\\";
            NoPrompt();
            bool llodBack = false;
            string cvBack = null;
            OnDialog(f => f.Text == "Quality Control Manager", form =>
            {
                Check(form, "llodChk");
                Field<ComboBox>(form, "llodCmBx").Text = "3";
                Check(form, "cvChk");
                Field<TextBox>(form, "cvEdit").Text = "15";
                // The Template click opens the template dialog modally, so it is posted to the
                // message loop; the reads that follow see the settings that apply brought back.
                form.BeginInvoke((Action)(() =>
                {
                    // Returns when the template dialog has closed and its settings are applied.
                    Field<Button>(form, "TemplateBtn").PerformClick();
                    llodBack = Field<CheckBox>(form, "llodChk").Checked;
                    cvBack = Field<TextBox>(form, "cvEdit").Text;
                    // Closing the QC manager with Cancel ends ShowDlg once the template round trip
                    // is done.
                    form.DialogResult = DialogResult.Cancel;
                }));
            });
            // This handler is for the template dialog that TemplateBtn opens while the QC manager
            // is still showing.
            OnDialog("CSMLxPlateTemplate", form =>
            {
                Find(form, "nameEdit").Text = "CV 15";
                Click(form, "saveBtn");
                // Settings changed after saving come back with the template.
                Uncheck(QCManager(), "llodChk");
                Field<TextBox>(QCManager(), "cvEdit").Text = "99";
                Click(form, "applyBtn");
            });
            controller.ShowDlg();
            Done();

            // The backslash-separated common path and data path are turned into this system's
            // separators before the folder is searched.
            string folder = CMGlobals.g_CommonPath.Replace('\\', Path.DirectorySeparatorChar) + controller.DataPathValue.Replace('\\', Path.DirectorySeparatorChar);
            Assert.Single(Directory.GetFiles(folder, "*.mxqc"));
            Assert.True(llodBack);
            Assert.Equal("15", cvBack);
            // The controller's threshold data still holds the CV from the template, even though
            // the QC manager was closed with Cancel.
            Assert.True(controller.ThresholdData.CvSelected);
            Assert.Equal(15.0, controller.ThresholdData.CvValue);
            Directory.Delete(folder, true);
            // The parent UIControlsTests folder is removed only when it is empty, so folders from
            // other runs stay in place.
            if (Directory.GetFileSystemEntries(Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar))).Length == 0)
                Directory.Delete(Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar)));
        }

        [Fact]
        public void ToolboxNamesTheECAndICValuesOfAFittedCurve()
        {
            FenleLinPlate plate = LoadPlate();
            FittedCurveToolbox controller = new FittedCurveToolbox(plate);
            DataTable ec = null, ic = null;
            string label = null;
            bool ttestShown = false;
            OnDialog(f => f.Text == "Statistic Toolbox", form =>
            {
                // m_tabs includes Statistics, and the check below expects the t-test tab to be
                // visible.
                ttestShown = Field<DevExpress.XtraTab.XtraTabPage>(form, "ttestTabPage").PageVisible;
                Field<TextBox>(form, "ecEdit").Text = "90";
                // Adding 90 appends to the list GetEClist returns, so controller.Percentages
                // becomes { 50, 90 }.
                Field<Button>(form, "addECBtn").PerformClick();
                // The grid is a DevExpress control reached as Control, so DataSource is read by
                // reflection; Copy keeps the EC values from changing when the IC view is chosen.
                ec = ((DataTable)Field<Control>(form, "ecGrid").GetType().GetProperty("DataSource").GetValue(Field<Control>(form, "ecGrid"))).Copy();
                Control radio = Field<Control>(form, "ecRBtn");
                // Selecting index 1 and raising OnMouseCaptureChanged switches the table to IC,
                // and the checks below expect IC column names.
                radio.GetType().GetProperty("SelectedIndex").SetValue(radio, 1);
                Raise(radio, "OnMouseCaptureChanged", EventArgs.Empty);
                ic = (DataTable)Field<Control>(form, "ecGrid").GetType().GetProperty("DataSource").GetValue(Field<Control>(form, "ecGrid"));
                label = Field<Control>(form, "labelControl1").Text;
                Field<Button>(form, "cancelBtn").PerformClick();
            });
            controller.ShowToolbox();
            Done();

            // The curve of IL-6 has its midpoint c = 100 and slope b = 1: EC50 = 100, EC90 = 900.
            Assert.True(ttestShown);
            Assert.Equal(new[] { 50.0, 90.0 }, controller.Percentages);
            // With c = 100: EC50 = 100 * (50 / 50) = 100, and EC90 = 100 * (90 / 10) = 900.
            Assert.Equal("100.00", ec.Rows[0]["EC50"]);
            Assert.Equal("900.00", ec.Rows[0]["EC90"]);
            Assert.Equal("900.00", ic.Rows[0]["IC90"]);
            // log10(900) = 2.954, which is shown as 2.95.
            Assert.Equal("2.95", ic.Rows[0]["LogIC90"]);
            Assert.StartsWith("IC", label);
        }

        [Fact]
        public void ToolboxTTestComparesTwoGroupsOfWells()
        {
            FenleLinPlate plate = LoadPlate();
            CSMLxToolboxController controller = new FittedCurveToolbox(plate);
            List<double> s1 = new List<double>(), s2 = new List<double>();
            // Unknowns A3, B3 (800, 820) against A2, B2, C2 (500, 550, 450).
            controller.UpdateSample(s1, 0, new List<int> { Wid(plate, "A3"), Wid(plate, "B3") });
            controller.UpdateSample(s2, 0, new List<int> { Wid(plate, "A2"), Wid(plate, "B2"), Wid(plate, "C2") });
            // Means 810 and 500 give a difference of 310. The pooled variance is (1 * 200 + 2 *
            // 2500) / 3 = 1733.3, the SE is sqrt(1733.3 * (1/2 + 1/3)) = 38.01, t = 8.16, and df =
            // 2 + 3 - 2 = 3. With t(0.975, 3) = 3.182, the CI is 310 ± 120.95.
            string result = controller.CalculateTTest(s1, s2, false);

            Assert.Equal(new[] { 800.0, 820.0 }, s1);
            Assert.Contains("Observed difference: 310.00", result);
            Assert.Contains("Standard deviation of difference: 38.01", result);
            Assert.Contains("T value: 8.16", result);
            Assert.Contains("Degree of freedom: 3", result);
            Assert.Contains("P value two-tailed: 0.00", result);
            Assert.Contains("95% Confidence interval: (189.05, 430.95)", result);
        }

        [Fact]
        public void AutoFillWritesSampleAmountsOfTheChosenAnalytes()
        {
            FenleLinPlate plate = LoadPlate();
            // SampleAmount is the key the dialog writes its values under, and BeadValue reads them
            // back under the same key.
            CSMLxAutoFillDlg dlg = new CSMLxAutoFillDlg(plate, SampleAmount);
            List<int> filled = null;
            // OnFill hands over the bead indexes that were filled, and the test keeps them.
            dlg.OnFill += (beads, curve, unit) => filled = beads;
            dlg.SetSelectedWells(new ArrayList { "A2", "B2", "C2" });
            OnDialog("CSMLxAutoFillDlg", form =>
            {
                // A start of 8 and a factor of 2 give 8, 4 and 2 down A2, B2 and C2, each value
                // halved from the one before.
                Find(form, "startEdit").Text = "8";
                Find(form, "factorEdit").Text = "2";
                Click(form, "fillBtn");
                ((CheckedListBox)Find(form, "analyteList")).SetItemChecked(1, false);
                Click(form, "okBtn");
            });
            DialogResult shown = dlg.ShowDialog();
            Done();
            Assert.Equal(DialogResult.OK, shown);

            Assert.Equal(new List<int> { 0 }, filled);
            Assert.Equal(8.0, BeadValue(plate, "A2", 0, SampleAmount));
            Assert.Equal(4.0, BeadValue(plate, "B2", 0, SampleAmount));
            Assert.Equal(2.0, BeadValue(plate, "C2", 0, SampleAmount));
            Assert.Equal(0.0, BeadValue(plate, "A2", 1, SampleAmount));
        }

        [Fact]
        public void FillStandardsGivesEachStandardGroupItsDilution()
        {
            FenleLinPlate plate = LoadPlate();
            // The wells are handed over in reverse order, D1 first, yet S1 still gets the top
            // value according to the checks below.
            List<Component> wells = new[] { "D1", "C1", "B1", "A1" }.Select(a => plate.GetWell(Wid(plate, a))).ToList();
            OnDialog("CSMLxFillStandardDlg", form =>
            {
                // A top of 1000 and a factor of 4 give S1 1000 and S2 1000 / 4 = 250.
                Find(form, "topEdit").Text = "1000";
                Find(form, "factorEdit").Text = "4";
                Click(form, "okBtn");
            });
            DialogResult shown = new CSMLxFillStandardDlg(wells, StdValue).ShowDialog();
            Done();
            Assert.Equal(DialogResult.OK, shown);

            // S1 (A1, B1) gets the highest value, S2 (C1, D1) a quarter of it, in every analyte.
            Assert.Equal(1000.0, BeadValue(plate, "A1", 0, StdValue));
            Assert.Equal(1000.0, BeadValue(plate, "B1", 1, StdValue));
            Assert.Equal(250.0, BeadValue(plate, "C1", 0, StdValue));
            Assert.Equal(250.0, BeadValue(plate, "D1", 1, StdValue));
        }

        [Fact]
        public void DilutionDialogReturnsTheTypedFactor()
        {
            CSMLxPlateDilution dlg = new CSMLxPlateDilution();
            OnDialog("CSMLxPlateDilution", form =>
            {
                Find(form, "dilutionEdit").Text = "20";
                Click(form, "okBtn");
            });
            DialogResult shown = dlg.ShowDialog();
            Done();
            Assert.Equal(DialogResult.OK, shown);
            Assert.Equal(20.0, dlg.DilutionFactor);
        }

        [Fact]
        public void SinglePlexFilesBecomeOnePlate()
        {
            // The single-plex product passes its data folder: the program folder + "\Data\ReaderFit\".
            string datapath = Path.GetDirectoryName(typeof(CSMLxWellGrid).Assembly.Location) + "\\Data\\ReaderFit\\";
            // The IL-6 file starts the wizard and AddFile adds the TNF file; the order sets their
            // analyte indexes 0 and 1 checked below.
            CSMLxSinglePlexWizard wizard = new CSMLxSinglePlexWizard(datapath, PlateData.File("singleplex_il6.csv"));
            wizard.AddFile(PlateData.File("singleplex_tnf.csv"));
            OnDialog("CSMLxSinglePlexWizard", form => Click(form, "okBtn"));
            DialogResult shown = wizard.ShowDialog();
            Done();
            Assert.Equal(DialogResult.OK, shown);

            FenleLinPlateBuilder builder = new FenleLinPlateBuilder();
            // MCsvFile is the combined file the wizard produced, and it is loaded here like any
            // plate CSV.
            Assert.True(new FenleLinCsvLoader(wizard.MCsvFile, builder).BuildObject());
            FenleLinPlate plate = (FenleLinPlate)builder.GetRoot();
            Assert.Equal(96, plate.WellArray.GetSize());
            Assert.Equal(102.0, BeadValue(plate, "A2", 0, (int)FenleLinKeyID.MFI));   // from the IL-6 list
            Assert.Equal(8012.0, BeadValue(plate, "H12", 0, (int)FenleLinKeyID.MFI)); // from the TNF grid
            Assert.Equal("SA2", SampleName(plate, "A2"));
            // Analytes maps each file name without its extension to its bead index, in the order
            // the files were given.
            Assert.Equal(new Dictionary<string, int> { { "singleplex_il6", 0 }, { "singleplex_tnf", 1 } }, wizard.Analytes);
            // Wells maps a well id to the file its data came from.
            Assert.Equal("singleplex_il6", wizard.Wells[Wid(plate, "D12")]);
            Assert.Equal("singleplex_tnf", wizard.Wells[Wid(plate, "E1")]);
        }

        [Fact]
        public void ProgressDialogRunsItsWorkAndCloses()
        {
            bool ran = false;
            using (CSMLxProgressBar progress = new CSMLxProgressBar(CSMLxProgressType.CONTINUOUS))
            {
                // The work sleeps 200 ms before marking itself done, and the OK result shows the
                // dialog waited for it.
                progress.OnProgress += () => { System.Threading.Thread.Sleep(200); ran = true; };
                Assert.Equal(DialogResult.OK, progress.ShowDialog());
            }
            Assert.True(ran);

            // Cancel ends the work at once instead of waiting for it.
            ran = false;
            // The start time bounds how long the cancelled dialog took.
            DateTime start = DateTime.Now;
            using (CSMLxProgressBar progress = new CSMLxProgressBar(CSMLxProgressType.CONTINUOUS))
            {
                progress.OnProgress += () => { System.Threading.Thread.Sleep(5000); ran = true; };
                // The cancel click happens while the 5-second work is still sleeping.
                OnDialog(f => f is CSMLxProgressBar, f => Field<Button>(f, "bnCancel").PerformClick());
                Assert.Equal(DialogResult.Cancel, progress.ShowDialog());
            }
            Done();
            Assert.False(ran);
            // Less than 3 seconds against 5 seconds of work shows that Cancel did not wait for the
            // work.
            Assert.True(DateTime.Now - start < TimeSpan.FromSeconds(3));
        }

        [Fact]
        public void AnalyteFilterSetsTheDispenseMapping()
        {
            FenleLinPlate source = LoadPlate();
            FenleLinPlate destination = LoadPlate();
            ((FenleLinBeadInfo)destination.BeadInfoArray.GetChild(1)).BeadName = "IL-8";
            // The dialog is built with no arguments, and the checks read the result from this same
            // Instance; the source and destination plates set here are what it works on.
            FenleLinPipette pipette = FenleLinPipette.Instance;
            pipette.SourcePlate = source;
            pipette.DestinationPlate = destination;
            // The default bead mapping is set before the dialog opens.
            pipette.SetDefaultBidx();

            OnDialog("AQAnalyteFilterDlg", form =>
            {
                ((CheckBox)Find(form, "checkAllChkEdit")).Checked = true;
                ((CheckBox)Find(form, "addAllNewChkEdit")).Checked = true;
                Click(form, "okBtn");
            });
            DialogResult result = new CSMLxAnalyteFilterDlg().ShowDialog();
            Done();

            // Both source analytes are added to the destination as new ones.
            Assert.Equal(DialogResult.OK, result);
            // Every entry in NewHashList has X = 1.
            Assert.All(pipette.NewHashList, p => Assert.Equal(1, p.X));
            Assert.Equal(new[] { "IL-6", "TNF" }, pipette.BeadInfoList.Select(b => b.BeadName));
        }

        [Fact]
        public void MiniPlatePopupReportsTheChosenWells()
        {
            FenleLinPlate plate = LoadPlate();
            using (Form host = new Form())
            {
                CSMLxMiniPlatePopup popup = new CSMLxMiniPlatePopup();
                host.Controls.Add(popup);
                host.Show();
                // SetDataMiniPlate fills the popup's cells from the plate.
                new PlateThreshold(plate).SetDataMiniPlate(popup);
                List<int> chosen = null;
                popup.OnCSMLxMiniPlateSelection += wells => chosen = new List<int>(wells);

                // The user drags over B2:B3 and lets go.
                DataGridView cells = Field<DataGridView>(popup, "mDGView");
                cells.ClearSelection();
                // Row 1 with columns 1 and 2 is B2 and B3 in zero-based indexes.
                cells.Rows[1].Cells[1].Selected = true;
                cells.Rows[1].Cells[2].Selected = true;
                // The selection is reported on mouse-up, so raising OnMouseUp directly is what
                // fires OnCSMLxMiniPlateSelection.
                Raise(cells, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));

                // Using the row-by-row numbering over 6 columns, B2 = 6 + 2 = 8 and B3 = 9.
                Assert.Equal(new[] { 8, 9 }, chosen.OrderBy(w => w));
                Assert.Equal(new[] { 8, 9 }, popup.getSelected().OrderBy(w => w));
            }
        }

        #endregion

        #region product stand-ins: what the products supply to the UIControls controllers

        /// <summary>
        /// Builder of a product plate: the FactoryProduct plate plus the products' two bead-set values.
        /// </summary>
        class ProductBuilder : FenleLinPlateBuilder
        {
            /// <summary>
            /// For the two product keys it makes a double leaf carrying the key, with 0.0 when the
            /// value is null; a non-null value must be a boxed double for the cast. Every other key
            /// is left to the base builder.
            /// </summary>
            public override Component BuildComponent(int key, object value)
            {
                if (key == StdValue || key == SampleAmount)
                    return new FenleLinDouble(value == null ? 0.0 : (double)value, key);
                return base.BuildComponent(key, value);
            }

            /// <summary>
            /// For the two product keys the base builder is bypassed: the leaf is made here and
            /// attached to the parent if there is one, otherwise it is returned unattached.
            /// </summary>
            public override Component Build(int pkey, int skey, Component parent, object value)
            {
                if (pkey != StdValue && pkey != SampleAmount)
                    return base.Build(pkey, skey, parent, value);
                Component leaf = BuildComponent(pkey, value);
                if (parent != null)
                    AttachComponent(parent, leaf);
                return leaf;
            }
        }

        /// <summary>
        /// The threshold data of a product; its manual and standard checks flag nothing here.
        /// </summary>
        class PlateThreshold : CSMLxThresholdController
        {
            /// <summary>
            /// A backslash-separated path that the QC template test appends to
            /// CMGlobals.g_CommonPath to find the saved files.
            /// </summary>
            public string DataPathValue = "\\UIControlsTests\\";

            public PlateThreshold(FenleLinPlate plate) : base(plate)
            {
                // All threshold tabs are enabled, so LLOD, ULOD and CV are all on the form.
                m_tabs = ThresholdMethods.ThresholdMethodsAll;
            }

            public override string DataPath
            {
                get { return DataPathValue; }
            }

            public override CSMLxThresholdData ThresholdData
            {
                get
                {
                    // The data is built on the first read and the same object is returned after
                    // that, so settings from the dialog persist across reads.
                    if (m_thresholdData == null)
                    {
                        m_thresholdData = new CSMLxThresholdData();
                        m_thresholdData.LLODWellList = new List<int>();
                        m_thresholdData.HLODWellList = new List<int>();
                        m_thresholdData.ThresholdValue = new Dictionary<int, CSMLxThresholdValue>();
                        // Each bead gets one threshold entry keyed by its BeadId, with the single
                        // measure "Raw MFI".
                        foreach (FenleLinBeadInfo bead in BeadList)
                            m_thresholdData.ThresholdValue.Add(bead.BeadId, new CSMLxThresholdValue(new List<string> { "Raw MFI" }));
                    }
                    return m_thresholdData;
                }
            }

            /// <summary>
            /// With the manual and standard checks empty, only LLOD, ULOD and CV can flag wells.
            /// </summary>
            protected override void CalculateManual()
            {
            }

            protected override void CalculateSTD()
            {
            }
        }

        /// <summary>
        /// EC table of a product for a fitted 4PL curve y = d + (a - d) / (1 + (x / c)^b) with
        /// c = 100 and b = 1: the x at p% of the response span is c * (p / (100 - p))^(1 / b).
        /// </summary>
        class FittedCurveToolbox : CSMLxToolboxController
        {
            /// <summary>
            /// GetEClist hands out this list itself, so what the dialog adds to it shows up here.
            /// </summary>
            public List<double> Percentages = new List<double> { 50 };

            public FittedCurveToolbox(FenleLinPlate plate) : base(plate)
            {
                // Statistics and ECValue together make both the t-test tab and the EC tab
                // available.
                m_tabs = ToolboxTabs.Statistics | ToolboxTabs.ECValue;
            }

            public override List<double> GetEClist()
            {
                return Percentages;
            }

            /// <summary>
            /// The table has columns Analyte and Standard, then an EC and a LogEC column for each
            /// percentage, with one row for IL-6.
            /// </summary>
            public override DataTable GetECTable(List<double> eclist)
            {
                DataTable table = new DataTable("ECTable");
                table.Columns.Add("Analyte");
                table.Columns.Add("Standard");
                foreach (double p in eclist)
                {
                    table.Columns.Add("EC" + p);
                    table.Columns.Add("LogEC" + p);
                }
                DataRow row = table.NewRow();
                row[0] = "IL-6";
                row[1] = "Std1";
                for (int i = 0; i < eclist.Count; i++)
                {
                    // Percentage p lands in column 2p + 2 and its log in column 2p + 3, where p is
                    // the index; for 90 this gives 100 * (90 / 10) = 900.
                    double x = 100 * (eclist[i] / (100 - eclist[i]));
                    // FormatStr comes from the base controller, and the checks expect two
                    // decimals.
                    row[2 * i + 2] = x.ToString(FormatStr);
                    row[2 * i + 3] = Math.Log10(x).ToString(FormatStr);
                }
                table.Rows.Add(row);
                return table;
            }
        }

        #endregion

        #region plate helpers

        static FenleLinPlate LoadPlate()
        {
            ProductBuilder builder = new ProductBuilder();
            // ProductBuilder is used so the two product keys in the XML load as double leaves.
            Assert.True(new FenleLinXmlLoader(PlateData.File("plate_4x6.xml"), builder, 5).BuildObject());
            return (FenleLinPlate)builder.GetRoot();
        }

        static int Wid(FenleLinPlate plate, string address)
        {
            // Turns an address such as "D5" into the plate's well id.
            return new FenleLinUtils(plate).TranslateToNumber(address);
        }

        static object Value(Component c, params int[] keys)
        {
            // Walks down one child per key, in the given order; the last component must be a Leaf.
            foreach (int key in keys)
                c = c.GetChildByKey(key);
            return ((Leaf)c).Value;
        }

        static string SampleName(FenleLinPlate plate, string address)
        {
            // SampleName and SetSampleName read and write the same leaf, found by keys 27 then 20.
            return Value(plate.GetWell(Wid(plate, address)), 27, 20).ToString();
        }

        static void SetSampleName(FenleLinPlate plate, string address, string name)
        {
            ((Leaf)plate.GetWell(Wid(plate, address)).GetChildByKey(27).GetChildByKey(20)).Value = name;
        }

        static double BeadValue(FenleLinPlate plate, string address, int bead, int key)
        {
            // Key 10 selects the bead list, then the bead is chosen by position, then the value by
            // key.
            return Convert.ToDouble(((Leaf)plate.GetWell(Wid(plate, address)).GetChildByKey(10).GetChild(bead).GetChildByKey(key)).Value);
        }

        static int Outlier(FenleLinPlate plate, string address)
        {
            // Only bead 0 is read.
            return Convert.ToInt32(((Leaf)plate.GetWell(Wid(plate, address)).GetChildByKey(10).GetChild(0).GetChildByKey(343)).Value);
        }

        /// <summary>
        /// The name of the group a well belongs to, found by its well type and group id.
        /// </summary>
        static string GroupName(FenleLinPlate plate, Component well)
        {
            // The well's type and group id are read, then matched first against the group types
            // and then against each group's id; the name of the matching group is returned.
            int type = Convert.ToInt32(Value(well, 27, 21));
            int group = Convert.ToInt32(Value(well, 27, 89));
            Component types = plate.GroupTypeArray;
            for (int t = 0; t < types.GetSize(); t++)
            {
                if (Convert.ToInt32(Value(types.GetChild(t), 83)) != type)
                    continue;
                Component groups = types.GetChild(t).GetChildByKey(85);
                for (int g = 0; g < groups.GetSize(); g++)
                {
                    if (Convert.ToInt32(Value(groups.GetChild(g), 87, 89)) == group)
                        return Value(groups.GetChild(g), 87, 88).ToString();
                }
            }
            // Returns null when no group type or group id matches.
            return null;
        }

        static string TempFolder()
        {
            // The trailing separator lets the template managers add a file name directly.
            return Path.Combine(Path.GetTempPath(), "mlx-ui-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        }

        #endregion

        #region well grid helpers

        /// <summary>
        /// Shows the plate in a well grid the way the products fill it: each cell gets its well,
        /// the MFI of the first analyte and the sample name, and the cells of a group get the
        /// group's cell list ("r0c0 r1c0") and its well type.
        /// </summary>
        static CSMLxWellGrid ShowGrid(FenleLinPlate plate, Form host)
        {
            CSMLxWellGrid grid = new CSMLxWellGrid(plate.RowsCount, plate.ColsCount);
            host.Controls.Add(grid);
            // The host is sized to the grid, so every cell is on screen and Paint captures all of
            // them.
            host.ClientSize = grid.Size;
            Dictionary<string, string> groups = new Dictionary<string, string>();
            // The first pass gathers the cell tokens of each type/group pair, so the second pass
            // can give every cell the full list of its group.
            for (int i = 0; i < plate.WellArray.GetSize(); i++)
            {
                Component well = plate.WellArray.GetChild(i);
                string key = Value(well, 27, 21) + "/" + Value(well, 27, 89);
                // Row and column are stored from 1; for A1 and B1 of S1 this gives "r0c0" and
                // "r1c0", joined as "r0c0 r1c0".
                string token = "r" + (Convert.ToInt32(Value(well, 27, 256)) - 1) + "c" + (Convert.ToInt32(Value(well, 27, 257)) - 1);
                groups[key] = groups.ContainsKey(key) ? groups[key] + " " + token : token;
            }
            for (int i = 0; i < plate.WellArray.GetSize(); i++)
            {
                Component well = plate.WellArray.GetChild(i);
                CSMLxWellGridCell cell = (CSMLxWellGridCell)grid.WellGrid.Rows[Convert.ToInt32(Value(well, 27, 256)) - 1]
                    .Cells[Convert.ToInt32(Value(well, 27, 257)) - 1];
                // The MFI comes first and the sample name second, the order that the first test
                // depends on.
                cell.Value = new MLxWellData(well, new List<MLxSimpleData>
                {
                    new MLxSimpleData(WellEditType.BKGMFI, Value(well, 10, 14).ToString()),
                    new MLxSimpleData(WellEditType.BKGSTRING, Value(well, 27, 20).ToString())
                });
                // Only wells whose group id is 0 or above get a group list and group type.
                if (Convert.ToInt32(Value(well, 27, 89)) >= 0)
                {
                    cell.CellsInGrp = groups[Value(well, 27, 21) + "/" + Value(well, 27, 89)];
                    cell.GroupType = Convert.ToInt32(Value(well, 27, 21));
                }
            }
            host.Show();
            return grid;
        }

        static Bitmap Paint(CSMLxWellGrid grid)
        {
            // The bitmap covers the whole WellGrid, so display rectangles can be used as pixel
            // coordinates in it.
            Bitmap bmp = new Bitmap(grid.WellGrid.Width, grid.WellGrid.Height);
            grid.WellGrid.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
            return bmp;
        }

        static Rectangle TopHalf(Rectangle cell)
        {
            // Insets keep cell borders and the middle of the cell out of the count. For a 100 x 40
            // cell the top half is (6, 6, 88, 12) and the bottom half is (6, 24, 88, 10), with a
            // gap between rows 18 and 24.
            return new Rectangle(cell.X + 6, cell.Y + 6, cell.Width - 12, cell.Height / 2 - 8);
        }

        static Rectangle BottomHalf(Rectangle cell)
        {
            return new Rectangle(cell.X + 6, cell.Y + cell.Height / 2 + 4, cell.Width - 12, cell.Height / 2 - 10);
        }

        /// <summary>
        /// Dark pixels (text) in the area.
        /// </summary>
        static int Ink(Bitmap bmp, Rectangle area)
        {
            int count = 0;
            for (int x = area.Left; x < area.Right; x++)
                for (int y = area.Top; y < area.Bottom; y++)
                {
                    Color c = bmp.GetPixel(x, y);
                    // A pixel counts as ink only when all three channels are below 110.
                    if (c.R < 110 && c.G < 110 && c.B < 110)
                        count++;
                }
            return count;
        }

        static string Address(DataGridViewCell cell)
        {
            // Row 0 becomes 'A' and column 0 becomes "1"; adding the char to the string joins them
            // into an address.
            return (char)('A' + cell.RowIndex) + (cell.ColumnIndex + 1).ToString();
        }

        static List<string> Selected(CSMLxWellGrid grid)
        {
            return grid.WellGrid.SelectedCells.Cast<DataGridViewCell>().Select(Address).ToList();
        }

        #endregion

        #region driving dialogs

        static void OnDialog(string name, Action<Form> action)
        {
            // Matches by Form.Name, which is the type name of these dialogs.
            OnDialog(f => f.Name == name, action);
        }

        /// <summary>
        /// Runs the action once on the first shown form that matches and that was not open yet,
        /// from the message loop's idle time. What goes wrong closes the form; Done throws it.
        /// </summary>
        static void OnDialog(Func<Form, bool> match, Action<Form> action)
        {
            // The forms already open are recorded now, so a form such as the QC manager, open
            // while its template dialog shows, is not matched again.
            HashSet<Form> before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            WindowDriver.OnDialog(f => match(f) && !before.Contains(f), action);
        }

        /// <summary>
        /// A message box that opens fails the test (instead of waiting for an answer).
        /// </summary>
        static void NoPrompt()
        {
            // The exception message includes the texts of the box's controls, so the failure shows
            // what was asked.
            OnDialog(IsMessageBox, box => { throw new InvalidOperationException("asked: " + string.Join(" ", box.Controls.Cast<Control>().Select(c => c.Text))); });
        }

        static Form QCManager()
        {
            // First throws if no form with this title is open.
            return Application.OpenForms.Cast<Form>().First(f => f.Text == "Quality Control Manager");
        }

        static Control Find(Control form, string name)
        {
            // Searches all nested controls and needs exactly one match; zero matches or several
            // throw.
            return form.Controls.Find(name, true).Single();
        }

        static void Click(Control form, string name)
        {
            ((Button)Find(form, name)).PerformClick();
        }

        static void ClickText(Control form, string text)
        {
            // Only the form's direct children are searched, and '&' mnemonics are removed before
            // the text is compared.
            foreach (Control c in form.Controls)
            {
                Button b = c as Button;
                if (b != null && b.Text.Replace("&", "") == text)
                {
                    b.PerformClick();
                    return;
                }
            }
            throw new InvalidOperationException("No button " + text);
        }

        static T Field<T>(object owner, string name) where T : class
        {
            // Reads a private instance field by its exact name; if there is no such field,
            // GetField returns null and the call throws.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        static void Check(Form form, string name)
        {
            Field<CheckBox>(form, name).Checked = true;
        }

        static void Uncheck(Form form, string name)
        {
            Field<CheckBox>(form, name).Checked = false;
        }

        /// <summary>
        /// Raises an input event on a control as the window system would (protected OnXxx).
        /// </summary>
        static void Raise(Control control, string method, EventArgs e)
        {
            // Picks the overload whose only parameter is exactly e's runtime type, so a
            // DataGridViewCellMouseEventArgs selects
            // OnCellMouseClick(DataGridViewCellMouseEventArgs).
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null)
                .Invoke(control, new object[] { e });
        }

        #endregion
    }
}
