// Stand-in for the DevExpress.XtraGrid.Views.BandedGrid namespace (DevExpress WinForms), built on
// System.Windows.Forms. The program only imports this namespace; the placeholder keeps the using
// valid.
namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public static class __Anchor_XtraGridViewsBandedGrid
    {
    }
}
