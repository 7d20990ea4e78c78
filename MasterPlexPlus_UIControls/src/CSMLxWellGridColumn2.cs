using System.Windows.Forms;

namespace MasterPlexPlus_UIControls
{
    /// <summary>
    /// Column of CSMLxWellGrid2: every cell it creates is a CSMLxWellGridCell2.
    /// </summary>
    public class CSMLxWellGridColumn2 : DataGridViewColumn
    {
        public CSMLxWellGridColumn2()
            : base(new CSMLxWellGridCell2())
        {
            SortMode = DataGridViewColumnSortMode.NotSortable;
        }
    }

    /// <summary>
    /// Keys of the well fields CSMLxWellGridCell2 reads to draw group outlines: the well header
    /// and, inside it, the 1-based row and column, the well type and the group id.
    /// </summary>
    public enum WellKey
    {
        WellData = 27,
        Row = 256,
        Column = 257,
        SampleIndex = 21,
        WellGroup = 89
    }
}
