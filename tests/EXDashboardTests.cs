using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using MasterPlexPlus_UIControls;
using Xunit;
using static MasterPlexPlus.Tests.PlateData;
using static MasterPlexPlus.Tests.WindowDriver;

namespace MasterPlexPlus.Tests
{
    /// <summary>
    /// The EX window's dashboard (MasterPlexPlus_EX) as the program opens it, on data/ex_layout.csv: A1, A2
    /// marked background, B1, B2 control, C1, C2 treatment linked to B1's group, GAPDH marked as
    /// housekeeping gene. IL-6 reads 100, 110 (control) and 200, 220 (treatment); GAPDH reads
    /// 1000, 1100, 1000, 1100.
    /// </summary>
    public partial class EXDashboardTests
    {
        const int WellType = 21, GroupId = 89, GroupName = 88, GroupTypeId = 83, Groups = 85;
        const int WellIds = 90, LinkId = 91;
        const int NMfi = 2097155, Fc = 2097156, NAvg = 2097158, NSd = 2097159, FcAvg = 2097160, FcSd = 2097161;

        #region jobs

        /// <summary>
        /// N-MFI is the IL-6 MFI over the method's divisor for the well; FC is a treatment's
        /// N-MFI over the mean N-MFI of its linked controls; the group holds the mean and sample
        /// standard deviation of both.
        /// </summary>
        [Theory]
        [InlineData(0, "None")]
        [InlineData(1, "Geometric Mean")]
        [InlineData(2, "HK Gene")]
        [InlineData(3, "HK With Least <CV%")]
        [InlineData(4, "Constant")]
        [InlineData(5, "Inter-Sample Factor")]
        public void CalculateNormalizesAndGivesFoldChangesAndGroupStatistics(int method, string name)
        {
            var il6 = new Dictionary<string, double> { { "B1", 100 }, { "B2", 110 }, { "C1", 200 }, { "C2", 220 } };
            var gapdh = new Dictionary<string, double> { { "B1", 1000 }, { "B2", 1100 }, { "C1", 1000 }, { "C2", 1100 } };
            Func<string, double> divisor;
            switch (method)
            {
                case 0: divisor = w => 1; break;
                case 4: divisor = w => 4; break;
                // The reference group's first well's GAPDH over the well's GAPDH multiplies.
                case 5: divisor = w => gapdh[w] / gapdh["B1"]; break;
                // One housekeeping gene: its geometric mean, the chosen and the least-CV gene
                // are all GAPDH.
                default: divisor = w => gapdh[w]; break;
            }
            using (MLxMainForm main = NewMain())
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
                ComboBoxEdit methods = Field<ComboBoxEdit>(view, "comboBoxEdit_Normalization");
                methods.SelectedIndex = method;
                Assert.Equal(name, methods.SelectedItem);
                Field<SpinEdit>(view, "spinEdit_NormConstant").Value = 4;
                ComboBoxEdit inf = Field<ComboBoxEdit>(view, "ComboBox_INFSelection");
                if (method == 5)
                    inf.SelectedItem = inf.Properties.Items.Cast<object>().Single(i => Field<Component>(i, "Group") == Group(plate, "B1"));
                Field<CheckEdit>(view, "Check_AllAnalytes").Checked = true;

                string said = null;
                OnDialog(IsMessageBox, box => { said = MessageText(box); ClickText(box, "OK"); });
                Field<SimpleButton>(view, "button_Calculate").PerformClick();
                Done();
                Assert.Equal("All calculations completed!", said);

                Func<string, double> n = w => il6[w] / divisor(w);
                double control = (n("B1") + n("B2")) / 2;
                foreach (string w in il6.Keys)
                    Assert.Equal(n(w), Num(plate, w, NMfi), 6);
                foreach (string w in new[] { "C1", "C2" })
                    Assert.Equal(n(w) / control, Num(plate, w, Fc), 6);
                Assert.Equal(1.0, Num(plate, "B1", Fc));
                double nAvg = (n("C1") + n("C2")) / 2;
                Assert.Equal(nAvg, Num(plate, "C2", NAvg), 6);
                Assert.Equal(Math.Abs(n("C1") - n("C2")) / Math.Sqrt(2), Num(plate, "C2", NSd), 6);
                Assert.Equal(nAvg / control, Num(plate, "C1", FcAvg), 6);
                Assert.Equal(Math.Abs(n("C1") - n("C2")) / Math.Sqrt(2) / control, Num(plate, "C1", FcSd), 6);
                Assert.Equal(control, Num(plate, "B2", NAvg), 6);
                CloseWithout(child);
            }
        }

