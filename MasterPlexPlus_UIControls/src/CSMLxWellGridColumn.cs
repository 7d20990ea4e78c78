using System.Windows.Forms;

namespace MasterPlexPlus_UIControls
{
    /// <summary>
    /// Column of the well grid: every cell it creates is a CSMLxWellGridCell. The header text is
    /// set by the grid.
    /// </summary>
    public class CSMLxWellGridColumn : DataGridViewColumn
    {
        public CSMLxWellGridColumn()
            : base(new CSMLxWellGridCell())
        {
            SortMode = DataGridViewColumnSortMode.NotSortable;
        }
    }
}
