// Stand-in for the DevExpress.XtraGrid.Columns namespace (DevExpress WinForms), built on
// System.Windows.Forms: a grid column is a model object that the owning view turns into a
// DataGridView column. Only the members the program calls.
using System;
using System.Collections;
using System.Collections.Generic;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>
    /// One column of a grid view: the bound field, caption, format, visibility and sort/group
    /// settings. Changes reach the owning view, which rebuilds its rows or its shown columns.
    /// </summary>
    public class GridColumn
    {
        internal BaseView view;
        private string caption = "";
        private string fieldName = "";
        private RepositoryItem columnEdit;
        private bool visible;
        internal int visibleIndex = -1;
        private int width = 75;
        internal ColumnSortOrder sortOrder = ColumnSortOrder.None;
        internal int sortIndex = -1;
        internal int groupIndex = -1;
        /// <summary>Text a row's cell must contain to be shown (set by the filter editor).</summary>
        internal string filterText;

        public GridColumn()
        {
            Name = "";
            AppearanceCell = new AppearanceObject();
            AppearanceHeader = new AppearanceObject();
            DisplayFormat = new FormatInfo();
            DisplayFormat.FormatString = "";
            OptionsColumn = new OptionsColumn(this);
        }

        public AppearanceObject AppearanceCell { get; private set; }
        public AppearanceObject AppearanceHeader { get; private set; }
        public FormatInfo DisplayFormat { get; private set; }
        public OptionsColumn OptionsColumn { get; private set; }
        public string Name { get; set; }
        public string ToolTip { get; set; }
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        /// <summary>Custom: the view's CustomColumnSort event orders the column; otherwise by value.</summary>
        public ColumnSortMode SortMode { get; set; }

        public string Caption
        {
            get { return caption; }
            set { caption = value ?? ""; Changed(false); }
        }

        public string FieldName
        {
            get { return fieldName; }
            set
            {
                fieldName = value ?? "";
                if (view != null) view.ColumnsChanged(true);
            }
        }

        public RepositoryItem ColumnEdit
        {
            get { return columnEdit; }
            set { columnEdit = value; Changed(true); }
        }

        public int Width
        {
            get { return width; }
            set { width = value; Changed(true); }
        }

        public bool Visible
        {
            get { return view != null ? visibleIndex >= 0 : visible; }
            set
            {
                if (view == null)
                {
                    visible = value;
                    if (!value) visibleIndex = -1;
                }
                else if (value != (visibleIndex >= 0))
                {
                    view.MoveVisible(this, value ? int.MaxValue : -1);
                }
            }
        }

        public int VisibleIndex
        {
            get { return visibleIndex; }
            set
            {
                if (view == null)
                {
                    visibleIndex = value < 0 ? -1 : value;
                    visible = value >= 0;
                }
                else
                {
                    view.MoveVisible(this, value);
                }
            }
        }

        public ColumnSortOrder SortOrder
        {
            get { return sortOrder; }
            set
            {
                if (view == null)
                {
                    sortOrder = value;
                    if (value == ColumnSortOrder.None) sortIndex = -1;
                }
                else
                {
                    view.SetSortOrder(this, value);
                }
            }
        }

        public int SortIndex
        {
            get { return sortIndex; }
            set
            {
                if (view == null)
                {
                    sortIndex = value < 0 ? -1 : value;
                    if (value < 0) sortOrder = ColumnSortOrder.None;
                    else if (sortOrder == ColumnSortOrder.None) sortOrder = ColumnSortOrder.Ascending;
                }
                else
                {
                    view.SetSortIndex(this, value);
                }
            }
        }

        public int GroupIndex
        {
            get { return groupIndex; }
            set
            {
                if (view == null) groupIndex = value < 0 ? -1 : value;
                else view.SetGroupIndex(this, value);
            }
        }

        /// <summary>True when the column was made visible before it joined a view.</summary>
        internal bool WantsVisible
        {
            get { return visible || visibleIndex >= 0; }
        }

        /// <summary>The caption shown: the set caption, or the field name split into words.</summary>
        internal string DisplayCaption
        {
            get { return caption.Length > 0 ? caption : SplitName(fieldName); }
        }

        internal void Changed(bool layout)
        {
            if (view != null) view.ColumnsChanged(layout);
        }

        internal static string SplitName(string name)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                if (c == '_') { sb.Append(' '); continue; }
                if (i > 0 && char.IsUpper(c) && name[i - 1] != '_' &&
                    (char.IsLower(name[i - 1]) || (i + 1 < name.Length && char.IsLower(name[i + 1]) && char.IsUpper(name[i - 1]))))
                    sb.Append(' ');
                sb.Append(c);
            }
            return sb.ToString();
        }

        internal void CopyFrom(GridColumn c)
        {
            caption = c.caption;
            fieldName = c.fieldName;
            columnEdit = c.columnEdit;
            width = c.width;
            Name = c.Name;
            ToolTip = c.ToolTip;
            ShowButtonMode = c.ShowButtonMode;
            SortMode = c.SortMode;
            visible = c.Visible;
            visibleIndex = c.visibleIndex;
            sortOrder = c.sortOrder;
            sortIndex = c.sortIndex;
            groupIndex = c.groupIndex;
            filterText = c.filterText;
            DisplayFormat.FormatType = c.DisplayFormat.FormatType;
            DisplayFormat.FormatString = c.DisplayFormat.FormatString ?? "";
            OptionsColumn.AllowEdit = c.OptionsColumn.AllowEdit;
            OptionsColumn.AllowMerge = c.OptionsColumn.AllowMerge;
            OptionsColumn.ReadOnly = c.OptionsColumn.ReadOnly;
            AppearanceCell.TextOptions.HAlignment = c.AppearanceCell.TextOptions.HAlignment;
            AppearanceCell.Options.UseTextOptions = c.AppearanceCell.Options.UseTextOptions;
            AppearanceHeader.TextOptions.HAlignment = c.AppearanceHeader.TextOptions.HAlignment;
            AppearanceHeader.Options.UseTextOptions = c.AppearanceHeader.Options.UseTextOptions;
        }
    }

    /// <summary>Per-column editing and merging options.</summary>
    public class OptionsColumn
    {
        private readonly GridColumn column;
        private bool allowEdit = true;
        private bool readOnly;

        internal OptionsColumn(GridColumn column)
        {
            this.column = column;
        }

        public bool AllowEdit
        {
            get { return allowEdit; }
            set { allowEdit = value; column.Changed(true); }
        }

        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; column.Changed(true); }
        }

        /// <summary>Whether equal neighbouring cells may merge while the view merges cells.</summary>
        public DefaultBoolean AllowMerge { get; set; }
    }

    /// <summary>The columns of a view, by position or by field name.</summary>
    public class GridColumnCollection : IEnumerable<GridColumn>
    {
        private readonly List<GridColumn> items = new List<GridColumn>();
        private readonly BaseView view;

        internal GridColumnCollection(BaseView view)
        {
            this.view = view;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public GridColumn this[int index]
        {
            get { return index >= 0 && index < items.Count ? items[index] : null; }
        }

        /// <summary>The column bound to the field, or null.</summary>
        public GridColumn this[string fieldName]
        {
            get
            {
                foreach (GridColumn c in items)
                    if (c.FieldName == fieldName) return c;
                return null;
            }
        }

        public void Add(GridColumn column)
        {
            Attach(column);
            view.ColumnsChanged(true);
        }

        public void AddRange(GridColumn[] columns)
        {
            foreach (GridColumn c in columns) Attach(c);
            view.ColumnsChanged(true);
        }

        /// <summary>Adds a hidden column bound to the field and returns it.</summary>
        public GridColumn AddField(string fieldName)
        {
            var c = new GridColumn();
            c.FieldName = fieldName;
            Add(c);
            return c;
        }

        public void Clear()
        {
            foreach (GridColumn c in items) c.view = null;
            items.Clear();
            view.ColumnsChanged(true);
        }

        private void Attach(GridColumn c)
        {
            if (c == null || items.Contains(c)) return;
            if (c.view != null && c.view != view) c.view.columns.items.Remove(c);
            bool wantsVisible = c.WantsVisible;
            int wanted = c.visibleIndex;
            c.view = view;
            items.Add(c);
            if (wantsVisible)
            {
                // A column added already visible keeps its wanted place (or goes last).
                c.visibleIndex = -1;
                view.MoveVisible(c, wanted < 0 ? int.MaxValue : wanted, false);
            }
            else
            {
                c.visibleIndex = -1;
            }
        }

        internal List<GridColumn> Items
        {
            get { return items; }
        }

        public IEnumerator<GridColumn> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
