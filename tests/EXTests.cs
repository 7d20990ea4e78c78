/*
 * Drives the EX plate window end to end under xUnit, and every job starts a fresh main form with
 * NewMain inside a using block. Each job opens a file or creates a plate through the product whose
 * extension is .mlxe, then acts on the window by its named bar items and grid cells. It checks
 * both the grid's text and the values stored in the plate's component tree. The plate-value
 * helpers chain: Type gives the well's type, GroupList finds that type's group list, Group matches
 * the well's group id in it, and Id, Name and Link read from that group. Any modal dialog is
 * answered by calling OnDialog before the action that raises it and Done after. Jobs that write
 * files remove them in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using MasterPlexPlus_UIControls;
using Xunit;
using static MasterPlexPlus.Tests.PlateData;
using static MasterPlexPlus.Tests.WindowDriver;

namespace MasterPlexPlus.Tests
{
    /// <summary>
    /// The EX product's plate window (MasterPlexPlus_EX) as the program opens it: File New and Open through the
    /// main form and the EX factory it found in its folder, then the window's bars and well grid.
    /// data/ex_layout.csv holds IL-6 and GAPDH in A1, A2 (Blank), B1, B2 (Ctrl), C1, C2 (Treat),
    /// D1 (Ctrl2), D2 (TreatR) and E1 (TreatB); IL-6 reads 10, 20, 100, 110, 200, 220, 300, 400
    /// and 500.
    /// </summary>
    public class EXTests
    {
        /// <summary>
        /// Keys into the plate's component tree, used only through Value and GetChildByKey:
        /// WellType and GroupId are read from a well, GroupId, GroupName and LinkId from a group,
        /// and GroupTypeId and Groups from an entry of GroupTypeArray.
        /// </summary>
        const int WellType = 21, GroupId = 89, GroupName = 88, GroupTypeId = 83, Groups = 85;
        /// <summary>
        /// WellIds and LinkId are read from a group, Background from a bead info, and Outlier and
        /// SampleAmount from a well's bead set for one analyte.
        /// </summary>
        const int WellIds = 90, LinkId = 91, Background = 43, Outlier = 343, SampleAmount = 2097162;
        /// <summary>
        /// Well-type values as Type reads them under WellType; an unmarked well reads 0, which the
        /// asserts list next to these.
        /// </summary>
        const int Control = 1, Bkg = 2, Treatment = 4;

        #region jobs

        /// <summary>
        /// The same checks run on three import formats, so each one must put the same wells and
        /// analytes onto the plate.
        /// </summary>
        [Theory]
        [InlineData("xponent.csv")]
        [InlineData("plate.xls")]
        [InlineData("plate.lxd")]
        public void OpenShowsEachWellsMfiAndCountForTheChosenAnalyte(string file)
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = main.OpenPlate(Ex(main), File(file));
                // The opened window is an MDI child of the main form, carries the product as its
                // Tag and is titled with the file's name.
                Assert.Same(main, child.MdiParent);
                Assert.Same(Ex(main), child.Tag);
                Assert.Equal("MasterPlex EX (" + file + ")", child.Text);
                FenleLinPlate plate = Plate(main, child);
                foreach (string analyte in new[] { "IL-6", "IL-8" })
                {
                    ChooseAnalyte(child, plate, analyte);
                    foreach (string well in new[] { "A1", "C2" })
                    {
                        Component set = BeadSet(plate, well, analyte);
                        // The grid's first line is the stored MFI with two decimals ("F2"), so 100
                        // is shown as "100.00"; the second line is the bead count as plain text.
                        Assert.Equal(Mfi(plate, well, analyte).ToString("F2"), Shown(child, well));
                        Assert.Equal(Value(set, (int)FenleLinKeyID.COUNT).ToString(), Shown(child, well, 1));
                    }
                }
                // H12 is expected to show an empty string in all three files.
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
                // The handler is set before OpenPlate because the error box is modal and OpenPlate
                // does not return until it is dismissed.
                OnDialog(IsMessageBox, box => { message = MessageText(box); ClickText(box, "OK"); });
                // A failed load returns null instead of a window.
                Assert.Null(main.OpenPlate(Ex(main), File(file)));
                // Done rethrows anything that went wrong inside the handler, so the message is
                // checked only after it.
                Done();
                // Only the opening sentence of the message is compared.
                Assert.StartsWith("One or more errors have occurred when attempting to open the data file.", message);
                Assert.Empty(main.MdiChildren);
            }
        }

        [Fact]
        public void MarksBackgroundControlAndTreatmentGroups()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = main.OpenPlate(Ex(main), File("ex_layout.csv"));
                FenleLinPlate plate = Plate(main, child);
                Mark(child, "barButt_B", "A1", "A2");
                Mark(child, "barButt_C", "B1", "B2");
                Mark(child, "barBut_T", "C1", "C2");

                // D1 is never marked and reads 0; the other six wells carry the type of the button
                // that marked them.
                Assert.Equal(new[] { Bkg, Bkg, Control, Control, Treatment, Treatment, 0 },
                    new[] { "A1", "A2", "B1", "B2", "C1", "C2", "D1" }.Select(w => Type(plate, w)));
                // Group returns the group component itself, so wells marked in one call share one
                // instance.
                Assert.Same(Group(plate, "B1"), Group(plate, "B2"));
                Assert.Same(Group(plate, "C1"), Group(plate, "C2"));
                Assert.NotSame(Group(plate, "B1"), Group(plate, "C1"));

                // A well already in a group is not marked again.
                string warned = null;
                // Marking C1 again, now as a control, raises this warning and leaves C1 a
                // treatment.
                OnDialog(IsMessageBox, box => { warned = MessageText(box); ClickText(box, "OK"); });
                Mark(child, "barButt_C", "C1");
                Done();
                Assert.Equal("Some wells were not marked because they were either previously marked or empty.", warned);
                Assert.Equal(Treatment, Type(plate, "C1"));
                CloseWithout(child);
            }
        }

        [Fact]
        public void LinksTreatmentsToAControlAndAutoLinksNeighbours()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = main.OpenPlate(Ex(main), File("ex_layout.csv"));
                FenleLinPlate plate = Plate(main, child);
                Mark(child, "barButt_C", "B1", "B2");
                Mark(child, "barButt_C", "D1");
                Mark(child, "barBut_T", "C1", "C2");
                Mark(child, "barBut_T", "D2");
                Mark(child, "barBut_T", "E1");

                // Selecting the control D1 together with the treatment C1 and clicking link stores
                // D1's group id as C1's group's LinkId.
                Select(child, "D1", "C1");
                Click(child, "barBut_LinkGrp");
                Assert.Equal(Id(plate, "D1"), Link(plate, "C1"));

                // The treatments right of and below a control are linked to it.
                Assert.NotEqual(Id(plate, "D1"), Link(plate, "D2"));
                Select(child, "D1", "D2", "E1");
                Click(child, "AutoLink_Button");
                Assert.Equal(Id(plate, "D1"), Link(plate, "D2"));
                Assert.Equal(Id(plate, "D1"), Link(plate, "E1"));

                ShowMeasure(child, "Link Group");
                // The Link Group measure shows the name of the linked control group in each
                // treatment well.
                Assert.Equal(Name(plate, "D1"), Shown(child, "E1"));
                // C2 shows the link as well, although only C1 was selected, because the link is
                // stored on the treatment group that C1 and C2 share.
                Assert.Equal(Name(plate, "D1"), Shown(child, "C2"));
                CloseWithout(child);
            }
        }

        [Fact]
        public void UseBackgroundSubtractsTheBackgroundWellsAverage()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = main.OpenPlate(Ex(main), File("ex_layout.csv"));
                FenleLinPlate plate = Plate(main, child);
                Mark(child, "barButt_B", "A1", "A2");
                ChooseAnalyte(child, plate, "IL-6");
                // Without background, B1 shows its raw IL-6 reading.
                Assert.Equal("100.00", Shown(child, "B1"));

                Click(child, "barBut_UseBKG");
                // The first bead info holds the background 15 = (10 + 20) / 2, the mean IL-6
                // reading of the background wells A1 and A2; B1 then shows 100 − 15 = 85.
                Assert.Equal(15.0, Convert.ToDouble(Value(plate.BeadInfoArray.GetChild(0), Background)));
                Assert.Equal("85.00", Shown(child, "B1"));

                // A second click turns background subtraction off again, and B1 returns to 100.
                Click(child, "barBut_UseBKG");
                Assert.Equal("100.00", Shown(child, "B1"));
                CloseWithout(child);
            }
        }

        [Fact]
        public void UnmarkedWellsLeaveTheirGroup()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = main.OpenPlate(Ex(main), File("ex_layout.csv"));
                FenleLinPlate plate = Plate(main, child);
                Mark(child, "barBut_T", "C1", "C2");

                Select(child, "C1");
                Click(child, "barBut_Deselect");
                Assert.Equal(0, Type(plate, "C1"));
                // After C1 is unmarked, C2's group remains and lists one well id.
                Assert.Equal(1, Group(plate, "C2").GetChildByKey(WellIds).GetSize());

                Select(child, "C2");
                Click(child, "barBut_Deselect");
                Assert.Equal(0, Type(plate, "C2"));
                // The treatment group type entry is still there, since a null from GroupList would
                // fail on GetSize, but it holds no group once its last well is unmarked.
                Assert.Equal(0, GroupList(plate, Treatment).GetSize());
                CloseWithout(child);
            }
        }

        [Fact]
        public void EditsSampleNameSampleAmountAndOutlierInTheGrid()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = main.OpenPlate(Ex(main), File("ex_layout.csv"));
                FenleLinPlate plate = Plate(main, child);
                ChooseAnalyte(child, plate, "GAPDH");

                ShowMeasure(child, "Sample Name");
                // Sample name is stored per well, so it is read back without naming an analyte.
                EditCell(child, "C1", "Patient 7");
                Assert.Equal("Patient 7", SampleName(plate, "C1"));

                ShowMeasure(child, "Sample Amount");
                EditCell(child, "C1", "2.5");
                Assert.Equal(2.5, Convert.ToDouble(Value(BeadSet(plate, "C1", "GAPDH"), SampleAmount)));
                // Sample amount is stored per analyte: only GAPDH, the analyte chosen in the list,
                // gets 2.5, while IL-6 stays 0.
                Assert.Equal(0.0, Convert.ToDouble(Value(BeadSet(plate, "C1", "IL-6"), SampleAmount)));

                ShowMeasure(child, "Outlier");
                CheckCell(child, "C1", true);
                // The outlier flag is stored as 1 and 0, and the grid shows it as "true".
                Assert.Equal(1, Convert.ToInt32(Value(BeadSet(plate, "C1", "GAPDH"), Outlier)));
                Assert.Equal("true", Shown(child, "C1"));
                CheckCell(child, "C1", false);
                Assert.Equal(0, Convert.ToInt32(Value(BeadSet(plate, "C1", "GAPDH"), Outlier)));
                CloseWithout(child);
            }
        }

        [Fact]
        public void PlateTemplateGivesAnotherPlateTheSameGroups()
        {
            // A GUID keeps the template name unique, so the cleanup below deletes only this test's
            // template files.
            string name = "EXTests " + Guid.NewGuid().ToString("N");
            // Replacing the backslashes with the platform's separator lets the path work where the
            // separator is not a backslash.
            string folder = (CMGlobals.g_CommonPath + "\\Data\\EX\\").Replace('\\', Path.DirectorySeparatorChar);
            try
            {
                using (MLxMainForm main = NewMain())
                {
                    Form marked = main.OpenPlate(Ex(main), File("ex_layout.csv"));
                    Mark(marked, "barButt_B", "A1", "A2");
                    Mark(marked, "barButt_C", "B1", "B2");
                    Mark(marked, "barBut_T", "C1", "C2");
                    // The template dialog is modal, so its handler is set before the template
                    // button is clicked; it saves the current marks under the name and closes.
                    OnDialog(f => f is CSMLxPlateTemplate, dlg =>
                    {
                        Find(dlg, "nameEdit").Text = name;
                        ClickText(dlg, "Save Current");
                        ClickText(dlg, "Close");
                    });
                    Click(marked, "templateBarBtn");
                    Done();

                    Form child = main.OpenPlate(Ex(main), File("ex_layout.csv"));
                    FenleLinPlate plate = Plate(main, child);
                    OnDialog(f => f is CSMLxPlateTemplate, dlg =>
                    {
                        ListView list = (ListView)Find(dlg, "templateList");
                        foreach (ListViewItem item in list.Items)
                            item.Selected = item.Text == name;
                        ClickText(dlg, "Apply");
                    });
                    Click(child, "templateBarBtn");
                    Done();

                    // A second window on the same file, never marked by hand, gets the same well
                    // types from the template.
                    Assert.Equal(new[] { Bkg, Bkg, Control, Control, Treatment, Treatment, 0 },
                        new[] { "A1", "A2", "B1", "B2", "C1", "C2", "D1" }.Select(w => Type(plate, w)));
                    Assert.Same(Group(plate, "C1"), Group(plate, "C2"));
                    CloseWithout(child);
                    CloseWithout(marked);
                }
            }
            finally
            {
                // Any .mxte file in the folder whose text contains the unique name is deleted,
                // even when an assert above failed.
                foreach (string f in Directory.GetFiles(folder, "*.mxte"))
                    if (System.IO.File.ReadAllText(f).Contains(name))
                        System.IO.File.Delete(f);
            }
        }

        [Fact]
        public void AspiratedWellsAreDispensedIntoANewVirtualPlateAndDeleted()
        {
            using (MLxMainForm main = NewMain())
            {
                Form source = main.OpenPlate(Ex(main), File("ex_layout.csv"));
                // The pipette is a shared Instance, so it is emptied first; only B1 and C1 are
                // then carried.
                FenleLinPipette.Instance.ClearPipette();
                Select(source, "B1", "C1");
                Click(source, "barLargeButtonItem_Aspirate");

                // A new 8 by 12 plate has no file yet and is titled Untitled.
                Form target = main.NewPlate(Ex(main), 8, 12);
                Assert.Equal("MasterPlex EX (Untitled)", target.Text);
                FenleLinPlate plate = Plate(main, target);
                Select(target, "D5", "E5");
                Click(target, "barLargeButtonItem_Dispense");
                // Dispensing also brings the source plate's analytes, in the same order.
                Assert.Equal(new[] { "IL-6", "GAPDH" }, Analytes(plate));
                ChooseAnalyte(target, plate, "IL-6");
                // B1's reading lands in D5 and C1's in E5, in the order the wells were selected.
                Assert.Equal("100.00", Shown(target, "D5"));
                Assert.Equal("200.00", Shown(target, "E5"));
                Assert.Equal("", Shown(target, "A1"));

                Select(target, "D5");
                // Deleting asks for confirmation in a modal box, which the handler answers with
                // OK.
                OnDialog(IsMessageBox, box => ClickText(box, "OK"));
                Click(target, "iDelete");
                Done();
                // The deleted well is removed from the plate, while E5 keeps its data.
                Assert.Null(plate.GetWell(Wid(plate, "D5")));
                Assert.NotNull(plate.GetWell(Wid(plate, "E5")));
                Assert.Equal("", Shown(target, "D5"));
                CloseWithout(target);
                CloseWithout(source);
            }
        }

        [Fact]
        public void SavedPlateOpensAgainWithItsGroupsLinksAndValues()
        {
            // A temp file with a GUID name is used and is deleted in the finally block.
            string file = Path.Combine(Path.GetTempPath(), "EXTests " + Guid.NewGuid().ToString("N") + ".mlxe");
            try
            {
                using (MLxMainForm main = NewMain())
                {
                    Form child = main.OpenPlate(Ex(main), File("ex_layout.csv"));
                    FenleLinPlate plate = Plate(main, child);
                    Mark(child, "barButt_B", "A1", "A2");
                    Mark(child, "barButt_C", "B1", "B2");
                    // D1 is marked in a separate call, which makes it a control group of its own
                    // to link C1 to.
                    Mark(child, "barButt_C", "D1");
                    Mark(child, "barBut_T", "C1", "C2");
                    Select(child, "D1", "C1");
                    Click(child, "barBut_LinkGrp");
                    ShowMeasure(child, "Sample Name");
                    EditCell(child, "C1", "Patient 7");

                    // The handler is set before SavePlate(true), which the test expects to open
                    // the modal save dialog; SaveAs answers it with the temp path.
                    OnDialog(f => f.GetType().Name == "DialogForm", dlg => SaveAs(dlg, file));
                    main.SavePlate(true);
                    Done();
                    // After saving, the window is titled with the saved file's name.
                    Assert.Equal("MasterPlex EX (" + Path.GetFileName(file) + ")", child.Text);
                    child.Close();
                    Assert.True(child.IsDisposed);
                }
                // A second main form means the plate is read back from the saved file alone.
                using (MLxMainForm main = NewMain())
                {
                    Form child = main.OpenPlate(Ex(main), file);
                    FenleLinPlate plate = Plate(main, child);
                    // D1 now reads Control because it was marked before saving.
                    Assert.Equal(new[] { Bkg, Bkg, Control, Control, Treatment, Treatment, Control },
                        new[] { "A1", "A2", "B1", "B2", "C1", "C2", "D1" }.Select(w => Type(plate, w)));
                    // C2 is linked to D1 because the link was saved on the treatment group that C1
                    // and C2 share.
                    Assert.Equal(Id(plate, "D1"), Link(plate, "C2"));
                    Assert.Equal("Patient 7", SampleName(plate, "C1"));
                    ChooseAnalyte(child, plate, "GAPDH");
                    Assert.Equal("1100.00", Shown(child, "C2"));
                    ShowMeasure(child, "Link Group");
                    Assert.Equal(Name(plate, "D1"), Shown(child, "C2"));
                }
            }
            finally
            {
                // File.Delete does not throw when the file is missing, so this also runs when the
                // save never happened.
                System.IO.File.Delete(file);
            }
        }

        #endregion

        #region the program and the window

        private static IFactoryProduct Ex(MLxMainForm main)
        {
            // Single throws unless exactly one loaded product uses the .mlxe extension.
            return main.ProductList.Single(p => p.GetFileExtension() == ".mlxe");
        }

        private static FenleLinPlate Plate(MLxMainForm main, Form child)
        {
            // A failed open yields a null window, which is caught here before GetPlate is called
            // with it.
            Assert.NotNull(child);
            return (FenleLinPlate)Ex(main).GetPlate(child);
        }

        /// <summary>A value the grid shows in the well: the first measure (0) or the second (1).</summary>
        private static string Shown(Form child, string address, int line = 0)
        {
            // The cell holds an MLxWellData, and the line number selects which of its ordered
            // values is returned.
            return ((MLxWellData)Cell(child, address).Value).GetOrderedValue(line);
        }

        /// <summary>Picks the analyte in the list beside the grid.</summary>
        private static void ChooseAnalyte(Form child, FenleLinPlate plate, string analyte)
        {
            ImageListBoxControl list = Field<ImageListBoxControl>(child, "beadListBx");
            // The index comes from Analytes(plate), so the list is taken to be in the same order;
            // an analyte that is not there gives −1, and the assert then fails.
            list.SelectedIndex = Array.IndexOf(Analytes(plate), analyte);
            Assert.Equal(analyte, ((FenleLinBeadInfo)list.SelectedValue).BeadName);
        }

        /// <summary>
        /// Types the text into the first editor of the well's in-cell editor and leaves the cell,
        /// as a user edits a well.
        /// </summary>
        private static void EditCell(Form child, string address, string text)
        {
            CSMLxWellGridCellControl editor = BeginEdit(child, address);
            editor.Controls.OfType<TextBox>().First().Text = text;
            // EndEdit returns true only when the edit was committed, so a rejected value fails
            // here.
            Assert.True(Grid(child).WellGrid.EndEdit());
        }

        /// <summary>Ticks or clears the first check box of the well's in-cell editor.</summary>
        private static void CheckCell(Form child, string address, bool check)
        {
            CSMLxWellGridCellControl editor = BeginEdit(child, address);
            editor.Controls.OfType<CheckBox>().First().Checked = check;
            Assert.True(Grid(child).WellGrid.EndEdit());
        }

        private static CSMLxWellGridCellControl BeginEdit(Form child, string address)
        {
            DataGridView grid = Grid(child).WellGrid;
            // The current cell is set first, because BeginEdit acts on the current cell.
            grid.CurrentCell = Cell(child, address);
            // With false, BeginEdit does not select all of the cell's text.
            Assert.True(grid.BeginEdit(false));
            return (CSMLxWellGridCellControl)grid.EditingControl;
        }

        #endregion

        #region plate values

        private static int Type(FenleLinPlate plate, string address)
        {
            // Wid maps the address to the well's key; the well's type is read from that well.
            return Convert.ToInt32(Value(plate.GetWell(Wid(plate, address)), WellType));
        }

        /// <summary>The groups of one well type (control, background or treatment).</summary>
        private static Component GroupList(FenleLinPlate plate, int type)
        {
            Component types = plate.GroupTypeArray;
            // This is a linear search over the group type entries; the first entry whose id equals
            // the type gives its group list, and null means no entry has that type.
            for (int i = 0; i < types.GetSize(); i++)
                if (Convert.ToInt32(Value(types.GetChild(i), GroupTypeId)) == type)
                    return types.GetChild(i).GetChildByKey(Groups);
            return null;
        }

        private static Component Group(FenleLinPlate plate, string address)
        {
            Component well = plate.GetWell(Wid(plate, address));
            // If GroupList finds no entry for the well's type it returns null, and the loop then
            // throws, so this is called only for marked wells.
            Component groups = GroupList(plate, Type(plate, address));
            // A group is matched when its GroupId equals the one stored on the well; null is
            // returned if none does.
            for (int i = 0; i < groups.GetSize(); i++)
                if (Convert.ToInt32(Value(groups.GetChild(i), GroupId)) == Convert.ToInt32(Value(well, GroupId)))
                    return groups.GetChild(i);
            return null;
        }

        private static int Id(FenleLinPlate plate, string address)
        {
            return Convert.ToInt32(Value(Group(plate, address), GroupId));
        }

        private static string Name(FenleLinPlate plate, string address)
        {
            return (string)Value(Group(plate, address), GroupName);
        }

        private static int Link(FenleLinPlate plate, string address)
        {
            // The link is read as an int, and LinkIdes compare against Id of the linked control
            // group.
            return Convert.ToInt32(Value(Group(plate, address), LinkId));
        }

        #endregion

        #region helpers

        private static Control Find(Form form, string name)
        {
            // Find searches all nested controls, and Single requires exactly one control with the
            // name.
            return form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Runs the action once on the first shown form that matches, from the message loop's
        /// idle time while a modal dialog runs. What goes wrong closes the form; Done throws it.
        /// </summary>
        private static void OnDialog(Func<Form, bool> match, Action<Form> action)
        {
            // The Modal check keeps a handler from acting on a non-modal form that matches.
            WindowDriver.OnDialog(f => f.Modal && match(f), action);
        }

        #endregion
    }
}
