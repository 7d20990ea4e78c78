// Stand-in for the DevExpress.XtraNavBar namespace (DevExpress WinForms), built on
// System.Windows.Forms: NavBarControl is a scrolling Panel that stacks its groups top to bottom in
// collection order, each a clickable header bar above its control container, which shows while the
// group is expanded. Only the members the program calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraNavBar
{
    public class NavBarControl : Panel, ISupportInitialize
    {
        // Two headers and the border fit in the 45 pixels the windows leave for them.
        internal const int HeaderHeight = 21;
        private int initCount;
        private bool layingOut;
        private BorderStyles borderStyle;

        public NavBarControl()
        {
            Groups = new NavBarGroupCollection(this);
            Items = new List<NavBarItem>();
            OptionsNavPane = new NavPaneOptions();
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            AutoScroll = true;
            base.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        }

        public event NavBarGroupEventHandler GroupExpanded;
        public event NavBarGroupEventHandler GroupCollapsed;

        public NavBarGroupCollection Groups { get; private set; }
        public List<NavBarItem> Items { get; private set; }
        public NavPaneOptions OptionsNavPane { get; private set; }
        /// <summary>
        /// The value is only stored. Setting it neither expands a group nor changes what is shown,
        /// whereas the DevExpress navigation pane shows the active group's content.
        /// </summary>
        public NavBarGroup ActiveGroup { get; set; }
        public string ContentButtonHint { get; set; }

        /// <summary>
        /// Every style other than NoBorder becomes the same single-line border here. DevExpress
        /// draws each border style its own way.
        /// </summary>
        public new BorderStyles BorderStyle
        {
            get { return borderStyle; }
            set
            {
                borderStyle = value;
                base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            }
        }

        public void BeginInit()
        {
            initCount++;
        }

        public void EndInit()
        {
            if (initCount > 0) initCount--;
            Relayout();
        }

        internal bool Initializing
        {
            get { return initCount > 0; }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            Relayout();
        }

        /// <summary>Places the visible groups' headers and the expanded groups' containers from the top.</summary>
        internal void Relayout()
        {
            if (layingOut || initCount > 0 || Groups == null) return;
            layingOut = true;
            try
            {
                int top = AutoScrollPosition.Y;
                int y = top;
                int width = ClientSize.Width;
                foreach (NavBarGroup g in Groups)
                {
                    NavBarGroupControlContainer c = g.ControlContainer;
                    if (!g.Visible)
                    {
                        g.header.Visible = false;
                        if (c != null) c.Visible = false;
                        continue;
                    }
                    g.header.SetBounds(0, y, width, HeaderHeight);
                    g.header.Visible = true;
                    g.header.Invalidate();
                    y += HeaderHeight;
                    if (c == null) continue;
                    if (g.Expanded)
                    {
                        c.SetBounds(0, y, width, c.Height);
                        c.Visible = true;
                        y += c.Height;
                    }
                    else
                    {
                        c.Visible = false;
                    }
                }
                AutoScrollMinSize = new Size(0, y - top);
            }
            finally
            {
                layingOut = false;
            }
        }

        internal void OnGroupExpandedChanged(NavBarGroup g)
        {
            Relayout();
            if (initCount > 0) return;
            var e = new NavBarGroupEventArgs(g);
            if (g.Expanded)
            {
                if (GroupExpanded != null) GroupExpanded(this, e);
            }
            else if (GroupCollapsed != null)
            {
                GroupCollapsed(this, e);
            }
        }
    }

    /// <summary>The groups of a NavBarControl, in the order they are shown.</summary>
    public class NavBarGroupCollection : Collection<NavBarGroup>
    {
        private readonly NavBarControl owner;

        internal NavBarGroupCollection(NavBarControl owner)
        {
            this.owner = owner;
        }

        /// <summary>The group of this name, or null.</summary>
        public NavBarGroup this[string name]
        {
            get
            {
                foreach (NavBarGroup g in this)
                    if (g.Name == name) return g;
                return null;
            }
        }

        public void AddRange(NavBarGroup[] groups)
        {
            foreach (NavBarGroup g in groups) Add(g);
        }

        /// <summary>Moves the group at one place to another.</summary>
        public void Move(int fromIndex, int toIndex)
        {
            if (fromIndex < 0 || fromIndex >= Count || toIndex < 0 || toIndex >= Count || fromIndex == toIndex) return;
            NavBarGroup g = Items[fromIndex];
            Items.RemoveAt(fromIndex);
            Items.Insert(toIndex, g);
            owner.Relayout();
        }

        protected override void InsertItem(int index, NavBarGroup item)
        {
            base.InsertItem(index, item);
            item.Attach(owner);
            owner.Relayout();
        }

        protected override void RemoveItem(int index)
        {
            NavBarGroup g = this[index];
            base.RemoveItem(index);
            g.Detach();
            owner.Relayout();
        }

        protected override void ClearItems()
        {
            var old = new List<NavBarGroup>(this);
            base.ClearItems();
            foreach (NavBarGroup g in old) g.Detach();
            owner.Relayout();
        }

        protected override void SetItem(int index, NavBarGroup item)
        {
            NavBarGroup old = this[index];
            base.SetItem(index, item);
            old.Detach();
            item.Attach(owner);
            owner.Relayout();
        }
    }

    public class NavBarGroup
    {
        internal NavBarControl owner;
        internal readonly NavBarGroupHeader header;
        private NavBarGroupControlContainer container;
        private string caption = "";
        private bool expanded;
        private bool visible = true;
        private int groupClientHeight;

        public NavBarGroup()
        {
            header = new NavBarGroupHeader(this);
            Name = "";
        }

        public string Name { get; set; }
        /// <summary>
        /// The value is only stored. Any group here shows its ControlContainer while expanded,
        /// whatever the style. In DevExpress the group style decides whether a group shows item
        /// links or a control container.
        /// </summary>
        public NavBarGroupStyle GroupStyle { get; set; }

        public string Caption
        {
            get { return caption; }
            set
            {
                caption = value ?? "";
                header.Invalidate();
            }
        }

        public bool Expanded
        {
            get { return expanded; }
            set
            {
                if (expanded == value) return;
                expanded = value;
                header.Invalidate();
                if (owner != null) owner.OnGroupExpandedChanged(this);
            }
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                if (owner != null) owner.Relayout();
            }
        }

        /// <summary>Height of the group's container when expanded.</summary>
        public int GroupClientHeight
        {
            get { return groupClientHeight; }
            set
            {
                groupClientHeight = value;
                if (container != null && value > 0) container.Height = value;
            }
        }

        public NavBarGroupControlContainer ControlContainer
        {
            get { return container; }
            set
            {
                container = value;
                if (container != null)
                {
                    if (groupClientHeight > 0) container.Height = groupClientHeight;
                    if (owner != null && container.Parent != owner) owner.Controls.Add(container);
                }
                if (owner != null) owner.Relayout();
            }
        }

        internal void Attach(NavBarControl navBar)
        {
            owner = navBar;
            if (header.Parent != navBar) navBar.Controls.Add(header);
            if (container != null && container.Parent != navBar) navBar.Controls.Add(container);
        }

        internal void Detach()
        {
            if (owner == null) return;
            owner.Controls.Remove(header);
            if (container != null && container.Parent == owner) container.Visible = false;
            owner = null;
        }
    }

    /// <summary>The header bar of a group: caption and an arrow; a click expands or collapses the group.</summary>
    internal class NavBarGroupHeader : Control
    {
        private readonly NavBarGroup group;

        internal NavBarGroupHeader(NavBarGroup group)
        {
            this.group = group;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            Cursor = Cursors.Hand;
            Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            group.Expanded = !group.Expanded;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle r = ClientRectangle;
            g.FillRectangle(SystemBrushes.ControlDark, r);
            g.DrawRectangle(SystemPens.ControlDarkDark, r.X, r.Y, r.Width - 1, r.Height - 1);
            int cx = r.Right - 14, cy = r.Top + r.Height / 2;
            Point[] arrow = group.Expanded
                ? new[] { new Point(cx - 4, cy + 2), new Point(cx + 4, cy + 2), new Point(cx, cy - 2) }
                : new[] { new Point(cx - 4, cy - 2), new Point(cx + 4, cy - 2), new Point(cx, cy + 2) };
            g.FillPolygon(SystemBrushes.ControlText, arrow);
            TextRenderer.DrawText(g, group.Caption, Font, new Rectangle(6, 0, Math.Max(0, r.Width - 28), r.Height), SystemColors.ControlText,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }

    /// <summary>The panel a group shows when expanded; its controls are the group's content.</summary>
    public class NavBarGroupControlContainer : Panel
    {
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            var navBar = Parent as NavBarControl;
            if (navBar != null) navBar.Relayout();
        }
    }

    public class NavBarItem
    {
        public string Caption { get; set; }
        public string Name { get; set; }
    }

    public class NavPaneOptions
    {
        internal NavPaneOptions()
        {
        }

        /// <summary>
        /// The value is only stored and never applied to any width here.
        /// </summary>
        public int ExpandedWidth { get; set; }
    }

    public enum NavBarGroupStyle
    {
        ControlContainer
    }

    public class NavBarGroupEventArgs : EventArgs
    {
        internal NavBarGroupEventArgs(NavBarGroup group)
        {
            Group = group;
        }

        /// <summary>
        /// The property is internal in this stub, so a handler outside this assembly cannot read
        /// the group. In DevExpress, Group is public on these event arguments.
        /// </summary>
        internal NavBarGroup Group { get; private set; }
    }

    public delegate void NavBarGroupEventHandler(object sender, NavBarGroupEventArgs e);
}
