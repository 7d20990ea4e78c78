// The AssayCheX jobs, through the program as it joins them: the main form loads the
// parts, the QT (AQ) product opens a plate, and its QC button (QCBarBtn) launches the QCPlugin the
// main form put in its PluginList. Each test sets the plug-in's Enabled (its licence) in its own
// call and puts it back. Run with MONO_IOMAP=all (QCTemplate joins its path with backslashes).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting.Preview;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using QualityControl;
using Xunit;
using static MasterPlexPlus.Tests.PlateData;
using static MasterPlexPlus.Tests.WindowDriver;

namespace MasterPlexPlus.Tests
{
    /// <summary>
    /// The AssayCheX wizard from the QT window's QC button, on data/assaychex.csv: regular analyte
    /// IL-6, control region "AssayCheX 97" with MFI A1 1000, A2 1010, A3 990, A4 1000, B1 995,
    /// B2 1005, B3 300, B4 1700. Wells A1-A4 give the mean 1000 and the stdev 8.165 (n - 1).
    /// </summary>
    public class QCTests
    {
        const string PlateFile = "assaychex.csv";
        const string ControlBead = "AssayCheX 97";

        #region jobs

        public static IEnumerable<object[]> Criteria()
        {
            // Method, then the wells that fail.
            // StdDev x1: mean 1000 +/- 8.16 (the stdev as the editor shows it, F2) = [991.84, 1008.16].
            yield return new object[] { Method.StdDev, new[] { "A2", "A3", "B3", "B4" } };
            // CutOff 30 %: [700, 1300].
            yield return new object[] { Method.CutOff, new[] { "B3", "B4" } };
            // Manual [200, 2000] with the fail threshold "< 500".
            yield return new object[] { Method.Manual, new[] { "B3" } };
        }

        [Theory]
        [MemberData(nameof(Criteria))]
        public void WizardFailsWellsFlagsThemAndPreviewsTheReport(Method method, string[] failing)
        {
            QCPlugin plugin = null;
            using (MLxMainForm main = new MLxMainForm())
            using (TemplateBackup template = new TemplateBackup())
            {
                plugin = main.PluginList.OfType<QCPlugin>().Single();
                bool was = plugin.Enabled;
                plugin.Enabled = true;
                try
                {
                    Form child = OpenPlate(main);
                    FenleLinPlate plate = PlateOf(main, child);
                    List<int> failedBefore = Field<List<int>>(child, "m_qcResults");
                    List<int> expected = failing.Select(a => Wid(plate, a)).OrderBy(i => i).ToList();
                    List<int> shown = null;

                    OnDialog(f => f.Name == "QCWizard", wiz =>
                    {
                        Next(wiz);                                   // welcome -> control beads
                        MoveToControl(wiz, ControlBead);
                        Next(wiz);                                   // -> well selection
                        SelectWells(wiz, plate, "A1", "A2", "A3", "A4");
                        Next(wiz);                                   // -> acceptance criteria
                        SetCriteria(wiz, method);
                        Next(wiz);                                   // -> results
                        shown = Field<List<int>>(wiz, "m_finalResults").OrderBy(i => i).ToList();
                        Next(wiz);                                   // -> report header
                        Field<TextEdit>(wiz, "txtUser").Text = "Alice";
                        Field<TextEdit>(wiz, "txtKit").Text = "Kit-7";
                        Field<TextEdit>(wiz, "txtLot").Text = "L-42";
                        Next(wiz);                                   // -> completion
                        Assert.True(Field<CheckEdit>(wiz, "chkAutoOutlier").Checked);
                        Assert.True(Field<CheckEdit>(wiz, "chkOpenReport").Checked);
                        ClickText(Field<Control>(wiz, "wizardControl1"), "Finish");
                    });
                    ClickQC(child);                                  // modal: returns when the wizard closed
                    Done();

                    // The results page and the caller's list hold the failing wells.
                    Assert.Equal(expected, shown);
                    Assert.Equal(expected, failedBefore.OrderBy(i => i).ToList());

                    // Failing wells are flagged as outliers on every region; the others are not.
                    foreach (string address in new[] { "A1", "A2", "A3", "A4", "B1", "B2", "B3", "B4" })
                    {
                        int flag = failing.Contains(address) ? 1 : 0;
                        Assert.Equal(flag, Convert.ToInt32(Value(BeadSet(plate, address, ControlBead), (int)FenleLinKeyID.OUTLIERBS)));
                        Assert.Equal(flag, Convert.ToInt32(Value(BeadSet(plate, address, "IL-6"), (int)FenleLinKeyID.OUTLIERBS)));
                    }

                    // The QT window's QC column is there because the plug-in was on when the window opened.
                    Assert.NotNull(Field<object>(child, "colQCResult"));

                    // The report preview is open with the header and the failed wells.
                    PrintPreviewFormEx preview = Application.OpenForms.OfType<PrintPreviewFormEx>().Single();
                    try
                    {
                        string csv = Path.Combine(Path.GetTempPath(), "qc_" + Guid.NewGuid().ToString("N") + ".csv");
                        preview.PrintingSystem.ExportToCsv(csv);
                        string text = System.IO.File.ReadAllText(csv);
                        System.IO.File.Delete(csv);
                        Assert.Contains("AssayCheX\u2122 Process Control Panel Report", text);
                        Assert.Contains("Alice", text);
                        Assert.Contains("Kit-7", text);
                        Assert.Contains("LX10001234", text);                     // serial (plate key 42)
                        Assert.Contains("Failed Wells: " + failing.Length, text);
                        foreach (string address in failing)
                            Assert.Contains(address + ",", text);
                    }
                    finally
                    {
                        preview.Close();
                    }
                }
                finally
                {
                    plugin.Enabled = was;
                }
            }
        }

