// Stand-in placeholder for the DevExpress namespace DevExpress.XtraBars.Ribbon, which the program imports but takes no
// type from: one empty type so the using compiles.
namespace DevExpress.XtraBars.Ribbon
{
    public static class RibbonPlaceholder
    {
    }
}