        /// <summary>
        /// A chart kind dragged from the dashboard's list onto the last slot of the 1, 2 or
        /// 3-chart layout fills that slot and plots IL-6 from the plate: the treatment wells
        /// against their control group, the wells picked on the mini plate (C1, B1; nothing
        /// calculated yet, so N-MFI 0), GAPDH against IL-6 in every well, or MFI against the
        /// sample amount (none entered, 0) of the picked wells.
        /// </summary>
        [Theory]
        [InlineData("Control Treatment Chart", 1, "IL-6:Ctrl001=200,Ctrl001=220")]
        [InlineData("Well Chart", 2, "IL-6 MFI:Treat (C1)=200,Ctrl (B1)=100 | IL-6 N-MFI:Treat (C1)=0,Ctrl (B1)=0")]
        [InlineData("Analyte Comparison", 3, "Correlation:10=20,20=30,100=1000,110=1100,200=1000,220=1100,300=1000,400=1000,500=1000")]
        [InlineData("Sample MFI Comparison", 3, "Correlation:0=200,0=100")]
        public void AChartKindDroppedOnALayoutSlotPlotsThePlatesValues(string kind, int layout, string points)
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = main.OpenPlate(Ex(main), File("ex_layout.csv"));
                FenleLinPlate plate = Plate(main, child);
                Mark(child, "barButt_C", "B1", "B2");
                Mark(child, "barBut_T", "C1", "C2");
                Select(child, "B1", "C1");
                Click(child, "barBut_LinkGrp");
                ChooseAnalyte(child, plate, "IL-6");
                Control chart = Drop(child, kind, layout);
                Assert.Equal(kind, chart.GetType().GetMethod("GetChartName").Invoke(chart, null));
                DevExpress.XtraCharts.ChartControl plot = Descendants(chart).OfType<DevExpress.XtraCharts.ChartControl>().First();
                DevExpress.XtraCharts.XYDiagram diagram = (DevExpress.XtraCharts.XYDiagram)plot.Diagram;
                if (kind == "Analyte Comparison")
                {
                    // Each axis title opens the list of analytes to plot on it.
                    PickOnAxis(chart, plot, diagram.AxisX, "IL-6");
                    PickOnAxis(chart, plot, diagram.AxisY, "GAPDH");
                }
                else if (kind != "Control Treatment Chart")
                {
                    // The X axis opens the mini plate; the wells chosen there are plotted.
                    ClickAt(plot, diagram.AxisX);
                    Control mini = Field<Control>(chart, "csmLxMiniPlatePopup1");
                    DataGridView wells = Field<DataGridView>(mini, "mDGView");
                    wells.ClearSelection();
                    wells.Rows[1].Cells[0].Selected = true;
                    wells.Rows[2].Cells[0].Selected = true;
                    Raise(wells, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                    Field<Form>(mini, "popupForm").Hide();
                }
                double[] values = Descendants(chart).OfType<DevExpress.XtraCharts.ChartControl>()
                    .SelectMany(c => c.Series.Cast<DevExpress.XtraCharts.Series>())
                    .SelectMany(x => x.Points.Cast<DevExpress.XtraCharts.SeriesPoint>()).SelectMany(p => p.Values).ToArray();
                Assert.Equal(points, string.Join(" | ", plot.Series.Cast<DevExpress.XtraCharts.Series>().Where(x => x.Points.Count > 0 && x.Name != "" && x.Name != "CorrelationLine")
                    .Select(x => x.Name + ":" + string.Join(",", x.Points.Cast<DevExpress.XtraCharts.SeriesPoint>().Select(p => p.Argument + "=" + p.Values[0])))));
                if (kind == "Analyte Comparison")
                {
                    // The least-squares line of GAPDH on IL-6 over the nine wells, drawn across the IL-6 range.
                    double[] x = { 10, 20, 100, 110, 200, 220, 300, 400, 500 }, y = { 20, 30, 1000, 1100, 1000, 1100, 1000, 1000, 1000 };
                    double mx = x.Average(), my = y.Average();
                    double slope = x.Zip(y, (a, b) => (a - mx) * (b - my)).Sum() / x.Sum(a => (a - mx) * (a - mx));
                    DevExpress.XtraCharts.SeriesPointCollection line = plot.Series.Cast<DevExpress.XtraCharts.Series>().Single(l => l.Name == "CorrelationLine").Points;
                    Assert.Equal(my + slope * (10 - mx), line[0].Values[0], 6);
                    Assert.Equal(my + slope * (500 - mx), line[1].Values[0], 6);
                }

                // Another kind dragged over the chart leaves it in its slot until it is dropped.
                Control view = Field<Control>(child, "EXDB_View1");
                ImageListBoxControl kinds = Field<ImageListBoxControl>(view, "imageListBoxControl1");
                Rectangle item = kinds.GetItemRectangle(kinds.Items.Cast<object>().Select(i => i.ToString()).ToList().IndexOf(kind == "Well Chart" ? "Analyte Comparison" : "Well Chart"));
                Raise(kinds, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, item.X + 2, item.Y + 2, 0));
                Raise(plot, "OnDragEnter", new DragEventArgs(null, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
                Assert.Same(chart, Field<Control>(view, "control_chart" + layout).Controls.Cast<Control>().Single());
                CloseWithout(child);
            }
        }

