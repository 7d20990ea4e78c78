// Stand-in for the DevExpress namespace DevExpress.Data (data sorting), built on
// System.Windows.Forms. Only the members the program calls.
namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
}
