using System.Linq;
using System.Windows.Forms;

namespace MasterPlexPlus_EX.ExChart
{
    /// <summary>
    /// Interface that all charts use.
    /// </summary>
    public interface IEXChart
    {
        /// <summary>
        /// Updates the chart
        /// </summary>
        /// <param name="controller"></param>
        void UpdateChart(ExChartController controller);
        /// <summary>
        /// Gets the title of the chart
        /// </summary>
        /// <returns></returns>
        string GetChartTitle();
        /// <summary>
        /// Gets the name of the chart
        /// </summary>
        /// <returns></returns>
        string GetChartName();
        /// <summary>
        /// The Callback for a drag enter event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void DragEnter(object sender, DragEventArgs e);
        /// <summary>
        /// The callback for a drag drop event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void DoDragDrop(object sender, DragEventArgs e);

        
        /// <summary>
        /// Docks the chart to whatever it can. This is used because we do odd things with removing controls from the UI and recreating them.
        /// </summary>
        void DockFill();

        /// <summary>
        /// Callback to set the drag drop event of the parent
        /// </summary>
        DragEventHandler ParentDragDrop
        {
            get;
            set;
        }
        /// <summary>
        /// Callback to set the drag enter event of the parent.
        /// </summary>
        DragEventHandler ParentDragEnter
        {
            get;
            set;
        }

        /// <summary>
        /// Callback that tells the parent to use the parent dragdrop and enter events.
        /// </summary>
        Control MyParent
        {
            get;
            set;
        }

        /// <summary>
        /// Callback that tells the chart to send an update to the parent
        /// </summary>
        UpdateCallBack SendUpdate
        {
            get;
            set;
        }

    }
}
