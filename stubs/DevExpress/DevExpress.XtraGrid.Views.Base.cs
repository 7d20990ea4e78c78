// Stand-in for the DevExpress.XtraGrid.Views.Base namespace (DevExpress WinForms), built on
// System.Windows.Forms: BaseView is the model layer between a bound list and the DataGridView that
// a GridControl hosts. It keeps the columns, the row-handle to record map in view order (filtered,
// grouped as sorting, sorted), the focused row and the selection, and feeds the DataGridView in
// virtual mode. Only the members the program calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>
    /// Base of the grid's views. The public face is on GridView and LayoutView; this class does the
    /// binding, row order, focus, selection and the DataGridView feeding for both.
    /// </summary>
    public class BaseView : Component, ISupportInitialize
    {
        /// <summary>The handle of "no row".</summary>
        internal const int InvalidRowHandle = int.MinValue;

        internal GridControl gridControl;
        internal readonly GridColumnCollection columns;
        private int initCount;
        private bool deferred;

        private IList list;
        private PropertyDescriptorCollection props;
        private readonly Dictionary<string, PropertyDescriptor> propCache = new Dictionary<string, PropertyDescriptor>();

        /// <summary>Row handle -> index in the bound list, in view order.</summary>
        internal List<int> rows = new List<int>();
        internal int focused = InvalidRowHandle;
        /// <summary>Selected records, as indexes in the bound list (multi-select only).</summary>
        private readonly List<int> selected = new List<int>();

        /// <summary>Non-zero while this class itself changes the DataGridView.</summary>
        internal int syncing;
        /// <summary>Non-zero while a DataGridView event handler of this class runs.</summary>
        private int inGridEvent;

        public BaseView()
        {
            columns = new GridColumnCollection(this);
            Name = "";
        }

        public string Name { get; set; }

        public GridControl GridControl
        {
            get { return gridControl; }
            set
            {
                if (gridControl == value) return;
                gridControl = value;
                if (IsMain) DataSourceChanged();
            }
        }

        /// <summary>Copies the columns and settings of another view.</summary>
        public virtual void Assign(BaseView v, bool copyEvents)
        {
            // Only the columns are copied here, and the copyEvents argument is never read, so no
            // event handlers come across. DevExpress Assign also copies the source view's other
            // settings, and it copies the event handlers when copyEvents is true.
            if (v == null || v == this) return;
            BeginInit();
            try
            {
                columns.Clear();
                var copies = new List<GridColumn>();
                foreach (GridColumn c in v.columns)
                {
                    var n = new GridColumn();
                    n.CopyFrom(c);
                    n.visibleIndex = -1;
                    n.Visible = false;
                    columns.Add(n);
                    copies.Add(n);
                }
                // Visible columns are placed in their source order.
                var shown = new List<KeyValuePair<int, GridColumn>>();
                for (int i = 0; i < copies.Count; i++)
                    if (v.columns[i].visibleIndex >= 0)
                        shown.Add(new KeyValuePair<int, GridColumn>(v.columns[i].visibleIndex, copies[i]));
                shown.Sort((a, b) => a.Key.CompareTo(b.Key));
                foreach (var p in shown) MoveVisible(p.Value, int.MaxValue, false);
            }
            finally
            {
                EndInit();
            }
            RefreshRows(false);
        }

        /// <summary>Replaces the columns with one visible column per field of the bound list.</summary>
        public virtual void PopulateColumns()
        {
            ResolveList();
            BeginInit();
            try
            {
                columns.Clear();
                AddFieldColumns();
            }
            finally
            {
                EndInit();
            }
            RefreshRows(false);
        }

        public void BeginInit()
        {
            initCount++;
        }

        public void EndInit()
        {
            if (initCount > 0) initCount--;
            FlushDeferred();
        }

        internal bool Initializing
        {
            get { return initCount > 0 || (gridControl != null && gridControl.initCount > 0); }
        }

        internal bool IsMain
        {
            get { return gridControl != null && gridControl.MainView == this; }
        }

        internal DataGridView Grid
        {
            get { return IsMain ? gridControl.grid : null; }
        }

        internal void FlushDeferred()
        {
            if (deferred && !Initializing)
            {
                deferred = false;
                BuildGridColumns();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) UnhookList();
            base.Dispose(disposing);
        }

        #region Data

        internal object DataSourceObject
        {
            get { return gridControl != null ? gridControl.DataSource : null; }
        }

        internal IList List
        {
            get { return list; }
        }

        /// <summary>Called when the grid gets a new data source or this view becomes its main view.</summary>
        internal void DataSourceChanged()
        {
            UnhookList();
            ResolveList();
            var bl = list as IBindingList;
            if (bl != null) bl.ListChanged += OnListChanged;
            if (columns.Count == 0 && props != null && props.Count > 0)
            {
                // A view without columns shows every field of the list.
                AddFieldColumns();
            }
            BuildRowsNewData();
            BuildGridColumns();
        }

        private void ResolveList()
        {
            propCache.Clear();
            object ds = DataSourceObject;
            if (ds == null)
            {
                list = null;
                props = null;
                return;
            }
            list = ListBindingHelper.GetList(ds) as IList;
            try
            {
                props = ListBindingHelper.GetListItemProperties(ds);
            }
            catch (Exception)
            {
                props = null;
            }
            if ((props == null || props.Count == 0) && list != null && list.Count > 0 && list[0] != null)
                props = TypeDescriptor.GetProperties(list[0]);
        }

        private void UnhookList()
        {
            var bl = list as IBindingList;
            if (bl != null) bl.ListChanged -= OnListChanged;
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged && e.NewIndex >= 0)
            {
                DataGridView g = Grid;
                if (g != null) g.Invalidate();
                return;
            }
            RefreshRows(false);
        }

        private void AddFieldColumns()
        {
            if (props == null) return;
            foreach (PropertyDescriptor pd in props)
            {
                if (!pd.IsBrowsable) continue;
                var c = new GridColumn();
                c.FieldName = pd.Name;
                c.Visible = true;
                columns.Add(c);
            }
        }

        internal PropertyDescriptor Property(GridColumn c)
        {
            if (props == null || c == null || c.FieldName.Length == 0) return null;
            PropertyDescriptor pd;
            if (!propCache.TryGetValue(c.FieldName, out pd))
            {
                pd = props.Find(c.FieldName, false) ?? props.Find(c.FieldName, true);
                propCache[c.FieldName] = pd;
            }
            return pd;
        }

        internal object RecordAt(int listIndex)
        {
            if (list == null || listIndex < 0 || listIndex >= list.Count) return null;
            return list[listIndex];
        }

        internal object ValueAt(int listIndex, GridColumn c)
        {
            object rec = RecordAt(listIndex);
            if (rec == null) return null;
            PropertyDescriptor pd = Property(c);
            if (pd == null) return null;
            try
            {
                return pd.GetValue(rec);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>A value as the column shows it: its display format applied.</summary>
        internal static string FormatValue(object v, GridColumn c)
        {
            if (v == null || v is DBNull) return "";
            string fmt = c.DisplayFormat.FormatString;
            var f = v as IFormattable;
            if (!string.IsNullOrEmpty(fmt) && f != null)
            {
                try
                {
                    return fmt.Contains("{0") ? string.Format(CultureInfo.CurrentCulture, fmt, v) : f.ToString(fmt, CultureInfo.CurrentCulture);
                }
                catch (FormatException)
                {
                    return v.ToString();
                }
            }
            if (v is Image) return "";
            return v.ToString();
        }

        internal string DisplayText(int listIndex, GridColumn c)
        {
            return FormatValue(ValueAt(listIndex, c), c);
        }

        #endregion

        #region Columns

        /// <summary>The visible columns, left to right.</summary>
        internal List<GridColumn> VisibleColumns()
        {
            var shown = new List<GridColumn>();
            foreach (GridColumn c in columns.Items)
                if (c.visibleIndex >= 0) shown.Add(c);
            shown.Sort((a, b) => a.visibleIndex != b.visibleIndex ? a.visibleIndex.CompareTo(b.visibleIndex)
                : columns.Items.IndexOf(a).CompareTo(columns.Items.IndexOf(b)));
            return shown;
        }

        /// <summary>Shows the column at the place (past the end: last), or hides it for a negative place.</summary>
        internal void MoveVisible(GridColumn c, int index)
        {
            MoveVisible(c, index, true);
        }

        internal void MoveVisible(GridColumn c, int index, bool rebuild)
        {
            List<GridColumn> shown = VisibleColumns();
            shown.Remove(c);
            c.visibleIndex = -1;
            if (index >= 0) shown.Insert(Math.Min(index, shown.Count), c);
            for (int i = 0; i < shown.Count; i++) shown[i].visibleIndex = i;
            if (rebuild) ColumnsChanged(true);
        }

        internal void ColumnsChanged(bool layout)
        {
            propCache.Clear();
            BuildGridColumns();
        }

        private List<GridColumn> Ranked(Func<GridColumn, int> rank)
        {
            var l = new List<GridColumn>();
            foreach (GridColumn c in columns.Items)
                if (rank(c) >= 0) l.Add(c);
            l.Sort((a, b) => rank(a) != rank(b) ? rank(a).CompareTo(rank(b))
                : columns.Items.IndexOf(a).CompareTo(columns.Items.IndexOf(b)));
            return l;
        }

        private List<GridColumn> SortedColumns()
        {
            return Ranked(c => c.sortOrder == ColumnSortOrder.None ? -1 : (c.sortIndex < 0 ? int.MaxValue : c.sortIndex));
        }

        internal void SetSortOrder(GridColumn c, ColumnSortOrder order)
        {
            List<GridColumn> sorted = SortedColumns();
            if (order == ColumnSortOrder.None)
            {
                sorted.Remove(c);
                c.sortOrder = ColumnSortOrder.None;
                c.sortIndex = -1;
            }
            else if (!sorted.Contains(c))
            {
                sorted.Add(c);
                c.sortOrder = order;
            }
            else
            {
                c.sortOrder = order;
            }
            for (int i = 0; i < sorted.Count; i++) sorted[i].sortIndex = i;
            RefreshRows(false);
        }

        internal void SetSortIndex(GridColumn c, int index)
        {
            List<GridColumn> sorted = SortedColumns();
            sorted.Remove(c);
            if (index < 0)
            {
                c.sortOrder = ColumnSortOrder.None;
                c.sortIndex = -1;
            }
            else
            {
                if (c.sortOrder == ColumnSortOrder.None) c.sortOrder = ColumnSortOrder.Ascending;
                sorted.Insert(Math.Min(index, sorted.Count), c);
            }
            for (int i = 0; i < sorted.Count; i++) sorted[i].sortIndex = i;
            RefreshRows(false);
        }

        /// <summary>
        /// Grouping here only feeds the row order. It adds no group rows, so every handle is a data
        /// row from 0 up. A DevExpress GridView inserts group rows with negative row handles and
        /// shows a group panel.
        /// </summary>
        internal void SetGroupIndex(GridColumn c, int index)
        {
            List<GridColumn> grouped = Ranked(x => x.groupIndex);
            grouped.Remove(c);
            c.groupIndex = -1;
            if (index >= 0) grouped.Insert(Math.Min(index, grouped.Count), c);
            for (int i = 0; i < grouped.Count; i++) grouped[i].groupIndex = i;
            RefreshRows(false);
        }

        #endregion

        #region Rows

        internal virtual bool MultiSelectOn
        {
            get { return false; }
        }

        internal virtual bool CellSelectOn
        {
            get { return false; }
        }

        internal virtual bool MergeOn
        {
            get { return false; }
        }

        /// <summary>The custom comparison of two records on a column, or null for the default one.</summary>
        internal virtual int? CustomCompare(GridColumn c, object v1, object v2, int index1, int index2)
        {
            return null;
        }

        /// <summary>Whether the cell merges with the same column's cell in the row above.</summary>
        internal virtual bool MergesWithAbove(int handle, GridColumn c)
        {
            return false;
        }

        internal virtual void OnFocusedRowChanged(int prev, int now)
        {
        }

        internal virtual void OnRowUpdated(int handle, object row)
        {
        }

        internal virtual void OnViewClick(EventArgs e)
        {
        }

        internal virtual void OnViewMouseUp(MouseEventArgs e)
        {
        }

        private List<int> OrderedRows()
        {
            var result = new List<int>();
            if (list == null) return result;
            var filters = new List<GridColumn>();
            foreach (GridColumn c in columns.Items)
                if (!string.IsNullOrEmpty(c.filterText)) filters.Add(c);
            for (int i = 0; i < list.Count; i++)
            {
                bool pass = true;
                foreach (GridColumn c in filters)
                {
                    if (DisplayText(i, c).IndexOf(c.filterText, StringComparison.CurrentCultureIgnoreCase) < 0)
                    {
                        pass = false;
                        break;
                    }
                }
                if (pass) result.Add(i);
            }
            // Group columns first (grouping is shown as sorting), then the sorted columns.
            var keys = new List<GridColumn>(Ranked(c => c.groupIndex));
            foreach (GridColumn c in SortedColumns())
                if (c.groupIndex < 0) keys.Add(c);
            if (keys.Count > 0) result.Sort((a, b) => CompareRecords(a, b, keys));
            return result;
        }

        private int CompareRecords(int a, int b, List<GridColumn> keys)
        {
            if (a == b) return 0;
            foreach (GridColumn c in keys)
            {
                object v1 = ValueAt(a, c);
                object v2 = ValueAt(b, c);
                int? custom = null;
                try
                {
                    custom = CustomCompare(c, v1, v2, a, b);
                }
                catch (Exception)
                {
                    custom = null;
                }
                int r = custom ?? DefaultCompare(v1, v2);
                if (c.sortOrder == ColumnSortOrder.Descending) r = -r;
                if (r != 0) return r;
            }
            return a.CompareTo(b);
        }

        internal static int DefaultCompare(object v1, object v2)
        {
            bool n1 = v1 == null || v1 is DBNull, n2 = v2 == null || v2 is DBNull;
            if (n1 || n2) return n1 == n2 ? 0 : (n1 ? -1 : 1);
            if (v1.GetType() == v2.GetType() && v1 is IComparable) return ((IComparable)v1).CompareTo(v2);
            if (IsNumber(v1) && IsNumber(v2))
                return Convert.ToDouble(v1, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(v2, CultureInfo.InvariantCulture));
            return string.Compare(v1.ToString(), v2.ToString(), StringComparison.CurrentCulture);
        }

        internal static bool IsNumber(object v)
        {
            return v is int || v is double || v is float || v is decimal || v is long || v is short || v is byte || v is uint || v is ulong || v is ushort || v is sbyte;
        }

        /// <summary>Rebuilds the rows for a new list: focus goes to the first row and selection is cleared.</summary>
        private void BuildRowsNewData()
        {
            int prev = focused;
            rows = OrderedRows();
            selected.Clear();
            focused = rows.Count > 0 ? 0 : InvalidRowHandle;
            PushRows();
            if (rows.Count > 0 || prev != focused) OnFocusedRowChanged(prev, focused);
        }

        /// <summary>Rebuilds the row order from the same list; focus and selection stay on their records.</summary>
        internal void RefreshRows(bool reresolve)
        {
            if (reresolve)
            {
                object ds = DataSourceObject;
                IList now = ds == null ? null : ListBindingHelper.GetList(ds) as IList;
                if (now != list)
                {
                    DataSourceChanged();
                    return;
                }
            }
            int prev = focused;
            int prevRecord = ValidHandle(focused) ? rows[focused] : -1;
            rows = OrderedRows();
            if (list != null) selected.RemoveAll(r => r >= list.Count || !rows.Contains(r));
            else selected.Clear();
            int now2 = prevRecord >= 0 ? rows.IndexOf(prevRecord) : -1;
            if (now2 < 0)
            {
                if (rows.Count == 0) now2 = InvalidRowHandle;
                else if (prev == InvalidRowHandle) now2 = 0;
                else now2 = Math.Max(0, Math.Min(prev, rows.Count - 1));
            }
            focused = now2;
            PushRows();
            if (prev != focused) OnFocusedRowChanged(prev, focused);
        }

        internal bool ValidHandle(int h)
        {
            return h >= 0 && h < rows.Count;
        }

        internal object RowObject(int handle)
        {
            return ValidHandle(handle) ? RecordAt(rows[handle]) : null;
        }

        internal object RowCellValue(int handle, GridColumn c)
        {
            return ValidHandle(handle) ? ValueAt(rows[handle], c) : null;
        }

        internal int HandleOfRecord(int listIndex)
        {
            int h = rows.IndexOf(listIndex);
            return h >= 0 ? h : InvalidRowHandle;
        }

        internal void FocusRow(int handle)
        {
            if (!ValidHandle(handle) || handle == focused) return;
            int prev = focused;
            focused = handle;
            PushFocusAndSelection();
            OnFocusedRowChanged(prev, focused);
        }

        internal int[] SelectedHandles()
        {
            if (!MultiSelectOn) return ValidHandle(focused) ? new[] { focused } : new int[0];
            var hs = new List<int>();
            foreach (int r in selected)
            {
                int h = rows.IndexOf(r);
                if (h >= 0) hs.Add(h);
            }
            hs.Sort();
            return hs.ToArray();
        }

        internal void SelectHandle(int handle)
        {
            if (!ValidHandle(handle)) return;
            if (!MultiSelectOn)
            {
                FocusRow(handle);
                return;
            }
            if (!selected.Contains(rows[handle])) selected.Add(rows[handle]);
            PushFocusAndSelection();
        }

        internal void SelectAllRows()
        {
            if (!MultiSelectOn) return;
            selected.Clear();
            selected.AddRange(rows);
            PushFocusAndSelection();
        }

        internal void ClearSelected()
        {
            selected.Clear();
            PushFocusAndSelection();
        }

        #endregion

        #region DataGridView

        /// <summary>Sets the DataGridView options from the view's options.</summary>
        internal virtual void ConfigureGrid(DataGridView g)
        {
            g.ReadOnly = true;
            g.MultiSelect = false;
            g.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            g.RowHeadersVisible = false;
            g.AllowUserToOrderColumns = false;
            g.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
        }

        internal virtual bool Editable
        {
            get { return false; }
        }

        internal void BuildGridColumns()
        {
            DataGridView g = Grid;
            if (g == null) return;
            if (Initializing)
            {
                deferred = true;
                return;
            }
            syncing++;
            try
            {
                g.CancelEdit();
                g.Columns.Clear();
                ConfigureGrid(g);
                bool editable = Editable;
                foreach (GridColumn c in VisibleColumns())
                {
                    PropertyDescriptor pd = Property(c);
                    DataGridViewColumn dc = MakeColumn(c, pd);
                    dc.Tag = c;
                    dc.Name = c.Name;
                    dc.HeaderText = c.DisplayCaption;
                    dc.ToolTipText = c.ToolTip ?? "";
                    dc.SortMode = DataGridViewColumnSortMode.Programmatic;
                    dc.MinimumWidth = Math.Max(2, Math.Min(c.Width, 30));
                    dc.Width = Math.Max(dc.MinimumWidth, c.Width);
                    dc.FillWeight = Math.Max(1, Math.Min(c.Width, 1000));
                    dc.ReadOnly = !editable || !c.OptionsColumn.AllowEdit || c.OptionsColumn.ReadOnly || pd == null || pd.IsReadOnly;
                    if (c.AppearanceHeader.Options.UseTextOptions)
                        dc.HeaderCell.Style.Alignment = Alignment(c.AppearanceHeader.TextOptions.HAlignment);
                    if (c.AppearanceCell.Options.UseTextOptions)
                        dc.DefaultCellStyle.Alignment = Alignment(c.AppearanceCell.TextOptions.HAlignment);
                    else if (pd != null && IsNumberType(pd.PropertyType))
                        dc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    g.Columns.Add(dc);
                }
            }
            finally
            {
                syncing--;
            }
            PushRows();
        }

        private static bool IsNumberType(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            return t == typeof(int) || t == typeof(double) || t == typeof(float) || t == typeof(decimal) || t == typeof(long) || t == typeof(short);
        }

        private static DataGridViewContentAlignment Alignment(HorzAlignment a)
        {
            if (a == HorzAlignment.Center) return DataGridViewContentAlignment.MiddleCenter;
            if (a == HorzAlignment.Far) return DataGridViewContentAlignment.MiddleRight;
            return DataGridViewContentAlignment.MiddleLeft;
        }

        private DataGridViewColumn MakeColumn(GridColumn c, PropertyDescriptor pd)
        {
            Type t = pd != null ? (Nullable.GetUnderlyingType(pd.PropertyType) ?? pd.PropertyType) : typeof(string);
            if (c.ColumnEdit is RepositoryItemCheckEdit || (c.ColumnEdit == null && t == typeof(bool)))
                return new DataGridViewCheckBoxColumn();
            var combo = c.ColumnEdit as RepositoryItemComboBox;
            if (combo != null)
            {
                var dc = new DataGridViewComboBoxColumn();
                dc.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                var items = (object)combo.Items as IEnumerable;
                if (items != null)
                    foreach (object o in items)
                        if (o != null) dc.Items.Add(o.ToString());
                return dc;
            }
            if (typeof(Image).IsAssignableFrom(t))
            {
                var dc = new DataGridViewImageColumn();
                dc.ImageLayout = DataGridViewImageCellLayout.Zoom;
                return dc;
            }
            return new DataGridViewTextBoxColumn();
        }

        /// <summary>Sets the row count and the focus/selection of the DataGridView from the model.</summary>
        internal void PushRows()
        {
            DataGridView g = Grid;
            if (g == null || Initializing) return;
            if (inGridEvent > 0 && g.IsHandleCreated)
            {
                // Changing the rows inside the DataGridView's own event would re-enter it.
                g.BeginInvoke(new MethodInvoker(PushRows));
                return;
            }
            syncing++;
            try
            {
                int want = g.ColumnCount > 0 ? rows.Count : 0;
                if (g.RowCount != want)
                {
                    g.CancelEdit();
                    g.RowCount = want;
                }
                foreach (DataGridViewColumn dc in g.Columns)
                {
                    var c = dc.Tag as GridColumn;
                    if (c == null) continue;
                    SortOrder glyph = c.sortOrder == ColumnSortOrder.Descending ? SortOrder.Descending
                        : (c.sortOrder != ColumnSortOrder.None || c.groupIndex >= 0) ? SortOrder.Ascending : SortOrder.None;
                    if (dc.HeaderCell.SortGlyphDirection != glyph) dc.HeaderCell.SortGlyphDirection = glyph;
                }
                g.Invalidate();
            }
            finally
            {
                syncing--;
            }
            PushFocusAndSelection();
        }

        internal void PushFocusAndSelection()
        {
            DataGridView g = Grid;
            if (g == null || Initializing || g.ColumnCount == 0 || g.RowCount != rows.Count) return;
            syncing++;
            try
            {
                if (ValidHandle(focused) && (g.CurrentCell == null || g.CurrentCell.RowIndex != focused))
                {
                    int col = g.CurrentCell != null ? g.CurrentCell.ColumnIndex : 0;
                    try
                    {
                        g.CurrentCell = g[col, focused];
                    }
                    catch (InvalidOperationException)
                    {
                    }
                }
                int[] hs = SelectedHandles();
                if (hs.Length == rows.Count && rows.Count > 0)
                {
                    g.SelectAll();
                }
                else
                {
                    g.ClearSelection();
                    foreach (int h in hs)
                    {
                        if (g.SelectionMode == DataGridViewSelectionMode.FullRowSelect) g.Rows[h].Selected = true;
                        else
                            for (int c = 0; c < g.ColumnCount; c++) g[c, h].Selected = true;
                    }
                }
            }
            finally
            {
                syncing--;
            }
        }

        internal void GridCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            DataGridView g = Grid;
            if (g == null || !ValidHandle(e.RowIndex) || e.ColumnIndex < 0) return;
            var c = g.Columns[e.ColumnIndex].Tag as GridColumn;
            if (c == null) return;
            object v = RowCellValue(e.RowIndex, c);
            DataGridViewColumn dc = g.Columns[e.ColumnIndex];
            if (dc is DataGridViewCheckBoxColumn)
                e.Value = v is bool ? v : (object)false;
            else if (dc is DataGridViewImageColumn)
                e.Value = v as Image;
            else if (MergeOn && MergesWithAbove(e.RowIndex, c))
                e.Value = "";
            else
                e.Value = FormatValue(v, c);
        }

        internal void GridCellValuePushed(DataGridViewCellValueEventArgs e)
        {
            DataGridView g = Grid;
            if (g == null || !ValidHandle(e.RowIndex) || e.ColumnIndex < 0) return;
            var c = g.Columns[e.ColumnIndex].Tag as GridColumn;
            PropertyDescriptor pd = Property(c);
            object rec = RowObject(e.RowIndex);
            if (pd == null || pd.IsReadOnly || rec == null) return;
            inGridEvent++;
            try
            {
                object v = e.Value;
                Type t = Nullable.GetUnderlyingType(pd.PropertyType) ?? pd.PropertyType;
                if (v != null && !t.IsInstanceOfType(v))
                {
                    try
                    {
                        TypeConverter conv = pd.Converter;
                        v = conv != null && conv.CanConvertFrom(v.GetType()) ? conv.ConvertFrom(null, CultureInfo.CurrentCulture, v)
                            : Convert.ChangeType(v, t, CultureInfo.CurrentCulture);
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
                pd.SetValue(rec, v);
                OnRowUpdated(e.RowIndex, rec);
            }
            finally
            {
                inGridEvent--;
            }
        }

        /// <summary>A check-box cell was toggled: its column's RepositoryItemCheckEdit reports the new state.</summary>
        internal void GridCheckBoxToggled(DataGridViewCell cell)
        {
            DataGridView g = Grid;
            if (g == null || cell == null || cell.ColumnIndex < 0) return;
            var c = g.Columns[cell.ColumnIndex].Tag as GridColumn;
            var item = c != null ? c.ColumnEdit as RepositoryItemCheckEdit : null;
            if (item == null) return;
            object v = cell.EditedFormattedValue;
            inGridEvent++;
            try
            {
                item.RaiseCheckedChanged(v is bool && (bool)v);
            }
            finally
            {
                inGridEvent--;
            }
        }

        internal void GridCurrentCellChanged()
        {
            DataGridView g = Grid;
            if (g == null || syncing > 0 || g.CurrentCell == null) return;
            int h = g.CurrentCell.RowIndex;
            if (!ValidHandle(h) || h == focused) return;
            int prev = focused;
            focused = h;
            inGridEvent++;
            try
            {
                OnFocusedRowChanged(prev, focused);
            }
            finally
            {
                inGridEvent--;
            }
        }

        internal void GridSelectionChanged()
        {
            DataGridView g = Grid;
            if (g == null || syncing > 0 || !MultiSelectOn) return;
            var hs = new SortedSet<int>();
            if (g.SelectionMode == DataGridViewSelectionMode.FullRowSelect)
                foreach (DataGridViewRow r in g.SelectedRows) hs.Add(r.Index);
            else
                foreach (DataGridViewCell cell in g.SelectedCells) hs.Add(cell.RowIndex);
            selected.Clear();
            foreach (int h in hs)
                if (ValidHandle(h)) selected.Add(rows[h]);
        }

        internal void GridHeaderClicked(DataGridViewCellMouseEventArgs e)
        {
            DataGridView g = Grid;
            if (g == null || e.Button != MouseButtons.Left || e.ColumnIndex < 0) return;
            var c = g.Columns[e.ColumnIndex].Tag as GridColumn;
            if (c == null) return;
            // A header click sorts by that column alone (grouping stays).
            ColumnSortOrder order = c.sortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
            // Modifier keys are not read: every left click keeps only the group columns' sorts
            // plus this column. In DevExpress, Shift+click adds the column to the existing sort
            // and Ctrl+click clears its sort.
            foreach (GridColumn o in columns.Items)
                if (o != c && o.groupIndex < 0)
                {
                    o.sortOrder = ColumnSortOrder.None;
                    o.sortIndex = -1;
                }
            c.sortOrder = order;
            c.sortIndex = 0;
            inGridEvent++;
            try
            {
                RefreshRows(false);
            }
            finally
            {
                inGridEvent--;
            }
        }

        internal void GridColumnWidthChanged(DataGridViewColumnEventArgs e)
        {
            var c = e.Column.Tag as GridColumn;
            if (c != null && syncing == 0 && Grid != null && Grid.AutoSizeColumnsMode == DataGridViewAutoSizeColumnsMode.None)
                c.Width = e.Column.Width;
        }

        internal void GridColumnMoved()
        {
            DataGridView g = Grid;
            if (g == null || syncing > 0) return;
            foreach (DataGridViewColumn dc in g.Columns)
            {
                var c = dc.Tag as GridColumn;
                if (c != null) c.visibleIndex = dc.DisplayIndex;
            }
        }

        internal void GridClick(EventArgs e)
        {
            OnViewClick(e);
        }

        internal void GridMouseUp(MouseEventArgs e)
        {
            OnViewMouseUp(e);
        }

        #endregion
    }

    public class CustomColumnSortEventArgs : EventArgs
    {
        internal CustomColumnSortEventArgs(GridColumn column, object value1, object value2, int index1, int index2)
        {
            Column = column;
            Value1 = value1;
            Value2 = value2;
            ListSourceRowIndex1 = index1;
            ListSourceRowIndex2 = index2;
        }

        public GridColumn Column { get; private set; }
        public object Value1 { get; private set; }
        public object Value2 { get; private set; }
        /// <summary>Indexes of the two records in the bound list.</summary>
        public int ListSourceRowIndex1 { get; private set; }
        public int ListSourceRowIndex2 { get; private set; }
        public int Result { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

    public class FocusedRowChangedEventArgs : EventArgs
    {
        internal FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle)
        {
            PrevFocusedRowHandle = prevFocusedRowHandle;
            FocusedRowHandle = focusedRowHandle;
        }

        /// <summary>
        /// Internal in this stub, whereas DevExpress exposes PrevFocusedRowHandle as a public
        /// property.
        /// </summary>
        internal int PrevFocusedRowHandle { get; private set; }
        public int FocusedRowHandle { get; private set; }
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class RowObjectEventArgs : EventArgs
    {
        internal RowObjectEventArgs(int rowHandle, object row)
        {
            RowHandle = rowHandle;
            Row = row;
        }

        public int RowHandle { get; private set; }
        /// <summary>
        /// Internal in this stub, whereas the DevExpress RowObjectEventArgs exposes Row publicly.
        /// </summary>
        internal object Row { get; private set; }
    }

    public delegate void RowObjectEventHandler(object sender, RowObjectEventArgs e);

    public enum ShowButtonModeEnum
    {
        /// <summary>
        /// Only one member exists here. The DevExpress enum also has Default, ShowAlways,
        /// ShowForFocusedCell and ShowForFocusedRow.
        /// </summary>
        ShowOnlyInEditor
    }

    public enum ShowFilterPanelMode
    {
        /// <summary>
        /// Only Never exists here. The DevExpress enum also has Default and ShowAlways.
        /// </summary>
        Never
    }
}
