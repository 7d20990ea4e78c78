// Stand-in for the DevExpress.XtraGrid.Views.Layout.ViewInfo namespace (DevExpress WinForms), built
// on System.Windows.Forms. The program only imports this namespace; the placeholder keeps the using
// valid.
namespace DevExpress.XtraGrid.Views.Layout.ViewInfo
{
    public static class __Anchor_XtraGridViewsLayoutViewInfo
    {
    }
}
