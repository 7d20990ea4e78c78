/*
 * Tests that drive the QT plate window through the main form as a user would, then read the plate
 * model to check the results. Each test builds a main form with NewMain inside a using block. It
 * opens or creates a plate through the factory that Qt picks, acts through the window's bar
 * buttons, grid and lists, and reads values back with Plate, BeadSet and Value. Where an action
 * raises a dialog, the test registers an OnDialog handler before that action and calls Done after
 * it.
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
using MasterPlexPlus_UIControls;
using Xunit;
using static MasterPlexPlus.Tests.PlateData;
using static MasterPlexPlus.Tests.WindowDriver;

namespace MasterPlexPlus.Tests
{
    /// <summary>
    /// The QT product's plate window (MasterPlexPlus_AQ) as the program opens it: File New and Open through the
    /// main form and the QT factory it found in its folder, then the window's bars and well grid.
    /// data/qt_layout.csv holds IL-6 and IL-8 in A1 (Blank), B1 (Std1), C1 (Std2), D1 (Sample1),
    /// E1 (Sample2) and F1 (Ctrl1).
    /// </summary>
    public class AQTests
    {
        /// <summary>
        /// Keys passed to Value and GetChildByKey. WellAttr selects a well's attribute child, which
        /// holds WellType, GroupId, SampleName and Dilution.
        /// </summary>
        const int WellType = 21, GroupId = 89, WellAttr = 27, SampleName = 20, Dilution = 26;
        const int BeadSets = 10, StdValue = 1048579, Outlier = 343, StdLink = 91;

        #region jobs

        /// <summary>
        /// The same checks run on three input formats, so each file must hold the same wells and
        /// analytes.
        /// </summary>
        [Theory]
        [InlineData("xponent.csv")]
        [InlineData("plate.xls")]
        [InlineData("plate.lxd")]
        public void OpenShowsEachWellsMfiForTheChosenAnalyte(string file)
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = main.OpenPlate(Qt(main), File(file));
                Assert.Same(main, child.MdiParent);
                // The window's Tag holds the factory that opened it.
                Assert.Same(Qt(main), child.Tag);
                Assert.Equal("MasterPlex QT (" + file + ")", child.Text);
                FenleLinPlate plate = Plate(main, child);
                foreach (string analyte in new[] { "IL-6", "IL-8" })
                {
                    ChooseAnalyte(child, analyte);
                    foreach (string well in new[] { "A1", "C2" })
                        if (BeadSet(plate, well, analyte) != null)
                            Assert.Equal(Mfi(plate, well, analyte).ToString("F2"), Shown(child, well));
                }
                // A well with no reading is expected to show an empty cell, not a zero.
                Assert.Equal("", Shown(child, "H12"));
            }
        }

        [Theory]
        [InlineData("bad.csv")]
        [InlineData("bad.xls")]
        [InlineData("bad.lxd")]
        public void AFileThatFailsToLoadShowsItsMessageAndNoWindow(string file)
        {
            using (MLxMainForm main = NewMain())
            {
                string message = null;
                // The handler is registered before OpenPlate because the message box appears
                // during that call. Clicking OK lets the call return.
                OnDialog(IsMessageBox, box => { message = MessageText(box); ClickText(box, "OK"); });
                // A failed load returns null instead of a window.
                Assert.Null(main.OpenPlate(Qt(main), File(file)));
                Done();
                Assert.StartsWith("One or more errors have occurred when attempting to open the data file.", message);
                Assert.Empty(main.MdiChildren);
            }
        }

        [Fact]
        public void NewVirtualPlateHasTheSizeAsked()
        {
            using (MLxMainForm main = NewMain())
            {
                // Rows come before columns: 4 and 6 give RowsCount 4 and ColsCount 6.
                Form child = main.NewPlate(Qt(main), 4, 6);
                FenleLinPlate plate = Plate(main, child);
                Assert.Equal(4, plate.RowsCount);
                Assert.Equal(6, plate.ColsCount);
                Assert.Equal(4, Grid(child).WellGrid.RowCount);
                Assert.Equal(6, Grid(child).WellGrid.ColumnCount);
                Assert.Equal("MasterPlex QT (Untitled)", child.Text);
            }
        }

        /// <summary>
        /// On data/qt_curve.csv: A1 Blank, B1:H2 the standards Std1 … Std7 (two replicates each),
        /// A3 and B3 Sample1, C3 High.
        /// </summary>
        [Fact]
        public void MarksLinksAndUnmarksWells()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = main.OpenPlate(Qt(main), File("qt_curve.csv"));
                FenleLinPlate plate = Plate(main, child);
                string[] rows = { "B", "C", "D", "E", "F", "G", "H" };

                Mark(child, "bkgBarBtn", "A1");
                // The seven levels marked in one selection fill level by level, halving from 1000.
                FillStandards("1000");
                Mark(child, "stdBarBtn", rows.SelectMany(r => new[] { r + "1", r + "2" }).ToArray());
                Done();
                Mark(child, "unkBarBtn", "A3", "B3");
                FillStandards(null);
                Mark(child, "ctlBarBtn", "C3");
                Done();
                // The type codes follow the marks: background 4, standard 1, unknown 2, control 3,
                // so H2 shares B1's code.
                Assert.Equal(new[] { 4, 1, 1, 2, 2, 3 }, new[] { "A1", "B1", "H2", "A3", "B3", "C3" }.Select(w => Type(plate, w)));
                // Row index is the dilution level, for example B gives 1000, E gives 1000/2^3 =
                // 125 and H gives 1000/2^6 = 15.625. Both replicates must match to nine decimal
                // places.
                for (int level = 0; level < rows.Length; level++)
                    foreach (string column in new[] { "1", "2" })
                        Assert.Equal(1000 / Math.Pow(2, level), Convert.ToDouble(Value(BeadSet(plate, rows[level] + column, "IL-6"), StdValue)), 9);

                // The unknowns are linked to the standard curve.
                Select(child, "B1", "A3", "B3");
                // B1 is in the selection, so the link goes to B1's standard curve.
                Click(child, "linkBarBtn");
                Component unknowns = Group(child, plate, "A3");
                Assert.Equal(Convert.ToInt32(Value(Group(child, plate, "B1"), StdLink)), Convert.ToInt32(Value(unknowns, StdLink)));

                Select(child, "B3");
                // Unmarking applies only to the selected well: B3 drops to 0 while A3 stays an
                // unknown.
                Click(child, "unmarkBarBtn");
                Assert.Equal(0, Type(plate, "B3"));
                Assert.Equal(2, Type(plate, "A3"));
                // "Add to curve - Std1" from the Standard button's drop-down makes the unmarked B3 a standard of B1's curve.
                PopupMenu menu = (PopupMenu)Field<BarButtonItem>(child, "stdBarBtn").DropDownControl;
                BarItem addToStd1 = menu.ItemLinks.Cast<BarItemLink>().Select(l => l.Item).Single(i => i.Caption == "Add to curve - Std1");
                Select(child, "B3");
                FillStandards(null);
                // A BarItem's OnClick is non-public, so reflection raises the click that the
                // drop-down item would.
                addToStd1.GetType().GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(addToStd1, new object[] { null });
                Done();
                Assert.Equal(1, Type(plate, "B3"));
                Assert.Equal(Convert.ToInt32(Value(Group(child, plate, "B1"), StdLink)), Convert.ToInt32(Value(Group(child, plate, "B3"), StdLink)));
                CloseWithout(child);
            }
        }

        [Fact]
        public void DeletesWellsDispensedIntoANewPlate()
        {
            using (MLxMainForm main = NewMain())
            {
                Form source = main.OpenPlate(Qt(main), File("xponent.csv"));
                // The pipette is one shared instance. It is emptied first so that it carries only
                // A1 and B1.
                FenleLinPipette.Instance.ClearPipette();
                Select(source, "A1", "B1");
                Click(source, "iAspirate");
                Form target = main.NewPlate(Qt(main), 8, 12);
                FenleLinPlate plate = Plate(main, target);
                Select(target, "D5", "E5");
                Click(target, "iDispense");
                // D5 must show the reading that was dispensed into it, formatted to two decimals.
                Assert.Equal("100.50", Shown(target, "D5"));

                Select(target, "D5");
                // Delete asks for confirmation, and OK accepts it.
                OnDialog(IsMessageBox, box => ClickText(box, "OK"));
                Click(target, "iDelete");
                Done();
                // Only the selected D5 is removed; E5, dispensed alongside it, stays.
                Assert.Null(plate.GetWell(Wid(plate, "D5")));
                Assert.NotNull(plate.GetWell(Wid(plate, "E5")));
                Assert.Equal("", Shown(target, "D5"));
                CloseWithout(target);
            }
        }

        [Fact]
        public void EditsSampleNameStandardAndDilutionInTheGrid()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = main.OpenPlate(Qt(main), File("qt_layout.csv"));
                FenleLinPlate plate = Plate(main, child);
                FillStandards(null);
                Mark(child, "stdBarBtn", "B1", "C1");
                Done();

                ShowMeasure(child, "Sample Name");
                EditCell(child, "D1", "Patient 7");
                Assert.Equal("Patient 7", SampleName(plate, "D1"));

                ShowMeasure(child, "Standards");
                EditCell(child, "B1", "250");
                // A standard's concentration goes to its whole replicate group.
                Assert.Equal(250.0, Convert.ToDouble(Value(BeadSet(plate, "B1", "IL-6"), StdValue)));
                Assert.Equal(250.0, Convert.ToDouble(Value(BeadSet(plate, "C1", "IL-6"), StdValue)));

                ShowMeasure(child, "Dilution");
                EditCell(child, "D1", "4");
                // Dilution is stored on the well's attribute child, not on a bead set, so it
                // applies to every analyte of the well.
                Assert.Equal(4.0, Convert.ToDouble(Value(plate.GetWell(Wid(plate, "D1")).GetChildByKey(WellAttr), Dilution)));
                CloseWithout(child);
            }
        }

        [Fact]
        public void SetsAndClearsOutliers()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = main.OpenPlate(Qt(main), File("qt_layout.csv"));
                FenleLinPlate plate = Plate(main, child);
                Select(child, "D1", "E1");
                // The "All" button sets the outlier flag for both analytes of each selected well.
                Click(child, "bnSetOutlierAll");
                Assert.True(new[] { "D1", "E1" }.All(w => IsOutlier(plate, w, "IL-6") && IsOutlier(plate, w, "IL-8")));

                ChooseAnalyte(child, "IL-8");
                Select(child, "D1");
                // The "Current" button clears the flag only for the analyte chosen in the list, so
                // IL-6 stays marked.
                Click(child, "bnUnsetOutlierCurrent");
                Assert.False(IsOutlier(plate, "D1", "IL-8"));
                Assert.True(IsOutlier(plate, "D1", "IL-6"));
                CloseWithout(child);
            }
        }

        [Fact]
        public void TheStandardsTableMarksAPointAsOutlier()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = main.OpenPlate(Qt(main), File("qt_layout.csv"));
                FillStandards("1000");
                Mark(child, "stdBarBtn", "B1", "C1");
                Done();
                // The standards table lives on the curve tab page, which is brought to the front
                // before it is used.
                Field<DevExpress.XtraTab.XtraTabControl>(child, "mainTabCtl").SelectedTabPage = Field<DevExpress.XtraTab.XtraTabPage>(child, "curveTabPage");

                GridView table = Field<GridView>(child, "gridView1");
                // The GridControl holds a single DataGridView, which is the grid that takes the
                // click.
                DataGridView grid = Field<DevExpress.XtraGrid.GridControl>(child, "curveGridCtl").Controls.OfType<DataGridView>().Single();
                // The GridView's row index is reused as the DataGridView's row, so both must list
                // the points in the same order.
                int row = Enumerable.Range(0, table.RowCount).Single(i => ((AQGridRecord)table.GetRow(i)).Addr == "C1");
                int col = grid.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == "Outlier").Index;
                AQGridRecord point = (AQGridRecord)table.GetRow(row);
                // The user clicks the box.
                grid.CurrentCell = grid[col, row];
                // A check-box click raises CellContentClick, so calling OnCellContentClick stands
                // for the user's click rather than setting the cell value.
                typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(grid, new object[] { new DataGridViewCellEventArgs(col, row) });

                // Exactly one point may be an outlier: C1 is true, and every other record, B1
                // included, is false.
                Assert.True(Enumerable.Range(0, table.RowCount).Select(i => (AQGridRecord)table.GetRow(i))
                    .All(r => ((MasterPlexPlus_AQ.AQData.FenleLinSeriesElement)r.SeriesElement).StdOutlier == (r == point)));
                CloseWithout(child);
            }
        }

        [Fact]
        public void SavedPlateOpensAgainWithItsGroupsNamesAndValues()
        {
            // The "N" format gives a name without hyphens. The .mlxq extension lets the QT factory
            // open the file again.
            string file = Path.Combine(Path.GetTempPath(), "AQTests " + Guid.NewGuid().ToString("N") + ".mlxq");
            try
            {
                using (MLxMainForm main = NewMain())
                {
                    Form child = main.OpenPlate(Qt(main), File("qt_layout.csv"));
                    FillStandards("800");
                    Mark(child, "stdBarBtn", "B1", "C1");
                    Done();
                    Mark(child, "unkBarBtn", "D1");
                    ShowMeasure(child, "Sample Name");
                    EditCell(child, "D1", "Patient 7");

                    // The save dialog is matched by its type name, and SaveAs fills it with the
                    // temporary path.
                    OnDialog(f => f.GetType().Name == "DialogForm", dlg => SaveAs(dlg, file));
                    main.SavePlate(true);
                    Done();
                    // After saving, the title shows the new file name instead of the CSV.
                    Assert.Equal("MasterPlex QT (" + Path.GetFileName(file) + ")", child.Text);
                    child.Close();
                    // The window closes at once, with no prompt, because its changes were saved.
                    Assert.True(child.IsDisposed);
                }
                // A fresh main form makes sure the reload comes from the saved file.
                using (MLxMainForm main = NewMain())
                {
                    Form child = main.OpenPlate(Qt(main), file);
                    FenleLinPlate plate = Plate(main, child);
                    // A1 was never marked, so it stays 0.
                    Assert.Equal(new[] { 0, 1, 1, 2 }, new[] { "A1", "B1", "C1", "D1" }.Select(w => Type(plate, w)));
                    Assert.Equal("Patient 7", SampleName(plate, "D1"));
                    Assert.Equal(800.0, Convert.ToDouble(Value(BeadSet(plate, "B1", "IL-6"), StdValue)));
                    ChooseAnalyte(child, "IL-8");
                    // The IL-8 reading of D1 from the file survives the save.
                    Assert.Equal("250.00", Shown(child, "D1"));
                }
            }
            finally
            {
                // Inside this class, File names the imported helper, so the System.IO type needs
                // its full name. The delete runs in finally, so the temporary file goes even when
                // an assertion fails.
                System.IO.File.Delete(file);
            }
        }

        [Fact]
        public void ClosingAChangedWindowAsksToSave()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = main.OpenPlate(Qt(main), File("qt_layout.csv"));
                Mark(child, "unkBarBtn", "D1");

                string asked = null;
                OnDialog(IsMessageBox, box => { asked = MessageText(box); ClickText(box, "Cancel"); });
                child.Close();
                Done();
                // The prompt text ends with a space and names the window by its title.
                Assert.Equal("Do you want to save the changes you made to 'MasterPlex QT (qt_layout.csv)'? ", asked);
                // Cancel aborts the close and leaves the window open.
                Assert.False(child.IsDisposed);

                CloseWithout(child);
                Assert.True(child.IsDisposed);
                Assert.Empty(main.MdiChildren);
            }
        }

        #endregion

        #region the program and the window

        private static IFactoryProduct Qt(MLxMainForm main)
        {
            // Single throws unless exactly one loaded product handles .mlxq.
            return main.ProductList.Single(p => p.GetFileExtension() == ".mlxq");
        }

        private static FenleLinPlate Plate(MLxMainForm main, Form child)
        {
            // A failed open gives a null window, and this assertion makes that fail plainly
            // instead of inside GetPlate.
            Assert.NotNull(child);
            // The factory maps the window to its plate.
            return (FenleLinPlate)Qt(main).GetPlate(child);
        }

        /// <summary>Picks the analyte in the list beside the grid.</summary>
        private static void ChooseAnalyte(Form child, string analyte)
        {
            // The analyte list's rows are FenleLinBeadInfo. Focusing a row is what chooses the
            // analyte shown in the well grid.
            GridView list = Field<GridView>(child, "gridView3");
            // The loop does not stop at the first match, so the last row with the name keeps the
            // focus.
            for (int i = 0; i < list.RowCount; i++)
                if (((FenleLinBeadInfo)list.GetRow(i)).BeadName == analyte)
                    list.FocusedRowHandle = i;
            // Fails when no row has that analyte, because the focus then stays on the previous
            // row.
            Assert.Equal(analyte, ((FenleLinBeadInfo)list.GetFocusedRow()).BeadName);
        }

        /// <summary>
        /// Types the text into the first editor of the well's in-cell editor and leaves the cell,
        /// as a user edits a well.
        /// </summary>
        private static void EditCell(Form child, string address, string text)
        {
            DataGridView grid = Grid(child).WellGrid;
            // BeginEdit acts on the current cell, so the cell is set first.
            grid.CurrentCell = Cell(child, address);
            // Passing false means the existing text is not selected.
            Assert.True(grid.BeginEdit(false));
            // The editing control is the well grid's own in-cell editor, which holds one or more
            // text boxes.
            CSMLxWellGridCellControl editor = (CSMLxWellGridCellControl)grid.EditingControl;
            editor.Controls.OfType<TextBox>().First().Text = text;
            // EndEdit commits the typed text to the plate. Without it the value would stay only in
            // the editor.
            Assert.True(grid.EndEdit());
        }

        #endregion

        #region plate values

        private static int Type(FenleLinPlate plate, string address)
        {
            // The type is read from the well's attribute child, using the same keys as the other
            // plate reads.
            return Convert.ToInt32(Value(plate.GetWell(Wid(plate, address)).GetChildByKey(WellAttr), WellType));
        }

        private static Component Group(Form child, FenleLinPlate plate, string address)
        {
            // The window's group calculator is private and is reached by reflection. Its
            // GetWellGroup returns the group that holds the given well.
            object calc = Field<object>(child, "m_grpCalc");
            return (Component)calc.GetType().GetMethod("GetWellGroup").Invoke(calc, new object[] { plate.GetWell(Wid(plate, address)) });
        }

        private static bool IsOutlier(FenleLinPlate plate, string address, string analyte)
        {
            // A stored 1 means the bead set is an outlier, and any other value means it is not.
            return Convert.ToInt32(Value(BeadSet(plate, address, analyte), Outlier)) == 1;
        }

        #endregion
    }
}
