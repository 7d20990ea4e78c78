// Stand-in for the DevExpress.XtraCharts.UI namespace (DevExpress WinForms charts), which is not to be
// had here. The code only imports the namespace and uses no type from it, so it holds a placeholder.
namespace DevExpress.XtraCharts.UI
{
    public static class __Anchor_XtraChartsUI { }
}
