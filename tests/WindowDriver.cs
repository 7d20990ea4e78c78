using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting.Preview;
using MasterPlexPlus_UIControls;

namespace MasterPlexPlus.Tests
{
    /// <summary>
    /// Drives the program as a user does, for the tests of every part: the main window, a plate
    /// window's well grid and bars, and the dialogs it opens (answered from the message loop's idle
    /// time while they run).
    /// </summary>
    internal static class WindowDriver
    {
        internal static MLxMainForm NewMain()
        {
            MLxMainForm main = new MLxMainForm();
            main.Show();
            return main;
        }

        internal static CSMLxWellGrid Grid(Form child)
        {
            return Field<CSMLxWellGrid>(child, "csmLxWellGrid1");
        }

        internal static DataGridViewCell Cell(Form child, string address)
        {
            return Grid(child).WellGrid.Rows[address[0] - 'A'].Cells[int.Parse(address.Substring(1)) - 1];
        }

        /// <summary>The first value the grid shows in the well.</summary>
        internal static string Shown(Form child, string address)
        {
            return ((MLxWellData)Cell(child, address).Value).GetOrderedValue(0);
        }

        internal static void Select(Form child, params string[] addresses)
        {
            DataGridView grid = Grid(child).WellGrid;
            grid.ClearSelection();
            foreach (string a in addresses)
                Cell(child, a).Selected = true;
        }

        /// <summary>Chooses what the grid shows first in each well.</summary>
        internal static void ShowMeasure(Form child, string measure)
        {
            Field<ComboBoxEdit>(child, "gridData1CBx").SelectedItem = measure;
        }

        internal static void Mark(Form child, string button, params string[] addresses)
        {
            Select(child, addresses);
            Click(child, button);
        }

        internal static void Click(Control child, string item)
        {
            BarItem bar = Field<BarItem>(child, item);
            bar.GetType().GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bar, new object[] { null });
        }

        /// <summary>Answers the fill dialog that follows marking standards: a top value, or Cancel.</summary>
        internal static void FillStandards(string top)
        {
            OnDialog(f => f is CSMLxFillStandardDlg, dlg =>
            {
                if (top == null)
                {
                    ClickText(dlg, "Cancel");
                    return;
                }
                Field<TextEdit>(dlg, "topEdit").Text = top;
                ClickText(dlg, "OK");
            });
        }

        /// <summary>Closes the window, answering No to the question about saving.</summary>
        internal static void CloseWithout(Form child)
        {
            OnDialog(IsMessageBox, box => ClickText(box, "No"));
            child.Close();
            Done();
        }

        internal static void SaveAs(Form dialog, string file)
        {
            Control name = Descendants(dialog).OfType<ComboBox>().First(c => c.Visible && c.DropDownStyle == ComboBoxStyle.DropDown);
            name.Text = file;
            Descendants(dialog).OfType<Button>().First(b => b.Text.Replace("&", "") == "Save").PerformClick();
        }

        internal static void SaveAs(Form dialog, string file, int filterIndex)
        {
            Descendants(dialog).OfType<ComboBox>().First(c => c.Visible && c.DropDownStyle == ComboBoxStyle.DropDownList).SelectedIndex = filterIndex - 1;
            SaveAs(dialog, file);
        }

        /// <summary>
        /// Opens a print preview. The window is painted first: the preview's document is built on
        /// a worker thread while the progress dialog runs, and libgdiplus does not take drawing on
        /// two threads at once.
        /// </summary>
        internal static PrintPreviewFormEx Preview(Form child, Action open)
        {
            child.Refresh();
            Application.DoEvents();
            open();
            return Application.OpenForms.OfType<PrintPreviewFormEx>().Single();
        }

        internal static T Field<T>(object owner, string name)
        {
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (f != null)
                    return (T)f.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        internal static IEnumerable<Control> Descendants(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in Descendants(c))
                    yield return d;
            }
        }

        internal static void ClickText(Control form, string text)
        {
            Descendants(form).OfType<Button>().First(b => b.Text.Replace("&", "") == text).PerformClick();
        }

        internal static bool IsMessageBox(Form form)
        {
            return form.GetType().Name.Contains("MessageBox");
        }

        internal static string MessageText(Form box)
        {
            return (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
        }

        internal static readonly List<EventHandler> Pending = new List<EventHandler>();
        internal static Exception DialogFailure;

        /// <summary>
        /// Runs the action once on the first shown form that matches, from the message loop's
        /// idle time while a modal dialog runs. What goes wrong closes the form; Done throws it.
        /// </summary>
        internal static void OnDialog(Func<Form, bool> match, Action<Form> action)
        {
            EventHandler idle = null;
            idle = (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && match(f));
                if (form == null)
                    return;
                Application.Idle -= idle;
                try
                {
                    action(form);
                }
                catch (Exception ex)
                {
                    DialogFailure = DialogFailure ?? ex;
                    form.DialogResult = DialogResult.Abort;
                }
            };
            Pending.Add(idle);
            Application.Idle += idle;
        }

        internal static void Done()
        {
            foreach (EventHandler idle in Pending)
                Application.Idle -= idle;
            Pending.Clear();
            Exception ex = DialogFailure;
            DialogFailure = null;
            if (ex != null)
                throw new InvalidOperationException("In a dialog: " + ex.Message, ex);
        }
    }
}