        /// <summary>
        /// The well picker that the Sample MFI chart's X axis opens shows the sample name of the
        /// well the mouse rests on (C1, "Treat") in a tooltip, and the program goes on.
        /// </summary>
        [Fact]
        public void WellPickerShowsTheSampleNameOfTheWellUnderTheMouse()
        {
            using (MLxMainForm main = NewMain())
            {
                Form child = main.OpenPlate(Ex(main), File("ex_layout.csv"));
                Control chart = Drop(child, "Sample MFI Comparison", 3);
                DevExpress.XtraCharts.ChartControl plot = Descendants(chart).OfType<DevExpress.XtraCharts.ChartControl>().First();
                ClickAt(plot, ((DevExpress.XtraCharts.XYDiagram)plot.Diagram).AxisX);
                Control mini = Field<Control>(chart, "csmLxMiniPlatePopup1");
                Assert.True(mini.Visible);

                DataGridView wells = Field<DataGridView>(mini, "mDGView");
                string shown = null;
                Field<ToolTip>(mini, "mCellToolTip").Draw += (s, e) => shown = e.ToolTipText;
                Rectangle c1 = wells.GetCellDisplayRectangle(0, 2, false);
                Cursor.Position = wells.PointToScreen(new Point(c1.X + c1.Width / 2, c1.Y + c1.Height / 2));
                Raise(wells, "OnCellMouseEnter", new DataGridViewCellEventArgs(0, 2));
                for (DateTime until = DateTime.Now.AddSeconds(3); shown == null && DateTime.Now < until; )
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
                Assert.Equal("Treat", shown);

                Field<Form>(mini, "popupForm").Hide();
                CloseWithout(child);
            }
        }