        [Fact]
        public void CancelLeavesThePlateAndTheListAlone()
        {
            using (MLxMainForm main = new MLxMainForm())
            using (TemplateBackup template = new TemplateBackup())
            {
                QCPlugin plugin = main.PluginList.OfType<QCPlugin>().Single();
                bool was = plugin.Enabled;
                plugin.Enabled = true;
                try
                {
                    Form child = OpenPlate(main);
                    FenleLinPlate plate = PlateOf(main, child);
                    List<int> failed = Field<List<int>>(child, "m_qcResults");

                    OnDialog(f => f.Name == "QCWizard", wiz =>
                    {
                        Next(wiz);
                        MoveToControl(wiz, ControlBead);
                        Next(wiz);
                        SelectWells(wiz, plate, "A1", "A2", "A3", "A4");
                        Next(wiz);
                        SetCriteria(wiz, Method.CutOff);
                        Next(wiz);
                        ClickText(Field<Control>(wiz, "wizardControl1"), "Cancel");
                    });
                    ClickQC(child);
                    Done();

                    Assert.Empty(failed);
                    Assert.Equal(0, Convert.ToInt32(Value(BeadSet(plate, "B3", ControlBead), (int)FenleLinKeyID.OUTLIERBS)));
                    Assert.Empty(Application.OpenForms.OfType<PrintPreviewFormEx>());
                }
                finally
                {
                    plugin.Enabled = was;
                }
            }
        }

