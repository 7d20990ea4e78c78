/*
 * Drives the QT window's tools on the curve plate and checks their effect on wells, grids, files
 * and dialogs. Each test opens a main form and a plate window, registers a dialog handler with
 * OnDialog before the click that opens that dialog, then calls Done after the click and asserts on
 * values the handler captured. Tests that change preferences run inside KeepingPreferences, which
 * removes the QT preferences file first and restores it at the end. Tests that write templates or
 * files delete them in finally blocks. ShowPage and Merges reach non-public grid members by
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Preview;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using MasterPlexPlus_UIControls;
using Xunit;
using static MasterPlexPlus.Tests.PlateData;
using static MasterPlexPlus.Tests.WindowDriver;

namespace MasterPlexPlus.Tests
{
    /// <summary>
    /// The tools of the QT window (MasterPlexPlus_AQ) on data/qt_curve.csv: preferences, QC thresholds, the
    /// statistics toolbox, and the data tab's merged cells, column templates and print preview.
    /// </summary>
    public partial class AQCalcTests
    {
        #region jobs

        [Fact]
        public void PreferencesApplyToTheOpenWindowsAndAreKeptForTheNextStart()
        {
            // Both main-form lifetimes sit inside one KeepingPreferences call, so the file written
            // by the first start is the one the second start reads.
            KeepingPreferences(() =>
            {
                using (MLxMainForm main = NewMain())
                {
                    // Two windows on the same file, so a change applied from one must also reach
                    // the other.
                    Form first = main.OpenPlate(Qt(main), File("qt_curve.csv"));
                    Form second = main.OpenPlate(Qt(main), File("qt_curve.csv"));
                    // A1 shows the blank's MFI of 20 in the default format with two decimals, the
                    // baseline that the F3 choice changes.
                    Assert.Equal("20.00", Shown(first, "A1"));

                    // Apply is clicked and then Cancel, so the three-decimal format the assertions
                    // expect can come only from Apply.
                    OnDialog(f => f.Text == "Preferences", dlg =>
                    {
                        Field<ComboBoxEdit>(dlg, "formatCBx").SelectedItem = "F3";
                        Field<SimpleButton>(dlg, "applyBtn").PerformClick();
                        Field<SimpleButton>(dlg, "cancelBtn").PerformClick();
                    });
                    // The dialog is opened from the second window, but the assertions check the
                    // first window as well.
                    Click(second, "prefsBarBtn");
                    Done();
                    // Both windows show the blank's MFI with three decimals.
                    Assert.Equal("20.000", Shown(first, "A1"));
                    Assert.Equal("20.000", Shown(second, "A1"));
                    CloseWithout(first);
                    CloseWithout(second);
                }
                // The next start reads the format back from the preferences file.
                using (MLxMainForm main = NewMain())
                {
                    Form child = main.OpenPlate(Qt(main), File("qt_curve.csv"));
                    // B1 (MFI 19465.937) shows three decimals on a fresh start, with no preference
                    // set in this session.
                    Assert.Equal("19465.937", Shown(child, "B1"));
                    CloseWithout(child);
                }
            });
        }

        [Fact]
        public void PreferencesSetAndClearOutliersByTheThreshold()
        {
            KeepingPreferences(() =>
            {
                using (MLxMainForm main = NewMain())
                {
                    Form child = Curve(main);
                    FenleLinPlate plate = Plate(main, child);
                    // The order of these wells is the order of the expected bool arrays below:
                    // blanks A1 and A2, H1, H2, D3, then G1 and the Sample1 replicates A3, B3 and
                    // C3.
                    string[] wells = { "A1", "A2", "H1", "H2", "D3", "G1", "A3", "B3", "C3" };
                    // Filled inside the dialog handler and read after Done; null and -1 make the
                    // assertions fail if the handler never ran.
                    bool[] set = null, cleared = null, errorRange = null;
                    double bkgSet = -1, bkgCleared = -1;
                    OnDialog(f => f.Text == "Preferences", dlg =>
                    {
                        // ShowPage is used on the dialog itself, so the dialog's own tab control
                        // is also found under the field name mainTabCtl.
                        ShowPage(dlg, "thresholdTabPage");
                        Field<CheckEdit>(dlg, "showThreshChkEdit").Checked = true;
                        Field<ComboBoxEdit>(dlg, "threshTypeCBx").SelectedItem = "MFI";
                        Field<ComboBoxEdit>(dlg, "threshOpCBx").SelectedItem = "<";
                        Field<TextEdit>(dlg, "threshValueEdit").Text = "100";
                        Field<SimpleButton>(dlg, "setOutliersBtn").PerformClick();
                        set = wells.Select(w => IsOutlier(plate, w, "IL-6")).ToArray();
                        // The first bead info's background is read once after setting and once
                        // after clearing the outliers, to compare the two.
                        bkgSet = ((FenleLinBeadInfo)plate.BeadInfoArray.GetChild(0)).BkgValue;
                        Field<SimpleButton>(dlg, "clearOutliersBtn").PerformClick();
                        cleared = wells.Select(w => IsOutlier(plate, w, "IL-6")).ToArray();
                        bkgCleared = ((FenleLinBeadInfo)plate.BeadInfoArray.GetChild(0)).BkgValue;

                        // Half a SD from the group mean: only the two differing replicates A3 and
                        // B3 (2283.15 and 2813.20) lie outside, each 0.71 SD from their mean.
                        Field<ComboBoxEdit>(dlg, "threshTypeCBx").SelectedItem = "Error Range";
                        // In Error Range mode the operator box takes the measure (MFI) rather than
                        // a comparison sign. For A3 and B3, mean = 2548.18 and SD = 530.05 / √2 =
                        // 374.8, and each well lies 265.03 / 374.8 = 0.71 SD away, which is more
                        // than 0.5.
                        Field<ComboBoxEdit>(dlg, "threshOpCBx").SelectedItem = "MFI";
                        Field<TextEdit>(dlg, "threshValueEdit").Text = "0.5";
                        Field<SimpleButton>(dlg, "setOutliersBtn").PerformClick();
                        errorRange = wells.Select(w => IsOutlier(plate, w, "IL-6")).ToArray();
                        // Every value asserted below was captured before Cancel closes the dialog.
                        Field<SimpleButton>(dlg, "cancelBtn").PerformClick();
                    });
                    Click(child, "prefsBarBtn");
                    Done();
                    // MFI less the background (20) under 100: the blanks (0), H (33.6) and D3 (-5).
                    Assert.Equal(new[] { true, true, true, true, true, false, false, false, false }, set);
                    // Clearing removes the outlier mark from every well in the list.
                    Assert.All(cleared, Assert.False);
                    // The background is taken again without the blanks marked as outliers.
                    Assert.Equal(0, bkgSet);
                    // After clearing, the background is again the blanks' MFI of 20.
                    Assert.Equal(20, bkgCleared);
                    Assert.Equal(new[] { false, false, false, false, false, false, true, true, false }, errorRange);
                    CloseWithout(child);
                }
            });
        }

        [Fact]
        public void ThresholdsFlagWellsWhoseConcentrationIsOutOfRange()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = Curve(main);
                // The curve is fitted first, because the limits below are on concentration.
                Calculate(child, "4-PL Logistic");
                // The plate tab holds the well cells whose ShowOutlier flag is checked below.
                ShowPage(child, "plateTabPage");
                OnDialog(f => f.Text == "Quality Control Manager", dlg =>
                {
                    // The text check ties the field named checkEdit3 to the concentration row;
                    // lower3 and upper3 are the limits of that row.
                    CheckEdit concentration = Field<CheckEdit>(dlg, "checkEdit3");
                    Assert.Equal("Concentration", concentration.Text);
                    concentration.Checked = true;
                    Field<TextEdit>(dlg, "lower3").Text = "100";
                    Field<TextEdit>(dlg, "upper3").Text = "1000";
                    // showChkEdit only marks the wells on the grid; the next test uses
                    // setOutlierChkEdit instead.
                    Field<CheckEdit>(dlg, "showChkEdit").Checked = true;
                    Field<SimpleButton>(dlg, "applyBtn").PerformClick();
                    // BeginInvoke queues the OK click on the dialog's message loop, so it runs
                    // after this handler has returned.
                    dlg.BeginInvoke((Action)(() => Field<SimpleButton>(dlg, "okBtn").PerformClick()));
                });
                Click(child, "qualityBarBtn");
                Done();
                // A3 (90), B1 (10000), H1 (2.44), the blank A1 and D3 ("<2.44") and C3 (">10000")
                // are outside 100..1000; B3 (110), E3 (200), D1 (625) and E1 (156.25) are inside.
                string[] wells = { "A3", "B1", "H1", "A1", "D3", "C3", "B3", "E3", "D1", "E1" };
                // Each expected flag is a range check against 100..1000: 90 < 100 and 10000 > 1000
                // are flagged, while 110, 200, 625 and 156.25 are not.
                Assert.Equal(new[] { true, true, true, true, true, true, false, false, false, false },
                    wells.Select(w => ((CSMLxWellGridCell)Cell(child, w)).ShowOutlier));
                CloseWithout(child);
            }
        }

        [Fact]
        public void ThresholdsSetTheWellsOutOfRangeAsOutliersAndRecalculateTheGroups()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = Curve(main);
                FenleLinPlate plate = Plate(main, child);
                Calculate(child, "4-PL Logistic");
                OnDialog(f => f.Text == "Quality Control Manager", dlg =>
                {
                    Field<CheckEdit>(dlg, "checkEdit3").Checked = true;
                    Field<TextEdit>(dlg, "lower3").Text = "100";
                    Field<TextEdit>(dlg, "upper3").Text = "1000";
                    Field<SimpleButton>(dlg, "applyBtn").PerformClick();
                    // With setOutlierChkEdit checked, OK raises a message box; the nested handler
                    // is registered before the OK click so it can dismiss that box.
                    Field<CheckEdit>(dlg, "setOutlierChkEdit").Checked = true;
                    OnDialog(IsMessageBox, box => ClickText(box, "OK"));
                    Field<SimpleButton>(dlg, "okBtn").PerformClick();
                });
                Click(child, "qualityBarBtn");
                Done();
                // A3 (90) and H1 (2.44) fall outside 100..1000 and become outliers; B3 (110) and
                // D1 (625) do not.
                Assert.Equal(new[] { true, false, true, false }, new[] { "A3", "B3", "H1", "D1" }.Select(w => IsOutlier(plate, w, "IL-6")));
                // Sample1 keeps B3 alone: its average is 110, no longer (90 + 110) / 2.
                ShowPage(child, "dataTabPage");
                // ConAvg of B3's row is compared at zero decimal places.
                Assert.Equal(110.0, Prop<double>(Row(DataRows(child), "B3"), "ConAvg"), 0);
                CloseWithout(child);
            }
        }

        [Fact]
        public void ToolboxGivesTheECValuesOfTheFittedCurve()
        {
            // The EC percentages persist in the preferences file, so this test runs on a removed
            // file that is restored afterwards.
            KeepingPreferences(() =>
            {
                using (MLxMainForm main = NewMain())
                {
                    Form child = Curve(main);
                    Calculate(child, "4-PL Logistic");
                    ShowPage(child, "curveTabPage");
                    DataTable ec = null;
                    OnDialog(f => f.Text == "Statistic Toolbox", dlg =>
                    {
                        // The percentages are kept in the preferences: the list is emptied first.
                        ListBox percentages = Field<ListBox>(dlg, "ecListBx");
                        // Each pass selects and removes the first item; the loop ends only once
                        // the remove button has emptied the list.
                        while (percentages.Items.Count > 0)
                        {
                            percentages.SelectedIndex = 0;
                            Field<Button>(dlg, "removeBtn").PerformClick();
                        }
                        foreach (string p in new[] { "50", "90" })
                        {
                            Field<TextBox>(dlg, "ecEdit").Text = p;
                            Field<Button>(dlg, "addECBtn").PerformClick();
                        }
                        Control grid = Field<Control>(dlg, "ecGrid");
                        // The grid is typed as Control, so its DataSource is read by reflection;
                        // Copy keeps the rows as they were before Cancel.
                        ec = ((DataTable)grid.GetType().GetProperty("DataSource").GetValue(grid)).Copy();
                        Field<Button>(dlg, "cancelBtn").PerformClick();
                    });
                    // The toolbox opens from the curve page's toolboxBtn, a SimpleButton, not a
                    // bar item.
                    Field<SimpleButton>(child, "toolboxBtn").PerformClick();
                    Done();
                    // 4PL: EC(p) = c (p / (100 - p))^(1/b) with b = 1.2, c = 500:
                    // EC50 = 500, EC90 = 500 * 9^(1/1.2) = 3120.1, log10 2.70 and 3.49.
                    DataRow row = ec.Rows.Cast<DataRow>().Single();
                    Assert.Equal("IL-6", row["Analyte"]);
                    // The table stores EC values as strings, so they are parsed with the invariant
                    // culture and compared to zero decimals.
                    Assert.Equal(500.0, double.Parse((string)row["EC50"], CultureInfo.InvariantCulture), 0);
                    Assert.Equal("2.70", row["LogEC50"]);
                    Assert.Equal(3120.1, double.Parse((string)row["EC90"], CultureInfo.InvariantCulture), 0);
                    Assert.Equal("3.49", row["LogEC90"]);
                    CloseWithout(child);
                }
            });
        }

        [Fact]
        public void DataTabMergesTheCellsOfAGroup()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = Curve(main);
                Calculate(child, "4-PL Logistic");
                ShowPage(child, "dataTabPage");
                GridView view = Field<GridView>(child, "gridView2");
                GridColumn group = Field<GridColumn>(child, "colGrpName"), con = Field<GridColumn>(child, "colCon");

                // Turning merging on also turns multi-select off, as the next assertion shows.
                Click(child, "bnMergeOn");
                Assert.False(view.OptionsSelection.MultiSelect);
                // Sorted by group, then standard (highest first), then well: the replicates of a
                // group are neighbours, and their group name merges while their own values do not.
                List<object> rows = DataRows(child);
                // With the rows sorted, the blanks A1 and A2 come first, then the Std1 replicates
                // B1 and B2, then C1.
                Assert.Equal(new[] { "A1", "A2", "B1", "B2", "C1" }, rows.Take(5).Select(r => Prop<string>(r, "Addr")));
                // Skip(16) yields exactly five rows, so the table has 21 rows.
                Assert.Equal(new[] { "A3", "B3", "C3", "D3", "E3" }, rows.Skip(16).Select(r => Prop<string>(r, "Addr")));
                // Row handle 3 is B2 in this order (A1 0, A2 1, B1 2, B2 3): its group name merges
                // with B1's above, its concentration does not, and C1 at handle 4 starts a new
                // group.
                int b2 = 3;
                Assert.True(Merges(view, b2, group));
                Assert.False(Merges(view, b2, con));
                Assert.False(Merges(view, 4, group));

                Click(child, "bnMergeOff");
                Assert.True(view.OptionsSelection.MultiSelect);
                Assert.False(Merges(view, b2, group));
                CloseWithout(child);
            }
        }

        [Fact]
        public void DataTabColumnTemplateSavesTheLayoutAndAppliesIt()
        {
            // The path is built with backslashes and converted to the platform's separator.
            string folder = (CMGlobals.g_CommonPath + "\\Data\\QT\\").Replace('\\', Path.DirectorySeparatorChar);
            Directory.CreateDirectory(folder);
            // Files already present are recorded so that the finally block deletes only the
            // templates this test wrote.
            string[] before = Directory.GetFiles(folder, "*.mxtg");
            try
            {
                using (MLxMainForm main = NewMain())
                {
                    Form child = Curve(main);
                    ShowPage(child, "dataTabPage");
                    GridColumn count = Field<GridColumn>(child, "colCount");
                    string name = "AQCalcTests " + Guid.NewGuid().ToString("N");
                    // Count is hidden before saving, so the saved template records it as hidden.
                    count.Visible = false;
                    OnDialog(f => f is CSMLxPlateTemplate, dlg =>
                    {
                        Field<TextEdit>(dlg, "nameEdit").Text = name;
                        Field<SimpleButton>(dlg, "saveBtn").PerformClick();
                        Field<SimpleButton>(dlg, "closeBtn").PerformClick();
                    });
                    Click(child, "bnDataTableTmp");
                    Done();

                    // Count is shown again, so only applying the template can hide it once more.
                    count.Visible = true;
                    OnDialog(f => f is CSMLxPlateTemplate, dlg =>
                    {
                        ListView list = Field<ListView>(dlg, "templateList");
                        list.Items.Cast<ListViewItem>().Single(i => i.Text == name).Selected = true;
                        Field<SimpleButton>(dlg, "applyBtn").PerformClick();
                    });
                    Click(child, "bnDataTableTmp");
                    Done();
                    Assert.False(count.Visible);
                    CloseWithout(child);
                }
            }
            finally
            {
                // Except(before) spares the templates that existed before the test.
                foreach (string file in Directory.GetFiles(folder, "*.mxtg").Except(before))
                    System.IO.File.Delete(file);
            }
        }

        [Fact]
        public void DataTabPrintPreviewsTheTable()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = Curve(main);
                ShowPage(child, "dataTabPage");
                // Preview runs the click and returns the preview form it opens.
                PrintPreviewFormEx preview = Preview(child, () => Click(child, "bnPrintPreview"));
                PrintingSystem printing = Field<PrintingSystem>(child, "printingSystem1");
                // The preview works on the window's own PrintingSystem object, not a copy.
                Assert.Same(printing, Field<PrintingSystem>(preview, "printingSystem"));
                // Pages is non-public and read by reflection; a non-empty list shows the table was
                // rendered into pages.
                Assert.NotEmpty((System.Collections.IList)typeof(PrintingSystem).GetProperty("Pages", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(printing));
                preview.Close();
                CloseWithout(child);
            }
        }

        #endregion

        #region helpers of the tools

        /// <summary>
        /// Selects a tab page by field name on any form that has a mainTabCtl, including the
        /// Preferences dialog.
        /// </summary>
        private static void ShowPage(Form child, string page)
        {
            Field<DevExpress.XtraTab.XtraTabControl>(child, "mainTabCtl").SelectedTabPage = Field<DevExpress.XtraTab.XtraTabPage>(child, page);
        }

        /// <summary>Whether the data grid shows the cell merged with the one above.</summary>
        private static bool Merges(GridView view, int handle, GridColumn column)
        {
            // MergeOn is a non-public property; when it is false the method returns false without
            // calling MergesWithAbove.
            bool on = (bool)view.GetType().GetProperty("MergeOn", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(view);
            return on && (bool)Invoke(view, "MergesWithAbove", handle, column);
        }

        /// <summary>
        /// Runs the test on the default preferences (the QT preferences file removed) and puts the
        /// file back as it was afterwards: the program keeps it between runs.
        /// </summary>
        private static void KeepingPreferences(Action test)
        {
            string file = (CMGlobals.g_CommonPath + "\\Data\\QT\\platepreferences\\AQPrefs.xml").Replace('\\', Path.DirectorySeparatorChar);
            // kept is null when no file exists, which tells the finally block to delete what the
            // test wrote instead of restoring it.
            byte[] kept = System.IO.File.Exists(file) ? System.IO.File.ReadAllBytes(file) : null;
            // File.Delete does not throw for a missing file, so this line also covers the case
            // where no file was there.
            System.IO.File.Delete(file);
            try
            {
                test();
            }
            finally
            {
                // The file goes back to its saved bytes, or is removed when there was none, even
                // if the test failed.
                if (kept != null)
                    System.IO.File.WriteAllBytes(file, kept);
                else
                    System.IO.File.Delete(file);
            }
        }

        #endregion
    }
}
