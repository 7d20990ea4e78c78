using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using Xunit;
using static MasterPlexPlus.Tests.PlateData;
using static MasterPlexPlus.Tests.WindowDriver;

namespace MasterPlexPlus.Tests
{
    /// <summary>
    /// The EX window's data tab (MasterPlexPlus_EX) on data/ex_layout.csv, marked and calculated as in
    /// EXDashboardTests.cs with the "Constant" method, constant 4.
    /// </summary>
    public partial class EXDashboardTests
    {
        #region data tab jobs

        /// <summary>
        /// After Calculate the table holds one row per analyte and well (2 x 9) with the well's
        /// values. IL-6 in C1: MFI 200 less the background mean (10 + 20) / 2 = 15 is 185; the
        /// group's MFI are 200, 220: mean 210, SD 14.14, CV 6.73 %. N-MFI 200 / 4 = 50, the
        /// group's 50, 55: mean 52.50, SD 3.54. The controls' N-MFI mean (25 + 27.5) / 2 = 26.25,
        /// so FC 50 / 26.25 = 1.90, mean 52.5 / 26.25 = 2.00, SD 3.54 / 26.25 = 0.13. A well in no
        /// group has no group, link or group values.
        /// </summary>
        [Fact]
        public void DataTabShowsEachWellsValuesAfterCalculate()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = Calculated(main);
                ShowData(child);
                List<string[]> table = Table(child);
                Assert.Equal(new[] { "Analyte", "Well", "Sample Name", "Group Name", "Link Group", "MFI", "MFI - Background", "Count", "Outlier",
                    "Sample Amount", "MFI Average", "MFI Stdev", "MFI %CV", "Normalized MFI", "N-MFI Average", "N-MFI Stdev", "Fold Change",
                    "Fold Change Average", "Fold Change Stdev", "QC" }, table[0]);
                Assert.Equal(18, table.Count - 1);
                Assert.Equal(new[] { "IL-6", "C1", "Treat", "Treat001", "Ctrl001", "200.00", "185.00", "54", "False", "0.00",
                    "210.00", "14.14", "6.73", "50.00", "52.50", "3.54", "1.90", "2.00", "0.13", "" }, Row(table, "IL-6", "C1"));
                // A control links to its own group; its FC is 1.
                Assert.Equal(new[] { "Ctrl001", "Ctrl001", "110.00", "95.00" }, Row(table, "IL-6", "B2").Skip(3).Take(4));
                Assert.Equal(new[] { "27.50", "26.25", "1.77", "1.00", "1.00", "0.00" }, Row(table, "IL-6", "B2").Skip(13).Take(6));
                // GAPDH in C2: 1100 / 4 = 275 over its controls' (250 + 275) / 2 = 262.5 is 1.05.
                Assert.Equal("1.05", Row(table, "GAPDH", "C2")[16]);
                Assert.Equal(new[] { "", "", "300.00", "285.00", "56", "False", "0.00", "0.00", "0.00", "0.00", "75.00", "0.00" },
                    Row(table, "IL-6", "D1").Skip(3).Take(12));
                CloseWithout(child);
            }
        }

        /// <summary>
        /// The bar button opens the column chooser; clearing a column there hides it in the table.
        /// Leaving the data tab closes the chooser and the button offers to show it again.
        /// </summary>
        [Fact]
        public void ColumnChooserHidesAndShowsColumns()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = Calculated(main);
                ShowData(child);
                GridView view = Field<GridView>(child, "gridView1");
                DevExpress.XtraBars.BarItem button = Field<DevExpress.XtraBars.BarItem>(child, "ColumnDataButton");
                Click(child, "ColumnDataButton");
                Assert.Equal("Hide Column Selector", button.Caption);
                CheckedListBox columns = Descendants(view.CustomizationForm).OfType<CheckedListBox>().Single();
                int fc = columns.Items.Cast<object>().Select(i => i.ToString()).ToList().IndexOf("Fold Change");
                columns.SetItemChecked(fc, false);
                Assert.DoesNotContain("Fold Change", Table(child)[0]);
                Assert.Equal(new[] { "3.54", "2.00" }, Row(Table(child), "IL-6", "C1").Skip(15).Take(2));

                // The button hides the chooser; ticked there again, the column comes back at the end.
                Click(child, "ColumnDataButton");
                Assert.Null(view.CustomizationForm);
                Assert.Equal("Show Column Selector", button.Caption);
                Click(child, "ColumnDataButton");
                columns = Descendants(view.CustomizationForm).OfType<CheckedListBox>().Single();
                columns.SetItemChecked(fc, true);
                Assert.Equal("Fold Change", Table(child)[0].Last());
                Assert.Equal("1.90", Row(Table(child), "IL-6", "C1").Last());

                Field<XtraTabControl>(child, "xtraTabControl1").SelectedTabPage = Field<XtraTabPage>(child, "PlateTabPage");
                Assert.Null(view.CustomizationForm);
                Assert.Equal("Show Column Selector", button.Caption);
                CloseWithout(child);
            }
        }

        /// <summary>
        /// A number column sorts by value: N-MFI ascending runs 2.5 (IL-6 A1), 5 (IL-6 A2 and
        /// GAPDH A1), 7.5 (GAPDH A2), 25 ... up to 275. The Well column sorts by well (its id),
        /// each well's analytes together. A text column sorts by its text: Sample Name runs Blank
        /// (A1, A2), Ctrl (B1, B2), Ctrl2 (D1), Treat (C1, C2), TreatB (E1), TreatR (D2), two
        /// analytes a well.
        /// </summary>
        [Fact]
        public void DataTabSortsNumbersByValueAndWellsByWell()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = Calculated(main);
                ShowData(child);
                Field<GridColumn>(child, "Normalized").SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
                List<string[]> rows = Table(child).Skip(1).ToList();
                Assert.Equal(new[] { "2.50", "5.00", "5.00", "7.50", "25.00", "27.50", "50.00", "55.00", "75.00", "100.00", "125.00" },
                    rows.Take(11).Select(r => r[13]));
                Assert.Equal(new[] { "IL-6 A1", "IL-6 A2", "GAPDH A1", "GAPDH A2", "IL-6 B1" }, rows.Take(5).Select(r => r[0] + " " + r[1]));
                Assert.All(rows.Skip(11), r => Assert.Equal("GAPDH", r[0]));

                Field<GridColumn>(child, "Normalized").SortOrder = DevExpress.Data.ColumnSortOrder.None;
                Field<GridColumn>(child, "colWell").SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
                Assert.Equal(new[] { "E1", "E1", "D2", "D2", "D1", "D1", "C2", "C2", "C1", "C1", "B2", "B2", "B1", "B1", "A2", "A2", "A1", "A1" },
                    Table(child).Skip(1).Select(r => r[1]));

                Field<GridColumn>(child, "colWell").SortOrder = DevExpress.Data.ColumnSortOrder.None;
                Field<GridColumn>(child, "colName").SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
                Assert.Equal(new[] { "Blank", "Blank", "Blank", "Blank", "Ctrl", "Ctrl", "Ctrl", "Ctrl", "Ctrl2", "Ctrl2",
                    "Treat", "Treat", "Treat", "Treat", "TreatB", "TreatB", "TreatR", "TreatR" }, Table(child).Skip(1).Select(r => r[2]));
                CloseWithout(child);
            }
        }

        /// <summary>
        /// Merge Cells sorts by group and well and shows a group's repeated group values once:
        /// the group names, and the fold-change average 1.00 of the four Ctrl001 rows (both
        /// analytes of B1, B2). Per-well columns such as MFI never merge. Unmerge shows every
        /// value again.
        /// </summary>
        [Fact]
        public void MergeCellsShowsAGroupsRepeatedValuesOnce()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = Calculated(main);
                ShowData(child);
                GridView view = Field<GridView>(child, "gridView1");
                Click(child, "bnMergeOn");
                Assert.Equal(0, Field<GridColumn>(child, "colGrpName").SortIndex);
                Assert.Equal(1, Field<GridColumn>(child, "colWell").SortIndex);
                Assert.False(view.OptionsSelection.MultiSelect);
                List<string[]> rows = Table(child).Skip(1).ToList();
                Assert.Equal(new[] { "Bkg001", "Ctrl001", "Treat001" }, rows.Select(r => r[3]).Where(t => t != "").OrderBy(t => t));
                List<string[]> ctrl = rows.Where(r => r[2] == "Ctrl").ToList();
                Assert.Equal(new[] { "1.00", "", "", "" }, ctrl.Select(r => r[17]));
                Assert.Equal(new[] { "100.00", "1000.00", "110.00", "1100.00" }, ctrl.Select(r => r[5]));

                Click(child, "bnMergeOff");
                Assert.True(view.OptionsSelection.MultiSelect);
                ctrl = Table(child).Skip(1).Where(r => r[2] == "Ctrl").ToList();
                Assert.Equal(new[] { "Ctrl001", "Ctrl001", "Ctrl001", "Ctrl001" }, ctrl.Select(r => r[3]));
                Assert.Equal(new[] { "1.00", "1.00", "1.00", "1.00" }, ctrl.Select(r => r[17]));
                CloseWithout(child);
            }
        }

        /// <summary>
        /// Each export button writes the table to the file named in the save dialog: Excel with
        /// the numbers as numbers, CSV, HTML and text with the shown texts, PDF as pages.
        /// </summary>
        [Fact]
        public void DataTabExportsToEachFormat()
        {
            string dir = Path.Combine(Path.GetTempPath(), "EXDashboardTests " + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                using (MLxMainForm main = NewMain())
                {
                    Form child = Calculated(main);
                    ShowData(child);
                    Func<string, string, string> export = (button, ext) =>
                    {
                        string file = Path.Combine(dir, "table." + ext);
                        OnDialog(f => f.GetType().Name == "DialogForm", dlg => SaveAs(dlg, file));
                        OnDialog(IsMessageBox, box => ClickText(box, "No"));
                        Click(child, button);
                        Done();
                        return file;
                    };

                    using (FileStream xls = System.IO.File.OpenRead(export("ExportExcel_Button", "xls")))
                    {
                        NPOI.SS.UserModel.ISheet sheet = new NPOI.HSSF.UserModel.HSSFWorkbook(xls).GetSheetAt(0);
                        Assert.Equal("Normalized MFI", sheet.GetRow(0).GetCell(13).StringCellValue);
                        NPOI.SS.UserModel.IRow c1 = Enumerable.Range(1, 18).Select(i => sheet.GetRow(i))
                            .Single(r => r.GetCell(0).StringCellValue == "IL-6" && r.GetCell(1).StringCellValue == "C1");
                        Assert.Equal(185, c1.GetCell(6).NumericCellValue, 9);
                        Assert.Equal(50, c1.GetCell(13).NumericCellValue, 9);
                        Assert.Equal(50 / 26.25, c1.GetCell(16).NumericCellValue, 9);
                        Assert.Null(sheet.GetRow(19));
                    }

                    const string c1Line = "IL-6|C1|Treat|Treat001|Ctrl001|200.00|185.00|54|False|0.00|210.00|14.14|6.73|50.00|52.50|3.54|1.90|2.00|0.13|";
                    string[] csv = System.IO.File.ReadAllLines(export("ExportCSV_Button", "csv"));
                    Assert.StartsWith("Analyte,Well,Sample Name,Group Name,Link Group,MFI,", csv[0]);
                    Assert.Contains(c1Line.Replace('|', ','), csv);
                    string[] txt = System.IO.File.ReadAllLines(export("ExportTxt_Button", "txt"));
                    Assert.Equal(19, txt.Length);
                    Assert.Contains(c1Line.Replace('|', '\t'), txt);
                    string html = System.IO.File.ReadAllText(export("ExportHTML_Button", "html"));
                    Assert.Contains("<tr>" + string.Concat(c1Line.TrimEnd('|').Split('|').Select(t => "<td>" + (t == "" ? "&nbsp;" : t) + "</td>")) + "<td>&nbsp;</td></tr>", html);

                    string pdf = export("ExportPDF_Button", "pdf");
                    Assert.Equal("%PDF", new string(System.IO.File.ReadAllBytes(pdf).Take(4).Select(b => (char)b).ToArray()));
                    using (UglyToad.PdfPig.PdfDocument doc = UglyToad.PdfPig.PdfDocument.Open(pdf))
                    {
                        // Every header and every cell of C1 whole, however narrow its column.
                        string text = string.Concat(doc.GetPages().Select(p => p.Text));
                        Assert.All(csv[0].Split(',').Concat(c1Line.Split('|')), cell => Assert.Contains(cell, text));
                    }
                    CloseWithout(child);
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// Print Preview builds the table's document in the window's printing system, fitted to
        /// one page width, and shows it in a preview without the menu bar.
        /// </summary>
        [Fact]
        public void PrintPreviewShowsTheDataTable()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = Calculated(main);
                ShowData(child);
                child.Refresh();
                Application.DoEvents();
                Click(child, "PrintDataButton");
                DevExpress.XtraPrinting.Preview.PrintPreviewFormEx preview = Application.OpenForms.OfType<DevExpress.XtraPrinting.Preview.PrintPreviewFormEx>().Single();
                DevExpress.XtraPrinting.PrintingSystem printing = Field<DevExpress.XtraPrinting.PrintingSystem>(child, "printingSystem1");
                Assert.Same(printing, preview.PrintingSystem);
                Assert.Equal(1, printing.Document.AutoFitToPagesWidth);
                Assert.False(preview.PrintBarManager.Bars[0].Visible);
                preview.Close();
                CloseWithout(child);
            }
        }

        /// <summary>
        /// With Part 11 on and nobody signed in the audit log refuses the action: the export
        /// writes no file and Print Preview opens no preview, each saying to log in first.
        /// </summary>
        [Fact]
        public void WithPart11OnAndNobodySignedInExportAndPrintAreRefused()
        {
            string file = Path.Combine(Path.GetTempPath(), "EXDashboardTests " + Guid.NewGuid().ToString("N") + ".xls");
            using (MLxMainForm main = NewMain())
            {
                Form child = Calculated(main);
                ShowData(child);
                Part11.Part11Plugin part11 = main.PluginList.OfType<Part11.Part11Plugin>().Single();
                bool was = part11.Enabled;
                part11.Enabled = true;
                try
                {
                    Assert.False(Part11.UserLogin.Instance.CurrentUser.IsLogin);
                    var said = new List<string>();
                    OnDialog(f => f.GetType().Name == "DialogForm", dlg => SaveAs(dlg, file));
                    OnDialog(IsMessageBox, box => { said.Add(MessageText(box)); ClickText(box, "OK"); });
                    Click(child, "ExportExcel_Button");
                    Done();
                    Assert.False(System.IO.File.Exists(file));

                    OnDialog(IsMessageBox, box => { said.Add(MessageText(box)); ClickText(box, "OK"); });
                    Click(child, "PrintDataButton");
                    Done();
                    Assert.Empty(Application.OpenForms.OfType<DevExpress.XtraPrinting.Preview.PrintPreviewFormEx>());
                    Assert.Equal(new[] { "Please log in first.", "Please log in first." }, said);
                }
                finally
                {
                    part11.Enabled = was;
                    System.IO.File.Delete(file);
                }
                CloseWithout(child);
            }
        }

        #endregion

        #region the data tab

        /// <summary>
        /// Opens ex_layout.csv, marks A1, A2 background, B1, B2 control, C1, C2 treatment linked
        /// to B1's group, GAPDH housekeeping, and calculates every analyte with the constant 4.
        /// </summary>
        private static Form Calculated(MLxMainForm main)
        {
            Form child = main.OpenPlate(Ex(main), File("ex_layout.csv"));
            FenleLinPlate plate = Plate(main, child);
            Mark(child, "barButt_B", "A1", "A2");
            Mark(child, "barButt_C", "B1", "B2");
            Mark(child, "barBut_T", "C1", "C2");
            Select(child, "B1", "C1");
            Click(child, "barBut_LinkGrp");
            child.GetType().GetMethod("ToggleHouseKeepingGene").Invoke(child, new object[] { Array.IndexOf(Analytes(plate), "GAPDH") });

            Field<XtraTabControl>(child, "xtraTabControl1").SelectedTabPage = Field<XtraTabPage>(child, "TabPage_Dashboard");
            Control view = Field<Control>(child, "EXDB_View1");
            Field<ComboBoxEdit>(view, "comboBoxEdit_Normalization").SelectedItem = "Constant";
            Field<SpinEdit>(view, "spinEdit_NormConstant").Value = 4;
            Field<CheckEdit>(view, "Check_AllAnalytes").Checked = true;
            OnDialog(IsMessageBox, box => ClickText(box, "OK"));
            Field<SimpleButton>(view, "button_Calculate").PerformClick();
            Done();
            return child;
        }

        private static void ShowData(Form child)
        {
            Field<XtraTabControl>(child, "xtraTabControl1").SelectedTabPage = Field<XtraTabPage>(child, "xtraTabData");
        }

        /// <summary>The data table as shown: the captions of the visible columns, then each row's texts.</summary>
        private static List<string[]> Table(Form child)
        {
            DataGridView grid = Descendants(Field<GridControl>(child, "DataTabGridControl")).OfType<DataGridView>().Single();
            var table = new List<string[]> { grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).Select(c => c.HeaderText).ToArray() };
            foreach (DataGridViewRow r in grid.Rows)
                table.Add(grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex)
                    .Select(c => Convert.ToString(r.Cells[c.Index].FormattedValue)).ToArray());
            return table;
        }

        /// <summary>The shown texts of the analyte's row for the well.</summary>
        private static string[] Row(List<string[]> table, string analyte, string well)
        {
            return table.Skip(1).Single(r => r[0] == analyte && r[1] == well);
        }

        #endregion
    }
}
