// Stand-in for the DevExpress namespace DevExpress.XtraEditors (forms, editors, buttons, labels,
// panels, list boxes, progress bars, message box), built on System.Windows.Forms: every control
// derives from its WinForms counterpart. Only the members the program calls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum LabelAutoSizeMode { Default, None, Vertical }

    public enum LineLocation { Default, None }

    public enum SplitFixedPanel { Panel1, None }

    /// <summary>Shows a message box; the same arguments as MessageBox.Show.</summary>
    public static class XtraMessageBox
    {
        /// <summary>
        /// Shows the plain system message box, not the skinned box that DevExpress draws.
        /// </summary>
        public static DialogResult Show(string text)
        {
            return MessageBox.Show(text);
        }

        public static DialogResult Show(string text, string caption)
        {
            return MessageBox.Show(text, caption);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            return MessageBox.Show(text, caption, buttons);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }

    public class XtraForm : Form
    {
        /// <summary>The form's background image as the designer stores it.</summary>
        public Image BackgroundImageStore
        {
            get { return BackgroundImage; }
            set { BackgroundImage = value; }
        }

        public ImageLayout BackgroundImageLayoutStore
        {
            get { return BackgroundImageLayout; }
            set { BackgroundImageLayout = value; }
        }
    }

    public class XtraUserControl : UserControl
    {
    }

    /// <summary>A scrolling panel.</summary>
    public class XtraScrollableControl : Panel
    {
        private readonly AppearanceObject appearance = new AppearanceObject();

        public XtraScrollableControl()
        {
            AutoScroll = true;
            appearance.Changed += delegate { appearance.ApplyTo(this); };
        }

        public AppearanceObject Appearance { get { return appearance; } }

        /// <summary>
        /// Only stored in this stub; DevExpress raises the Scroll event for mouse-wheel scrolling
        /// when this is set.
        /// </summary>
        public bool FireScrollEventOnMouseWheel { get; set; }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        private BorderStyles borderStyle;

        public PanelControl()
        {
            base.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        }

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

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>A group box with a caption.</summary>
    public class GroupControl : GroupBox, ISupportInitialize
    {
        private readonly AppearanceObject appearance = new AppearanceObject();
        private readonly AppearanceObject appearanceCaption = new AppearanceObject();
        private readonly UserLookAndFeel lookAndFeel = new UserLookAndFeel();

        public GroupControl()
        {
            appearance.Changed += delegate { appearance.ApplyTo(this); };
            appearanceCaption.Changed += delegate { Invalidate(); };
        }

        /// <summary>Draws the frame and the caption in the caption's font and colour.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Font font = appearanceCaption.Options.UseFont ? appearanceCaption.Font : Font;
            Color color = appearanceCaption.Options.UseForeColor && !appearanceCaption.ForeColor.IsEmpty
                ? appearanceCaption.ForeColor : ForeColor;
            Size text = TextRenderer.MeasureText(Text ?? string.Empty, font);
            int top = text.Height / 2;
            ControlPaint.DrawBorder3D(e.Graphics, new Rectangle(0, top, Width, Height - top), Border3DStyle.Etched);
            if (string.IsNullOrEmpty(Text)) return;
            Rectangle caption = new Rectangle(6, 0, Math.Min(text.Width + 2, Math.Max(0, Width - 12)), text.Height);
            using (Brush back = new SolidBrush(BackColor))
                e.Graphics.FillRectangle(back, caption);
            TextRenderer.DrawText(e.Graphics, Text, font, caption, color,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        public AppearanceObject Appearance { get { return appearance; } }

        public AppearanceObject AppearanceCaption { get { return appearanceCaption; } }

        public UserLookAndFeel LookAndFeel { get { return lookAndFeel; } }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>One side of a SplitContainerControl: a panel filling its half of the splitter.</summary>
    public class SplitGroupPanel : Panel
    {
        private readonly AppearanceObject appearance = new AppearanceObject();

        internal SplitGroupPanel()
        {
            Dock = DockStyle.Fill;
            appearance.Changed += delegate { appearance.ApplyTo(this); };
        }

        public AppearanceObject Appearance { get { return appearance; } }
    }

    /// <summary>Two panels with a movable splitter between them.</summary>
    public class SplitContainerControl : SplitContainer, ISupportInitialize
    {
        private readonly SplitGroupPanel panel1 = new SplitGroupPanel();
        private readonly SplitGroupPanel panel2 = new SplitGroupPanel();
        private SplitFixedPanel fixedPanel;
        private bool horizontal = true;
        private int splitterPosition = -1;
        private bool positionPending;

        public SplitContainerControl()
        {
            base.Panel1.Controls.Add(panel1);
            base.Panel2.Controls.Add(panel2);
            base.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            Orientation = Orientation.Vertical;
            SplitterMoved += delegate { if (splitterPosition >= 0) splitterPosition = SplitterDistance; };
        }

        public new SplitGroupPanel Panel1 { get { return panel1; } }

        public new SplitGroupPanel Panel2 { get { return panel2; } }

        public new SplitFixedPanel FixedPanel
        {
            get { return fixedPanel; }
            set
            {
                fixedPanel = value;
                base.FixedPanel = value == SplitFixedPanel.None
                    ? System.Windows.Forms.FixedPanel.None : System.Windows.Forms.FixedPanel.Panel1;
            }
        }

        /// <summary>True: the panels stand side by side; false: one above the other.</summary>
        public bool Horizontal
        {
            get { return horizontal; }
            set
            {
                horizontal = value;
                Orientation = value ? Orientation.Vertical : Orientation.Horizontal;
                ApplySplitterPosition();
            }
        }

        /// <summary>Size of the first panel, in pixels.</summary>
        public int SplitterPosition
        {
            get { return splitterPosition >= 0 ? splitterPosition : SplitterDistance; }
            set
            {
                splitterPosition = value;
                ApplySplitterPosition();
            }
        }

        private void ApplySplitterPosition()
        {
            if (splitterPosition < 0) return;
            int extent = Orientation == Orientation.Vertical ? Width : Height;
            positionPending = true;
            if (splitterPosition < Panel1MinSize || splitterPosition > extent - Panel2MinSize - SplitterWidth)
                return;     // applied once the control is large enough
            try
            {
                SplitterDistance = splitterPosition;
                positionPending = false;
            }
            catch (ArgumentException)
            {
            }
            catch (InvalidOperationException)
            {
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (positionPending) ApplySplitterPosition();
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    public class SplitterControl : Splitter
    {
    }

    public class LabelControl : Label
    {
        private readonly AppearanceObject appearance = new AppearanceObject();
        private LabelAutoSizeMode autoSizeMode;

        public LabelControl()
        {
            AutoSize = true;
            appearance.Changed += delegate { appearance.ApplyTo(this); };
        }

        public AppearanceObject Appearance { get { return appearance; } }

        /// <summary>Default: the label grows with its text; None: fixed size; Vertical: fixed width,
        /// the text wraps.</summary>
        public LabelAutoSizeMode AutoSizeMode
        {
            get { return autoSizeMode; }
            set
            {
                autoSizeMode = value;
                AutoSize = value == LabelAutoSizeMode.Default;
            }
        }

        /// <summary>
        /// Only stored in this stub, so tags in the text are shown as they are, unlike DevExpress,
        /// which renders them as formatting when this is true.
        /// </summary>
        public bool AllowHtmlString { get; set; }

        public LineLocation LineLocation { get; set; }
    }

    public class SimpleButton : Button
    {
        private readonly AppearanceObject appearance = new AppearanceObject();

        public SimpleButton()
        {
            appearance.Changed += delegate { appearance.ApplyTo(this); };
        }

        public AppearanceObject Appearance { get { return appearance; } }

        /// <summary>
        /// Only stored in this stub, so no tooltip appears, unlike DevExpress, which shows the
        /// super tooltip on hover.
        /// </summary>
        public SuperToolTip SuperTip { get; set; }
    }

    /// <summary>A check button: a check box drawn as a toggle button.</summary>
    public class CheckButton : CheckBox
    {
        public CheckButton()
        {
            Appearance = System.Windows.Forms.Appearance.Button;
            TextAlign = ContentAlignment.MiddleCenter;
        }
    }

    /// <summary>A button with a drop-down arrow part: clicking the arrow raises ArrowButtonClick and
    /// opens DropDownControl; clicking the rest raises Click.</summary>
    public class DropDownButton : Button
    {
        private const int ArrowWidth = 16;
        private bool arrowPressed;

        public event EventHandler ArrowButtonClick;

        public PopupControlContainer DropDownControl { get; set; }

        public BarManager MenuManager { get; set; }

        public void ShowDropDown()
        {
            if (DropDownControl == null) return;
            DropDownControl.ShowPopup(PointToScreen(new Point(0, Height)));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            arrowPressed = e.Button == MouseButtons.Left && e.X >= Width - ArrowWidth;
            base.OnMouseDown(e);
        }

        protected override void OnClick(EventArgs e)
        {
            if (arrowPressed)
            {
                arrowPressed = false;
                if (ArrowButtonClick != null) ArrowButtonClick(this, EventArgs.Empty);
                ShowDropDown();
                return;
            }
            base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            int x = Width - ArrowWidth;
            Color c = Enabled ? ForeColor : SystemColors.GrayText;
            using (Pen pen = new Pen(SystemColors.ControlDark))
                pevent.Graphics.DrawLine(pen, x, 4, x, Height - 5);
            int cx = x + ArrowWidth / 2, cy = Height / 2;
            using (Brush b = new SolidBrush(c))
                pevent.Graphics.FillPolygon(b, new[] { new Point(cx - 4, cy - 2), new Point(cx + 4, cy - 2), new Point(cx, cy + 2) });
        }
    }

    public class CheckEdit : CheckBox
    {
        private readonly RepositoryItemCheckEdit properties = new RepositoryItemCheckEdit();

        public CheckEdit()
        {
            properties.Attach(this);
        }

        public RepositoryItemCheckEdit Properties { get { return properties; } }

        /// <summary>The checked state as a bool.</summary>
        public object EditValue
        {
            get { return Checked; }
            set { Checked = value is bool && (bool)value; }
        }

        public BarManager MenuManager { get; set; }
    }

    /// <summary>A text box editor. EditValue is the last value set, or the text once the user edits.</summary>
    public class TextEdit : TextBox
    {
        private readonly RepositoryItemTextEdit properties;
        private object editValue;
        private bool settingValue;

        public TextEdit() : this(new RepositoryItemTextEdit())
        {
        }

        internal TextEdit(RepositoryItemTextEdit properties)
        {
            this.properties = properties;
            properties.Attach(this);
        }

        public RepositoryItemTextEdit Properties { get { return properties; } }

        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get { return editValue ?? Text; }
            set
            {
                editValue = value;
                settingValue = true;
                try
                {
                    Text = value == null ? string.Empty : value.ToString();
                }
                finally
                {
                    settingValue = false;
                }
            }
        }

        /// <summary>
        /// Only stored in this stub, so no tooltip appears, unlike DevExpress, which shows the
        /// super tooltip on hover.
        /// </summary>
        public SuperToolTip SuperTip { get; set; }

        /// <summary>Raised when the user changes the text (not when the program sets it).</summary>
        public new event EventHandler Modified;

        protected override void OnTextChanged(EventArgs e)
        {
            if (!settingValue) editValue = Text;
            bool byUser = base.Modified;
            base.OnTextChanged(e);
            if (EditValueChanged != null) EditValueChanged(this, EventArgs.Empty);
            if (byUser)
            {
                base.Modified = false;
                if (Modified != null) Modified(this, EventArgs.Empty);
            }
        }

        /// <summary>A numeric mask lets only digits, sign and decimal separators be typed.</summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Only single keystrokes are filtered here: pasted text and text set by code are not
            // checked, and the value is not reformatted, unlike DevExpress's numeric mask, which
            // checks and formats the whole text.
            if (properties.Mask.MaskType == MaskType.Numeric && !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
            {
                string sep = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                if (e.KeyChar != '-' && sep.IndexOf(e.KeyChar) < 0)
                    e.Handled = true;
            }
            base.OnKeyPress(e);
        }
    }

    /// <summary>A text editor with buttons at its right; a button click raises ButtonClick.</summary>
    public class ButtonEdit : TextEdit
    {
        public ButtonEdit() : this(new RepositoryItemButtonEdit())
        {
        }

        internal ButtonEdit(RepositoryItemButtonEdit properties) : base(properties)
        {
            properties.Buttons.Changed += delegate { CreateButtons(); };
        }

        public new RepositoryItemButtonEdit Properties { get { return (RepositoryItemButtonEdit)base.Properties; } }

        public event ButtonPressedEventHandler ButtonClick;

        private void CreateButtons()
        {
            foreach (Control c in Controls.Find("editorButton", false)) { Controls.Remove(c); c.Dispose(); }
            foreach (EditorButton eb in Properties.Buttons)
            {
                EditorButton current = eb;
                Button b = new Button();
                b.Name = "editorButton";
                b.Paint += (sender, e) => TextRenderer.DrawText(e.Graphics, current.Glyph, b.Font, b.ClientRectangle,
                    b.Enabled ? SystemColors.ControlText : SystemColors.GrayText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
                b.Width = 20;
                b.Dock = DockStyle.Right;
                b.FlatStyle = FlatStyle.Flat;
                b.FlatAppearance.BorderSize = 0;
                b.BackColor = SystemColors.Control;
                b.Cursor = Cursors.Default;
                b.TabStop = false;
                b.Click += delegate
                {
                    if (ButtonClick != null) ButtonClick(this, new ButtonPressedEventArgs(current));
                };
                Controls.Add(b);
            }
        }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit() : base(new RepositoryItemMemoEdit())
        {
            Multiline = true;
            AcceptsReturn = true;
            ScrollBars = ScrollBars.Vertical;
        }

        public new RepositoryItemMemoEdit Properties { get { return (RepositoryItemMemoEdit)base.Properties; } }
    }

    /// <summary>A combo box editor; Properties.Items are the ComboBox's items.</summary>
    public class ComboBoxEdit : ComboBox
    {
        private readonly RepositoryItemComboBox properties = new RepositoryItemComboBox();

        public ComboBoxEdit()
        {
            properties.Attach(this);
        }

        public RepositoryItemComboBox Properties { get { return properties; } }

        /// <summary>A value set before the item that holds it was added.</summary>
        private object pendingValue;

        /// <summary>The selected item, or the typed text when no item is selected.</summary>
        public object EditValue
        {
            get { return SelectedItem ?? Text; }
            set
            {
                int index = value == null ? -1 : Items.IndexOf(value);
                pendingValue = index >= 0 ? null : value;
                if (index >= 0)
                    SelectedIndex = index;
                else
                {
                    SelectedIndex = -1;
                    Text = value == null ? string.Empty : value.ToString();
                }
            }
        }

        /// <summary>The selected item; an edit value set before its item was added selects it.</summary>
        public new object SelectedItem
        {
            get
            {
                if (base.SelectedItem == null && pendingValue != null && Items.IndexOf(pendingValue) >= 0)
                    SelectedIndex = Items.IndexOf(pendingValue);
                return base.SelectedItem;
            }
            set { pendingValue = null; base.SelectedItem = value; }
        }

        public BarManager MenuManager { get; set; }

        /// <summary>Raised before the list opens; Cancel keeps it closed.</summary>
        public event CancelEventHandler QueryPopUp;

        protected override void OnDropDown(EventArgs e)
        {
            if (QueryPopUp != null)
            {
                CancelEventArgs args = new CancelEventArgs();
                QueryPopUp(this, args);
                if (args.Cancel)
                {
                    BeginInvoke((MethodInvoker)delegate { DroppedDown = false; });
                    return;
                }
            }
            base.OnDropDown(e);
        }
    }

    /// <summary>A radio group: one radio button per item, laid out in a column (or a row when the
    /// control is too low for a column).</summary>
    public class RadioGroup : Panel
    {
        private readonly RepositoryItemRadioGroup properties = new RepositoryItemRadioGroup();
        private int selectedIndex = -1;

        public RadioGroup()
        {
            base.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            properties.Attach(this);
            properties.Items.Changed += delegate { CreateButtons(); };
        }

        public RepositoryItemRadioGroup Properties { get { return properties; } }

        public BarManager MenuManager { get; set; }

        public event EventHandler SelectedIndexChanged;

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (value < -1 || value >= properties.Items.Count) value = -1;
                if (value == selectedIndex) return;
                selectedIndex = value;
                for (int i = 0; i < Controls.Count; i++)
                    ((RadioButton)Controls[i]).Checked = i == value;
                if (SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty);
            }
        }

        private void CreateButtons()
        {
            SuspendLayout();
            Controls.Clear();
            for (int i = 0; i < properties.Items.Count; i++)
            {
                int index = i;
                RadioButton rb = new RadioButton();
                rb.Text = properties.Items[i].Description;
                rb.AutoCheck = false;
                // The item is chosen on mouse down, before the group reports the end of the
                // mouse capture; Click covers the keyboard.
                rb.MouseDown += (sender, e) => { if (e.Button == MouseButtons.Left) SelectedIndex = index; };
                rb.Click += delegate { SelectedIndex = index; };
                rb.MouseCaptureChanged += (sender, e) => OnMouseCaptureChanged(e);
                Controls.Add(rb);
            }
            // Nothing selected yet: the item whose value matches the (null) edit value is chosen.
            if (selectedIndex < 0)
                for (int i = 0; i < properties.Items.Count; i++)
                    if (properties.Items[i].Value == null) { selectedIndex = i; break; }
            for (int i = 0; i < Controls.Count; i++)
                ((RadioButton)Controls[i]).Checked = i == selectedIndex;
            ResumeLayout(false);
            PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            int n = Controls.Count;
            if (n == 0) return;
            Size area = ClientSize;
            bool column = area.Height / n >= 20;
            for (int i = 0; i < n; i++)
            {
                Control c = Controls[i];
                if (column)
                    c.SetBounds(4, i * area.Height / n, Math.Max(0, area.Width - 6), area.Height / n);
                else
                    c.SetBounds(4 + i * area.Width / n, 0, Math.Max(0, area.Width / n - 4), area.Height);
            }
        }
    }

    public class SpinEdit : NumericUpDown
    {
        private readonly RepositoryItemSpinEdit properties = new RepositoryItemSpinEdit();

        public SpinEdit()
        {
            // A fixed range and two decimals, unlike DevExpress, where MinValue and MaxValue of 0
            // mean no limit; a value outside this range makes the NumericUpDown Value setter throw
            // ArgumentOutOfRangeException.
            Minimum = -1000000000000000m;
            Maximum = 1000000000000000m;
            DecimalPlaces = 2;
            properties.Attach(this);
        }

        public RepositoryItemSpinEdit Properties { get { return properties; } }

        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get { return Value; }
            // Convert.ToDecimal turns null into 0, so a null edit value shows 0 here, unlike
            // DevExpress, which keeps null and shows an empty editor.
            set { Value = Convert.ToDecimal(value); }
        }

        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);
            if (EditValueChanged != null) EditValueChanged(this, EventArgs.Empty);
        }
    }

    public class DateEdit : DateTimePicker
    {
        private readonly RepositoryItemDateEdit properties = new RepositoryItemDateEdit();

        public DateEdit()
        {
            Format = DateTimePickerFormat.Short;
            properties.Attach(this);
        }

        public RepositoryItemDateEdit Properties { get { return properties; } }

        public DateTime DateTime
        {
            get { return Value; }
            set { Value = value; }
        }

        /// <summary>The date; null leaves the shown date as it is.</summary>
        public object EditValue
        {
            get { return Value; }
            // DevExpress instead clears the editor for a null value; a string or other
            // non-DateTime value is ignored here too.
            set { if (value is DateTime) Value = (DateTime)value; }
        }
    }

    public class TimeEdit : DateTimePicker
    {
        private readonly RepositoryItemTimeEdit properties = new RepositoryItemTimeEdit();

        public TimeEdit()
        {
            Format = DateTimePickerFormat.Time;
            ShowUpDown = true;
            properties.Attach(this);
        }

        public RepositoryItemTimeEdit Properties { get { return properties; } }

        public DateTime Time
        {
            get { return Value; }
            set { Value = value; }
        }

        public object EditValue
        {
            get { return Value; }
            set { if (value is DateTime) Value = (DateTime)value; }
        }
    }

    /// <summary>A colour picker: a button showing the colour that opens the colour dialog.</summary>
    public class ColorEdit : Button
    {
        private readonly RepositoryItemColorEdit properties = new RepositoryItemColorEdit();
        private Color color = Color.Empty;

        public ColorEdit()
        {
            properties.Attach(this);
            ShowColor();
        }

        public RepositoryItemColorEdit Properties { get { return properties; } }

        public event EventHandler EditValueChanged;

        public Color Color
        {
            get { return color; }
            set
            {
                if (color == value) return;
                color = value;
                ShowColor();
                if (EditValueChanged != null) EditValueChanged(this, EventArgs.Empty);
            }
        }

        public object EditValue
        {
            get { return color; }
            set { Color = value is Color ? (Color)value : Color.Empty; }
        }

        private void ShowColor()
        {
            Text = color.IsEmpty ? string.Empty : color.Name;
            BackColor = color.IsEmpty || color.A < 255 ? SystemColors.Control : color;
            ForeColor = color.IsEmpty || color.GetBrightness() > 0.5f ? SystemColors.ControlText : Color.White;
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            using (ColorDialog dlg = new ColorDialog())
            {
                if (!color.IsEmpty) dlg.Color = color;
                if (dlg.ShowDialog(FindForm()) == DialogResult.OK) Color = dlg.Color;
            }
        }
    }

    public class PictureEdit : PictureBox
    {
        private readonly RepositoryItemPictureEdit properties = new RepositoryItemPictureEdit();

        public PictureEdit()
        {
            properties.Attach(this);
        }

        public RepositoryItemPictureEdit Properties { get { return properties; } }

        /// <summary>The picture: an Image, or image file bytes.</summary>
        public object EditValue
        {
            get { return Image; }
            set
            {
                byte[] bytes = value as byte[];
                if (bytes != null)
                    Image = Image.FromStream(new System.IO.MemoryStream(bytes));
                else
                    Image = value as Image;
            }
        }
    }

    public class ProgressBarControl : ProgressBar
    {
        private readonly RepositoryItemProgressBar properties = new RepositoryItemProgressBar();

        public ProgressBarControl()
        {
            properties.Attach(this);
        }

        public RepositoryItemProgressBar Properties { get { return properties; } }

        /// <summary>The bar's value, kept within Minimum..Maximum.</summary>
        public int Position
        {
            get { return Value; }
            set { Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        }
    }

    public class MarqueeProgressBarControl : ProgressBar
    {
        private readonly RepositoryItemMarqueeProgressBar properties = new RepositoryItemMarqueeProgressBar();

        public MarqueeProgressBarControl()
        {
            Style = ProgressBarStyle.Marquee;
            properties.Attach(this);
        }

        public RepositoryItemMarqueeProgressBar Properties { get { return properties; } }

        public object EditValue { get; set; }
    }

    public class BaseListBoxControl : ListBox, ISupportInitialize
    {
        /// <summary>The list entry at an index.</summary>
        public object GetItem(int index)
        {
            return base.Items[index];
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class ListBoxControl : BaseListBoxControl
    {
    }

    /// <summary>A list box whose entries carry a value and an image from ImageList.</summary>
    public class ImageListBoxControl : BaseListBoxControl
    {
        private readonly ImageListBoxItemCollection items;
        private readonly AppearanceObject appearance = new AppearanceObject();
        private ImageList imageList;

        public ImageListBoxControl()
        {
            items = new ImageListBoxItemCollection(this);
            appearance.Changed += delegate
            {
                try { appearance.ApplyTo(this); }
                catch (ArgumentException) { }
            };
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        public new ImageListBoxItemCollection Items { get { return items; } }

        public int ItemCount { get { return base.Items.Count; } }

        /// <summary>The Value of the selected entry (the entry itself when the list is bound to a
        /// DataSource).</summary>
        public new object SelectedValue
        {
            get
            {
                ImageListBoxItem item = SelectedItem as ImageListBoxItem;
                return item != null ? item.Value : SelectedItem;
            }
        }

        public AppearanceObject Appearance { get { return appearance; } }

        public ImageList ImageList
        {
            get { return imageList; }
            set
            {
                imageList = value;
                if (value != null) ItemHeight = Math.Max(ItemHeight, value.ImageSize.Height + 2);
                Invalidate();
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0 || e.Index >= base.Items.Count) return;
            object entry = base.Items[e.Index];
            ImageListBoxItem item = entry as ImageListBoxItem;
            int x = e.Bounds.X + 2;
            if (item != null && imageList != null && item.ImageIndex >= 0 && item.ImageIndex < imageList.Images.Count)
            {
                imageList.Draw(e.Graphics, x, e.Bounds.Y + 1, item.ImageIndex);
                x += imageList.ImageSize.Width + 4;
            }
            Rectangle text = new Rectangle(x, e.Bounds.Y, Math.Max(0, e.Bounds.Right - x), e.Bounds.Height);
            TextRenderer.DrawText(e.Graphics, entry == null ? string.Empty : entry.ToString(), e.Font, text,
                e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            e.DrawFocusRectangle();
        }
    }

    public class PopupContainerControl : Panel
    {
    }
}
