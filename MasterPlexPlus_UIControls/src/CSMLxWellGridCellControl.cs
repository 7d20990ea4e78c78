using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MasterPlexPlus_UIControls
{
    /// <summary>
    /// In-cell editor of the well grid. It shows one editor per displayed value, stacked as the
    /// cell paints them: a text box for the string and numeric write modes, a check box for the
    /// check-box write mode, and a plain label for every read-only mode. Changed values are written
    /// back through MLxWellData.SetOrderedValue when the grid commits the edit, so the products'
    /// OnValueChanged handlers see each change once.
    /// </summary>
    public class CSMLxWellGridCellControl : UserControl, IDataGridViewEditingControl
    {
        private MLxWellData m_value;
        private List<Control> m_editors = new List<Control>();
        private DataGridView m_grid;
        private int m_rowIndex;
        private bool m_valueChanged;

        public CSMLxWellGridCellControl()
        {
            this.BackColor = Color.White;
            this.TabStop = false;
        }

        /// <summary>
        /// The well shown in the editor. Setting it rebuilds the editors from its displayed values.
        /// </summary>
        public MLxWellData Value
        {
            get { return m_value; }
            set
            {
                m_value = value;
                BuildEditors();
            }
        }

        private void BuildEditors()
        {
            this.SuspendLayout();
            foreach (Control c in m_editors)
            {
                this.Controls.Remove(c);
                c.Dispose();
            }
            m_editors.Clear();

            int count = (m_value == null) ? 0 : m_value.Count;
            for (int i = 0; i < count; i++)
            {
                Control editor;
                string text = m_value.GetOrderedValue(i);
                switch (m_value.GetOrderedType(i))
                {
                    case WellEditType.TextBoxStringWrite:
                    case WellEditType.TextBoxNumericWrite:
                        TextBox box = new TextBox();
                        box.BorderStyle = BorderStyle.None;
                        box.TextAlign = HorizontalAlignment.Right;
                        box.Text = text;
                        box.TextChanged += new EventHandler(editor_Changed);
                        editor = box;
                        break;
                    case WellEditType.CheckBoxWrite:
                        CheckBox check = new CheckBox();
                        check.CheckAlign = ContentAlignment.MiddleCenter;
                        bool isChecked;
                        check.Checked = bool.TryParse(text, out isChecked) && isChecked;
                        check.CheckedChanged += new EventHandler(editor_Changed);
                        editor = check;
                        break;
                    default:
                        Label label = new Label();
                        label.TextAlign = ContentAlignment.MiddleRight;
                        label.Text = text;
                        editor = label;
                        break;
                }
                m_editors.Add(editor);
                this.Controls.Add(editor);
            }
            m_valueChanged = false;
            LayoutEditors();
            this.ResumeLayout(false);
        }

        private void LayoutEditors()
        {
            if (m_editors.Count == 0)
                return;
            int height = this.ClientSize.Height / m_editors.Count;
            for (int i = 0; i < m_editors.Count; i++)
            {
                m_editors[i].Bounds = new Rectangle(0, i * height, this.ClientSize.Width, height);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutEditors();
        }

        private void editor_Changed(object sender, EventArgs e)
        {
            m_valueChanged = true;
            if (m_grid != null)
                m_grid.NotifyCurrentCellDirty(true);
        }

        /// <summary>
        /// Writes every edited value back into the well. A numeric value that does not parse is
        /// not written, so the well keeps its number.
        /// </summary>
        private void Commit()
        {
            if (m_value == null || !m_valueChanged)
                return;
            for (int i = 0; i < m_editors.Count && i < m_value.Count; i++)
            {
                string text = null;
                TextBox box = m_editors[i] as TextBox;
                CheckBox check = m_editors[i] as CheckBox;
                if (box != null)
                {
                    double number;
                    if (m_value.GetOrderedType(i) != WellEditType.TextBoxNumericWrite || double.TryParse(box.Text, out number))
                        text = box.Text;
                }
                else if (check != null)
                {
                    text = check.Checked.ToString();
                }

                if (text != null && text != m_value.GetOrderedValue(i))
                    m_value.SetOrderedValue(text, i);
            }
            m_valueChanged = false;
        }

        #region IDataGridViewEditingControl

        public DataGridView EditingControlDataGridView
        {
            get { return m_grid; }
            set { m_grid = value; }
        }

        public object EditingControlFormattedValue
        {
            get
            {
                Commit();
                return m_value;
            }
            set { Value = value as MLxWellData; }
        }

        public int EditingControlRowIndex
        {
            get { return m_rowIndex; }
            set { m_rowIndex = value; }
        }

        public bool EditingControlValueChanged
        {
            get { return m_valueChanged; }
            set { m_valueChanged = value; }
        }

        public Cursor EditingPanelCursor
        {
            get { return Cursors.Default; }
        }

        public bool RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            this.Font = dataGridViewCellStyle.Font;
        }

        /// <summary>
        /// Keys that move the caret inside a text box stay with the editor; every other key is
        /// left to the grid.
        /// </summary>
        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Home:
                case Keys.End:
                case Keys.Delete:
                    return this.ActiveControl is TextBox;
                default:
                    return !dataGridViewWantsInputKey;
            }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        /// <summary>
        /// Covers the current cell (Mono's text-box cell centres the editor as if it were one text
        /// line high), lays the editors out on it and focuses the first writable one.
        /// </summary>
        public void PrepareEditingControlForEdit(bool selectAll)
        {
            if (m_grid != null && m_grid.CurrentCell != null)
                this.Bounds = m_grid.GetCellDisplayRectangle(m_grid.CurrentCell.ColumnIndex, m_grid.CurrentCell.RowIndex, true);
            LayoutEditors();
            foreach (Control editor in m_editors)
            {
                if (editor is TextBox || editor is CheckBox)
                {
                    editor.Focus();
                    TextBox box = editor as TextBox;
                    if (box != null && selectAll)
                        box.SelectAll();
                    break;
                }
            }
        }

        #endregion
    }
}
