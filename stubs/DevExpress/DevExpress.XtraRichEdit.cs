// Stand-in placeholder for the DevExpress namespace DevExpress.XtraRichEdit, which the program imports but takes no
// type from: one empty type so the using compiles.
namespace DevExpress.XtraRichEdit
{
    public static class XtraRichEditPlaceholder
    {
    }
}
