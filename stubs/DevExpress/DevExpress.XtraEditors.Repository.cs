// Stand-in for the DevExpress namespace DevExpress.XtraEditors.Repository (the settings objects of
// editors: an editor's Properties, a grid column's ColumnEdit, a bar item's Edit), built on
// System.Windows.Forms. Only the members the program calls. When a repository item belongs to an
// editor control, the settings with behaviour are applied to that WinForms control.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    public enum ScrollThumbStyle { ArrowDownRight }

    /// <summary>Base of every repository item.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        private readonly AppearanceObject appearance = new AppearanceObject();
        private Control ownerEdit;

        public RepositoryItem()
        {
            appearance.Changed += delegate { ApplyAppearance(); };
        }

        public string Name { get; set; }

        /// <summary>
        /// Only stored in this stub; DevExpress fits the editor's height to its font when
        /// AutoHeight is true.
        /// </summary>
        public bool AutoHeight { get; set; }

        public AppearanceObject Appearance { get { return appearance; } }

        /// <summary>The editor control these settings belong to, or null for a standalone item.</summary>
        internal Control OwnerEdit { get { return ownerEdit; } }

        internal void Attach(Control owner)
        {
            ownerEdit = owner;
            OnAttached(owner);
        }

        internal virtual void OnAttached(Control owner)
        {
        }

        private void ApplyAppearance()
        {
            if (ownerEdit == null) return;
            try
            {
                appearance.ApplyTo(ownerEdit);
            }
            catch (ArgumentException)
            {
                // e.g. a transparent back colour on a control that cannot show one
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private readonly FormatInfo displayFormat = new FormatInfo();
        private readonly FormatInfo editFormat = new FormatInfo();
        private readonly MaskProperties mask = new MaskProperties();
        private int maxLength;
        private bool readOnly;

        /// <summary>
        /// The display and edit formats are only stored in this stub and no text is formatted by
        /// them, unlike DevExpress, which formats the shown and the edited text with them.
        /// </summary>
        public FormatInfo DisplayFormat { get { return displayFormat; } }

        public FormatInfo EditFormat { get { return editFormat; } }

        public MaskProperties Mask { get { return mask; } }

        /// <summary>Longest text the user may type; 0 means no limit.</summary>
        public int MaxLength
        {
            get { return maxLength; }
            set
            {
                maxLength = value;
                TextBoxBase tb = OwnerEdit as TextBoxBase;
                if (tb != null) tb.MaxLength = value;
                ComboBox cb = OwnerEdit as ComboBox;
                if (cb != null) cb.MaxLength = value;
            }
        }

        public bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                readOnly = value;
                TextBoxBase tb = OwnerEdit as TextBoxBase;
                if (tb != null) tb.ReadOnly = value;
            }
        }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private readonly EditorButtonCollection buttons = new EditorButtonCollection();
        private TextEditStyles textEditStyle;
        private char passwordChar;

        public EditorButtonCollection Buttons { get { return buttons; } }

        public TextEditStyles TextEditStyle
        {
            get { return textEditStyle; }
            set
            {
                textEditStyle = value;
                ComboBox cb = OwnerEdit as ComboBox;
                if (cb != null)
                    cb.DropDownStyle = value == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
                TextBoxBase tb = OwnerEdit as TextBoxBase;
                if (tb != null && value != TextEditStyles.Standard) tb.ReadOnly = true;
            }
        }

        public char PasswordChar
        {
            get { return passwordChar; }
            set
            {
                passwordChar = value;
                TextBox tb = OwnerEdit as TextBox;
                if (tb != null) tb.PasswordChar = value;
            }
        }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        private readonly ComboBoxItemCollection items = new ComboBoxItemCollection();
        private int dropDownRows = 7;

        /// <summary>The choices; for a ComboBoxEdit they are the ComboBox's own items.</summary>
        public ComboBoxItemCollection Items { get { return items; } }

        /// <summary>
        /// Only stored in this stub; in DevExpress, typing in the editor opens the list at once
        /// when this is true.
        /// </summary>
        public bool ImmediatePopup { get; set; }

        /// <summary>
        /// Only stored in this stub, so nothing is shown for an empty value, unlike DevExpress,
        /// which shows this text when the edit value is null.
        /// </summary>
        public string NullText { get; set; }

        public int DropDownRows
        {
            get { return dropDownRows; }
            set
            {
                dropDownRows = value;
                ComboBox cb = OwnerEdit as ComboBox;
                if (cb != null && value > 0) cb.MaxDropDownItems = value;
            }
        }

        internal override void OnAttached(Control owner)
        {
            ComboBox cb = owner as ComboBox;
            if (cb != null) items.Attach(cb);
        }
    }

    public class RepositoryItemFontEdit : RepositoryItemComboBox
    {
    }

    public class RepositoryItemColorEdit : RepositoryItemButtonEdit
    {
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
    }

    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
    {
    }

    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        private readonly RepositoryItemTimeEdit vistaTimeProperties = new RepositoryItemTimeEdit();

        public RepositoryItemTimeEdit VistaTimeProperties { get { return vistaTimeProperties; } }
    }

    public class RepositoryItemPopupContainerEdit : RepositoryItemButtonEdit
    {
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        private ScrollBars scrollBars = ScrollBars.Vertical;
        private bool wordWrap = true;

        public ScrollBars ScrollBars
        {
            get { return scrollBars; }
            set
            {
                scrollBars = value;
                TextBox tb = OwnerEdit as TextBox;
                if (tb != null) tb.ScrollBars = value;
            }
        }

        public bool WordWrap
        {
            get { return wordWrap; }
            set
            {
                wordWrap = value;
                TextBoxBase tb = OwnerEdit as TextBoxBase;
                if (tb != null) tb.WordWrap = value;
            }
        }

        public bool AllowFocused { get; set; }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string caption;

        /// <summary>
        /// Raised when the user toggles a grid cell that uses these settings; sender is a CheckEdit
        /// holding the new state.
        /// </summary>
        public event EventHandler CheckedChanged;

        internal void RaiseCheckedChanged(bool isChecked)
        {
            if (CheckedChanged == null) return;
            using (var edit = new CheckEdit())
            {
                edit.Checked = isChecked;
                CheckedChanged(edit, EventArgs.Empty);
            }
        }

        /// <summary>The text beside the check box.</summary>
        public string Caption
        {
            get { return OwnerEdit != null ? OwnerEdit.Text : caption; }
            set
            {
                caption = value;
                if (OwnerEdit != null) OwnerEdit.Text = value;
            }
        }
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        private readonly RadioGroupItemCollection items = new RadioGroupItemCollection();
        private BorderStyles borderStyle;

        public RadioGroupItemCollection Items { get { return items; } }

        public BorderStyles BorderStyle
        {
            get { return borderStyle; }
            set
            {
                borderStyle = value;
                Panel panel = OwnerEdit as Panel;
                if (panel != null)
                    panel.BorderStyle = value == BorderStyles.NoBorder
                        ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            }
        }
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        private PictureSizeMode sizeMode;

        public PictureSizeMode SizeMode
        {
            get { return sizeMode; }
            set
            {
                sizeMode = value;
                PictureBox pb = OwnerEdit as PictureBox;
                if (pb == null) return;
                switch (value)
                {
                    case PictureSizeMode.Stretch: pb.SizeMode = PictureBoxSizeMode.StretchImage; break;
                    case PictureSizeMode.Squeeze: pb.SizeMode = PictureBoxSizeMode.Zoom; break;
                    default: pb.SizeMode = PictureBoxSizeMode.Normal; break;
                }
            }
        }
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
        private readonly FormatInfo displayFormat = new FormatInfo();
        private int minimum;
        private int maximum = 100;
        private int step = 10;

        private ProgressBar Bar { get { return OwnerEdit as ProgressBar; } }

        public int Minimum
        {
            get { return Bar != null ? Bar.Minimum : minimum; }
            set { minimum = value; if (Bar != null) Bar.Minimum = value; }
        }

        public int Maximum
        {
            get { return Bar != null ? Bar.Maximum : maximum; }
            set { maximum = value; if (Bar != null) Bar.Maximum = value; }
        }

        public int Step
        {
            get { return Bar != null ? Bar.Step : step; }
            set { step = value; if (Bar != null) Bar.Step = value; }
        }

        /// <summary>
        /// PercentView and ShowTitle are only stored in this stub; DevExpress draws the value as
        /// text on the bar when ShowTitle is set, as a percentage when PercentView is set.
        /// </summary>
        public bool PercentView { get; set; }

        public bool ShowTitle { get; set; }

        /// <summary>
        /// Only stored in this stub, so the bar keeps the system colour, unlike DevExpress, which
        /// fills the bar with this colour.
        /// </summary>
        public Color StartColor { get; set; }

        public FormatInfo DisplayFormat { get { return displayFormat; } }
    }

    public class RepositoryItemMarqueeProgressBar : RepositoryItem
    {
    }

    public class RepositoryItemZoomTrackBar : RepositoryItem
    {
        public ScrollThumbStyle ScrollThumbStyle { get; set; }
    }

    public class RepositoryItemRichTextEdit : RepositoryItem
    {
    }
}
