// Stand-in for the DevExpress.XtraTreeList namespace (DevExpress WinForms), built on
// System.Windows.Forms: TreeList is a UserControl hosting a TreeView (the first column's value is
// the node text, the other values stay in the node), with a caption bar from the first visible
// column, a multi-selection kept as a list, and NodeCellStyle colouring the node text.
// Only the members the program calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class TreeList : UserControl, ISupportInitialize
    {
        internal readonly TreeView tree;
        private readonly Label header;
        private readonly List<TreeListNode> selection = new List<TreeListNode>();
        private readonly Dictionary<int, TreeListNode> byId = new Dictionary<int, TreeListNode>();
        private int nextId;
        private int unboundLoad;

        public TreeList()
        {
            tree = new TreeView();
            tree.Dock = DockStyle.Fill;
            tree.HideSelection = false;
            tree.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tree.NodeMouseClick += OnNodeMouseClick;
            tree.AfterSelect += OnAfterSelect;
            header = new Label();
            header.Dock = DockStyle.Top;
            header.Height = 20;
            header.TextAlign = ContentAlignment.MiddleLeft;
            header.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            header.Visible = false;
            Controls.Add(tree);
            Controls.Add(header);
            BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;

            Nodes = new TreeListNodes(this, null);
            Columns = new TreeListColumnCollection(this);
            OptionsBehavior = new TreeListOptionsBehavior();
            OptionsSelection = new TreeListOptionsSelection();
            OptionsView = new TreeListOptionsView();
        }

        public event EventHandler SelectionChanged;
        public event GetCustomNodeCellStyleEventHandler NodeCellStyle;

        public TreeListNodes Nodes { get; private set; }
        public TreeListColumnCollection Columns { get; private set; }
        public TreeListOptionsBehavior OptionsBehavior { get; private set; }
        public TreeListOptionsSelection OptionsSelection { get; private set; }
        public TreeListOptionsView OptionsView { get; private set; }

        /// <summary>The selected nodes, in the order they were selected.</summary>
        public ReadOnlyCollection<TreeListNode> Selection
        {
            get { return selection.AsReadOnly(); }
        }

        public TreeListNode FocusedNode
        {
            get { return tree.SelectedNode != null ? tree.SelectedNode.Tag as TreeListNode : null; }
        }

        /// <summary>Adds a node under the parent (null: at the top); an object[] gives one value per column.</summary>
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            object[] values = nodeData as object[] ?? new[] { nodeData };
            var node = new TreeListNode(this, (object[])values.Clone(), nextId++);
            byId[node.Id] = node;
            (parentNode != null ? parentNode.Nodes : Nodes).Add(node);
            return node;
        }

        /// <summary>Adds a node under the node with this Id (-1: at the top).</summary>
        public TreeListNode AppendNode(object nodeData, int parentNodeId)
        {
            TreeListNode parent;
            byId.TryGetValue(parentNodeId, out parent);
            return AppendNode(nodeData, parent);
        }

        public void ClearNodes()
        {
            bool hadSelection = selection.Count > 0;
            selection.Clear();
            tree.Nodes.Clear();
            Nodes.Clear();
            byId.Clear();
            nextId = 0;
            if (hadSelection) OnSelectionChanged();
        }

        public void ExpandAll()
        {
            tree.ExpandAll();
        }

        /// <summary>Starts adding many nodes: drawing and node styling wait for EndUnboundLoad.</summary>
        public void BeginUnboundLoad()
        {
            if (unboundLoad++ == 0) tree.BeginUpdate();
        }

        public void EndUnboundLoad()
        {
            if (unboundLoad == 0) return;
            if (--unboundLoad == 0)
            {
                tree.EndUpdate();
                RestyleAll(Nodes);
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            UpdateHeader();
        }

        internal void UpdateHeader()
        {
            TreeListColumn first = null;
            foreach (TreeListColumn c in Columns)
                if (c.Visible && (first == null || c.VisibleIndex < first.VisibleIndex)) first = c;
            header.Text = first != null ? first.Caption : "";
            header.Visible = first != null && first.Caption.Length > 0;
        }

        #region Selection

        internal bool IsSelected(TreeListNode node)
        {
            return selection.Contains(node);
        }

        internal void SetSelected(TreeListNode node, bool value)
        {
            if (!OptionsSelection.MultiSelect)
            {
                // Without multi-selection the selected node is the focused one.
                if (value)
                {
                    if (selection.Count == 1 && selection[0] == node) return;
                    var old = new List<TreeListNode>(selection);
                    selection.Clear();
                    selection.Add(node);
                    tree.SelectedNode = node.treeNode;
                    foreach (TreeListNode n in old) Restyle(n);
                }
                else
                {
                    if (!selection.Remove(node)) return;
                }
            }
            else if (value)
            {
                if (selection.Contains(node)) return;
                selection.Add(node);
            }
            else if (!selection.Remove(node))
            {
                return;
            }
            Restyle(node);
            OnSelectionChanged();
        }

        private void SetOnlySelected(List<TreeListNode> nodes)
        {
            var old = new List<TreeListNode>(selection);
            bool same = old.Count == nodes.Count && old.TrueForAll(nodes.Contains);
            if (same) return;
            selection.Clear();
            selection.AddRange(nodes);
            foreach (TreeListNode n in old) Restyle(n);
            foreach (TreeListNode n in nodes) Restyle(n);
            OnSelectionChanged();
        }

        private void OnNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            var node = e.Node.Tag as TreeListNode;
            if (node == null || (e.Button != MouseButtons.Left && IsSelected(node))) return;
            if (OptionsSelection.MultiSelect && (ModifierKeys & Keys.Control) != 0)
            {
                SetSelected(node, !IsSelected(node));
            }
            else if (OptionsSelection.MultiSelect && (ModifierKeys & Keys.Shift) != 0 && FocusedNode != null)
            {
                List<TreeListNode> shown = ShownNodes();
                int a = shown.IndexOf(FocusedNode), b = shown.IndexOf(node);
                if (a < 0 || b < 0) SetOnlySelected(new List<TreeListNode> { node });
                else SetOnlySelected(shown.GetRange(Math.Min(a, b), Math.Abs(a - b) + 1));
            }
            else
            {
                SetOnlySelected(new List<TreeListNode> { node });
            }
        }

        private void OnAfterSelect(object sender, TreeViewEventArgs e)
        {
            // Mouse clicks are handled in OnNodeMouseClick; this follows the keyboard.
            var node = e.Node != null ? e.Node.Tag as TreeListNode : null;
            if (node != null && e.Action == TreeViewAction.ByKeyboard)
                SetOnlySelected(new List<TreeListNode> { node });
        }

        private List<TreeListNode> ShownNodes()
        {
            var shown = new List<TreeListNode>();
            for (TreeNode n = tree.Nodes.Count > 0 ? tree.Nodes[0] : null; n != null; n = n.NextVisibleNode)
                shown.Add((TreeListNode)n.Tag);
            return shown;
        }

        private void OnSelectionChanged()
        {
            if (SelectionChanged != null) SelectionChanged(this, EventArgs.Empty);
        }

        #endregion

        #region Node style

        /// <summary>Colours the node: selected nodes highlighted, the others as NodeCellStyle says.</summary>
        internal void Restyle(TreeListNode node)
        {
            if (unboundLoad > 0) return;
            if (NodeCellStyle != null)
            {
                var e = new GetCustomNodeCellStyleEventArgs(node, new AppearanceObject());
                NodeCellStyle(this, e);
                // Only ForeColor is taken from the handler's appearance, so any BackColor or Font
                // a NodeCellStyle handler sets is ignored here. DevExpress applies those to the
                // cell as well.
                node.styleForeColor = e.Appearance.ForeColor;
            }
            if (IsSelected(node))
            {
                node.treeNode.BackColor = SystemColors.Highlight;
                node.treeNode.ForeColor = SystemColors.HighlightText;
            }
            else
            {
                node.treeNode.BackColor = Color.Empty;
                node.treeNode.ForeColor = node.styleForeColor;
            }
        }

        private void RestyleAll(TreeListNodes nodes)
        {
            foreach (TreeListNode n in nodes)
            {
                Restyle(n);
                RestyleAll(n.Nodes);
            }
        }

        #endregion
    }

    public class TreeListOptionsBehavior
    {
        internal TreeListOptionsBehavior()
        {
            Editable = true;
            KeepSelectedOnClick = true;
        }

        /// <summary>
        /// Editable is only stored. This stub has no in-place editor, so no cell can be edited
        /// whatever its value, unlike DevExpress, where true lets cells be edited.
        /// </summary>
        public bool Editable { get; set; }
        public bool KeepSelectedOnClick { get; set; }
    }

    public class TreeListOptionsSelection
    {
        internal TreeListOptionsSelection()
        {
        }

        public bool InvertSelection { get; set; }
        public bool MultiSelect { get; set; }
    }

    public class TreeListOptionsView
    {
        internal TreeListOptionsView()
        {
            ShowIndicator = true;
        }

        /// <summary>
        /// ShowIndicator is only stored. No indicator column is drawn whatever its value, unlike
        /// DevExpress, which shows the row indicator at the left while it is true.
        /// </summary>
        public bool ShowIndicator { get; set; }
    }

    /// <summary>Asks the colours of a node's text.</summary>
    public class GetCustomNodeCellStyleEventArgs : EventArgs
    {
        internal GetCustomNodeCellStyleEventArgs(TreeListNode node, AppearanceObject appearance)
        {
            Node = node;
            Appearance = appearance;
        }

        public TreeListNode Node { get; private set; }
        public AppearanceObject Appearance { get; private set; }
    }

    public delegate void GetCustomNodeCellStyleEventHandler(object sender, GetCustomNodeCellStyleEventArgs e);
}
