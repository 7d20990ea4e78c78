// Stand-in for the DevExpress namespace DevExpress.XtraBars.Docking (dock manager and dock panels),
// built on System.Windows.Forms. The program only declares fields of these types.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Docking
{
    public class DockManager : Component
    {
    }

    public class DockPanel : Panel
    {
    }

    public class ControlContainer : Panel
    {
    }
}
