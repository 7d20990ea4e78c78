// Stand-in for the DevExpress namespace DevExpress.XtraEditors.Controls (editor buttons, item
// collections, editor enums and event types), built on System.Windows.Forms. Only the members the
// program calls; the first member of an enum that backs a property is its unset value.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Combo }

    public enum BorderStyles { Default, NoBorder }

    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

    public enum PictureSizeMode { Clip, Squeeze, Stretch }

    /// <summary>A button shown at the right of a button editor.</summary>
    public class EditorButton
    {
        private readonly bool combo;

        public EditorButton()
        {
        }

        public EditorButton(ButtonPredefines kind)
        {
            combo = kind == ButtonPredefines.Combo;
        }

        internal string Glyph { get { return combo ? "\u25BC" : "..."; } }
    }

    public class EditorButtonCollection : List<EditorButton>
    {
        /// <summary>Raised when buttons are added; the owning editor shows them.</summary>
        internal event EventHandler Changed;

        public new void AddRange(IEnumerable<EditorButton> buttons)
        {
            base.AddRange(buttons);
            if (Changed != null) Changed(this, EventArgs.Empty);
        }
    }

    public class ButtonPressedEventArgs : EventArgs
    {
        private readonly EditorButton button;

        public ButtonPressedEventArgs(EditorButton button)
        {
            this.button = button;
        }

        public EditorButton Button { get { return button; } }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    /// <summary>The items of a combo box editor: the ComboBox's own items when the editor owns it,
    /// otherwise a plain list (repository items of grid columns and bar edits).</summary>
    public class ComboBoxItemCollection : IEnumerable
    {
        private IList list = new ArrayList();

        internal void Attach(ComboBox owner)
        {
            foreach (object o in list) owner.Items.Add(o);
            list = owner.Items;
        }

        public int Count { get { return list.Count; } }

        public object this[int index]
        {
            get { return list[index]; }
            set { list[index] = value; }
        }

        public int Add(object item) { return list.Add(item); }

        public void AddRange(ICollection items)
        {
            foreach (object o in items) list.Add(o);
        }

        public void Insert(int index, object item) { list.Insert(index, item); }

        public void Remove(object item) { list.Remove(item); }

        public void Clear() { list.Clear(); }

        public bool Contains(object item) { return list.Contains(item); }

        public int IndexOf(object item) { return list.IndexOf(item); }

        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }

    /// <summary>One choice of a radio group: a value and the text shown.</summary>
    public class RadioGroupItem
    {
        private readonly object value;
        private readonly string description;

        public RadioGroupItem(object value, string description)
        {
            this.value = value;
            this.description = description;
        }

        internal object Value { get { return value; } }

        internal string Description { get { return description; } }
    }

    public class RadioGroupItemCollection : List<RadioGroupItem>
    {
        internal event EventHandler Changed;

        public new void AddRange(IEnumerable<RadioGroupItem> items)
        {
            base.AddRange(items);
            if (Changed != null) Changed(this, EventArgs.Empty);
        }
    }

    /// <summary>An entry of an image list box: the value it stands for and its image.</summary>
    public class ImageListBoxItem
    {
        private object value;
        internal ListBox Owner;

        public ImageListBoxItem(object value, int imageIndex)
        {
            this.value = value;
            ImageIndex = imageIndex;
        }

        public object Value
        {
            get { return value; }
            set { this.value = value; Repaint(); }
        }

        private int imageIndex;

        public int ImageIndex
        {
            get { return imageIndex; }
            set { imageIndex = value; Repaint(); }
        }

        private void Repaint()
        {
            if (Owner != null && !Owner.IsDisposed) Owner.Invalidate();
        }

        public override string ToString()
        {
            return value == null ? string.Empty : value.ToString();
        }
    }

    /// <summary>The items of an image list box; they are the ListBox's own items.</summary>
    public class ImageListBoxItemCollection : IEnumerable
    {
        private readonly ListBox owner;

        internal ImageListBoxItemCollection(ListBox owner)
        {
            this.owner = owner;
        }

        public int Count { get { return owner.Items.Count; } }

        public ImageListBoxItem this[int index]
        {
            get { return (ImageListBoxItem)owner.Items[index]; }
        }

        /// <summary>Adds an entry; the first entry of a list is selected, as the list shows it.</summary>
        public int Add(object value, int imageIndex)
        {
            int index = owner.Items.Add(new ImageListBoxItem(value, imageIndex) { Owner = owner });
            if (owner.SelectedIndex < 0)
                owner.SelectedIndex = 0;
            return index;
        }

        public void Clear() { owner.Items.Clear(); }

        public IEnumerator GetEnumerator() { return owner.Items.GetEnumerator(); }
    }
}
