// Stand-in for the DevExpress.XtraTreeList.Columns namespace (DevExpress WinForms), built on
// System.Windows.Forms: tree list columns; the first visible column's caption heads the tree.
// Only the members the program calls.
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumn
    {
        internal TreeList owner;
        private string caption = "";
        private bool visible;
        private int visibleIndex = -1;

        public TreeListColumn()
        {
            OptionsColumn = new TreeListOptionsColumn();
            Width = 75;
        }

        public string Caption
        {
            get { return caption; }
            set { caption = value ?? ""; Changed(); }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; Changed(); }
        }

        public int VisibleIndex
        {
            get { return visibleIndex; }
            set
            {
                visibleIndex = value;
                visible = value >= 0;
                Changed();
            }
        }

        public string FieldName { get; set; }
        public string Name { get; set; }
        public int MinWidth { get; set; }
        /// <summary>
        /// Width and MinWidth are only stored. This stub draws no column cells, so unlike
        /// DevExpress they change nothing on screen.
        /// </summary>
        public int Width { get; set; }
        public TreeListOptionsColumn OptionsColumn { get; private set; }

        private void Changed()
        {
            if (owner != null) owner.UpdateHeader();
        }
    }

    public class TreeListOptionsColumn
    {
        internal TreeListOptionsColumn()
        {
            AllowEdit = true;
        }

        public bool AllowEdit { get; set; }
    }

    public class TreeListColumnCollection : IEnumerable<TreeListColumn>
    {
        private readonly TreeList owner;
        private readonly List<TreeListColumn> items = new List<TreeListColumn>();

        internal TreeListColumnCollection(TreeList owner)
        {
            this.owner = owner;
        }

        public void AddRange(TreeListColumn[] columns)
        {
            foreach (TreeListColumn c in columns)
            {
                c.owner = owner;
                items.Add(c);
            }
            owner.UpdateHeader();
        }

        public IEnumerator<TreeListColumn> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
