// Stand-in for the DevExpress.XtraGrid.Views.Grid.ViewInfo namespace (DevExpress WinForms), built on
// System.Windows.Forms: what GridView.CalcHitInfo finds under a point of the grid (a DataGridView
// hit test). Only the members the program calls.
namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridHitInfo
    {
        internal GridHitInfo()
        {
        }

        public GridHitTest HitTest { get; internal set; }
    }

    public enum GridHitTest
    {
        None,
        Column,
        RowCell
    }
}
