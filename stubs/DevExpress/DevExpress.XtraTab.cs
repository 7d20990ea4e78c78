// Stand-in for the DevExpress namespace DevExpress.XtraTab (tab control and tab pages), built on
// System.Windows.Forms: XtraTabControl is a TabControl, XtraTabPage a TabPage whose PageVisible
// takes it out of the tab control and puts it back in its place. Only the members the program calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    public class TabPageChangedEventArgs : EventArgs
    {
        internal TabPageChangedEventArgs()
        {
        }
    }

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    public class XtraTabPage : TabPage
    {
        private bool pageVisible = true;
        internal XtraTabControl Owner;

        /// <summary>False takes the page's tab away; true shows it again in its original place.</summary>
        public bool PageVisible
        {
            get { return pageVisible; }
            set
            {
                pageVisible = value;
                if (Owner != null) Owner.ShowPage(this, value);
            }
        }
    }

    public class XtraTabControl : TabControl, ISupportInitialize
    {
        // Every page ever added, in tab order, so hidden pages go back to their place.
        private readonly List<XtraTabPage> pages = new List<XtraTabPage>();
        private XtraTabPage pendingSelection;
        private XtraTabPage lastSelected;

        public event TabPageChangedEventHandler SelectedPageChanged;

        public XtraTabPage SelectedTabPage
        {
            get { return SelectedTab as XtraTabPage; }
            set
            {
                if (value != null && !TabPages.Contains(value))
                    pendingSelection = value;    // selected once it is added or shown
                else
                    SelectedTab = value;
            }
        }

        internal void ShowPage(XtraTabPage page, bool visible)
        {
            bool shown = TabPages.Contains(page);
            if (visible && !shown)
            {
                int index = 0;
                foreach (XtraTabPage p in pages)
                {
                    if (p == page) break;
                    if (TabPages.Contains(p)) index++;
                }
                TabPages.Insert(index, page);
                if (pendingSelection == page)
                {
                    pendingSelection = null;
                    SelectedTab = page;
                }
            }
            else if (!visible && shown)
                TabPages.Remove(page);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            XtraTabPage page = e.Control as XtraTabPage;
            if (page == null) return;
            page.Owner = this;
            if (!pages.Contains(page)) pages.Add(page);
            if (!page.PageVisible)
                TabPages.Remove(page);
            else if (pendingSelection == page)
            {
                pendingSelection = null;
                SelectedTab = page;
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            XtraTabPage current = SelectedTabPage;
            if (current == lastSelected) return;
            lastSelected = current;
            if (SelectedPageChanged != null) SelectedPageChanged(this, new TabPageChangedEventArgs());
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
