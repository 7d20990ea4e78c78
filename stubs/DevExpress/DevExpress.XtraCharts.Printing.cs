// Stand-in for the DevExpress.XtraCharts.Printing namespace (DevExpress WinForms charts), which is not
// to be had here. Written from the callers in this repository: only PrintSizeMode.Zoom is used
// (ChartControl.OptionsPrint.SizeMode). A printed chart is always zoomed to fit the page.
namespace DevExpress.XtraCharts.Printing
{
    public enum PrintSizeMode { Zoom }
}
