// Stand-in for the DevExpress namespace DevExpress.Utils (appearance, format, tool-tip and image
// helper types), built on System.Windows.Forms. Only the members the program calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum HorzAlignment { Near, Center, Far }

    public enum VertAlignment { Center }

    public enum WordWrap { Wrap }

    public enum FormatType { None, Numeric }

    public enum DefaultBoolean { True, False }

    public enum GroupElementLocation { AfterText }

    /// <summary>Which appearance values are in force.</summary>
    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseTextOptions { get; set; }
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public VertAlignment VAlignment { get; set; }
        public WordWrap WordWrap { get; set; }
    }

    /// <summary>The shared appearance of controls, columns and captions. Setting a value marks it in
    /// force (as the designer code does together with Options.UseXxx) and tells the owner.</summary>
    public class AppearanceObject
    {
        private Color backColor = Color.Empty;
        private Color foreColor = Color.Empty;
        private Font font;
        private readonly AppearanceOptions options = new AppearanceOptions();
        private readonly TextOptions textOptions = new TextOptions();

        /// <summary>Raised when a colour or the font is set; owners apply it to their control.</summary>
        public event EventHandler Changed;

        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; options.UseBackColor = true; OnChanged(); }
        }

        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; options.UseForeColor = true; OnChanged(); }
        }

        public Font Font
        {
            get { return font ?? Control.DefaultFont; }
            set { font = value; options.UseFont = true; OnChanged(); }
        }

        public AppearanceOptions Options { get { return options; } }

        public TextOptions TextOptions { get { return textOptions; } }

        private void OnChanged()
        {
            if (Changed != null) Changed(this, EventArgs.Empty);
        }

        /// <summary>Applies the colours and font in force to a control.</summary>
        internal void ApplyTo(Control control)
        {
            if (control == null) return;
            if (!backColor.IsEmpty) control.BackColor = backColor;
            if (!foreColor.IsEmpty) control.ForeColor = foreColor;
            if (font != null) control.Font = font;
        }
    }

    /// <summary>Display format: the kind of value and the .NET format string.</summary>
    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = "";
    }

    public abstract class BaseToolTipItem
    {
        public string Text { get; set; }
    }

    public class ToolTipTitleItem : BaseToolTipItem
    {
    }

    public class ToolTipItem : BaseToolTipItem
    {
        public int LeftIndent { get; set; }
    }

    /// <summary>A tool tip made of a title and text lines.</summary>
    public class SuperToolTip
    {
        private readonly List<BaseToolTipItem> items = new List<BaseToolTipItem>();

        public List<BaseToolTipItem> Items { get { return items; } }
    }

    /// <summary>Shows hint text in a tool tip at the cursor.</summary>
    public class ToolTipController : Component
    {
        private readonly ToolTip toolTip = new ToolTip();
        private IWin32Window shownOn;

        public ToolTipController()
        {
        }

        public ToolTipController(IContainer container) : this()
        {
            if (container != null) container.Add(this);
        }

        public void SetSuperTip(Control control, SuperToolTip superTip)
        {
            if (control == null) return;
            string text = null;
            if (superTip != null)
            {
                var lines = new List<string>();
                foreach (BaseToolTipItem item in superTip.Items)
                    if (!string.IsNullOrEmpty(item.Text)) lines.Add(item.Text);
                text = string.Join(Environment.NewLine, lines.ToArray());
            }
            toolTip.SetToolTip(control, text);
        }

        public void ShowHint(string toolTipText)
        {
            ShowHint(toolTipText, Control.MousePosition);
        }

        /// <summary>Shows the text at a screen point, on the active form.</summary>
        public void ShowHint(string toolTipText, Point cursorPosition)
        {
            Form form = Form.ActiveForm;
            if (form != null && form.ActiveMdiChild != null) form = form.ActiveMdiChild;
            if (form == null || form.IsDisposed) return;
            HideHint();
            Point client = form.PointToClient(cursorPosition);
            toolTip.Show(toolTipText, form, client.X + 16, client.Y + 16);
            shownOn = form;
        }

        public void HideHint()
        {
            if (shownOn == null) return;
            Control c = shownOn as Control;
            if (c != null && !c.IsDisposed) toolTip.Hide(shownOn);
            shownOn = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) toolTip.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>Serialized image-list data read from resources.</summary>
    [Serializable]
    public class ImageCollectionStreamer
    {
    }

    /// <summary>A list of images, filled from resources.</summary>
    public class ImageCollection : Component
    {
        public ImageCollectionStreamer ImageStream { get; set; }
    }
}
