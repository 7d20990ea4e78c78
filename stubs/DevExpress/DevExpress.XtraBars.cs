// Stand-in for the DevExpress namespace DevExpress.XtraBars (bar manager, toolbars, bar items,
// pop-up menus and pop-up containers), built on System.Windows.Forms: a Bar becomes a ToolStrip
// in its dock control, a PopupMenu a ContextMenuStrip, a PopupControlContainer a panel shown in a
// borderless form. Only the members the program calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.ViewInfo;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    /// <summary>
    /// Maps bar items, toolbars and menus onto WinForms tool strips. Each BarItem makes its
    /// ToolStripItems in CreateViews and tracks them, and UpdateView pushes its caption, image and
    /// enabled and checked state to them. Bars and PopupMenus keep link collections whose changes
    /// call LinksChanged, which rebuilds the strip or the open menu from the links. BarManager owns
    /// the items, bars, dock controls and menus. Bars are built when EndInit runs or a dock control
    /// is created, and removing an item drops its links from every bar and menu.
    /// </summary>
    public enum BarButtonStyle { Default, Check, DropDown }

    public enum BarDockStyle { Top, Standalone }

    public enum BarLinkUserDefines { PaintStyle }

    public enum MenuDrawMode { Default, SmallImagesText }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        private readonly BarItem item;
        private readonly BarItemLink link;

        public ItemClickEventArgs(BarItem item, BarItemLink link)
        {
            this.item = item;
            this.link = link;
        }

        public BarItem Item { get { return item; } }

        public BarItemLink Link { get { return link; } }
    }

    /// <summary>
    /// Carries no data in this stub, whereas DevExpress's arguments give the newly and the
    /// previously highlighted link. Here the event is raised on each mouse-enter of a view made by
    /// BarItem.CreateViews.
    /// </summary>
    public class HighlightedLinkChangedEventArgs : EventArgs
    {
    }

    public delegate void HighlightedLinkChangedEventHandler(object sender, HighlightedLinkChangedEventArgs e);

    /// <summary>One appearance of an item on a bar or in a menu.</summary>
    public class BarItemLink
    {
        private readonly BarItem item;
        private bool beginGroup;
        internal IBarLinkOwner Owner;
        internal int Width;

        internal BarItemLink(BarItem item)
        {
            this.item = item;
        }

        public BarItem Item { get { return item; } }

        /// <summary>A separator stands before this link.</summary>
        public bool BeginGroup
        {
            get { return beginGroup; }
            set
            {
                beginGroup = value;
                if (Owner != null) Owner.LinksChanged();
            }
        }
    }

    internal interface IBarLinkOwner
    {
        void LinksChanged();
    }

    public class BarItemLinkCollection : IEnumerable
    {
        private readonly List<BarItemLink> links = new List<BarItemLink>();
        private readonly IBarLinkOwner owner;

        internal BarItemLinkCollection(IBarLinkOwner owner)
        {
            this.owner = owner;
        }

        public int Count { get { return links.Count; } }

        public BarItemLink this[int index] { get { return links[index]; } }

        public void Clear()
        {
            links.Clear();
            owner.LinksChanged();
        }

        internal BarItemLink Add(BarItem item, int width)
        {
            BarItemLink link = new BarItemLink(item) { Owner = owner, Width = width };
            links.Add(link);
            owner.LinksChanged();
            return link;
        }

        internal void RemoveItem(BarItem item)
        {
            if (links.RemoveAll(l => l.Item == item) > 0) owner.LinksChanged();
        }

        public IEnumerator GetEnumerator() { return links.GetEnumerator(); }
    }

    /// <summary>A link as the designer stores it: the item and the width of its editor.</summary>
    public class LinkPersistInfo
    {
        internal readonly BarItem Item;
        internal readonly int Width;

        public LinkPersistInfo(BarItem item)
        {
            Item = item;
        }

        /// <summary>
        /// Only the item and width are kept; userDefines, caption and the three flags are ignored.
        /// DevExpress applies them to the link.
        /// </summary>
        public LinkPersistInfo(BarLinkUserDefines userDefines, BarItem item, string caption, bool value1, bool value2, bool value3, int width)
        {
            Item = item;
            Width = width;
        }
    }

    public class LinksInfo
    {
        private readonly BarItemLinkCollection links;
        private readonly Func<BarManager> manager;

        internal LinksInfo(BarItemLinkCollection links, Func<BarManager> manager)
        {
            this.links = links;
            this.manager = manager;
        }

        public void AddRange(LinkPersistInfo[] infos)
        {
            foreach (LinkPersistInfo info in infos)
            {
                if (info.Item == null) continue;
                if (info.Item.Manager == null && manager() != null) manager().Items.Add(info.Item);
                links.Add(info.Item, info.Width);
            }
        }
    }

    /// <summary>Base of every bar item: a command shown as a toolbar button or a menu entry.</summary>
    public class BarItem : Component
    {
        private string caption;
        private bool enabled = true;
        private Image glyph;
        private int imageIndex = -1;
        internal BarManager Manager;
        /// <summary>The tool strip items that currently show this item.</summary>
        private readonly List<ToolStripItem> views = new List<ToolStripItem>();
        private int updateLock;

        public event ItemClickEventHandler ItemClick;

        public string Caption
        {
            get { return caption; }
            set { caption = value; UpdateViews(); }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; UpdateViews(); }
        }

        public Image Glyph
        {
            get { return glyph; }
            set { glyph = value; UpdateViews(); }
        }

        public int ImageIndex
        {
            get { return imageIndex; }
            set { imageIndex = value; UpdateViews(); }
        }

        public int Id { get; set; }

        public string Name { get; set; }

        public object Tag { get; set; }

        public SuperToolTip SuperTip { get; set; }

        public void BeginUpdate()
        {
            updateLock++;
        }

        public void EndUpdate()
        {
            if (updateLock > 0) updateLock--;
            if (updateLock == 0) UpdateViews();
        }

        internal bool IsLocked { get { return updateLock > 0; } }

        /// <summary>Clicks the item, as the user does.</summary>
        public void PerformClick()
        {
            OnClick(null);
        }

        /// <summary>The user clicked the item.</summary>
        internal virtual void OnClick(BarItemLink link)
        {
            RaiseItemClick(link);
        }

        internal void RaiseItemClick(BarItemLink link)
        {
            if (ItemClick != null) ItemClick(this, new ItemClickEventArgs(this, link));
        }

        internal Image ImageToShow
        {
            get
            {
                if (glyph != null) return glyph;
                ImageList images = Manager != null ? Manager.Images as ImageList : null;
                if (images != null && imageIndex >= 0 && imageIndex < images.Images.Count) return images.Images[imageIndex];
                return null;
            }
        }

        /// <summary>Makes the tool strip items that show this item on a bar or in a menu.</summary>
        internal virtual IEnumerable<ToolStripItem> CreateViews(BarItemLink link, bool inMenu)
        {
            ToolStripItem view = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
            view.Click += delegate { OnClick(link); };
            view.MouseEnter += delegate { if (Manager != null) Manager.OnHighlightedLinkChanged(); };
            return new[] { Track(view) };
        }

        internal ToolStripItem Track(ToolStripItem view)
        {
            views.Add(view);
            view.Disposed += delegate { views.Remove(view); };
            UpdateView(view);
            return view;
        }

        internal void UpdateViews()
        {
            if (updateLock > 0) return;
            foreach (ToolStripItem view in views.ToArray()) UpdateView(view);
        }

        internal virtual void UpdateView(ToolStripItem view)
        {
            view.Enabled = enabled;
            Image image = ImageToShow;
            if (view is ToolStripButton && image != null)
            {
                view.Image = image;
                view.DisplayStyle = ToolStripItemDisplayStyle.Image;
                view.ToolTipText = caption;
            }
            else
            {
                view.Text = caption;
                view.Image = image;
            }
        }
    }

    public class BarButtonItem : BarItem
    {
        private bool down;

        public BarButtonStyle ButtonStyle { get; set; }

        public event ItemClickEventHandler DownChanged;

        /// <summary>Pressed state; a Check-style button toggles it on each click.</summary>
        public bool Down
        {
            get { return down; }
            set
            {
                bool changed = down != value;
                down = value;
                UpdateViews();
                if (changed && DownChanged != null) DownChanged(this, new ItemClickEventArgs(this, null));
            }
        }

        /// <summary>
        /// Only kept; no view reads it, unlike DevExpress, where it sets the button's border.
        /// </summary>
        public BorderStyles Border { get; set; }

        /// <summary>The menu a DropDown-style button shows from its arrow.</summary>
        public PopupMenu DropDownControl { get; set; }

        internal override void OnClick(BarItemLink link)
        {
            if (ButtonStyle == BarButtonStyle.Check) Down = !Down;
            RaiseItemClick(link);
        }

        /// <summary>On a bar a DropDown-style button is a split button: its arrow shows DropDownControl.</summary>
        internal override IEnumerable<ToolStripItem> CreateViews(BarItemLink link, bool inMenu)
        {
            if (inMenu || ButtonStyle != BarButtonStyle.DropDown) return base.CreateViews(link, inMenu);
            ToolStripSplitButton view = new ToolStripSplitButton();
            view.ButtonClick += delegate { OnClick(link); };
            view.DropDownOpening += delegate
            {
                if (DropDownControl != null && view.Owner != null)
                    DropDownControl.ShowPopup(view.Owner.PointToScreen(new Point(view.Bounds.Left, view.Bounds.Bottom)));
            };
            return new[] { Track(view) };
        }

        internal override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
            ToolStripButton b = view as ToolStripButton;
            if (b != null) b.Checked = down;
            ToolStripMenuItem m = view as ToolStripMenuItem;
            if (m != null) m.Checked = down;
        }
    }

    /// <summary>
    /// Adds nothing to BarButtonItem here, so it shows as an ordinary button, not with DevExpress's
    /// large glyph above the caption.
    /// </summary>
    public class BarLargeButtonItem : BarButtonItem
    {
    }

    public class BarCheckItem : BarItem
    {
        private bool isChecked;

        public BarCheckItem()
        {
        }

        public BarCheckItem(BarManager manager, bool check)
        {
            isChecked = check;
            if (manager != null) manager.Items.Add(this);
        }

        public event ItemClickEventHandler CheckedChanged;

        public bool Checked
        {
            get { return isChecked; }
            set { SetChecked(value, null); }
        }

        private void SetChecked(bool value, BarItemLink link)
        {
            if (isChecked == value) return;
            isChecked = value;
            UpdateViews();
            if (CheckedChanged != null) CheckedChanged(this, new ItemClickEventArgs(this, link));
        }

        internal override void OnClick(BarItemLink link)
        {
            SetChecked(!isChecked, link);
            RaiseItemClick(link);
        }

        internal override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
            ToolStripButton b = view as ToolStripButton;
            if (b != null) b.Checked = isChecked;
            ToolStripMenuItem m = view as ToolStripMenuItem;
            if (m != null) m.Checked = isChecked;
        }
    }

    public class BarSubItem : BarItem
    {
        /// <summary>
        /// A sub item here has no links of its own, so its drop-down button or menu entry opens
        /// empty, and its view is not wired to OnClick. In DevExpress, a sub item shows its own
        /// links as a submenu.
        /// </summary>
        internal override IEnumerable<ToolStripItem> CreateViews(BarItemLink link, bool inMenu)
        {
            ToolStripItem view = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            return new[] { Track(view) };
        }
    }

    public class BarStaticItem : BarItem
    {
        internal override IEnumerable<ToolStripItem> CreateViews(BarItemLink link, bool inMenu)
        {
            return new[] { Track(new ToolStripLabel()) };
        }
    }

    /// <summary>
    /// Shows as a plain BarItem button or menu entry here; DevExpress's list item shows a list of
    /// strings.
    /// </summary>
    public class BarListItem : BarItem
    {
    }

    /// <summary>An editor on a bar or in a menu: a font or plain combo box, a colour chooser, a zoom
    /// track bar or a text box, after its Edit repository item.</summary>
    public class BarEditItem : BarItem
    {
        private object editValue;

        public RepositoryItem Edit { get; set; }

        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get { return editValue; }
            set
            {
                if (Equals(editValue, value)) return;
                editValue = value;
                UpdateViews();
                if (!IsLocked && EditValueChanged != null) EditValueChanged(this, EventArgs.Empty);
            }
        }

        internal override IEnumerable<ToolStripItem> CreateViews(BarItemLink link, bool inMenu)
        {
            int width = link != null && link.Width > 0 ? link.Width : 100;
            List<ToolStripItem> views = new List<ToolStripItem>();
            if (Edit is RepositoryItemColorEdit)
            {
                ToolStripItem colorItem = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
                colorItem.Click += delegate
                {
                    using (ColorDialog dlg = new ColorDialog())
                    {
                        if (editValue is Color) dlg.Color = (Color)editValue;
                        if (dlg.ShowDialog() == DialogResult.OK) EditValue = dlg.Color;
                    }
                };
                views.Add(Track(colorItem));
                return views;
            }
            if (!string.IsNullOrEmpty(Caption)) views.Add(new ToolStripLabel(Caption));
            RepositoryItemComboBox combo = Edit as RepositoryItemComboBox;
            if (combo != null)
            {
                ToolStripComboBox box = new ToolStripComboBox();
                box.AutoSize = false;
                box.Width = width;
                if (Edit is RepositoryItemFontEdit)
                    foreach (FontFamily family in FontFamily.Families) box.Items.Add(family.Name);
                else
                    foreach (object o in combo.Items) box.Items.Add(o);
                box.DropDownStyle = combo.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
                box.SelectedIndexChanged += delegate { if (box.SelectedItem != null) EditValue = box.SelectedItem; };
                views.Add(Track(box));
            }
            else if (Edit is RepositoryItemZoomTrackBar)
            {
                TrackBar bar = new TrackBar { Minimum = 0, Maximum = 200, TickStyle = TickStyle.None, Width = width };
                bar.ValueChanged += delegate { EditValue = bar.Value; };
                views.Add(Track(new ToolStripControlHost(bar)));
            }
            else
            {
                ToolStripTextBox text = new ToolStripTextBox();
                text.AutoSize = false;
                text.Width = width;
                text.KeyDown += (sender, e) =>
                {
                    if (e.KeyCode == Keys.Enter) { EditValue = text.Text; e.Handled = true; e.SuppressKeyPress = true; }
                };
                text.Leave += delegate { if (!Equals(text.Text, editValue == null ? string.Empty : editValue.ToString())) EditValue = text.Text; };
                views.Add(Track(text));
            }
            return views;
        }

        internal override void UpdateView(ToolStripItem view)
        {
            view.Enabled = Enabled;
            string shown = editValue == null ? string.Empty : editValue.ToString();
            ToolStripComboBox box = view as ToolStripComboBox;
            ToolStripTextBox text = view as ToolStripTextBox;
            ToolStripControlHost host = view as ToolStripControlHost;
            if (box != null)
            {
                int index = box.Items.IndexOf(editValue ?? string.Empty);
                if (index >= 0) box.SelectedIndex = index; else if (box.DropDownStyle == ComboBoxStyle.DropDown) box.Text = shown;
            }
            else if (text != null)
                text.Text = shown;
            else if (host != null && host.Control is TrackBar)
            {
                TrackBar bar = (TrackBar)host.Control;
                if (editValue is int) bar.Value = Math.Max(bar.Minimum, Math.Min(bar.Maximum, (int)editValue));
            }
            else
            {
                view.Text = Caption;
                Bitmap swatch = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(swatch))
                {
                    g.Clear(editValue is Color ? (Color)editValue : Color.Transparent);
                    g.DrawRectangle(Pens.Gray, 0, 0, 15, 15);
                }
                view.Image = swatch;
            }
        }
    }

    /// <summary>
    /// These options are only stored and nothing here reads them, whereas DevExpress applies them
    /// to the bar's layout and customization.
    /// </summary>
    public class BarOptions
    {
        public bool AllowQuickCustomization { get; set; }
        public bool AllowRename { get; set; }
        public bool DisableClose { get; set; }
        public bool DisableCustomization { get; set; }
        public bool DrawDragBorder { get; set; }
        public bool Hidden { get; set; }
        public bool MultiLine { get; set; }
        public bool RotateWhenVertical { get; set; }
    }

    /// <summary>A toolbar: a ToolStrip in the manager's top dock control, or in its own standalone
    /// dock control.</summary>
    public class Bar : IBarLinkOwner
    {
        private readonly BarItemLinkCollection itemLinks;
        private readonly LinksInfo linksPersistInfo;
        private readonly BarOptions optionsBar = new BarOptions();
        private bool visible = true;
        private ToolStrip strip;
        internal BarManager Manager;

        public Bar()
        {
            itemLinks = new BarItemLinkCollection(this);
            linksPersistInfo = new LinksInfo(itemLinks, () => Manager);
        }

        public string BarName { get; set; }

        /// <summary>
        /// DockCol and DockRow are not read here: a bar's strip is added to its dock control when
        /// it is first built, whereas DevExpress positions bars by these values.
        /// </summary>
        public int DockCol { get; set; }

        public int DockRow { get; set; }

        public BarDockStyle DockStyle { get; set; }

        public StandaloneBarDockControl StandaloneBarDockControl { get; set; }

        public string Text { get; set; }

        public BarOptions OptionsBar { get { return optionsBar; } }

        public LinksInfo LinksPersistInfo { get { return linksPersistInfo; } }

        internal BarItemLinkCollection ItemLinks { get { return itemLinks; } }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                if (strip != null)
                {
                    strip.Visible = value;
                    if (strip.Parent is BarDockControl) ((BarDockControl)strip.Parent).FitToBars();
                }
            }
        }

        void IBarLinkOwner.LinksChanged()
        {
            if (strip != null) Build();
        }

        internal void Build()
        {
            BarDockControl dock = DockStyle == BarDockStyle.Standalone
                ? StandaloneBarDockControl
                : Manager != null ? Manager.FindDockControl(System.Windows.Forms.DockStyle.Top) : null;
            if (dock == null) return;
            if (strip == null)
            {
                strip = new ToolStrip();
                strip.GripStyle = ToolStripGripStyle.Hidden;
                strip.Dock = System.Windows.Forms.DockStyle.Top;
                strip.Text = Text;
                dock.Controls.Add(strip);
            }
            foreach (ToolStripItem old in ToolStripItemsOf(strip)) old.Dispose();
            strip.Items.Clear();
            foreach (BarItemLink link in itemLinks)
            {
                if (link.BeginGroup && strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
                foreach (ToolStripItem view in link.Item.CreateViews(link, false)) strip.Items.Add(view);
            }
            strip.Visible = visible;
            dock.FitToBars();
        }

        private static List<ToolStripItem> ToolStripItemsOf(ToolStrip strip)
        {
            List<ToolStripItem> list = new List<ToolStripItem>();
            foreach (ToolStripItem i in strip.Items) list.Add(i);
            return list;
        }
    }

    public class Bars : IEnumerable
    {
        private readonly List<Bar> bars = new List<Bar>();
        private readonly BarManager manager;

        internal Bars(BarManager manager)
        {
            this.manager = manager;
        }

        public Bar this[int index] { get { return bars[index]; } }

        public void AddRange(Bar[] items)
        {
            foreach (Bar bar in items)
            {
                bar.Manager = manager;
                bars.Add(bar);
            }
        }

        public IEnumerator GetEnumerator() { return bars.GetEnumerator(); }
    }

    public class BarItems : IEnumerable<BarItem>
    {
        private readonly List<BarItem> items = new List<BarItem>();
        private readonly BarManager manager;

        internal BarItems(BarManager manager)
        {
            this.manager = manager;
        }

        internal void Add(BarItem item)
        {
            if (items.Contains(item)) return;
            item.Manager = manager;
            items.Add(item);
        }

        public void AddRange(BarItem[] barItems)
        {
            foreach (BarItem item in barItems) Add(item);
        }

        /// <summary>Removes the item and every link to it from the bars and menus.</summary>
        public void Remove(BarItem item)
        {
            items.Remove(item);
            manager.RemoveLinks(item);
            if (item.Manager == manager) item.Manager = null;
        }

        public IEnumerator<BarItem> GetEnumerator() { return items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class BarDockControls : IEnumerable
    {
        private readonly List<BarDockControl> controls = new List<BarDockControl>();
        private readonly BarManager manager;

        internal BarDockControls(BarManager manager)
        {
            this.manager = manager;
        }

        public void Add(BarDockControl control)
        {
            control.Manager = manager;
            controls.Add(control);
        }

        public IEnumerator GetEnumerator() { return controls.GetEnumerator(); }
    }

    public class RepositoryItemCollection : IEnumerable
    {
        private readonly List<RepositoryItem> items = new List<RepositoryItem>();

        public void AddRange(RepositoryItem[] repositoryItems)
        {
            items.AddRange(repositoryItems);
        }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    /// <summary>A strip of the form edge (or a standalone area) that holds the toolbars.</summary>
    public class BarDockControl : Panel
    {
        internal BarManager Manager;

        internal void FitToBars()
        {
            int height = 0, width = 0;
            foreach (Control c in Controls)
                if (c.Visible)
                {
                    height += c.PreferredSize.Height;
                    width = Math.Max(width, c.PreferredSize.Width);
                }
            if (Dock == DockStyle.Left || Dock == DockStyle.Right) return;
            Height = height;
            if (this is StandaloneBarDockControl && AutoSize) Width = Math.Max(Width, width);
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (Manager != null) Manager.EnsureBuilt();
        }
    }

    public class StandaloneBarDockControl : BarDockControl
    {
    }

    public class BarManagerProperties
    {
        public bool AllowLinkLighting { get; set; }
    }

    public class BarAndDockingController : Component, ISupportInitialize
    {
        private readonly BarManagerProperties propertiesBar = new BarManagerProperties();

        public BarAndDockingController()
        {
        }

        public BarAndDockingController(IContainer container) : this()
        {
            if (container != null) container.Add(this);
        }

        public BarManagerProperties PropertiesBar { get { return propertiesBar; } }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>Owns the bar items, the toolbars and the pop-up menus of a form.</summary>
    public class BarManager : Component, ISupportInitialize
    {
        // Read by the program through reflection to set the tool-tip delay.
        private BarSelectionInfo selectionInfo = new BarSelectionInfo();
        private readonly Bars bars;
        private readonly BarItems items;
        private readonly BarDockControls dockControls;
        private readonly RepositoryItemCollection repositoryItems = new RepositoryItemCollection();
        private readonly List<PopupMenu> menus = new List<PopupMenu>();
        private readonly Dictionary<Control, PopupMenu> contextMenus = new Dictionary<Control, PopupMenu>();
        private bool built;

        public event HighlightedLinkChangedEventHandler HighlightedLinkChanged;

        internal void OnHighlightedLinkChanged()
        {
            if (HighlightedLinkChanged != null) HighlightedLinkChanged(this, new HighlightedLinkChangedEventArgs());
        }

        public BarManager()
        {
            bars = new Bars(this);
            items = new BarItems(this);
            dockControls = new BarDockControls(this);
        }

        public BarManager(IContainer container) : this()
        {
            if (container != null) container.Add(this);
        }

        public Bars Bars { get { return bars; } }

        public BarItems Items { get { return items; } }

        public BarDockControls DockControls { get { return dockControls; } }

        public RepositoryItemCollection RepositoryItems { get { return repositoryItems; } }

        public Control Form { get; set; }

        /// <summary>The ImageList that ImageIndex of the items refers to.</summary>
        public object Images { get; set; }

        public BarAndDockingController Controller { get; set; }

        public int MaxItemId { get; set; }

        /// <summary>
        /// These flags, like MaxItemId and DockingEnabled, are only stored here, whereas DevExpress
        /// uses them for customization, docking and item ids.
        /// </summary>
        public bool AllowCustomization { get; set; }

        public bool AllowMoveBarOnToolbar { get; set; }

        public bool AllowQuickCustomization { get; set; }

        public bool AllowShowToolbarsPopup { get; set; }

        public bool DockingEnabled { get; set; }

        /// <summary>Shows the menu when the control, or a control inside it, is right-clicked.</summary>
        public void SetPopupContextMenu(Control control, PopupMenu menu)
        {
            if (control == null) return;
            if (!contextMenus.ContainsKey(control))
                HookRightClick(control, control);
            contextMenus[control] = menu;
        }

        private void HookRightClick(Control owner, Control target)
        {
            target.MouseUp += (sender, e) =>
            {
                PopupMenu m;
                if (e.Button == MouseButtons.Right && contextMenus.TryGetValue(owner, out m) && m != null)
                    m.ShowPopup(Control.MousePosition);
            };
            foreach (Control child in target.Controls)
                HookRightClick(owner, child);
            target.ControlAdded += (sender, e) => HookRightClick(owner, e.Control);
        }

        internal void RegisterMenu(PopupMenu menu)
        {
            if (!menus.Contains(menu)) menus.Add(menu);
        }

        internal void RemoveLinks(BarItem item)
        {
            foreach (PopupMenu menu in menus) menu.ItemLinks.RemoveItem(item);
            foreach (Bar bar in bars) bar.ItemLinks.RemoveItem(item);
        }

        internal BarDockControl FindDockControl(DockStyle dock)
        {
            foreach (BarDockControl c in dockControls)
                if (!(c is StandaloneBarDockControl) && c.Dock == dock) return c;
            return null;
        }

        internal void EnsureBuilt()
        {
            if (built) return;
            built = true;
            foreach (Bar bar in bars) bar.Build();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            built = false;
            EnsureBuilt();
        }
    }

    /// <summary>A context menu of bar items, shown at a screen point.</summary>
    public class PopupMenu : Component, ISupportInitialize, IBarLinkOwner
    {
        private readonly BarItemLinkCollection itemLinks;
        private readonly LinksInfo linksPersistInfo;
        private BarManager manager;
        private ContextMenuStrip menu;
        private bool opened;

        public PopupMenu()
        {
            itemLinks = new BarItemLinkCollection(this);
            linksPersistInfo = new LinksInfo(itemLinks, () => manager);
        }

        public PopupMenu(IContainer container) : this()
        {
            if (container != null) container.Add(this);
        }

        public BarManager Manager
        {
            get { return manager; }
            set
            {
                manager = value;
                if (value != null) value.RegisterMenu(this);
            }
        }

        public string Name { get; set; }

        /// <summary>
        /// Only stored here; FillMenu draws every menu the same way.
        /// </summary>
        public MenuDrawMode MenuDrawMode { get; set; }

        public BarItemLinkCollection ItemLinks { get { return itemLinks; } }

        public LinksInfo LinksPersistInfo { get { return linksPersistInfo; } }

        /// <summary>True while the menu is shown.</summary>
        public bool Opened { get { return opened; } }

        /// <summary>Raised before the menu opens; Cancel keeps it closed.</summary>
        public event CancelEventHandler BeforePopup;

        /// <summary>Raised when the menu has closed.</summary>
        public event EventHandler CloseUp;

        public BarItemLink AddItem(BarItem item)
        {
            if (manager != null && item.Manager == null) manager.Items.Add(item);
            return itemLinks.Add(item, 0);
        }

        public void ClearLinks()
        {
            itemLinks.Clear();
        }

        void IBarLinkOwner.LinksChanged()
        {
            if (opened) FillMenu();
        }

        public void ShowPopup(Point screenPoint)
        {
            if (opened) HidePopup();
            if (BeforePopup != null)
            {
                CancelEventArgs args = new CancelEventArgs();
                BeforePopup(this, args);
                if (args.Cancel) return;
            }
            if (menu == null)
            {
                menu = new ContextMenuStrip();
                menu.Closed += delegate
                {
                    opened = false;
                    if (CloseUp != null) CloseUp(this, EventArgs.Empty);
                };
            }
            FillMenu();
            opened = true;
            menu.Show(screenPoint);
        }

        public void HidePopup()
        {
            if (menu != null && opened) menu.Close();
            opened = false;
        }

        private void FillMenu()
        {
            List<ToolStripItem> old = new List<ToolStripItem>();
            foreach (ToolStripItem i in menu.Items) old.Add(i);
            menu.Items.Clear();
            foreach (ToolStripItem i in old) i.Dispose();
            menu.ShowCheckMargin = false;
            foreach (BarItemLink link in itemLinks)
            {
                if (link.BeginGroup && menu.Items.Count > 0) menu.Items.Add(new ToolStripSeparator());
                foreach (ToolStripItem view in link.Item.CreateViews(link, true)) menu.Items.Add(view);
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && menu != null) menu.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>A panel of controls shown as a pop-up at a screen point; CloseUp is raised when it
    /// closes.</summary>
    public class PopupControlContainer : Panel, ISupportInitialize
    {
        private BorderStyles borderStyle;
        private Form popupForm;
        private PopupFilter filter;

        public PopupControlContainer()
        {
            base.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        }

        public PopupControlContainer(IContainer container) : this()
        {
            if (container != null) container.Add(this);
        }

        public BarManager Manager { get; set; }

        public new BorderStyles BorderStyle
        {
            get { return borderStyle; }
            set
            {
                borderStyle = value;
                base.BorderStyle = value == BorderStyles.NoBorder
                    ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            }
        }

        public event EventHandler CloseUp;

        public void ShowPopup(BarManager manager, Point screenPoint)
        {
            Manager = manager;
            ShowPopup(screenPoint);
        }

        /// <summary>Shows the panel in a borderless form owned by the active window (so that the
        /// panel's controls have a Form as their top-level control, as ToolTip.Show needs); the
        /// form hides on a click outside it, when it loses focus or on Escape.</summary>
        public void ShowPopup(Point screenPoint)
        {
            if (popupForm == null)
            {
                popupForm = new Form();
                popupForm.FormBorderStyle = FormBorderStyle.None;
                popupForm.ShowInTaskbar = false;
                popupForm.StartPosition = FormStartPosition.Manual;
                popupForm.KeyPreview = true;
                popupForm.KeyDown += delegate(object s, KeyEventArgs e) { if (e.KeyCode == Keys.Escape) popupForm.Hide(); };
                popupForm.Deactivate += delegate { popupForm.Hide(); };
                popupForm.VisibleChanged += delegate
                {
                    if (popupForm != null && !popupForm.Visible && CloseUp != null) CloseUp(this, EventArgs.Empty);
                };
                filter = new PopupFilter(popupForm);
                Application.AddMessageFilter(filter);
            }
            if (Parent != popupForm)
            {
                if (Parent != null) Parent.Controls.Remove(this);
                Location = Point.Empty;
                popupForm.Controls.Add(this);
            }
            Visible = true;
            popupForm.ClientSize = Size;
            Rectangle area = Screen.FromPoint(screenPoint).WorkingArea;
            popupForm.Location = new Point(Math.Max(area.Left, Math.Min(screenPoint.X, area.Right - popupForm.Width)),
                                           Math.Max(area.Top, Math.Min(screenPoint.Y, area.Bottom - popupForm.Height)));
            if (popupForm.Owner == null && Form.ActiveForm != null && Form.ActiveForm != popupForm)
                popupForm.Owner = Form.ActiveForm;
            popupForm.Show();
            popupForm.Activate();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>Mouse messages while the pop-up shows. A button pressed outside it closes it, as
        /// a drop-down closes. Mono shows a ToolTip's window right under the pointer, and X then takes
        /// the pointer from the control beneath, whose mouse-leave hides the tooltip at once; a tooltip
        /// does not take the mouse on Windows, so a mouse-leave of a control in the pop-up is dropped
        /// while the pointer is still over that control.</summary>
        private class PopupFilter : IMessageFilter
        {
            private const int WM_MOUSELEAVE = 0x02A3;
            private static readonly int[] ButtonDowns = { 0x0201, 0x0204, 0x0207, 0x00A1, 0x00A4, 0x00A7 };
            private readonly Form form;

            internal PopupFilter(Form form)
            {
                this.form = form;
            }

            public bool PreFilterMessage(ref Message m)
            {
                if (!form.Visible) return false;
                if (Array.IndexOf(ButtonDowns, m.Msg) >= 0 && !form.Bounds.Contains(Control.MousePosition))
                    form.Hide();
                if (m.Msg != WM_MOUSELEAVE) return false;
                Control c = Control.FromHandle(m.HWnd);
                return c != null && c.FindForm() == form && c.RectangleToScreen(c.ClientRectangle).Contains(Control.MousePosition);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && popupForm != null)
            {
                Form f = popupForm;
                popupForm = null;
                Application.RemoveMessageFilter(filter);
                if (Parent == f) f.Controls.Remove(this);   // the form must not dispose this panel again
                f.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
