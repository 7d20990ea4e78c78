// Stand-in for the DevExpress.XtraGrid.Views.Grid namespace (DevExpress WinForms), built on
// System.Windows.Forms: GridView shows the bound records as rows of the GridControl's
// DataGridView, with sorting (grouping shown as sorting by the group column), a column filter,
// focus and selection, cell merging of repeated values, copy, a column chooser and a layout that
// saves to a stream. Only the members the program calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>The table view of a GridControl.</summary>
    public class GridView : BaseView
    {
        private Form customizationForm;

        public GridView()
        {
            OptionsBehavior = new GridOptionsBehavior(this);
            OptionsCustomization = new GridOptionsCustomization(this);
            OptionsMenu = new GridOptionsMenu();
            OptionsSelection = new GridOptionsSelection(this);
            OptionsView = new GridOptionsView(this);
            // RowHeight starts at a fixed 20 pixels in this stub. In DevExpress the default is -1,
            // which lets the view work out the row height from its content.
            RowHeight = 20;
        }

        public GridView(GridControl grid)
            : this()
        {
            GridControl = grid;
        }

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event CellMergeEventHandler CellMerge;
        public event CustomColumnSortEventHandler CustomColumnSort;
        public event RowObjectEventHandler RowUpdated;
        public event FilterPopupListBoxEventHandler ShowFilterPopupListBox;
        public event EventHandler ColumnFilterChanged;
        public event EventHandler Click;
        public event MouseEventHandler MouseUp;

        public GridColumnCollection Columns
        {
            get { return columns; }
        }

        public GridOptionsBehavior OptionsBehavior { get; private set; }
        public GridOptionsCustomization OptionsCustomization { get; private set; }
        public GridOptionsMenu OptionsMenu { get; private set; }
        public GridOptionsSelection OptionsSelection { get; private set; }
        public GridOptionsView OptionsView { get; private set; }
        public ImageList Images { get; set; }

        /// <summary>Height of a data row in pixels.</summary>
        public int RowHeight
        {
            get { return rowHeight; }
            set
            {
                rowHeight = value;
                Reconfigure();
            }
        }
        private int rowHeight;

        /// <summary>The list bound to the grid, the same instance that was set.</summary>
        public object DataSource
        {
            get { return DataSourceObject; }
        }

        public int RowCount
        {
            get { return rows.Count; }
        }

        public int FocusedRowHandle
        {
            get { return focused; }
            set { FocusRow(value); }
        }

        public object GetRow(int rowHandle)
        {
            return RowObject(rowHandle);
        }

        public object GetFocusedRow()
        {
            return RowObject(focused);
        }

        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            return RowCellValue(rowHandle, column);
        }

        /// <summary>The row handle of the record at this index of the bound list.</summary>
        public int GetRowHandle(int dataSourceIndex)
        {
            return HandleOfRecord(dataSourceIndex);
        }

        public int[] GetSelectedRows()
        {
            return SelectedHandles();
        }

        public void SelectRow(int rowHandle)
        {
            SelectHandle(rowHandle);
        }

        public void SelectAll()
        {
            SelectAllRows();
        }

        public void ClearSelection()
        {
            ClearSelected();
        }

        public void Focus()
        {
            if (Grid != null) Grid.Focus();
        }

        /// <summary>Re-reads the bound list: order, filter and cell values.</summary>
        public void RefreshData()
        {
            RefreshRows(true);
        }

        public void RefreshRow(int rowHandle)
        {
            DataGridView g = Grid;
            if (g != null && rowHandle >= 0 && rowHandle < g.RowCount) g.InvalidateRow(rowHandle);
        }

        /// <summary>Groups are shown as sorting by the group columns, so every row is always shown.</summary>
        public void ExpandAllGroups()
        {
            DataGridView g = Grid;
            if (g != null) g.Invalidate();
        }

        /// <summary>Commits the value being edited in the focused cell.</summary>
        public void PostEditor()
        {
            DataGridView g = Grid;
            if (g != null && g.IsCurrentCellInEditMode) g.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        public GridHitInfo CalcHitInfo(Point pt)
        {
            var info = new GridHitInfo();
            DataGridView g = Grid;
            if (g == null) return info;
            // Only column headers and data cells are told apart here. Every other area, such as
            // the row indicator or the empty space below the rows, leaves HitTest at None.
            // DevExpress reports those areas with their own GridHitTest values.
            DataGridView.HitTestInfo hit = g.HitTest(pt.X - g.Left, pt.Y - g.Top);
            if (hit.Type == DataGridViewHitTestType.ColumnHeader) info.HitTest = GridHitTest.Column;
            else if (hit.Type == DataGridViewHitTestType.Cell) info.HitTest = GridHitTest.RowCell;
            return info;
        }

        /// <summary>Copies the selected rows' visible columns, tab-separated, under a caption line.</summary>
        public void CopyToClipboard()
        {
            int[] handles = GetSelectedRows();
            if (handles.Length == 0) return;
            List<GridColumn> shown = VisibleColumns();
            var sb = new StringBuilder();
            var cells = new List<string>();
            foreach (GridColumn c in shown) cells.Add(c.DisplayCaption);
            sb.Append(string.Join("\t", cells.ToArray())).Append("\r\n");
            foreach (int h in handles)
            {
                cells.Clear();
                foreach (GridColumn c in shown) cells.Add(DisplayText(rows[h], c).Replace("\t", " ").Replace("\r", " ").Replace("\n", " "));
                sb.Append(string.Join("\t", cells.ToArray())).Append("\r\n");
            }
            Clipboard.SetText(sb.ToString());
        }

        #region Column chooser

        /// <summary>The open column chooser, or null.</summary>
        public Form CustomizationForm
        {
            get { return customizationForm; }
        }

        /// <summary>Opens a small window with a check box for every column; ticking one shows it.</summary>
        public void ColumnsCustomization()
        {
            // DevExpress's customization form lists only the hidden columns, which the user drags
            // back into the view. This stub lists every column, and clearing a box hides that
            // column at once.
            if (customizationForm != null)
            {
                customizationForm.Activate();
                return;
            }
            var form = new Form();
            form.Text = "Customization";
            form.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            form.ShowInTaskbar = false;
            form.StartPosition = FormStartPosition.Manual;
            form.Size = new Size(200, 300);
            var box = new CheckedListBox();
            box.Dock = DockStyle.Fill;
            box.CheckOnClick = true;
            box.IntegralHeight = false;
            foreach (GridColumn c in columns)
                box.Items.Add(new ColumnItem(c), c.Visible);
            box.ItemCheck += (s, e) =>
            {
                var item = (ColumnItem)box.Items[e.Index];
                item.Column.Visible = e.NewValue == CheckState.Checked;
            };
            form.Controls.Add(box);
            form.FormClosed += (s, e) =>
            {
                if (customizationForm == form) customizationForm = null;
            };
            customizationForm = form;
            Form owner = gridControl != null ? gridControl.FindForm() : null;
            if (owner != null && owner.MdiParent != null) owner = owner.MdiParent;
            if (owner != null)
            {
                Rectangle r = owner.Bounds;
                form.Location = new Point(Math.Max(0, r.Right - form.Width - 20), r.Top + 80);
                form.Owner = owner;
            }
            form.Show();
        }

        /// <summary>Closes the column chooser.</summary>
        public void DestroyCustomization()
        {
            Form form = customizationForm;
            if (form == null) return;
            customizationForm = null;
            form.Close();
            form.Dispose();
        }

        private class ColumnItem
        {
            public readonly GridColumn Column;

            public ColumnItem(GridColumn column)
            {
                Column = column;
            }

            public override string ToString()
            {
                return Column.DisplayCaption;
            }
        }

        #endregion

        #region Filter

        /// <summary>Asks for the text that the column's cells must contain; an empty text clears the filter.</summary>
        public void ShowFilterEditor(GridColumn column)
        {
            if (column == null) return;
            // The event fires here, as the text dialog opens, and its arguments expose no public
            // member. In DevExpress it fires before a column's filter dropdown opens, and the
            // handler can edit the dropdown's items.
            if (ShowFilterPopupListBox != null) ShowFilterPopupListBox(this, new FilterPopupListBoxEventArgs(column));
            using (var form = new Form())
            {
                form.Text = "Filter Editor";
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MinimizeBox = form.MaximizeBox = false;
                form.ShowInTaskbar = false;
                form.StartPosition = FormStartPosition.CenterParent;
                form.ClientSize = new Size(320, 95);
                var label = new Label { Text = "Show rows where " + column.DisplayCaption + " contains:", Location = new Point(10, 10), AutoSize = true };
                var text = new TextBox { Text = column.filterText ?? "", Location = new Point(10, 30), Width = 300 };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(155, 62), Width = 75 };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(235, 62), Width = 75 };
                form.Controls.AddRange(new Control[] { label, text, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog(gridControl != null ? gridControl.FindForm() : null) != DialogResult.OK) return;
                string now = text.Text.Trim();
                if (now.Length == 0) now = null;
                if (now == column.filterText) return;
                column.filterText = now;
            }
            RefreshRows(false);
            if (ColumnFilterChanged != null) ColumnFilterChanged(this, EventArgs.Empty);
        }

        #endregion

        #region Layout

        /// <summary>Writes the columns' visibility, order, width, sorting and grouping as XML.</summary>
        public void SaveLayoutToStream(Stream stream)
        {
            var settings = new XmlWriterSettings { Indent = true, CloseOutput = false, Encoding = new UTF8Encoding(false) };
            using (XmlWriter w = XmlWriter.Create(stream, settings))
            {
                w.WriteStartElement("GridLayout");
                foreach (GridColumn c in columns)
                {
                    w.WriteStartElement("Column");
                    w.WriteAttributeString("Name", c.Name ?? "");
                    w.WriteAttributeString("FieldName", c.FieldName);
                    w.WriteAttributeString("VisibleIndex", c.VisibleIndex.ToString());
                    w.WriteAttributeString("Width", c.Width.ToString());
                    w.WriteAttributeString("SortOrder", c.SortOrder.ToString());
                    w.WriteAttributeString("SortIndex", c.SortIndex.ToString());
                    w.WriteAttributeString("GroupIndex", c.GroupIndex.ToString());
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
        }

        /// <summary>Applies a layout written by SaveLayoutToStream to the columns of the same names.</summary>
        public void RestoreLayoutFromStream(Stream stream)
        {
            var doc = new XmlDocument();
            doc.Load(stream);
            var shown = new List<KeyValuePair<int, GridColumn>>();
            var sorted = new List<KeyValuePair<int, GridColumn>>();
            var grouped = new List<KeyValuePair<int, GridColumn>>();
            BeginInit();
            try
            {
                foreach (XmlElement e in doc.SelectNodes("/GridLayout/Column"))
                {
                    GridColumn c = FindColumn(e.GetAttribute("Name"), e.GetAttribute("FieldName"));
                    if (c == null) continue;
                    int width, vi, si, gi;
                    if (int.TryParse(e.GetAttribute("Width"), out width)) c.Width = width;
                    if (int.TryParse(e.GetAttribute("VisibleIndex"), out vi) && vi >= 0) shown.Add(new KeyValuePair<int, GridColumn>(vi, c));
                    ColumnSortOrder order;
                    try
                    {
                        order = (ColumnSortOrder)Enum.Parse(typeof(ColumnSortOrder), e.GetAttribute("SortOrder"));
                    }
                    catch (ArgumentException)
                    {
                        order = ColumnSortOrder.None;
                    }
                    c.sortOrder = order;
                    c.sortIndex = -1;
                    if (order != ColumnSortOrder.None && int.TryParse(e.GetAttribute("SortIndex"), out si))
                        sorted.Add(new KeyValuePair<int, GridColumn>(si, c));
                    c.groupIndex = -1;
                    if (int.TryParse(e.GetAttribute("GroupIndex"), out gi) && gi >= 0)
                        grouped.Add(new KeyValuePair<int, GridColumn>(gi, c));
                    c.visibleIndex = -1;
                }
                Comparison<KeyValuePair<int, GridColumn>> byKey = (a, b) => a.Key.CompareTo(b.Key);
                shown.Sort(byKey);
                sorted.Sort(byKey);
                grouped.Sort(byKey);
                foreach (var p in shown) MoveVisible(p.Value, int.MaxValue, false);
                for (int i = 0; i < sorted.Count; i++) sorted[i].Value.sortIndex = i;
                for (int i = 0; i < grouped.Count; i++) grouped[i].Value.groupIndex = i;
            }
            finally
            {
                EndInit();
            }
            BuildGridColumns();
            RefreshRows(false);
        }

        private GridColumn FindColumn(string name, string fieldName)
        {
            if (!string.IsNullOrEmpty(name))
                foreach (GridColumn c in columns)
                    if (c.Name == name) return c;
            foreach (GridColumn c in columns)
                if (c.FieldName == fieldName && (string.IsNullOrEmpty(c.Name) || string.IsNullOrEmpty(name))) return c;
            return null;
        }

        #endregion

        public override void Assign(BaseView v, bool copyEvents)
        {
            var gv = v as GridView;
            if (gv != null)
            {
                OptionsBehavior.CopyFrom(gv.OptionsBehavior);
                OptionsSelection.CopyFrom(gv.OptionsSelection);
                OptionsView.CopyFrom(gv.OptionsView);
                OptionsCustomization.AllowColumnMoving = gv.OptionsCustomization.AllowColumnMoving;
                rowHeight = gv.rowHeight;
                if (copyEvents)
                {
                    FocusedRowChanged += gv.FocusedRowChanged;
                    CellMerge += gv.CellMerge;
                    CustomColumnSort += gv.CustomColumnSort;
                    RowUpdated += gv.RowUpdated;
                    ColumnFilterChanged += gv.ColumnFilterChanged;
                    Click += gv.Click;
                    MouseUp += gv.MouseUp;
                }
            }
            base.Assign(v, copyEvents);
        }

        internal void Reconfigure()
        {
            BuildGridColumns();
        }

        internal override bool MultiSelectOn
        {
            get { return OptionsSelection.MultiSelect; }
        }

        internal override bool CellSelectOn
        {
            get { return OptionsSelection.MultiSelect && OptionsSelection.MultiSelectMode == GridMultiSelectMode.CellSelect; }
        }

        internal override bool MergeOn
        {
            get { return OptionsView.AllowCellMerge; }
        }

        internal override bool Editable
        {
            get { return OptionsBehavior.Editable && !OptionsBehavior.ReadOnly; }
        }

        internal override void ConfigureGrid(DataGridView g)
        {
            g.ReadOnly = !Editable;
            g.MultiSelect = OptionsSelection.MultiSelect;
            g.SelectionMode = CellSelectOn ? DataGridViewSelectionMode.CellSelect : DataGridViewSelectionMode.FullRowSelect;
            g.RowHeadersVisible = OptionsView.ShowIndicator;
            g.AllowUserToOrderColumns = OptionsCustomization.AllowColumnMoving;
            g.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            g.RowTemplate.Height = Math.Max(rowHeight, 5);
            // Even rows get one fixed light tint here. DevExpress takes their look from the view's
            // Appearance.EvenRow settings.
            g.AlternatingRowsDefaultCellStyle.BackColor = OptionsView.EnableAppearanceEvenRow ? Color.FromArgb(240, 240, 248) : Color.Empty;
            if (OptionsView.ShowHorzLines && OptionsView.ShowVertLines) g.CellBorderStyle = DataGridViewCellBorderStyle.Single;
            else if (OptionsView.ShowHorzLines) g.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            else if (OptionsView.ShowVertLines) g.CellBorderStyle = DataGridViewCellBorderStyle.SingleVertical;
            else g.CellBorderStyle = DataGridViewCellBorderStyle.None;
        }

        internal override int? CustomCompare(GridColumn c, object v1, object v2, int index1, int index2)
        {
            if (CustomColumnSort == null || c.SortMode != ColumnSortMode.Custom) return null;
            var e = new CustomColumnSortEventArgs(c, v1, v2, index1, index2);
            CustomColumnSort(this, e);
            return e.Handled ? e.Result : (int?)null;
        }

        internal override bool MergesWithAbove(int handle, GridColumn c)
        {
            if (handle <= 0 || c.OptionsColumn.AllowMerge == DefaultBoolean.False) return false;
            object v1 = RowCellValue(handle - 1, c);
            object v2 = RowCellValue(handle, c);
            try
            {
                var e = new CellMergeEventArgs(c, handle - 1, handle, v1, v2);
                if (CellMerge != null) CellMerge(this, e);
                if (e.Handled) return e.Merge;
            }
            catch (Exception)
            {
                return false;
            }
            return v1 != null && v1.Equals(v2);
        }

        internal override void OnFocusedRowChanged(int prev, int now)
        {
            if (FocusedRowChanged != null) FocusedRowChanged(this, new FocusedRowChangedEventArgs(prev, now));
        }

        internal override void OnRowUpdated(int handle, object row)
        {
            if (RowUpdated != null) RowUpdated(this, new RowObjectEventArgs(handle, row));
        }

        internal override void OnViewClick(EventArgs e)
        {
            if (Click != null) Click(this, e);
        }

        internal override void OnViewMouseUp(MouseEventArgs e)
        {
            if (MouseUp != null) MouseUp(this, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) DestroyCustomization();
            base.Dispose(disposing);
        }
    }

    public class GridOptionsBehavior
    {
        private readonly GridView view;
        private bool editable = true;
        private bool readOnly;

        internal GridOptionsBehavior(GridView view)
        {
            this.view = view;
        }

        public bool Editable
        {
            get { return editable; }
            set { editable = value; view.Reconfigure(); }
        }

        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; view.Reconfigure(); }
        }

        internal void CopyFrom(GridOptionsBehavior o)
        {
            editable = o.editable;
            readOnly = o.readOnly;
        }
    }

    public class GridOptionsCustomization
    {
        private readonly GridView view;
        private bool allowColumnMoving = true;

        internal GridOptionsCustomization(GridView view)
        {
            this.view = view;
            AllowFilter = AllowGroup = AllowQuickHideColumns = true;
        }

        public bool AllowColumnMoving
        {
            get { return allowColumnMoving; }
            set { allowColumnMoving = value; view.Reconfigure(); }
        }

        /// <summary>
        /// These three options are only stored; nothing in this stub reads them. In DevExpress they
        /// enable the header filter buttons, grouping by dragging a column to the group panel, and
        /// hiding a column by dragging its header off the header row.
        /// </summary>
        public bool AllowFilter { get; set; }
        public bool AllowGroup { get; set; }
        public bool AllowQuickHideColumns { get; set; }
    }

    public class GridOptionsMenu
    {
        internal GridOptionsMenu()
        {
            EnableGroupPanelMenu = true;
        }

        /// <summary>
        /// The option is only stored; this stub has no group panel menu. In DevExpress it turns on
        /// the context menu of the group panel.
        /// </summary>
        public bool EnableGroupPanelMenu { get; set; }
    }

    public class GridOptionsSelection
    {
        private readonly GridView view;
        private bool multiSelect;
        private GridMultiSelectMode multiSelectMode;

        internal GridOptionsSelection(GridView view)
        {
            this.view = view;
            EnableAppearanceFocusedCell = EnableAppearanceFocusedRow = true;
        }

        /// <summary>
        /// Both flags are only stored; the focused cell and row look the same whatever their
        /// values. In DevExpress they decide whether the focused cell and row are drawn with their
        /// own appearance.
        /// </summary>
        public bool EnableAppearanceFocusedCell { get; set; }
        public bool EnableAppearanceFocusedRow { get; set; }

        public bool MultiSelect
        {
            get { return multiSelect; }
            set
            {
                if (multiSelect == value) return;
                multiSelect = value;
                view.Reconfigure();
            }
        }

        public GridMultiSelectMode MultiSelectMode
        {
            get { return multiSelectMode; }
            set
            {
                if (multiSelectMode == value) return;
                multiSelectMode = value;
                view.Reconfigure();
            }
        }

        internal void CopyFrom(GridOptionsSelection o)
        {
            multiSelect = o.multiSelect;
            multiSelectMode = o.multiSelectMode;
            EnableAppearanceFocusedCell = o.EnableAppearanceFocusedCell;
            EnableAppearanceFocusedRow = o.EnableAppearanceFocusedRow;
        }
    }

    public class GridOptionsView
    {
        private readonly GridView view;
        private bool allowCellMerge;
        private bool columnAutoWidth = true;
        private bool enableAppearanceEvenRow;
        private bool showHorzLines = true;
        private bool showVertLines = true;
        private bool showIndicator = true;

        internal GridOptionsView(GridView view)
        {
            this.view = view;
            ShowDetailButtons = ShowGroupExpandCollapseButtons = ShowGroupPanel = true;
        }

        /// <summary>Repeated values of merge-enabled columns are shown once (CellMerge decides each pair).</summary>
        public bool AllowCellMerge
        {
            get { return allowCellMerge; }
            set
            {
                allowCellMerge = value;
                if (view.Grid != null) view.Grid.Invalidate();
            }
        }

        public bool ColumnAutoWidth
        {
            get { return columnAutoWidth; }
            set { columnAutoWidth = value; view.Reconfigure(); }
        }

        public bool EnableAppearanceEvenRow
        {
            get { return enableAppearanceEvenRow; }
            set { enableAppearanceEvenRow = value; view.Reconfigure(); }
        }

        public bool ShowHorzLines
        {
            get { return showHorzLines; }
            set { showHorzLines = value; view.Reconfigure(); }
        }

        public bool ShowVertLines
        {
            get { return showVertLines; }
            set { showVertLines = value; view.Reconfigure(); }
        }

        public bool ShowIndicator
        {
            get { return showIndicator; }
            set { showIndicator = value; view.Reconfigure(); }
        }

        /// <summary>
        /// These options are only stored; nothing in this stub reads them. In DevExpress
        /// ShowGroupPanel, which is on by default, shows the panel above the column headers where
        /// columns are dropped to group by them, and ShowFilterPanelMode controls the filter panel
        /// at the bottom.
        /// </summary>
        public bool ShowDetailButtons { get; set; }
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
        public bool ShowGroupExpandCollapseButtons { get; set; }
        public bool ShowGroupPanel { get; set; }
        public bool ShowPreviewLines { get; set; }

        internal void CopyFrom(GridOptionsView o)
        {
            allowCellMerge = o.allowCellMerge;
            columnAutoWidth = o.columnAutoWidth;
            enableAppearanceEvenRow = o.enableAppearanceEvenRow;
            showHorzLines = o.showHorzLines;
            showVertLines = o.showVertLines;
            showIndicator = o.showIndicator;
        }
    }

    public enum GridMultiSelectMode
    {
        RowSelect,
        CellSelect
    }

    public class CellMergeEventArgs : EventArgs
    {
        internal CellMergeEventArgs(GridColumn column, int rowHandle1, int rowHandle2, object cellValue1, object cellValue2)
        {
            Column = column;
            RowHandle1 = rowHandle1;
            RowHandle2 = rowHandle2;
            CellValue1 = cellValue1;
            CellValue2 = cellValue2;
        }

        public GridColumn Column { get; private set; }
        public int RowHandle1 { get; private set; }
        public int RowHandle2 { get; private set; }
        public object CellValue1 { get; private set; }
        public object CellValue2 { get; private set; }
        public bool Merge { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void CellMergeEventHandler(object sender, CellMergeEventArgs e);

    /// <summary>Raised when the filter editor opens for a column.</summary>
    public class FilterPopupListBoxEventArgs : EventArgs
    {
        internal FilterPopupListBoxEventArgs(GridColumn column)
        {
            Column = column;
        }

        internal GridColumn Column { get; private set; }
    }

    public delegate void FilterPopupListBoxEventHandler(object sender, FilterPopupListBoxEventArgs e);
}
