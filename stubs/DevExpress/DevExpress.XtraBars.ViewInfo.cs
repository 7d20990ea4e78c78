// Stand-in for the DevExpress namespace DevExpress.XtraBars.ViewInfo (bar manager internals the
// program reaches by reflection), built on System.Windows.Forms. Only the members the program calls.
using System.Windows.Forms;

namespace DevExpress.XtraBars.ViewInfo
{
    /// <summary>Hover state of a bar manager; its timer delays the item tool tips.</summary>
    public class BarSelectionInfo
    {
        private Timer toolTipTimer;

        public Timer ToolTipTimer
        {
            get { return toolTipTimer ?? (toolTipTimer = new Timer()); }
        }
    }
}
