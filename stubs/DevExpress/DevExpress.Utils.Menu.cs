// Stand-in placeholder for the DevExpress namespace DevExpress.Utils.Menu, which the program imports but takes no
// type from: one empty type so the using compiles.
namespace DevExpress.Utils.Menu
{
    public static class UtilsMenuPlaceholder
    {
    }
}
