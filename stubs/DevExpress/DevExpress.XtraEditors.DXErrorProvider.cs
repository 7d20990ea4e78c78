// Stand-in placeholder for the DevExpress namespace DevExpress.XtraEditors.DXErrorProvider, which the program imports but takes no
// type from: one empty type so the using compiles.
namespace DevExpress.XtraEditors.DXErrorProvider
{
    public static class DXErrorProviderPlaceholder
    {
    }
}
