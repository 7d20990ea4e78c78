using System;
using System.Collections.Generic;
using DevExpress.XtraCharts;

namespace MasterPlexPlus_Chart
{
    /// <summary>
    /// Raised by the view with the user's current choice.
    /// </summary>
    public delegate void PropertyChanged(object sender, AppSettings settings);

    /// <summary>
    /// Raised by the view with the charts it shows now, by name.
    /// </summary>
    public delegate void ChartsGenerated(object sender, Dictionary<string, ChartControl> charts);

    /// <summary>
    /// What the view reports: the user's choice.
    /// </summary>
    public class AppSettings
    {
        public AppSettings()
        {
            Wells = new Dictionary<int, string>();
            Analytes = new List<string>();
        }

        /// <summary>
        /// The picked wells, well id to name, in well id order.
        /// </summary>
        public Dictionary<int, string> Wells { get; set; }

        public string ChartType { get; set; }

        /// <summary>
        /// The checked analytes, in list order.
        /// </summary>
        public List<string> Analytes { get; set; }

        /// <summary>
        /// The first checked analyte (the only one when the analytes are radio choices).
        /// </summary>
        public string SingleAnalyte { get; set; }

        public string DataType { get; set; }

        public bool? ReplicateView { get; set; }

        /// <summary>
        /// The chart the controller clones for every chart it builds; it holds one series whose
        /// view the built series copy.
        /// </summary>
        public ChartControl Chart { get; set; }
    }
}
