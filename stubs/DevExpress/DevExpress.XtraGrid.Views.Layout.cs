// Stand-in for the DevExpress.XtraGrid.Views.Layout namespace (DevExpress WinForms), built on
// System.Windows.Forms: the card view shows the bound records read-only in the GridControl's
// DataGridView, one row per card; the carousel and card options are kept as plain properties.
// Only the members the program calls.
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraLayout;

namespace DevExpress.XtraGrid.Views.Layout
{
    public class LayoutView : BaseView
    {
        public LayoutView()
        {
            OptionsBehavior = new LayoutViewOptionsBehavior();
            OptionsCarouselMode = new LayoutViewOptionsCarouselMode();
            OptionsHeaderPanel = new LayoutViewOptionsHeaderPanel();
            OptionsView = new LayoutViewOptionsView();
            CardCaptionFormat = "";
        }

        /// <summary>Caption of a card, e.g. "Event [{0} of {1}]" (record number and count).</summary>
        public string CardCaptionFormat { get; set; }
        public LayoutViewCard TemplateCard { get; set; }
        public LayoutViewOptionsBehavior OptionsBehavior { get; private set; }
        public LayoutViewOptionsCarouselMode OptionsCarouselMode { get; private set; }
        public LayoutViewOptionsHeaderPanel OptionsHeaderPanel { get; private set; }
        public LayoutViewOptionsView OptionsView { get; private set; }

        public int FocusedRowHandle
        {
            get { return focused; }
            set { FocusRow(value); }
        }

        internal override void ConfigureGrid(DataGridView g)
        {
            base.ConfigureGrid(g);
            g.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
        }
    }

    public class LayoutViewOptionsBehavior
    {
        internal LayoutViewOptionsBehavior()
        {
            Editable = true;
        }

        public bool Editable { get; set; }
    }

    public class LayoutViewOptionsCarouselMode
    {
        internal LayoutViewOptionsCarouselMode()
        {
        }

        public float BottomCardAlphaLevel { get; set; }
        public float BottomCardScale { get; set; }
        public int CardCount { get; set; }
        public int FrameCount { get; set; }
        public int FrameDelay { get; set; }
        public float RollAngle { get; set; }
    }

    public class LayoutViewOptionsHeaderPanel
    {
        internal LayoutViewOptionsHeaderPanel()
        {
        }

        public bool EnableCustomizeButton { get; set; }
        public bool ShowCustomizeButton { get; set; }
        public bool ShowPanButton { get; set; }
    }

    public class LayoutViewOptionsView
    {
        internal LayoutViewOptionsView()
        {
        }

        /// <summary>
        /// Carousel is the only mode in this stub, so it is also the value a new options object
        /// reports. Whatever is set here, the records stay one row per card in the grid. In
        /// DevExpress, each view mode lays the cards out its own way.
        /// </summary>
        public LayoutViewMode ViewMode { get; set; }
    }

    public enum LayoutViewMode
    {
        Carousel
    }

    /// <summary>The template card of a LayoutView: settings only.</summary>
    public class LayoutViewCard : Component, ISupportInitialize
    {
        public LayoutViewCard()
        {
            OptionsCustomization = new LayoutViewCardOptionsCustomization();
        }

        public bool AllowHide { get; set; }
        public string CustomizationFormText { get; set; }
        public GroupElementLocation ExpandButtonLocation { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
        public LayoutViewCardOptionsCustomization OptionsCustomization { get; private set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class LayoutViewCardOptionsCustomization
    {
        internal LayoutViewCardOptionsCustomization()
        {
        }

        public ItemDragDropMode AllowDrag { get; set; }
        public ItemDragDropMode AllowDrop { get; set; }
    }
}