        [Fact]
        public void SaveAsDefaultIsUsedByTheNextRun()
        {
            using (MLxMainForm main = new MLxMainForm())
            using (TemplateBackup template = new TemplateBackup())
            {
                QCPlugin plugin = main.PluginList.OfType<QCPlugin>().Single();
                bool was = plugin.Enabled;
                plugin.Enabled = true;
                try
                {
                    Form child = OpenPlate(main);
                    FenleLinPlate plate = PlateOf(main, child);
                    Assert.False(System.IO.File.Exists(template.Path));
                    string saved = null;

                    // First run: criteria for the control bead, "Save as Default", then Cancel.
                    OnDialog(f => f.Name == "QCWizard", wiz =>
                    {
                        // No template yet: the embedded default, no quick launch.
                        Assert.False(Field<CheckEdit>(wiz, "quickChkEdit").Checked);
                        Next(wiz);
                        MoveToControl(wiz, ControlBead);
                        Next(wiz);
                        SelectWells(wiz, plate, "A1", "A2", "A3", "A4");
                        Next(wiz);
                        SetCriteria(wiz, Method.CutOff);
                        OnDialog(IsMessageBox, box => { saved = MessageText(box); ClickText(box, "OK"); });
                        Field<SimpleButton>(wiz, "bnDefault").PerformClick();
                        Assert.True(Field<CheckEdit>(wiz, "quickChkEdit").Checked);
                        ClickText(Field<Control>(wiz, "wizardControl1"), "Cancel");
                    });
                    ClickQC(child);
                    Done();

                    // The wizard says the defaults were saved, and PCTemplate.xml holds the control
                    // bead and its criteria.
                    Assert.StartsWith("The defaults were saved successfully.", saved);
                    Assert.True(System.IO.File.Exists(template.Path));
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    doc.Load(template.Path);
                    System.Xml.XmlElement bead = (System.Xml.XmlElement)doc.SelectSingleNode("/QCTemplate/ControlBeadList/ControlBead");
                    Assert.Equal(ControlBead, bead.GetAttribute("name"));
                    Assert.Equal("CutOff", bead.GetAttribute("method"));
                    Assert.Equal("30", bead.GetAttribute("methodvalue"));
                    Assert.Equal(700.0, double.Parse(bead.GetAttribute("lower")));
                    Assert.Equal(1300.0, double.Parse(bead.GetAttribute("upper")));
                    // "Save as Default" turns quick launch on.
                    Assert.Equal("True", doc.SelectSingleNode("/QCTemplate/QuickLaunch").InnerText);

                    // Next run: quick launch from the template straight to the results page.
                    string page = null;
                    List<int> shown = null;
                    OnDialog(f => f.Name == "QCWizard", wiz =>
                    {
                        page = Field<DevExpress.XtraWizard.WizardControl>(wiz, "wizardControl1").SelectedPage.Name;
                        shown = Field<List<int>>(wiz, "m_finalResults").OrderBy(i => i).ToList();
                        ClickText(Field<Control>(wiz, "wizardControl1"), "Cancel");
                    });
                    ClickQC(child);
                    Done();

                    Assert.Equal("wizardPage3", page);
                    Assert.Equal(new[] { Wid(plate, "B3"), Wid(plate, "B4") }, shown);
                }
                finally
                {
                    plugin.Enabled = was;
                }
            }
        }

        [Fact]
        public void DisabledPluginShowsTheLicenceMessageAndChangesNothing()
        {
            using (MLxMainForm main = new MLxMainForm())
            {
                QCPlugin plugin = main.PluginList.OfType<QCPlugin>().Single();
                // The program never switches the plug-in on.
                Assert.False(plugin.Enabled);
                bool was = plugin.Enabled;
                plugin.Enabled = false;
                try
                {
                    Form child = OpenPlate(main);
                    FenleLinPlate plate = PlateOf(main, child);
                    List<int> failed = Field<List<int>>(child, "m_qcResults");
                    // No QC column without the licence (MLxAQChildForm.Export.cs).
                    Assert.Null(Field<object>(child, "colQCResult"));

                    string message = null, caption = null;
                    bool wizardShown = false;
                    OnDialog(f => f.Name == "QCWizard", wiz => { wizardShown = true; wiz.DialogResult = DialogResult.Cancel; });
                    OnDialog(IsMessageBox, box =>
                    {
                        message = MessageText(box);
                        caption = box.Text;
                        ClickText(box, "OK");
                    });
                    ClickQC(child);
                    Done();

                    Assert.False(wizardShown);
                    Assert.Equal("Plugin license is required to run the AssayCheX. ", message);
                    Assert.Equal("Invalid license", caption);
                    Assert.Empty(failed);
                    Assert.Equal(0, Convert.ToInt32(Value(BeadSet(plate, "B3", ControlBead), (int)FenleLinKeyID.OUTLIERBS)));
                }
                finally
                {
                    plugin.Enabled = was;
                }
            }
        }

        #endregion

        #region the program and the QT window

