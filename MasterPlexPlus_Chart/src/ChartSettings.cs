using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.XtraCharts;

namespace MasterPlexPlus_Chart
{
    /// <summary>
    /// What a controller gives the view: the lists to choose from, which selectors are enabled and
    /// the charts to show.
    /// </summary>
    public class ChartSettings
    {
        public ChartSettings()
        {
            IsAnalyteSelectorEnabled = true;
            IsAnalyteRadioEnabled = false;
            IsMiniPlateEnabled = true;
            IsReplicateEnabled = true;
            NeedsUpdateCharts = false;
            Rows = 8;
            Columns = 12;
            Analytes = new List<string>();
            ChartTypes = new List<string>();
            DataTypes = new List<string>();
            Wells = new Dictionary<int, string>();
            Groups = new Dictionary<int, Color>();
            AQSColors = new Dictionary<int, Color>();
            Charts = new List<ChartControl>();
        }

        /// <summary>
        /// Analytes can be checked at all.
        /// </summary>
        public bool IsAnalyteSelectorEnabled { get; set; }

        /// <summary>
        /// Only one analyte can be checked at a time (it becomes AppSettings.SingleAnalyte).
        /// </summary>
        public bool IsAnalyteRadioEnabled { get; set; }

        public bool IsMiniPlateEnabled { get; set; }

        public bool IsReplicateEnabled { get; set; }

        /// <summary>
        /// The view replaces the charts it shows with Charts.
        /// </summary>
        public bool NeedsUpdateCharts { get; set; }

        public int Rows { get; set; }

        public int Columns { get; set; }

        public List<string> Analytes { get; set; }

        public List<string> ChartTypes { get; set; }

        public List<string> DataTypes { get; set; }

        /// <summary>
        /// Well id (ComponentsToID numbering, 1 = first row, first column) to the well's name.
        /// Positions without an entry hold no well and cannot be picked.
        /// </summary>
        public Dictionary<int, string> Wells { get; set; }

        /// <summary>
        /// Well id to the colour of its group type; Color.Empty leaves the well plain.
        /// </summary>
        public Dictionary<int, Color> Groups { get; set; }

        /// <summary>
        /// Well id to the colour of its analyte (single-analyte wells), marked in the well.
        /// </summary>
        public Dictionary<int, Color> AQSColors { get; set; }

        public List<ChartControl> Charts { get; set; }
    }
}
