// Stand-in for the DevExpress namespace DevExpress.XtraLayout (layout item options), built on
// System.Windows.Forms. Only the members the program calls.
namespace DevExpress.XtraLayout
{
    public enum ItemDragDropMode { Default, Enable }
}