        /// <summary>
        /// The plate in a QT window, opened as File Open does, then calculated as a user does:
        /// A1-A4 standards 1000, 500, 250, 125, B1-B4 unknowns, the Calculate button for IL-6 (Log-Log).
        /// </summary>
        static Form OpenPlate(MLxMainForm main)
        {
            main.Show();
            IFactoryProduct aq = main.ProductList.Single(p => p.GetProName() == "MasterPlex QT");
            Form child = main.OpenPlate(aq, File(PlateFile));
            Assert.NotNull(child);

            int conc = 1000;
            foreach (string well in new[] { "A1", "A2", "A3", "A4" })
            {
                string top = conc.ToString();
                OnDialog(f => f is MasterPlexPlus_UIControls.CSMLxFillStandardDlg, dlg =>
                {
                    Field<TextEdit>(dlg, "topEdit").Text = top;
                    ClickText(dlg, "OK");
                });
                Mark(child, "stdBarBtn", well);
                Done();
                conc /= 2;
            }
            Mark(child, "unkBarBtn", "B1", "B2", "B3", "B4");
            ComboBoxEdit eq = Field<ComboBoxEdit>(child, "eqComBx");
            eq.SelectedItem = eq.Properties.Items.Cast<object>().Single(i => (string)i.GetType().GetProperty("EquationName").GetValue(i, null) == "Log-Log Linear");
            // IL-6 only: the control bead's flat MFIs make no curve.
            GridView analytes = Field<GridView>(child, "gridView3");
            for (int i = 0; i < analytes.RowCount; i++)
                if (((FenleLinBeadInfo)analytes.GetRow(i)).BeadName == "IL-6")
                    analytes.FocusedRowHandle = i;
            Field<CheckEdit>(child, "allBeadChkEdit").Checked = false;
            string message = null;
            OnDialog(IsMessageBox, box => { message = MessageText(box); ClickText(box, "OK"); });
            child.GetType().GetMethod("calBtn_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(child, new object[] { null, EventArgs.Empty });
            Done();
            Assert.Equal("All calculations were completed successfully. ", message);
            // The unknowns have a concentration (key 1048580) from the IL-6 curve.
            FenleLinPlate plate = (FenleLinPlate)aq.GetPlate(child);
            double b1 = Convert.ToDouble(Value(BeadSet(plate, "B1", "IL-6"), 1048580));
            Assert.True(b1 > 0 && !double.IsNaN(b1) && !double.IsInfinity(b1), "B1 concentration " + b1);
            return child;
        }

        /// <summary>Selects the wells in the window's grid and clicks a bar item.</summary>
        static void Mark(Form child, string button, params string[] addresses)
        {
            DataGridView grid = Field<MasterPlexPlus_UIControls.CSMLxWellGrid>(child, "csmLxWellGrid1").WellGrid;
            grid.ClearSelection();
            foreach (string a in addresses)
                grid.Rows[a[0] - 'A'].Cells[int.Parse(a.Substring(1)) - 1].Selected = true;
            DevExpress.XtraBars.BarItem bar = Field<DevExpress.XtraBars.BarItem>(child, button);
            bar.GetType().GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bar, new object[] { null });
        }

        static FenleLinPlate PlateOf(MLxMainForm main, Form child)
        {
            return (FenleLinPlate)((IFactoryProduct)child.Tag).GetPlate(child);
        }

        /// <summary>
        /// Clicks the window's QC button (the "AssayCheX" bar item).
        /// </summary>
        static void ClickQC(Form child)
        {
            DevExpress.XtraBars.BarItem bar = Field<DevExpress.XtraBars.BarItem>(child, "QCBarBtn");
            Assert.Equal("AssayCheX", bar.Caption);
            bar.GetType().GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bar, new object[] { null });
        }

        #endregion

        #region the wizard

        static void Next(Form wiz)
        {
            ClickText(Field<Control>(wiz, "wizardControl1"), "Next >");
        }

        /// <summary>
        /// Step 1: the bead goes from the assay list to the control list (the ">" button).
        /// </summary>
        static void MoveToControl(Form wiz, string bead)
        {
            ListBoxControl regular = Field<ListBoxControl>(wiz, "listBoxRegular");
            regular.SelectedIndex = regular.Items.Cast<object>().ToList().FindIndex(o => o.ToString() == bead);
            Field<SimpleButton>(wiz, "bnOneRight").PerformClick();
            Assert.Contains(bead, Field<ListBoxControl>(wiz, "listBoxControl").Items.Cast<object>().Select(o => o.ToString()));
        }

        /// <summary>
        /// Step 2: the wells the mean and stdev come from.
        /// </summary>
        static void SelectWells(Form wiz, FenleLinPlate plate, params string[] addresses)
        {
            DataGridView cells = Field<DataGridView>(wiz, "dataGridView3");
            cells.ClearSelection();
            FenleLinUtils utils = new FenleLinUtils(plate);
            foreach (string address in addresses)
            {
                int row = 0, col = 0;
                utils.IDToComponents(Wid(plate, address), ref row, ref col);
                cells.Rows[row - 1].Cells[col - 1].Selected = true;
            }
        }