        /// <summary>
        /// The chart's right-click menu exports the chart to the file named in the save dialog
        /// (PNG by default).
        /// </summary>
        [Fact]
        public void AChartIsExportedFromItsMenu()
        {
            string file = Path.Combine(Path.GetTempPath(), "EXDashboardTests " + Guid.NewGuid().ToString("N") + ".png");
            try
            {
                using (MLxMainForm main = NewMain())
                {
                    Form child = main.OpenPlate(Ex(main), File("ex_layout.csv"));
                    Mark(child, "barButt_C", "B1", "B2");
                    Mark(child, "barBut_T", "C1", "C2");
                    Select(child, "B1", "C1");
                    Click(child, "barBut_LinkGrp");
                    Control chart = Drop(child, "Control Treatment Chart", 1);
                    DevExpress.XtraCharts.ChartControl plot = Descendants(chart).OfType<DevExpress.XtraCharts.ChartControl>().First();
                    Raise(plot, "OnMouseClick", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
                    Field<PopupMenu>(chart, "popupMenu_RightClick").HidePopup();

                    OnDialog(f => f.GetType().Name == "DialogForm", dlg => SaveAs(dlg, file));
                    Click(chart, "barButtonItem_Export");
                    Done();
                    using (Image png = Image.FromFile(file))
                    {
                        Assert.Equal(System.Drawing.Imaging.ImageFormat.Png, png.RawFormat);
                        Assert.Equal(plot.Size, png.Size);
                    }
                    CloseWithout(child);
                }
            }
            finally
            {
                System.IO.File.Delete(file);
            }
        }

        #endregion

        /// <summary>A stored IL-6 value of the well.</summary>
        private static double Num(FenleLinPlate plate, string address, int key)
        {
            return Convert.ToDouble(Value(BeadSet(plate, address, "IL-6"), key));
        }

        #region the program and the window

        private static IFactoryProduct Ex(MLxMainForm main)
        {
            return main.ProductList.Single(p => p.GetFileExtension() == ".mlxe");
        }

        private static FenleLinPlate Plate(MLxMainForm main, Form child)
        {
            Assert.NotNull(child);
            return (FenleLinPlate)Ex(main).GetPlate(child);
        }

        /// <summary>A value the grid shows in the well: the first measure (0) or the second (1).</summary>
        private static string Shown(Form child, string address, int line = 0)
        {
            return ((MLxWellData)Cell(child, address).Value).GetOrderedValue(line);
        }

        /// <summary>Picks the analyte in the list beside the grid.</summary>
        private static void ChooseAnalyte(Form child, FenleLinPlate plate, string analyte)
        {
            ImageListBoxControl list = Field<ImageListBoxControl>(child, "beadListBx");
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
            grid.CurrentCell = Cell(child, address);
            Assert.True(grid.BeginEdit(false));
            return (CSMLxWellGridCellControl)grid.EditingControl;
        }

        /// <summary>Clicks a toolbar or menu item of the window.</summary>
        /// <summary>Drags the chart kind from the dashboard's list onto the layout's last slot.</summary>
        private static Control Drop(Form child, string kind, int layout)
        {
            Field<XtraTabControl>(child, "xtraTabControl1").SelectedTabPage = Field<XtraTabPage>(child, "TabPage_Dashboard");
            Control view = Field<Control>(child, "EXDB_View1");
            Click(view, "barButtonItem" + layout);
            ImageListBoxControl kinds = Field<ImageListBoxControl>(view, "imageListBoxControl1");
            Rectangle item = kinds.GetItemRectangle(kinds.Items.Cast<object>().Select(i => i.ToString()).ToList().IndexOf(kind));
            Raise(kinds, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, item.X + 2, item.Y + 2, 0));
            Control slot = Field<Control>(view, "control_chart" + layout);
            Raise(slot, "OnDragDrop", new DragEventArgs(null, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
            return slot.Controls.Cast<Control>().Single();
        }

        /// <summary>Left-clicks the middle of a chart element, as drawn.</summary>
        private static void ClickAt(DevExpress.XtraCharts.ChartControl plot, object element)
        {
            object layout = plot.GetType().GetMethod("EnsureLayout", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(plot, null);
            RectangleF r = (RectangleF)layout.GetType().GetMethod("RectOf", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(layout, new[] { element });
            Raise(plot, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, (int)(r.X + r.Width / 2), (int)(r.Y + r.Height / 2), 0));
        }

        /// <summary>Clicks the axis and checks the analyte in the menu it opens.</summary>
        private static void PickOnAxis(Control chart, DevExpress.XtraCharts.ChartControl plot, object axis, string analyte)
        {
            ClickAt(plot, axis);
            PopupMenu menu = Field<PopupMenu>(chart, "popupMenu_Analyte");
            Assert.True(menu.Opened);
            menu.ItemLinks.Cast<BarItemLink>().Select(l => l.Item).OfType<BarCheckItem>().Single(i => i.Caption == analyte).Checked = true;
            menu.HidePopup();
        }

        private static void Raise(Control control, string method, EventArgs e)
        {
            for (Type t = control.GetType(); ; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null);
                if (m != null) { m.Invoke(control, new object[] { e }); return; }
            }
        }

        #endregion

        #region plate values

        private static int Type(FenleLinPlate plate, string address)
        {
            return Convert.ToInt32(Value(plate.GetWell(Wid(plate, address)), WellType));
        }

        /// <summary>The groups of one well type (control, background or treatment).</summary>
        private static Component GroupList(FenleLinPlate plate, int type)
        {
            Component types = plate.GroupTypeArray;
            for (int i = 0; i < types.GetSize(); i++)
                if (Convert.ToInt32(Value(types.GetChild(i), GroupTypeId)) == type)
                    return types.GetChild(i).GetChildByKey(Groups);
            return null;
        }

        private static Component Group(FenleLinPlate plate, string address)
        {
            Component well = plate.GetWell(Wid(plate, address));
            Component groups = GroupList(plate, Type(plate, address));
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
            return Convert.ToInt32(Value(Group(plate, address), LinkId));
        }

        #endregion

        #region helpers

        private static Control Find(Form form, string name)
        {
            return form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Runs the action once on the first shown form that matches, from the message loop's
        /// idle time while a modal dialog runs. What goes wrong closes the form; Done throws it.
        /// </summary>
        private static void OnDialog(Func<Form, bool> match, Action<Form> action)
        {
            WindowDriver.OnDialog(f => f.Modal && match(f), action);
        }

        #endregion
    }
}
