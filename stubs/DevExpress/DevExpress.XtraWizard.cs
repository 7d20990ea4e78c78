// Stand-in for the DevExpress namespace DevExpress.XtraWizard (wizard control and its pages),
// built on System.Windows.Forms: WizardControl is a UserControl with a header, a page area that
// shows only the selected page, and Back / Next (Finish) / Cancel buttons. Only the members the
// program calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraWizard
{
    /// <summary>Base of every wizard page: a panel shown in the wizard's page area.</summary>
    public class BaseWizardPage : Panel
    {
        private bool allowNext = true;
        internal WizardControl Wizard;

        /// <summary>False disables the Next button while this page is shown.</summary>
        public bool AllowNext
        {
            get { return allowNext; }
            set
            {
                allowNext = value;
                if (Wizard != null) Wizard.UpdateButtons();
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (Wizard != null) Wizard.Invalidate();
        }
    }

    /// <summary>An inner page: title and description in the wizard header.</summary>
    public class WizardPage : BaseWizardPage
    {
        private string descriptionText;

        public string DescriptionText
        {
            get { return descriptionText; }
            set
            {
                descriptionText = value;
                if (Wizard != null) Wizard.Invalidate();
            }
        }
    }

    /// <summary>The first page: the introduction text stands at the top of the page.</summary>
    public class WelcomeWizardPage : BaseWizardPage
    {
        private readonly Label introduction = new Label();

        public WelcomeWizardPage()
        {
            introduction.Dock = DockStyle.Top;
            introduction.AutoSize = false;
            introduction.Height = 60;
            Controls.Add(introduction);
        }

        public string IntroductionText
        {
            get { return introduction.Text; }
            set
            {
                introduction.Text = value;
                introduction.Visible = !string.IsNullOrEmpty(value);
            }
        }
    }

    /// <summary>The last page: the finish text at the top, the proceed text at the bottom.</summary>
    public class CompletionWizardPage : BaseWizardPage
    {
        private readonly Label finish = new Label();
        private readonly Label proceed = new Label();

        public CompletionWizardPage()
        {
            finish.Dock = DockStyle.Top;
            finish.AutoSize = false;
            finish.Height = 40;
            proceed.Dock = DockStyle.Bottom;
            proceed.AutoSize = false;
            proceed.Height = 24;
            finish.Visible = proceed.Visible = false;
            Controls.Add(finish);
            Controls.Add(proceed);
        }

        public string FinishText
        {
            get { return finish.Text; }
            set { finish.Text = value; finish.Visible = !string.IsNullOrEmpty(value); }
        }

        public string ProceedText
        {
            get { return proceed.Text; }
            set { proceed.Text = value; proceed.Visible = !string.IsNullOrEmpty(value); }
        }
    }

    public class WizardPageCollection : IEnumerable
    {
        private readonly List<BaseWizardPage> pages = new List<BaseWizardPage>();
        private readonly WizardControl wizard;

        internal WizardPageCollection(WizardControl wizard)
        {
            this.wizard = wizard;
        }

        internal int Count { get { return pages.Count; } }

        internal BaseWizardPage this[int index] { get { return pages[index]; } }

        internal int IndexOf(BaseWizardPage page) { return pages.IndexOf(page); }

        public void AddRange(BaseWizardPage[] newPages)
        {
            foreach (BaseWizardPage page in newPages)
            {
                pages.Add(page);
                wizard.PageAdded(page);
            }
        }

        /// <summary>Puts the page just before another page.</summary>
        public void Insert(BaseWizardPage before, BaseWizardPage page)
        {
            int index = pages.IndexOf(before);
            pages.Insert(index < 0 ? pages.Count : index, page);
            wizard.PageAdded(page);
        }

        public IEnumerator GetEnumerator() { return pages.GetEnumerator(); }
    }

    public class WizardPageChangingEventArgs : EventArgs
    {
        internal WizardPageChangingEventArgs()
        {
        }
    }

    public class WizardPageChangedEventArgs : EventArgs
    {
        private readonly BaseWizardPage page;

        internal WizardPageChangedEventArgs(BaseWizardPage page)
        {
            this.page = page;
        }

        /// <summary>The page now shown.</summary>
        public BaseWizardPage Page { get { return page; } }
    }

    public class WizardCommandButtonClickEventArgs : EventArgs
    {
        private readonly BaseWizardPage page;

        internal WizardCommandButtonClickEventArgs(BaseWizardPage page)
        {
            this.page = page;
        }

        /// <summary>The page shown when the button was clicked.</summary>
        public BaseWizardPage Page { get { return page; } }
    }

    public delegate void WizardPageChangingEventHandler(object sender, WizardPageChangingEventArgs e);

    public delegate void WizardPageChangedEventHandler(object sender, WizardPageChangedEventArgs e);

    public delegate void WizardCommandButtonClickEventHandler(object sender, WizardCommandButtonClickEventArgs e);

    /// <summary>Shows one page at a time. Next raises NextClick, then SelectedPageChanging and
    /// SelectedPageChanged; on the last page the Next button is Finish and raises FinishClick;
    /// Cancel raises CancelClick.</summary>
    public class WizardControl : UserControl, ISupportInitialize
    {
        private const int HeaderHeight = 64;
        private const int ButtonBarHeight = 48;
        private const int ImageColumnWidth = 205;

        private readonly WizardPageCollection pages;
        private readonly Button backButton = new Button();
        private readonly Button nextButton = new Button();
        private readonly Button cancelButton = new Button();
        private BaseWizardPage selectedPage;

        public WizardControl()
        {
            pages = new WizardPageCollection(this);
            Dock = DockStyle.Fill;
            DoubleBuffered = true;
            backButton.Text = "< Back";
            nextButton.Text = "Next >";
            cancelButton.Text = "Cancel";
            foreach (Button b in new[] { backButton, nextButton, cancelButton })
            {
                b.Size = new Size(75, 23);
                b.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                Controls.Add(b);
            }
            backButton.Click += delegate { GoBack(); };
            nextButton.Click += delegate { GoNext(); };
            cancelButton.Click += delegate
            {
                if (CancelClick != null) CancelClick(this, new CancelEventArgs());
            };
            UpdateButtons();
        }

        public WizardPageCollection Pages { get { return pages; } }

        public Image HeaderImage { get; set; }

        public Image Image { get; set; }

        public ImageLayout ImageLayout { get; set; }

        public event WizardCommandButtonClickEventHandler NextClick;

        public event CancelEventHandler FinishClick;

        public event CancelEventHandler CancelClick;

        public event WizardPageChangingEventHandler SelectedPageChanging;

        public event WizardPageChangedEventHandler SelectedPageChanged;

        /// <summary>The page shown; setting it raises SelectedPageChanging and SelectedPageChanged.</summary>
        public BaseWizardPage SelectedPage
        {
            get { return selectedPage; }
            set
            {
                if (value == null || value == selectedPage || pages.IndexOf(value) < 0) return;
                ChangePage(value);
            }
        }

        private bool IsLastPage { get { return selectedPage != null && pages.IndexOf(selectedPage) == pages.Count - 1; } }

        private void GoNext()
        {
            if (selectedPage == null) return;
            if (IsLastPage)
            {
                if (FinishClick != null) FinishClick(this, new CancelEventArgs());
                return;
            }
            // The page always moves on after NextClick. In DevExpress a handler can set e.Handled
            // to stay on the current page, but these event args carry no such flag.
            if (NextClick != null) NextClick(this, new WizardCommandButtonClickEventArgs(selectedPage));
            int index = pages.IndexOf(selectedPage);
            if (index >= 0 && index + 1 < pages.Count) ChangePage(pages[index + 1]);
        }

        private void GoBack()
        {
            int index = selectedPage == null ? -1 : pages.IndexOf(selectedPage);
            if (index > 0) ChangePage(pages[index - 1]);
        }

        private void ChangePage(BaseWizardPage page)
        {
            // Handlers cannot stop the change here, because these event args have no Cancel,
            // unlike DevExpress, where setting e.Cancel keeps the current page.
            if (SelectedPageChanging != null) SelectedPageChanging(this, new WizardPageChangingEventArgs());
            selectedPage = page;
            ShowSelectedPage();
            if (SelectedPageChanged != null) SelectedPageChanged(this, new WizardPageChangedEventArgs(page));
        }

        internal void PageAdded(BaseWizardPage page)
        {
            page.Wizard = this;
            if (page.Parent != this) Controls.Add(page);
            if (selectedPage == null) selectedPage = page;
            ShowSelectedPage();
        }

        private void ShowSelectedPage()
        {
            foreach (BaseWizardPage page in pages) page.Visible = page == selectedPage;
            UpdateButtons();
            PerformLayout();
            Invalidate();
        }

        internal void UpdateButtons()
        {
            int index = selectedPage == null ? -1 : pages.IndexOf(selectedPage);
            backButton.Enabled = index > 0;
            nextButton.Text = IsLastPage ? "Finish" : "Next >";
            nextButton.Enabled = selectedPage != null && (IsLastPage || selectedPage.AllowNext);
        }

        private static bool IsOuterPage(BaseWizardPage page)
        {
            return page is WelcomeWizardPage || page is CompletionWizardPage;
        }

        /// <summary>Controls the program adds to the wizard itself (not pages) stay above the button bar.</summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control != backButton && e.Control != nextButton && e.Control != cancelButton)
                e.Control.BringToFront();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int w = ClientSize.Width, h = ClientSize.Height;
            int y = h - ButtonBarHeight + (ButtonBarHeight - 23) / 2;
            cancelButton.Location = new Point(w - 12 - 75, y);
            nextButton.Location = new Point(cancelButton.Left - 12 - 75, y);
            backButton.Location = new Point(nextButton.Left - 6 - 75, y);
            foreach (BaseWizardPage page in pages)
            {
                if (page.Parent != this) continue;
                if (IsOuterPage(page))
                    page.SetBounds(ImageColumnWidth, HeaderHeight + 16, Math.Max(0, w - ImageColumnWidth - 12),
                        Math.Max(0, h - HeaderHeight - 16 - ButtonBarHeight - 5));
                else
                    page.SetBounds(12, HeaderHeight + 8, Math.Max(0, w - 24), Math.Max(0, h - HeaderHeight - 8 - ButtonBarHeight - 5));
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            int w = ClientSize.Width, h = ClientSize.Height;
            using (Pen pen = new Pen(SystemColors.ControlDark))
                g.DrawLine(pen, 0, h - ButtonBarHeight, w, h - ButtonBarHeight);
            if (selectedPage == null) return;
            if (IsOuterPage(selectedPage))
            {
                Rectangle column = new Rectangle(0, 0, ImageColumnWidth - 12, h - ButtonBarHeight);
                if (Image != null) DrawImage(g, Image, column, ImageLayout);
                using (Font title = new Font(Font.FontFamily, 14f, FontStyle.Bold))
                    TextRenderer.DrawText(g, selectedPage.Text, title,
                        new Rectangle(ImageColumnWidth, 12, w - ImageColumnWidth - 12, HeaderHeight),
                        ForeColor, TextFormatFlags.WordBreak);
            }
            else
            {
                Rectangle header = new Rectangle(0, 0, w, HeaderHeight);
                g.FillRectangle(SystemBrushes.Window, header);
                g.DrawLine(SystemPens.ControlDark, 0, HeaderHeight, w, HeaderHeight);
                int textRight = w - 12;
                if (HeaderImage != null)
                {
                    Rectangle img = new Rectangle(w - HeaderHeight, 4, HeaderHeight - 8, HeaderHeight - 8);
                    DrawImage(g, HeaderImage, img, ImageLayout.Zoom);
                    textRight = img.Left - 6;
                }
                using (Font title = new Font(Font, FontStyle.Bold))
                    TextRenderer.DrawText(g, selectedPage.Text, title, new Rectangle(16, 10, textRight - 16, 18),
                        SystemColors.WindowText, TextFormatFlags.EndEllipsis);
                WizardPage inner = selectedPage as WizardPage;
                if (inner != null)
                    TextRenderer.DrawText(g, inner.DescriptionText, Font, new Rectangle(28, 30, textRight - 28, HeaderHeight - 32),
                        SystemColors.WindowText, TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);
            }
        }

        private static void DrawImage(Graphics g, Image image, Rectangle area, ImageLayout layout)
        {
            if (layout == ImageLayout.Zoom)
            {
                float scale = Math.Min((float)area.Width / image.Width, (float)area.Height / image.Height);
                int iw = (int)(image.Width * scale), ih = (int)(image.Height * scale);
                g.DrawImage(image, area.X + (area.Width - iw) / 2, area.Y + (area.Height - ih) / 2, iw, ih);
            }
            else if (layout == ImageLayout.Stretch)
                g.DrawImage(image, area);
            else
                g.DrawImage(image, area.Location);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