        /// <summary>
        /// Step 3: one Method for the focused (only) control bead, then Apply. Checks the mean and
        /// stdev of wells A1-A4 and the bounds.
        /// </summary>
        static void SetCriteria(Form wiz, Method method)
        {
            GridView grid = Field<GridView>(wiz, "gridView1");
            ControlBeadRecord rec = (ControlBeadRecord)grid.GetRow(grid.FocusedRowHandle);
            Assert.Equal(ControlBead, rec.Name);
            Assert.Equal(1000.0, rec.Mean, 6);
            Assert.Equal(8.165, rec.Stdev, 3);

            switch (method)
            {
                case Method.StdDev:
                    Field<RadioGroup>(wiz, "radioMethod").SelectedIndex = 0;
                    Field<ComboBoxEdit>(wiz, "comboStdDev").SelectedIndex = 2;     // "1"
                    break;
                case Method.CutOff:
                    Field<RadioGroup>(wiz, "radioMethod").SelectedIndex = 1;
                    Field<SpinEdit>(wiz, "spinCutOff").Value = 30;
                    break;
                case Method.Manual:
                    Field<RadioGroup>(wiz, "radioManual").SelectedIndex = 0;
                    Field<TextEdit>(wiz, "txtLower").Text = "200";
                    Field<TextEdit>(wiz, "txtUpper").Text = "2000";
                    Field<ComboBoxEdit>(wiz, "failSignCombo").Text = "<";
                    Field<TextEdit>(wiz, "failValEdit").Text = "500";
                    break;
            }
            Field<SimpleButton>(wiz, "bnApply").PerformClick();

            Assert.Equal(method, rec.Method);
            switch (method)
            {
                case Method.StdDev:
                    Assert.Equal(991.84, rec.Lower, 6);
                    Assert.Equal(1008.16, rec.Upper, 6);
                    break;
                case Method.CutOff:
                    Assert.Equal(700.0, rec.Lower, 6);
                    Assert.Equal(1300.0, rec.Upper, 6);
                    break;
                case Method.Manual:
                    Assert.Equal(200.0, rec.Lower, 6);
                    Assert.Equal(2000.0, rec.Upper, 6);
                    Assert.Equal("<", rec.FailSign);
                    Assert.Equal(500.0, rec.FailValue, 6);
                    break;
            }
        }

        /// <summary>
        /// Moves PCTemplate.xml (where QCTemplate keeps it) aside for the test and puts it back.
        /// </summary>
        sealed class TemplateBackup : IDisposable
        {
            public readonly string Path;
            readonly string m_saved;

            public TemplateBackup()
            {
                Path = (CMGlobals.g_CommonPath + new QCPlugin().PluginDataPath + "PCTemplate.xml")
                    .Replace('\\', System.IO.Path.DirectorySeparatorChar);
                if (System.IO.File.Exists(Path))
                {
                    m_saved = Path + ".test_" + Guid.NewGuid().ToString("N");
                    System.IO.File.Move(Path, m_saved);
                }
            }

            public void Dispose()
            {
                if (System.IO.File.Exists(Path))
                    System.IO.File.Delete(Path);
                if (m_saved != null)
                    System.IO.File.Move(m_saved, Path);
            }
        }

        #endregion

        #region dialogs (as in UIControlsTests)

        /// <summary>
        /// Runs the action on the first new visible form that matches, once it is up (the code
        /// shows it modally). An exception in the action is kept and the form is closed; Done
        /// throws it.
        /// </summary>
        static void OnDialog(Func<Form, bool> match, Action<Form> action)
        {
            HashSet<Form> before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            WindowDriver.OnDialog(f => match(f) && !before.Contains(f), action);
        }

        /// <summary>
        /// The text of Mono's message box form (it draws the text itself).
        /// </summary>
        static string MessageText(Form box)
        {
            FieldInfo f = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return f != null ? (string)f.GetValue(box) : null;
        }

        static void ClickText(Control parent, string text)
        {
            foreach (Control c in parent.Controls)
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
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (f != null)
                    return (T)f.GetValue(owner);
            }
            throw new InvalidOperationException("No field " + name);
        }

        #endregion
    }
}

