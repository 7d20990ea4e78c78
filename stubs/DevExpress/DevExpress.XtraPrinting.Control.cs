// Stand-in for the DevExpress.XtraPrinting.Control namespace (DevExpress printing), which is not to be
// had here. The code only imports the namespace and uses no type from it, so it holds a placeholder.
namespace DevExpress.XtraPrinting.Control
{
    public static class __Anchor_XtraPrintingControl { }
}
