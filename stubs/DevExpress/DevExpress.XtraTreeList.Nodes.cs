// Stand-in for the DevExpress.XtraTreeList.Nodes namespace (DevExpress WinForms), built on
// System.Windows.Forms: a tree list node wraps a TreeView node, shows its first value as text and
// keeps the other column values. Only the members the program calls.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>
    /// Each node keeps its column values in an array and mirrors the first one as the text of a
    /// WinForms TreeView node, which points back to it through its Tag. Adding a node to a node
    /// collection also links the TreeView nodes, and setting Tag or any value asks the owning tree
    /// list to restyle the node.
    /// </summary>
    public class TreeListNode
    {
        internal readonly TreeList owner;
        internal readonly TreeNode treeNode;
        internal TreeListNode parent;
        private object[] values;
        private object tag;
        private bool hasChildren;
        /// <summary>Text colour that TreeList.NodeCellStyle gave the node (empty: default).</summary>
        internal Color styleForeColor;

        internal TreeListNode(TreeList owner, object[] values, int id)
        {
            this.owner = owner;
            this.values = values ?? new object[0];
            Id = id;
            Nodes = new TreeListNodes(owner, this);
            treeNode = new TreeNode(Text);
            treeNode.Tag = this;
        }

        /// <summary>Unique number of the node in its tree list.</summary>
        public int Id { get; private set; }

        public TreeListNodes Nodes { get; private set; }

        public TreeListNode ParentNode
        {
            get { return parent; }
        }

        public TreeListNode FirstNode
        {
            get { return Nodes.FirstNode; }
        }

        public int Level
        {
            get { return parent == null ? 0 : parent.Level + 1; }
        }

        public object Tag
        {
            get { return tag; }
            set
            {
                tag = value;
                owner.Restyle(this);
            }
        }

        /// <summary>True when the node has child nodes, or was marked as having some.</summary>
        public bool HasChildren
        {
            get { return hasChildren || Nodes.Count > 0; }
            set { hasChildren = value; }
        }

        public bool Selected
        {
            get { return owner.IsSelected(this); }
            set { owner.SetSelected(this, value); }
        }

        public int StateImageIndex { get; set; }

        public object GetValue(int columnIndex)
        {
            return columnIndex >= 0 && columnIndex < values.Length ? values[columnIndex] : null;
        }

        public void SetValue(int columnIndex, object value)
        {
            if (columnIndex < 0) return;
            if (columnIndex >= values.Length)
            {
                var grown = new object[columnIndex + 1];
                values.CopyTo(grown, 0);
                values = grown;
            }
            values[columnIndex] = value;
            if (columnIndex == 0) treeNode.Text = Text;
            owner.Restyle(this);
        }

        public string GetDisplayText(int columnIndex)
        {
            object v = GetValue(columnIndex);
            return v == null ? "" : v.ToString();
        }

        private string Text
        {
            get { return GetDisplayText(0); }
        }
    }

    /// <summary>The child nodes of a node, or the top nodes of a tree list.</summary>
    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly TreeList owner;
        private readonly TreeListNode parent;
        private readonly List<TreeListNode> items = new List<TreeListNode>();

        internal TreeListNodes(TreeList owner, TreeListNode parent)
        {
            this.owner = owner;
            this.parent = parent;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public TreeListNode this[int index]
        {
            get { return items[index]; }
        }

        public TreeListNode FirstNode
        {
            get { return items.Count > 0 ? items[0] : null; }
        }

        internal void Add(TreeListNode node)
        {
            node.parent = parent;
            items.Add(node);
            if (parent != null) parent.treeNode.Nodes.Add(node.treeNode);
            else owner.tree.Nodes.Add(node.treeNode);
        }

        internal void Clear()
        {
            items.Clear();
        }

        public IEnumerator<TreeListNode> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
