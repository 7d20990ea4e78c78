using System;
using System.Collections.Generic;
using MasterPlexPlus_EX.Dashboard;

namespace MasterPlexPlus_EX.ExChart
{
    /// <summary>
    /// Callback for updating all charts
    /// </summary>
    public delegate void UpdateCallBack();

    
    /// <summary>
    /// Chart Manager for handling the maintenance of all charts.
    /// </summary>
    public class ExChartManager
    {
        
        #region Members

        /// <summary>
        /// Public and never set here, so charts receive whatever the owner assigns, possibly null.
        /// </summary>
        public ExChartController mController;

        //dictionary of charts that can be attached
        private Dictionary<string, IEXChart> mCharts;
        //dictionary of chart names to chart creation methods.
        private Dictionary<string, Type> mConstructors;
        //the 3 current charts that are being displayed
        private IEXChart[] mCurCharts = new IEXChart[3];
        private System.Windows.Forms.DragEventHandler ParentDragDrop;
        private System.Windows.Forms.DragEventHandler ParentDragEnter;
        private UpdateCallBack SendUpdate;


        #endregion

        #region Methods
        /// <summary>
        /// Creates a chart manager
        /// </summary>
        /// <param name="updatecharts"></param>
        /// <param name="parentDragDrop"></param>
        /// <param name="parentDragEnter"></param>
        public ExChartManager(UpdateCallBack updatecharts, System.Windows.Forms.DragEventHandler parentDragDrop, System.Windows.Forms.DragEventHandler parentDragEnter)
        {
            mCharts = new Dictionary<string, IEXChart>();
            this.SendUpdate = updatecharts;
            this.ParentDragDrop = parentDragDrop;
            this.ParentDragEnter = parentDragEnter;
            mConstructors = new Dictionary<string, Type>();
            

        }

        /// <summary>
        /// Adds a chart type to the chart manager.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="chart"></param>
        public void AddChartTypes(string name, Type chart)
        {
            // Throws if the name is already registered.
            mConstructors.Add(name, chart);
        }

        /// <summary>
        /// Adds a chart class to the chart manager.
        /// </summary>
        /// <param name="chart"></param>
        public void AddChart(IEXChart chart)
        {
            //setup the callbacks
            chart.ParentDragDrop=ParentDragDrop;
            chart.ParentDragEnter=ParentDragEnter;
            chart.SendUpdate=SendUpdate;
            // Charts are keyed by name, so adding a second chart with the same name throws.
            mCharts.Add(chart.GetChartName(), chart);
        }

        /// <summary>
        /// Does the chart updates for all current charts.
        /// </summary>
        public void UpdateCharts()
        {
            //go through and call update for each one
            foreach (IEXChart curchart in mCurCharts)
            {
                //if one of the charts is not null, call its update.
                if (curchart != null)
                {
                    curchart.UpdateChart(this.mController);
                }
            }
        }

        /// <summary>
        /// Gets all of the current chart names.
        /// </summary>
        /// <returns></returns>
        public List<string> getChartNames()
        {
            List<string> chartnames = new List<string>();
            // Names come from the registered types in dictionary order, not from the placed
            // charts.
            foreach (KeyValuePair<string, Type> kvpair in mConstructors)
            {
                chartnames.Add(kvpair.Key);
            }
            return chartnames;
        }

        /// <summary>
        /// Sets a chart at a position.
        /// </summary>
        /// <param name="position"></param>
        /// <param name="name"></param>
        /// <param name="dragDrop"></param>
        public void setChart(int position, string name, System.Windows.Forms.DragEventHandler dragDrop)
        {
            // The chart type needs a public parameterless constructor; an unknown name throws
            // KeyNotFoundException.
            IEXChart chart = mConstructors[name].GetConstructor(new Type[] { }).Invoke(null) as IEXChart;
            chart.SendUpdate=this.SendUpdate;
            // Only the drop handler is set here; ParentDragEnter stays at the chart's default.
            chart.ParentDragDrop= dragDrop;
            // Overwrites any chart already in the slot without detaching it.
            mCurCharts[position] = chart;

        }
        /// <summary>
        /// Returns the chart at the specified position.
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public IEXChart getChart(int position)
        {
            return mCurCharts[position];
        }

        #endregion

    }
}
