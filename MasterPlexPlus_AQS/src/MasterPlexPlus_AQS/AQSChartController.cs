using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using MasterPlexPlus_Chart;
using FactoryProduct;
using DevExpress.XtraCharts;
using DevExpress.XtraPrinting;
using FactoryProduct.FenleLinData;

namespace MasterPlexPlus_AQS
{
    /// <summary>
    /// m_View, m_Plate, m_DataTypes and chartSettings are not declared in this class, so they come
    /// from ChartController. Every method here reads plate data by numeric child keys, either
    /// passed directly or looked up in m_DataTypes.
    /// </summary>
    class AQSChartController : ChartController 
    {
        /// <summary>
        /// Maps a bead name to a packed ARGB integer. AddWells reads it to colour each well by its
        /// analyte. It may be null, and AddWells checks for that before any lookup.
        /// </summary>
        Dictionary<string, int> m_AnalyteColors;
        /// <summary>
        /// The order of the Init calls matters. chartSettings must exist before the Init methods
        /// write to it, and InitAddDataTypes must run before AddWells because AddWells reads
        /// m_DataTypes["SingleBID"] for every well.
        /// </summary>
        public AQSChartController( ChartView m_View,FenleLinPlate m_Plate, Dictionary<string,int> analyteColors )
        {
            this.m_View = m_View;
            this.m_Plate = m_Plate;
            // The constructor allocates a fresh map here. InitAddDataTypes clears it and refills
            // it with the display names and the internal "SingleBID" entry.
            m_DataTypes = new Dictionary<string, int>();
            m_AnalyteColors = analyteColors;
            chartSettings = new ChartSettings();  // created with default values.
            // These flags are only the starting UI state. m_View_OnPropertyChanged rewrites the
            // selector, replicate and mini-plate flags every time the chart type changes.
            chartSettings.IsAnalyteRadioEnabled = false;
            chartSettings.IsMiniPlateEnabled = true;
            chartSettings.IsReplicateEnabled = true;
            // Rows and Columns copy the plate's own dimensions into the settings the view
            // receives, rather than using any fixed plate size.
            chartSettings.Rows = m_Plate.RowsCount;
            chartSettings.Columns = m_Plate.ColsCount;

            InitAddAnalytes();
            InitAddChartTypes();
            // Must precede AddWells. Without the "SingleBID" entry added in InitAddDataTypes, the
            // m_DataTypes lookup inside AddWells would throw KeyNotFoundException.
            InitAddDataTypes();
            AddWells();

            //Settings Updated, Set status variables if needed.
            chartSettings.NeedsUpdateCharts = false;

            // Update the view.
            if (m_View != null)
            {
                // The view receives the same chartSettings instance that the handler later mutates
                // and passes back through UpdateView.
                m_View.Initialize(chartSettings);
            }

            // The handler is attached only after Initialize. From then on, chart rebuilding
            // happens solely through this event.
            m_View.OnPropertyChanged += new PropertyChanged(m_View_OnPropertyChanged);
        }

        /// <summary>
        /// Walks the plate's bead info array in index order and adds each bead's name, read from
        /// leaf key 18, to chartSettings.Analytes, skipping names already present. For example,
        /// beads named A, B, A give Analytes [A, B].
        /// </summary>
        protected override void InitAddAnalytes()
        {
            for (int i = 0; i < m_Plate.BeadInfoArray.GetSize(); i++)
            {
                Component bead = m_Plate.BeadInfoArray.GetChild(i);
                // The child under key 18 is cast to Leaf, so a bead whose key 18 child is not a
                // Leaf throws InvalidCastException here.
                String beadName = ((Leaf)bead.GetChildByKey(18)).Value.ToString();
                if (!chartSettings.Analytes.Contains(beadName))
                {
                    chartSettings.Analytes.Add(beadName);
                }
            }
        }

        /// <summary>
        /// These five strings are the dispatch keys for the switch statements in
        /// m_View_OnPropertyChanged, PreProcessCharts and GenerateChart. Renaming one here requires
        /// the same change in all three. The list is not cleared first, so each call appends the
        /// five names again.
        /// </summary>
        protected override void InitAddChartTypes()
        {
            chartSettings.ChartTypes.Add("Wells");
            chartSettings.ChartTypes.Add("Wells by Analyte");
            chartSettings.ChartTypes.Add("Wells per Analyte");
            chartSettings.ChartTypes.Add("Group by Analyte");
            chartSettings.ChartTypes.Add("Group by Sample name");
        }

        /// <summary>
        /// Rebuilds the data-type tables from scratch. The MFI name, returned by AQSStrings.GetMFI,
        /// depends on the plate's normalization flag, and that name and Concentration map to the
        /// leaf keys used to read a bead's value.
        /// </summary>
        protected override void InitAddDataTypes()
        {
            m_DataTypes.Clear();
            chartSettings.DataTypes.Clear();
            // The flag is read from leaf 1048617 under plate child 2. GenerateChart reads the same
            // leaf, so the MFI name it compares against matches the key stored here.
            bool isNormalized = Convert.ToBoolean(((Leaf)m_Plate.GetChildByKey(2).GetChildByKey(1048617)).Value);
            m_DataTypes.Add(AQSStrings.GetMFI(isNormalized), 14);
            m_DataTypes.Add(AQSStrings.Concentration, 1048580);
            // Only the two entries present at this point are copied into chartSettings.DataTypes,
            // the list the view offers to the user.
            foreach (KeyValuePair<string, int> kv in m_DataTypes)
            {
                chartSettings.DataTypes.Add(kv.Key);
            }
            // "SingleBID" is added after the copy loop. That keeps it out of the user's data-type
            // list while still giving every method a single key for reading a well's bead index
            // from well child 27.
            m_DataTypes.Add("SingleBID", 1048640);
        }

        /// <summary>
        /// Rebuilds Wells and Groups, both keyed by well ID, from the plate's well array, and adds
        /// analyte colours to AQSColors. AQSColors is not cleared here. For each key, the first
        /// well seen wins, so a repeated well ID keeps its first address and colours.
        /// </summary>
        protected override void AddWells()
        {
            chartSettings.Wells.Clear();
            chartSettings.Groups.Clear();
            FenleLinUtils utils = new FenleLinUtils(m_Plate);
            for (int i = 0; i < m_Plate.WellArray.GetSize(); i++)
            {
                Component well = m_Plate.WellArray.GetChild(i);
                // Well child 27 holds the well-level leaves used below, including the bead index
                // stored under the "SingleBID" key.
                Component dataFlo = well.GetChildByKey(27);
                // The well ID from leaf 24 is the key for all three settings maps filled in this
                // loop.
                int wellID = Convert.ToInt32(((Leaf)well.GetChildByKey(24)).Value);
                // beadID is used below as an index into m_Plate.BeadInfoArray. The plate's bead
                // info must therefore have a child at every index that a well records.
                int beadID = Convert.ToInt32(((Leaf)dataFlo.GetChildByKey(m_DataTypes["SingleBID"])).Value);
                Component dataFlocPlex = well.GetChildByKey(10);
                Component beadInfo = dataFlocPlex.GetChild(beadID);
                // The address string from leaf 20 is what the view shows for the well ID in
                // chartSettings.Wells.
                String wellAddr = ((Leaf)well.GetChildByKey(20)).Value.ToString();
                if (!chartSettings.Wells.ContainsKey(wellID))
                {
                    chartSettings.Wells.Add(wellID, wellAddr);
                }
                // The group index is parsed from the text of leaf 21. int.Parse throws
                // FormatException if that text is not an integer.
                int groupIndex = int.Parse(((Leaf)well.GetChildByKey(21)).Value.ToString());
                Color c = Color.Empty;
                // Group indices 1 to 5 each get a fixed RGB colour. For example, 3 gives (251,
                // 221, 49). Any other value, such as 0 or 6, leaves Color.Empty, which is still
                // stored in Groups.
                switch (groupIndex)
                {
                    case 1:
                        c = Color.FromArgb(45, 150, 255);
                        break;
                    case 2:    
                        c = Color.FromArgb(67, 233,137);
                        break;
                    case 4:
                        c = Color.FromArgb(170, 173, 126);
                        break;
                    case 3:
                        c = Color.FromArgb(251,221,49);
                        break;
                    case 5:
                        c = Color.FromArgb(232,158,85);
                        break;
                    default:
                        break;
                }
                if (!chartSettings.Groups.ContainsKey(wellID))
                {
                    chartSettings.Groups.Add(wellID, c);
                }
                // The bead name comes from the same leaf key 18 that InitAddAnalytes reads, so it
                // matches the names in chartSettings.Analytes and the keys a caller uses in
                // m_AnalyteColors.
                String beadName = ((Leaf)m_Plate.BeadInfoArray.GetChild(beadID).GetChildByKey(18)).Value.ToString();
                // Wells whose analyte has no entry in m_AnalyteColors, or any well when the map is
                // null, get no AQSColors entry at all, rather than a default colour.
                if(m_AnalyteColors != null && m_AnalyteColors.ContainsKey(beadName))
                {
                    if (!chartSettings.AQSColors.ContainsKey(wellID))
                    {
                        // Color.FromArgb(int) unpacks the integer as 0xAARRGGBB. For example,
                        // 0xFFFF0000 is opaque red, while 0x00FF0000 has alpha 0 and is fully
                        // transparent.
                        chartSettings.AQSColors.Add(wellID, Color.FromArgb(m_AnalyteColors[beadName]));
                    }
                }
            }
        }

        /// <summary>
        /// Runs on every view property change. It rebuilds the charts from the incoming settings,
        /// adjusts the UI flags for the chart type, and pushes chartSettings back to the view.
        /// </summary>
        protected override void m_View_OnPropertyChanged(object sender, AppSettings settings)
        {
            // Charts are rebuilt when some well is selected; with no wells the chart list is emptied.
            if (settings.Wells.Count > 0)
            {
                // PreProcessCharts clears chartSettings.Charts itself before adding new charts, so
                // both branches leave an up-to-date list.
                PreProcessCharts(settings);
            }
            else
                chartSettings.Charts.Clear();
            // The three well-based chart types hide the analyte selector and allow the replicate
            // toggle. The two group-based types show the selector and disable the replicate toggle
            // and the analyte radio. An unknown type leaves the flags as they were.
            switch (settings.ChartType)
            {
                case "Wells by Analyte":
                case "Wells per Analyte":
                    chartSettings.IsAnalyteSelectorEnabled = false;
                    chartSettings.IsReplicateEnabled = true;
                    chartSettings.IsMiniPlateEnabled = true;
                    break;
                case "Wells":
                    chartSettings.IsAnalyteSelectorEnabled = false;
                    chartSettings.IsReplicateEnabled = true;
                    chartSettings.IsMiniPlateEnabled = true;
                    break;
                case "Group by Analyte":
                    chartSettings.IsAnalyteSelectorEnabled = true;
                    chartSettings.IsAnalyteRadioEnabled = false;
                    chartSettings.IsReplicateEnabled = false;
                    chartSettings.IsMiniPlateEnabled = true;
                    break;
                case "Group by Sample name":
                    chartSettings.IsAnalyteSelectorEnabled = true;
                    chartSettings.IsAnalyteRadioEnabled = false;
                    chartSettings.IsReplicateEnabled = false;
                    chartSettings.IsMiniPlateEnabled = true;
                    break;
                default:
                    break;
            }
            // Set after the charts are rebuilt, so the view sees both the new Charts list and the
            // instruction to redraw it in the same UpdateView call.
            chartSettings.NeedsUpdateCharts = true;

            // Update the view.
            if (m_View != null)
            {
                m_View.UpdateView(chartSettings);
            }
        }

        /// <summary>
        /// Converts the selected wells into chart data. Each chart type has a replicate and a
        /// non-replicate branch, except the two group types, which ignore the replicate setting.
        /// Each branch clones settings.Chart once per chart it adds and passes GenerateChart an
        /// ArrayList whose first element is always the data-type name.
        /// </summary>
        protected override void PreProcessCharts(AppSettings settings)
        {
            FenleLinUtils utils = new FenleLinUtils(m_Plate);
            List<ChartControl> echarts = new List<ChartControl>();
            Dictionary<string, ArrayList> wells;
            Dictionary<string, ArrayList> groups;
            // GetWellStrAddr yields strings of the form "row,col". Every branch below splits on
            // the comma and adds one to each index before calling ComponentsToID. For example,
            // "2,5" becomes ComponentsToID(3, 6).
            List<string> selectWells = GetWellStrAddr(settings.Wells);
            List<string> analytes = settings.Analytes;
            List<string> selectAnalytes;
            ChartControl chart;
            ArrayList list;
            string dataType = settings.DataType;
            string chartType = settings.ChartType;
            string analyte = "";
            // The replicate flag is read once and forwarded to GenerateChart. The branches test
            // settings.ReplicateView.Value again, which gives the same value.
            bool isReplicate = settings.ReplicateView.Value;
            chartSettings.Charts.Clear();
            // In the three well-based cases, the non-replicate branch ends with a break inside its
            // if block. The code that follows that block is therefore the replicate branch.
            switch (chartType)
            {
                // Non-replicate path: one chart whose args are [dataType, bead name to wells,
                // selected analytes]. Wells whose analyte is not in settings.Analytes are dropped.
                case "Wells by Analyte":
                    if (!settings.ReplicateView.Value)
                    {
                        chart = settings.Chart.Clone() as ChartControl;
                        list = new ArrayList();
                        selectAnalytes = new List<string>();
                        wells = new Dictionary<string, ArrayList>();
                        // This assignment makes selectAnalytes refer to the same list object as
                        // settings.Analytes. The empty list created just above is discarded.
                        selectAnalytes = analytes;

                        for (int i = 0; i < selectWells.Count; i++)
                        {
                            String[] s_well = selectWells[i].ToString().Split(',');
                            int row = Convert.ToInt32(s_well[0]);
                            int col = Convert.ToInt32(s_well[1]);
                            Component well = m_Plate.GetWell(utils.ComponentsToID(row + 1, col + 1));
                            // The bead index is read from well child 27 under the "SingleBID" key
                            // and then used as an index into BeadInfoArray to get the analyte
                            // name.
                            int beadID = Convert.ToInt32(((Leaf)well.GetChildByKey(27).GetChildByKey(m_DataTypes["SingleBID"])).Value);
                            FenleLinBeadInfo bead = m_Plate.BeadInfoArray.GetChild(beadID) as FenleLinBeadInfo;
                            if (selectAnalytes.Contains(bead.BeadName))
                            {
                                // The first selected well of an analyte creates its list. Later
                                // wells append to it, so each list keeps the order in which the
                                // wells were selected.
                                if (!wells.ContainsKey(bead.BeadName))
                                {
                                    wells[bead.BeadName] = new ArrayList();
                                    wells[bead.BeadName].Add(well);
                                }
                                else
                                {
                                    wells[bead.BeadName].Add(well);
                                }
                            }
                        }
                        list.Add(dataType);
                        list.Add(wells);
                        list.Add(selectAnalytes);
                        GenerateChart(chart, list, chartType, isReplicate);
                        chartSettings.Charts.Add(chart);
                        break;
                    }
                    // Replicate path: reWellGroup maps bead name to group name to either a well or
                    // a Calculate result. Selected wells are not filtered by settings.Analytes
                    // here. Every bead seen gets an entry, even if none of its wells resolves to a
                    // group.
                    chart = settings.Chart.Clone() as ChartControl;
                    list = new ArrayList();

                    Dictionary<string, Dictionary<string, object>> reWellGroup = new Dictionary<string, Dictionary<string, object>>();
                    for (int i = 0; i < selectWells.Count; i++)
                    {
                        String[] s_well = selectWells[i].ToString().Split(',');
                        int row = Convert.ToInt32(s_well[0]);
                        int col = Convert.ToInt32(s_well[1]);
                        Component well = m_Plate.GetWell(utils.ComponentsToID(row + 1, col + 1));
                        int beadID = Convert.ToInt32(((Leaf)well.GetChildByKey(27).GetChildByKey(m_DataTypes["SingleBID"])).Value);
                        var beadInfo = m_Plate.BeadInfoArray.GetChild(beadID) as FenleLinBeadInfo;
                        if (!reWellGroup.ContainsKey(beadInfo.BeadName))
                        {
                            reWellGroup.Add(beadInfo.BeadName, new Dictionary<string, object>());
                        }
                        // The replicate ID and group ID both come from well child 27, keys 89 and
                        // 21. m_View.Utility.GetGroup uses them to find the group component, and a
                        // null result skips the well.
                        int replicateID = Convert.ToInt32(((Leaf)well.GetChildByKey(27).GetChildByKey(89)).Value);
                        int groupID = Convert.ToInt32(((Leaf)well.GetChildByKey(27).GetChildByKey(21)).Value);
                        Component group = m_View.Utility.GetGroup(m_Plate, groupID, replicateID);
                        if (group != null)
                        {
                            string groupName = ((Leaf)group.GetChildByKey(87).GetChildByKey(88)).Value.ToString();
                            // Wells with an empty group name are skipped. Within one analyte, only
                            // the first well of each group name is kept, so its replicates add no
                            // further points.
                            if (!groupName.Equals("") && !reWellGroup[beadInfo.BeadName].ContainsKey(groupName))
                            {
                                // For "Count", the stored value is what Calculate returns.
                                // GenerateChart reads element 0 of it as the value and element 1
                                // as the error. For other data types, the well itself is stored
                                // and GenerateChart reads its leaves.
                                if (dataType.Equals("Count"))
                                {
                                    reWellGroup[beadInfo.BeadName].Add(groupName, Calculate(group, beadID, m_DataTypes[dataType]));
                                }
                                else
                                {
                                    reWellGroup[beadInfo.BeadName].Add(groupName, well);
                                }
                            }
                        }
                    }
                    list.Add(dataType);
                    list.Add(reWellGroup);
                    GenerateChart(chart, list, chartType, isReplicate);
                    // The name is set after GenerateChart, which does not change chart.Name, so it
                    // is the chart's final name.
                    chart.Name = "Chart for groups";
                    chartSettings.Charts.Add(chart);
                    break;
                // Non-replicate path: wells are bucketed by bead name with no analyte filter. One
                // chart is cloned per bead, with args [dataType, bead name, ArrayList of wells].
                case "Wells per Analyte":
                    if (!settings.ReplicateView.Value)
                    {
                        wells = new Dictionary<string, ArrayList>();
                        list = new ArrayList();
                        foreach (string wellAddr in selectWells)
                        {
                            String[] s_well = wellAddr.Split(',');
                            int row = Convert.ToInt32(s_well[0]);
                            int col = Convert.ToInt32(s_well[1]);
                            Component well = m_Plate.GetWell(utils.ComponentsToID(row + 1, col + 1));
                            int beadID = Convert.ToInt32(((Leaf)well.GetChildByKey(27).GetChildByKey(m_DataTypes["SingleBID"])).Value);
                            FenleLinBeadInfo beadInfo = m_Plate.BeadInfoArray.GetChild(beadID) as FenleLinBeadInfo;
                            string beadName = beadInfo.BeadName;
                            if (wells.ContainsKey(beadName))
                            {
                                wells[beadName].Add(well);
                            }
                            else
                            {
                                wells.Add(beadName, new ArrayList());
                                wells[beadName].Add(well);
                            }
                        }
                        foreach (KeyValuePair<string, ArrayList> kv in wells)
                        {
                            chart = settings.Chart.Clone() as ChartControl;
                            list = new ArrayList();
                            list.Add(dataType);
                            list.Add(kv.Key);
                            list.Add(kv.Value);
                            GenerateChart(chart, list, chartType, isReplicate);
                            chart.Name = "Chart for groups";
                            chartSettings.Charts.Add(chart);
                        }
                        break;
                    }
                    // Replicate path: a first pass collects the distinct bead names of the
                    // selected wells in selection order. A second pass rescans all selected wells
                    // for each name, so the work is analytes times wells. The result is one chart
                    // per analyte, with args [dataType, name, group name to values].
                    chart = settings.Chart.Clone() as ChartControl;
                    list = new ArrayList();
                    selectAnalytes = new List<string>();
                    foreach (string wellAddr in selectWells)
                    {
                        String[] s_well = wellAddr.Split(',');
                        int row = Convert.ToInt32(s_well[0]);
                        int col = Convert.ToInt32(s_well[1]);
                        Component well = m_Plate.GetWell(utils.ComponentsToID(row + 1, col + 1));
                        int beadID = Convert.ToInt32(((Leaf)well.GetChildByKey(27).GetChildByKey(m_DataTypes["SingleBID"])).Value);
                        FenleLinBeadInfo beadInfo = m_Plate.BeadInfoArray.GetChild(beadID) as FenleLinBeadInfo;
                        if (!selectAnalytes.Contains(beadInfo.BeadName))
                        {
                            selectAnalytes.Add(beadInfo.BeadName);
                        }
                    }
                    foreach (string analyteName in selectAnalytes)
                    {
                        groups = new Dictionary<string, ArrayList>();
                        foreach (string wellAddr in selectWells)
                        {
                            String[] s_well = wellAddr.Split(',');
                            int row = Convert.ToInt32(s_well[0]);
                            int col = Convert.ToInt32(s_well[1]);
                            Component well = m_Plate.GetWell(utils.ComponentsToID(row + 1, col + 1));
                            int beadID = Convert.ToInt32(((Leaf)well.GetChildByKey(27).GetChildByKey(m_DataTypes["SingleBID"])).Value);
                            FenleLinBeadInfo beadInfo = m_Plate.BeadInfoArray.GetChild(beadID) as FenleLinBeadInfo;
                            if (beadInfo.BeadName.Equals(analyteName))
                            {
                                int replicateID = Convert.ToInt32(((Leaf)well.GetChildByKey(27).GetChildByKey(89)).Value);
                                // Unlike the other replicate paths, which read key 21 under well
                                // child 27, this group ID is parsed from the well's own leaf 21,
                                // the same leaf AddWells reads.
                                int groupID = int.Parse(((Leaf)well.GetChildByKey(21)).Value.ToString());
                                Component group = m_View.Utility.GetGroup(m_Plate, groupID, replicateID);
                                if (group != null)
                                {
                                    string groupName = ((Leaf)group.GetChildByKey(87).GetChildByKey(88)).Value.ToString();
                                    // Only the first well of each group name is kept for the
                                    // analyte. Empty group names are not filtered out in this
                                    // path, so they become a group keyed by the empty string.
                                    if (!groups.ContainsKey(groupName))
                                    {
                                        ArrayList group_Values;
                                        if (dataType.Equals("Count"))
                                        {
                                            group_Values = Calculate(group, beadID, m_DataTypes[dataType]);
                                        }
                                        else
                                        {
                                            group_Values = new ArrayList();
                                            group_Values.Add(well);
                                        }
                                        groups.Add(groupName, group_Values);
                                    }
                                }
                            }
                        }
                        chart = settings.Chart.Clone() as ChartControl;
                        list = new ArrayList();
                        list.Add(dataType);
                        list.Add(analyteName);
                        list.Add(groups);
                        GenerateChart(chart, list, chartType, isReplicate);
                        chart.Name = "Chart for groups";
                        chartSettings.Charts.Add(chart);
                    }
                    break;
                // Non-replicate path: wells are bucketed by numeric bead index, not by name, with
                // no analyte filter. A single chart receives [dataType, bead index to wells].
                case "Wells":
                    if (!settings.ReplicateView.Value)
                    {
                        Dictionary<int, ArrayList> singleWell = new Dictionary<int, ArrayList>();
                        chart = settings.Chart.Clone() as ChartControl;
                        list = new ArrayList();
                        foreach (string well in selectWells)
                        {
                            String[] s_well = well.ToString().Split(',');
                            int row = Convert.ToInt32(s_well[0]);
                            int col = Convert.ToInt32(s_well[1]);
                            Component tempWell = m_Plate.GetWell(utils.ComponentsToID(row + 1, col + 1));
                            int beadID = Convert.ToInt32(((Leaf)tempWell.GetChildByKey(27).GetChildByKey(m_DataTypes["SingleBID"])).Value);
                            if (singleWell.ContainsKey(beadID))
                            {
                                singleWell[beadID].Add(tempWell);
                            }
                            else
                            {
                                singleWell.Add(beadID, new ArrayList());
                                singleWell[beadID].Add(tempWell);
                            }
                        }
                        list.Add(dataType);
                        list.Add(singleWell);
                        GenerateChart(chart, list, chartType, isReplicate);
                        chart.Name = "Chart for groups";
                        chartSettings.Charts.Add(chart);
                        break;
                    }
                    // Replicate path: one chart whose args are [dataType, group name to values].
                    // Wells are filtered by settings.Analytes.
                    chart = settings.Chart.Clone() as ChartControl;

                    Dictionary<string, Component> beadToComponent = new Dictionary<string, Component>();
                    // The map is keyed only by group name across all analytes. If two selected
                    // analytes share a group name, the first well processed supplies the single
                    // point for that group.
                    Dictionary<string, ArrayList> singleGroups = new Dictionary<string, ArrayList>();
                    list = new ArrayList();
                    foreach (string well in selectWells)
                    {
                        String[] s_well = well.ToString().Split(',');
                        int row = Convert.ToInt32(s_well[0]);
                        int col = Convert.ToInt32(s_well[1]);
                        Component tempWell = m_Plate.GetWell(utils.ComponentsToID(row + 1, col + 1));
                        int beadID = Convert.ToInt32(((Leaf)tempWell.GetChildByKey(27).GetChildByKey(m_DataTypes["SingleBID"])).Value);
                        FenleLinBeadInfo beadInfo = m_Plate.BeadInfoArray.GetChild(beadID) as FenleLinBeadInfo;
                        if (analytes.Contains(beadInfo.BeadName))
                        {
                            int replicateID = Convert.ToInt32(((Leaf)tempWell.GetChildByKey(27).GetChildByKey(89)).Value);
                            int groupID = Convert.ToInt32(((Leaf)tempWell.GetChildByKey(27).GetChildByKey(21)).Value);
                            Component group = m_View.Utility.GetGroup(m_Plate, groupID, replicateID);
                            if (group != null)
                            {
                                string groupName = ((Leaf)group.GetChildByKey(87).GetChildByKey(88)).Value.ToString();
                                if (!singleGroups.ContainsKey(groupName))
                                {
                                    ArrayList group_Values;
                                    if (dataType.Equals("Count"))
                                    {
                                        group_Values = Calculate(group, beadID, m_DataTypes[dataType]);
                                    }
                                    else
                                    {
                                        group_Values = new ArrayList();
                                        group_Values.Add(tempWell);
                                    }
                                    singleGroups.Add(groupName, group_Values);
                                }
                            }
                        }
                    }
                    list.Add(dataType);
                    list.Add(singleGroups);
                    GenerateChart(chart, list, chartType, isReplicate);
                    chart.Name = "Chart for groups";
                    chartSettings.Charts.Add(chart);
                    break;
                // Builds a map from sample address to analyte name to value text for a single
                // chart. GenerateChart draws one series per address.
                case "Group by Analyte":
                    chart = settings.Chart.Clone() as ChartControl;
                    selectAnalytes = new List<string>();
                    list = new ArrayList();
                    Dictionary<string, Dictionary<string, string>> analyteGroup = new Dictionary<string, Dictionary<string, string>>();
                    for (int i = 0; i < selectWells.Count; i++)
                    {
                        String[] s_well = selectWells[i].ToString().Split(',');
                        int row = Convert.ToInt32(s_well[0]);
                        int col = Convert.ToInt32(s_well[1]);
                        Component well = m_Plate.GetWell(utils.ComponentsToID(row + 1, col + 1));
                        // The address comes from leaf 20 under well child 27. An empty address is
                        // replaced by "(" + leaf 25 + ")". For example, an empty address with leaf
                        // 25 text "B" becomes "(B)".
                        string groupAddr = ((Leaf)well.GetChildByKey(27).GetChildByKey(20)).Value.ToString();
                        if (groupAddr.Length <= 0)
                        {
                            groupAddr = groupAddr + "(" + ((Leaf)well.GetChildByKey(25)).Value.ToString() + ")";
                        }
                        int beadID = Convert.ToInt32(((Leaf)well.GetChildByKey(27).GetChildByKey(m_DataTypes["SingleBID"])).Value);
                        FenleLinBeadInfo beadInfo = m_Plate.BeadInfoArray.GetChild(beadID) as FenleLinBeadInfo;
                        analyte = beadInfo.BeadName;

                        // An address entry is created even when the well's analyte is not
                        // selected. Such an address appears as a series with no points.
                        if (!analyteGroup.ContainsKey(groupAddr))
                        {
                            analyteGroup.Add(groupAddr, new Dictionary<string, string>());
                        }

                        bool isContainsFlag = false;
                        string tempAnalyte = "";
                        // This loop is equivalent to analytes.Contains(analyte). tempAnalyte ends
                        // up equal to the matched name.
                        foreach (string sAnalyte in analytes)
                        {
                            if (sAnalyte.Equals(analyte))
                            {
                                tempAnalyte = sAnalyte;
                                isContainsFlag = true;
                                break;
                            }
                        }
                        if (isContainsFlag)
                        {
                            // The value is read from well child 10, at the child indexed by the
                            // bead index, under the data type's leaf key. It is kept as text, and
                            // GenerateChart parses it later.
                            string mfi = ((Leaf)well.GetChildByKey(10).GetChild(beadID).GetChildByKey(m_DataTypes[dataType])).Value.ToString();

                            // Only the first well for a given address and analyte pair contributes
                            // a value.
                            if (!analyteGroup[groupAddr].ContainsKey(tempAnalyte))
                            {
                                analyteGroup[groupAddr].Add(tempAnalyte, mfi);
                            }
                        }
                    }
                    list.Add(dataType);
                    list.Add(analyteGroup);
                    GenerateChart(chart, list, chartType, isReplicate);
                    chart.Name = "Chart for analyte groups";
                    chartSettings.Charts.Add(chart);
                    break;
                // Builds the inverse of Group by Analyte: analyte name to address to value text,
                // for a single chart. The outer loop runs over the selected analytes and the inner
                // loop over all selected wells, so the cost is analytes times wells.
                case "Group by Sample name":
                    chart = settings.Chart.Clone() as ChartControl;
                    selectAnalytes = new List<string>();
                    list = new ArrayList();
                    Dictionary<string, Dictionary<string, string>> sampleNameGroup = new Dictionary<string, Dictionary<string, string>>();
                    foreach (string cAnalyte in analytes)
                    {
                        Dictionary<string, string> subSGRoup = new Dictionary<string, string>();
                        // The bead index comes from m_View.Utility.GetBeadID by name. Only wells
                        // whose stored bead index equals it contribute values to this analyte.
                        int beadID = m_View.Utility.GetBeadID(m_Plate, cAnalyte);
                        for (int i = 0; i < selectWells.Count; i++)
                        {
                            String[] s_well = selectWells[i].ToString().Split(',');
                            int row = Convert.ToInt32(s_well[0]);
                            int col = Convert.ToInt32(s_well[1]);
                            Component well = m_Plate.GetWell(utils.ComponentsToID(row + 1, col + 1));
                            string groupAddr = ((Leaf)well.GetChildByKey(27).GetChildByKey(20)).Value.ToString();
                            if (groupAddr.Length <= 0)
                            {
                                groupAddr = groupAddr + "(" + ((Leaf)well.GetChildByKey(25)).Value.ToString() + ")";
                            }

                            int wellBeadID = Convert.ToInt32(((Leaf)well.GetChildByKey(27).GetChildByKey(m_DataTypes["SingleBID"])).Value);
                            if (wellBeadID.Equals(beadID))
                            {
                                string mfi = ((Leaf)well.GetChildByKey(10).GetChild(wellBeadID).GetChildByKey(m_DataTypes[dataType])).Value.ToString();
                                // Only the first well with a given address keeps its value for the
                                // analyte.
                                if (!subSGRoup.ContainsKey(groupAddr))
                                {
                                    subSGRoup.Add(groupAddr, mfi);
                                }
                            }
                        }
                        // Every selected analyte gets an entry even when no well matched, and
                        // GenerateChart draws it as an empty series. A name that is repeated in
                        // analytes keeps its first inner map.
                        if (!sampleNameGroup.ContainsKey(cAnalyte))
                        {
                            sampleNameGroup.Add(cAnalyte, subSGRoup);
                        }
                    }
                    list.Add(dataType);
                    list.Add(sampleNameGroup);
                    GenerateChart(chart, list, chartType, isReplicate);
                    chart.Name = "Chart for analyte groups";
                    chartSettings.Charts.Add(chart);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the titles and series of one cloned chart from the args list that
        /// PreProcessCharts built for the chart type. New series are cloned from the chart's first
        /// existing series, so they inherit its view type and styling.
        /// </summary>
        protected override void GenerateChart( ChartControl chart, ArrayList args, string type, bool isReplicate)
        {
            // This instance is built without a plate and is used only for IsValidDouble.
            FenleLinUtils utils = new FenleLinUtils();
            // The flag is read from the same leaf as in InitAddDataTypes, so AQSStrings.GetMFI
            // returns the same name that dataType holds when MFI is selected.
            Boolean isNormalized = Convert.ToBoolean(((Leaf)m_Plate.GetChildByKey(2).GetChildByKey(1048617)).Value);
            ArrayList list;
            string dataType = "";
            Dictionary<int, ArrayList> singleWells;
            Dictionary<string, ArrayList> wells;
            int beadID = -1;
            int dataTypeID = -1;
            int voicesID = -1;
            Series templateSeries = null;
           
            // Titles are cleared here, so every branch below finds Titles.Count at zero and builds
            // its three titles again.
            if (chart.Titles.Count > 0)
            {
                chart.Titles.Clear();
            }
            // Points are cleared before the clone is taken, so the template series carries styling
            // but no old data. All existing series are then removed so that only the series built
            // below remain.
            if (chart.Series.Count > 0)
            {
                foreach (Series tempSeries in chart.Series)
                {
                    tempSeries.Points.Clear();
                }
                // If the cloned object is not a Series, a default Series is used as the template
                // instead.
                templateSeries = (chart.Series[0] as ICloneable).Clone() as Series;
                if (templateSeries == null)
                {
                    templateSeries = new Series();
                }
                chart.Series.Clear();
            }

            // ColorEach is looked up by reflection on the template view's runtime type. View types
            // without that property return null, and every later SetValue call is guarded by a
            // null check.
            System.Reflection.PropertyInfo property = templateSeries.View.GetType().GetProperty("ColorEach");
            switch (type)
            {
                case "Wells by Analyte":
                    if (!isReplicate)
                    {
                        dataType = args[0].ToString();
                        wells = args[1] as Dictionary<string, ArrayList>;
                        list = args[2] as ArrayList;
                        // Title rule shared by most branches: the data type "Standards" is shown
                        // as "Expected Concentration", and any other name is shown unchanged. The
                        // three titles go at the top, on the left axis and at the bottom.
                        if (chart.Titles.Count == 0)
                        {
                            ChartTitle title = new ChartTitle();
                            title.Font = new Font("Tahoma", 12);
                            string d_type = dataType.Equals("Standards") ? "Expected Concentration" : dataType;
                            title.Text = d_type + " vs. selected wells";
                            title.Antialiasing = true;
                            chart.Titles.Add(title);
                            title = new ChartTitle();
                            title.Font = new Font("Tahoma", 10);
                            title.Text = d_type;
                            title.Dock = ChartTitleDockStyle.Left;
                            title.Antialiasing = true;
                            chart.Titles.Add(title);
                            title = new ChartTitle();
                            title.Font = new Font("Tahoma", 10);
                            title.Text = "Wells in selected analytes";
                            title.Dock = ChartTitleDockStyle.Bottom;
                            title.Antialiasing = true;
                            chart.Titles.Add(title);
                        }

                        // Produces one series per bead name. The series name is the legend text,
                        // and the points are the wells selected for that analyte.
                        foreach (KeyValuePair<string, ArrayList> kv in wells)
                        {
                            Series series = (templateSeries as ICloneable).Clone() as Series;
                            series.Points.Clear();
                            foreach (Component well in kv.Value)
                            {
                                #region Add points
                                beadID = Convert.ToInt32(((Leaf)well.GetChildByKey(27).GetChildByKey(m_DataTypes["SingleBID"])).Value);
                                Component bead = well.GetChildByKey(10).GetChild(beadID);
                                // Each point's argument is the address plus leaf 25 in brackets.
                                // For example, "A1" with leaf 25 text "1" gives "A1(1)". A value
                                // of 12.3456 is stored as "12.35".
                                string address = ((Leaf)well.GetChildByKey(27).GetChildByKey(20)).Value.ToString();
                                address = address + "(" + ((Leaf)well.GetChildByKey(27).GetChildByKey(25)).Value.ToString() + ")";
                                // m_DataTypes[dataType] throws KeyNotFoundException if dataType is
                                // not one of the names InitAddDataTypes registered.
                                string value = ((Leaf)bead.GetChildByKey(m_DataTypes[dataType])).Value.ToString();
                                double mfi;
                                // Text that fails to parse, or a number rejected by IsValidDouble,
                                // adds no point. A series can therefore have fewer points than it
                                // has wells.
                                if (double.TryParse(value, out mfi) && utils.IsValidDouble(mfi))
                                {
                                    SeriesPoint point = new SeriesPoint(address, new object[] { mfi.ToString("0.00") });
                                    series.Points.Add(point);
                                }
                                #endregion
                            }
                            series.Name = kv.Key;
                            series.ShowInLegend = true;
                            if (property != null)
                            {
                                // Setting ColorEach to false keeps a single colour per series, so
                                // each analyte stays distinguishable by colour in the legend.
                                property.SetValue(series.View, false, null);
                            }
                            chart.Series.Add(series);
                        }
                    }
                    else
                    {
                        dataType = args[0].ToString();
                        // The args hold bead name to group name to either a well or a Calculate
                        // result. Each bead produces a value series followed by its own "Error
                        // Series".
                        Dictionary<string, Dictionary<string, object>> reWellGroup = args[1] as Dictionary<string, Dictionary<string, object>>;
                        if (chart.Titles.Count == 0)
                        {
                            ChartTitle title = new ChartTitle();
                            title.Font = new Font("Tahoma", 12);
                            title.Text = "Replicate View for selected groups";
                            title.Antialiasing = true;
                            chart.Titles.Add(title);
                            title = new ChartTitle();
                            title.Font = new Font("Tahoma", 10);
                            string d_type = dataType.Equals("Standards") ? "Expected Concentration" : dataType;
                            title.Text = d_type;
                            title.Dock = ChartTitleDockStyle.Left;
                            title.Antialiasing = true;
                            chart.Titles.Add(title);
                            title = new ChartTitle();
                            title.Font = new Font("Tahoma", 10);
                            title.Text = "Wells in selected analytes";
                            title.Dock = ChartTitleDockStyle.Bottom;
                            title.Antialiasing = true;
                            chart.Titles.Add(title);
                        }
                        foreach (KeyValuePair<string, Dictionary<string, object>> item in reWellGroup)
                        {
                            Series series = (templateSeries as ICloneable).Clone() as Series;
                            series.Points.Clear();
                            Series newSeries = new DevExpress.XtraCharts.Series();
                            // A new stock view is created for each bead, so each error series gets
                            // its own view object, which is configured after the points are added.
                            StockSeriesView stockView = new StockSeriesView();
                            stockView.Color = Color.Black;
                            series.Name = item.Key;
                            foreach (var pair in item.Value)
                            {
                                // The -1 defaults are overwritten on both paths below before any
                                // of them is used.
                                double dataTypeValue = -1, dataEValues = -1, valueMax = -1, valueMin = -1, pointValue = -1;
                                string dataStrValue = "";
                                if (pair.Value is Component)
                                {
                                    Component well = pair.Value as Component;
                                    beadID = Convert.ToInt32(((Leaf)well.GetChildByKey(27).GetChildByKey(m_DataTypes["SingleBID"])).Value);
                                    Component bead = well.GetChildByKey(10).GetChild(beadID);
                                    dataTypeID = -1;
                                    voicesID = -1;
                                    // The data type selects the value and error leaf keys: 305 and
                                    // 158 for the MFI name, 1048582 and 1048583 for Concentration.
                                    // Any other name leaves both keys at -1 for the lookups below.
                                    if (dataType.Equals(AQSStrings.GetMFI(isNormalized)))
                                    {
                                        dataTypeID = 305;
                                        voicesID = 158;
                                    }
                                    else if (dataType.Equals(AQSStrings.Concentration))
                                    {
                                        dataTypeID = 1048582;
                                        voicesID = 1048583;
                                    }
                                    dataTypeValue = Convert.ToDouble(((Leaf)bead.GetChildByKey(dataTypeID)).Value);
                                    dataEValues = Convert.ToDouble(((Leaf)bead.GetChildByKey(voicesID)).Value);
                                }
                                else
                                {
                                    // This path handles the "Count" data, where the stored value
                                    // is Calculate's result with the value at index 0 and the
                                    // error at index 1.
                                    var singleValues = pair.Value as ArrayList;
                                    dataTypeValue = Convert.ToDouble(singleValues[0]);
                                    dataEValues = Convert.ToDouble(singleValues[1]);
                                }

                                #region Add points
                                // The bar spans the value plus or minus the error. For example, a
                                // value of 100 with an error of 15 gives min 85 and max 115.
                                valueMax = dataTypeValue + dataEValues;
                                valueMin = dataTypeValue - dataEValues;
                                dataStrValue = dataTypeValue.ToString();

                                // The value is converted to text and parsed back, so only
                                // IsValidDouble actually filters it here. A rejected value adds
                                // nothing to either the value series or the error series.
                                if (double.TryParse(dataStrValue, out pointValue) && utils.IsValidDouble(pointValue))
                                {
                                    SeriesPoint point = new SeriesPoint(pair.Key, new object[] { pointValue.ToString("0.00") });
                                    series.Points.Add(point);

                                    // DevExpress stock points take their values in the order Low,
                                    // High, Open, Close. This point spans min to max, with open
                                    // and close both at min.
                                    SeriesPoint errorSeriesPoint = new SeriesPoint(pair.Key, new object[] { valueMin.ToString(), valueMax.ToString(), valueMin.ToString(), valueMin.ToString() });
                                    newSeries.Points.Add(errorSeriesPoint);

                                    // A second stock point at the same argument has zero low and
                                    // high, with open and close at max. Each group therefore adds
                                    // two error points for its one value point.
                                    SeriesPoint zeroPoint = new SeriesPoint(pair.Key, new object[] { 0, 0, valueMax.ToString(), valueMax.ToString() });
                                    newSeries.Points.Add(zeroPoint);
                                }
                                #endregion
                            }
                            // Qualitative arguments place group names as separate categories in
                            // insertion order, instead of trying to scale them numerically.
                            series.PointOptions.PointView = PointView.Values;
                            series.ArgumentScaleType = ScaleType.Qualitative;
                            series.ShowInLegend = true;
                            if (property != null)
                            {
                                property.SetValue(series.View, false, null);
                            }

                            chart.Series.Add(series);
                            // Styles the error series: black lines of thickness 2, and level ticks
                            // drawn with length 0.1.
                            stockView.LineThickness = 2;
                            stockView.ReductionOptions.Color = Color.Black;
                            stockView.LevelLineLength = .1;
                            newSeries.View = stockView;
                            newSeries.View.Color = Color.Black;
                            newSeries.Label.Visible = false;
                            newSeries.ShowInLegend = false;
                            // Every bead's error series gets the same name and stays out of the
                            // legend, so only the value series are labelled.
                            newSeries.Name = "Error Series";
                            chart.Series.Add(newSeries);
                        }
                    }
                    break;
                case "Wells per Analyte":
                    if (!isReplicate)
                    {
                        dataType = args[0].ToString();
                        // Args here are [dataType, analyte name, ArrayList of wells]. They produce
                        // a single series named after the analyte.
                        string analyteName = args[1].ToString();
                        list = args[2] as ArrayList;
                        if (chart.Titles.Count == 0)
                        {
                            ChartTitle title = new ChartTitle();
                            title.Font = new Font("Tahoma", 12);
                            string d_type = dataType.Equals("Standards") ? "Expected Concentration" : dataType;
                            title.Text = d_type + " vs. selected wells";
                            title.Antialiasing = true;
                            chart.Titles.Add(title);
                            title = new ChartTitle();
                            title.Font = new Font("Tahoma", 10);
                            title.Text = d_type;
                            title.Dock = ChartTitleDockStyle.Left;
                            title.Antialiasing = true;
                            chart.Titles.Add(title);
                            title = new ChartTitle();
                            title.Font = new Font("Tahoma", 10);
                            // Names of 30 or more characters are cut to their first 30 characters
                            // plus "...". A name of exactly 30 characters therefore also gets the
                            // ellipsis.
                            if (analyteName.Length >= 30)
                            {
                                title.Text = "Wells in " + analyteName.Substring(0, 30) + "...";
                            }
                            else
                            {
                                title.Text = "Wells in " + analyteName;
                            }
                            title.Dock = ChartTitleDockStyle.Bottom;
                            title.Antialiasing = true;
                            chart.Titles.Add(title);
                        }
                        Series series = (templateSeries as ICloneable).Clone() as Series;
                        series.Points.Clear();
                        foreach (Component well in list)
                        {
                            // The bead index is read again from each well, so wells of the same
                            // analyte are read from their own bead child.
                            beadID = Convert.ToInt32(((Leaf)well.GetChildByKey(27).GetChildByKey(m_DataTypes["SingleBID"])).Value);
                            Component bead = well.GetChildByKey(10).GetChild(beadID);
                            string address = ((Leaf)well.GetChildByKey(27).GetChildByKey(20)).Value.ToString();
                            address = address + "(" + ((Leaf)well.GetChildByKey(27).GetChildByKey(25)).Value.ToString() + ")";
                            string value = ((Leaf)bead.GetChildByKey(m_DataTypes[dataType])).Value.ToString();
                            double mfi;
                            if (double.TryParse(value, out mfi) && utils.IsValidDouble(mfi))
                            {
                                SeriesPoint point = new SeriesPoint(address, new object[] { mfi.ToString("0.00") });
                                series.Points.Add(point);
                            }
                        }
                        // ShowInLegend is not set in this branch, so the legend setting comes from
                        // the template series.
                        series.Name = analyteName;
                        if (property != null)
                        {
                            property.SetValue(series.View, false, null);
                        }
                        chart.Series.Add(series);
                    }
                    else
                    {
                        dataType = args[0].ToString();
                        string analyteName = args[1].ToString();
                        // Args here are [dataType, analyte name, group name to values]. Each group
                        // contributes one value point and two error points to a single pair of
                        // series.
                        Dictionary<string, ArrayList> groups = args[2] as Dictionary<string, ArrayList>;
                        StockSeriesView stockView = new StockSeriesView();
                        Series series = (templateSeries as ICloneable).Clone() as Series;
                        series.Points.Clear();
                        Series newSeries = new DevExpress.XtraCharts.Series();

                        if (chart.Titles.Count == 0)
                        {
                            ChartTitle title = new ChartTitle();
                            title.Font = new Font("Tahoma", 12);
                            if (analyteName.Length >= 30)
                            {
                                title.Text = "Replicate View for selected groups in " + analyteName.Substring(0, 30) + "...";
                            }
                            else
                            {
                                title.Text = "Replicate View for selected groups in " + analyteName;
                            }
                            title.Antialiasing = true;
                            chart.Titles.Add(title);
                            title = new ChartTitle();
                            title.Font = new Font("Tahoma", 10);
                            string d_type = dataType.Equals("Standards") ? "Expected Concentration" : dataType;
                            title.Text = d_type;
                            title.Dock = ChartTitleDockStyle.Left;
                            title.Antialiasing = true;
                            chart.Titles.Add(title);
                            title = new ChartTitle();
                            title.Font = new Font("Tahoma", 10);
                            if (analyteName.Length >= 30)
                            {
                                title.Text = "Groups in " + analyteName.Substring(0, 30) + "...";
                            }
                            else
                            {
                                title.Text = "Groups in " + analyteName;
                            }
                            title.Dock = ChartTitleDockStyle.Bottom;
                            title.Antialiasing = true;
                            chart.Titles.Add(title);
                        }
                        foreach (var item in groups)
                        {
                            double dataTypeValue = -1, dataEValues = -1, valueMax = -1, valueMin = -1, pointValue = -1;
                            string dataStrValue = "";
                            string data = item.Key;

                            // A Component at index 0 means a well was stored. Any other content is
                            // Calculate's result, with the value at index 0 and the error at index
                            // 1.
                            if (item.Value[0] is Component)
                            {
                                var well = item.Value[0] as Component;
                                beadID = Convert.ToInt32(((Leaf)well.GetChildByKey(27).GetChildByKey(m_DataTypes["SingleBID"])).Value);

                                Component dataFlocPlex = well.GetChildByKey(10);
                                Component beadData = null;
                                // The loop scans the bead children for one whose key 19 matches
                                // beadID, rather than indexing by beadID as the non-replicate
                                // paths do. If nothing matches, beadData is null.
                                for (int i = 0; i < dataFlocPlex.GetSize(); i++)
                                {
                                    beadData = dataFlocPlex.GetChild(i);
                                    int beadId2 = Convert.ToInt32(((Leaf)beadData.GetChildByKey(19)).Value);
                                    if (beadId2.Equals(beadID))
                                    {
                                        break;
                                    }
                                    beadData = null;
                                }
                                // beadData is null when no bead child matches, and in that case the
                                // group is skipped.
                                if (beadData == null)
                                {
                                    continue;
                                }

                                dataTypeID = -1;
                                voicesID = -1;
                                if (dataType.Equals(AQSStrings.GetMFI(isNormalized)))
                                {
                                    dataTypeID = 305;
                                    voicesID = 158;
                                }
                                else if (dataType.Equals(AQSStrings.Concentration))
                                {
                                    dataTypeID = 1048582;
                                    voicesID = 1048583;
                                }
                                // The value and error are read from the matched bead child under
                                // the keys chosen above.
                                dataTypeValue = Convert.ToDouble(((Leaf)beadData.GetChildByKey(dataTypeID)).Value);
                                dataEValues = Convert.ToDouble(((Leaf)beadData.GetChildByKey(voicesID)).Value);
                            }
                            else
                            {
                                dataTypeValue = Convert.ToDouble(item.Value[0]);
                                dataEValues = Convert.ToDouble(item.Value[1]);
                            }
                            // For example, a value of 50 with an error of 5 gives an error bar
                            // from 45 to 55.
                            valueMax = dataTypeValue + dataEValues;
                            valueMin = dataTypeValue - dataEValues;
                            dataStrValue = dataTypeValue.ToString();
                            #region Add points
                            if (double.TryParse(dataStrValue, out pointValue) && utils.IsValidDouble(pointValue))
                            {
                                SeriesPoint point = new SeriesPoint(data, new object[] { pointValue.ToString("0.00") });
                                series.Points.Add(point);

                                SeriesPoint errorSeriesPoint = new SeriesPoint(data, new object[] { valueMin.ToString(), valueMax.ToString(), valueMin.ToString(), valueMin.ToString() });
                                newSeries.Points.Add(errorSeriesPoint);

                                SeriesPoint zeroPoint = new SeriesPoint(data, new object[] { 0, 0, valueMax.ToString(), valueMax.ToString() });
                                newSeries.Points.Add(zeroPoint);
                            }
                            #endregion
                        }
                        // Both series are hidden from the legend. The bottom title already names
                        // the analyte, so there is nothing else to label.
                        series.ShowInLegend = false;
                        newSeries.ShowInLegend = false;
                        series.PointOptions.PointView = PointView.Values;
                        series.ArgumentScaleType = ScaleType.Qualitative;
                        if (property != null)
                        {
                            property.SetValue(series.View, false, null);
                        }
                        chart.Series.Add(series);
                        stockView.LineThickness = 2;
                        stockView.ReductionOptions.Color = Color.Black;
                        stockView.LevelLineLength = .1;
                        newSeries.View = stockView;
                        newSeries.View.Color = Color.Black;
                        newSeries.Label.Visible = false;
                        newSeries.ShowInLegend = false;
                        newSeries.Name = "Error Series";
                        chart.Series.Add(newSeries);
                    }
                    break;
                case "Wells":
                    if (!isReplicate)
                    {
                        dataType = args[0].ToString();
                        // Args here are [dataType, bead index to wells]. All buckets go into one
                        // series named "Single Well".
                        singleWells = args[1] as Dictionary<int, ArrayList>;
                        if (chart.Titles.Count == 0)
                        {
                            ChartTitle title = new ChartTitle();
                            title.Font = new Font("Tahoma", 12);
                            string d_type = dataType.Equals("Standards") ? "Expected Concentration" : dataType;
                            title.Text = d_type + " vs. selected wells";
                            title.Antialiasing = true;
                            chart.Titles.Add(title);
                            title = new ChartTitle();
                            title.Font = new Font("Tahoma", 10);
                            title.Text = d_type;
                            title.Dock = ChartTitleDockStyle.Left;
                            title.Antialiasing = true;
                            chart.Titles.Add(title);
                            title = new ChartTitle();
                            title.Font = new Font("Tahoma", 10);
                            title.Text = "Wells in analytes";
                            title.Dock = ChartTitleDockStyle.Bottom;
                            title.Antialiasing = true;
                            chart.Titles.Add(title);
                        }
                        Series series = (templateSeries as ICloneable).Clone() as Series;
                        series.Points.Clear();
                        foreach (int bID in singleWells.Keys)
                        {
                            foreach (Component well in singleWells[bID])
                            {
                                // The bead child is indexed by the dictionary key bID, which is
                                // the bead index PreProcessCharts read for the well, so it is not
                                // read again here.
                                Component bead = well.GetChildByKey(10).GetChild(bID);
                                string address = ((Leaf)well.GetChildByKey(27).GetChildByKey(20)).Value.ToString();
                                address = address + "(" + ((Leaf)well.GetChildByKey(27).GetChildByKey(25)).Value.ToString() + ")";
                                string value = ((Leaf)bead.GetChildByKey(m_DataTypes[dataType])).Value.ToString();
                                
                                double mfi;
                                if (double.TryParse(value, out mfi) && utils.IsValidDouble(mfi))
                                {
                                    SeriesPoint point = new SeriesPoint(address, new object[] { mfi.ToString("0.00") });
                                    series.Points.Add(point);
                                }
                            }
                        }
                        series.Name = "Single Well";
                        // ColorEach is set to true here, unlike in the other chart types, so each
                        // well point gets its own colour within the one series.
                        if (property != null)
                            property.SetValue(series.View, true, null);
                        chart.Series.Add(series);
                    }
                    else
                    {
                        dataType = args[0].ToString();
                        // In replicate mode the args hold group name to values, built from
                        // PreProcessCharts' singleGroups map.
                        wells = args[1] as Dictionary<string, ArrayList>;
                        StockSeriesView stockView = new StockSeriesView();
                        Series series = (templateSeries as ICloneable).Clone() as Series;
                        series.Points.Clear();
                        Series newSeries = new DevExpress.XtraCharts.Series();
                        
                        if (chart.Titles.Count == 0)
                        {
                            ChartTitle title = new ChartTitle();
                            title.Font = new Font("Tahoma", 12);
                            string d_type = dataType.Equals("Standards") ? "Expected Concentration" : dataType;
                            title.Text = "Replicate View for selected groups";
                            title.Antialiasing = true;
                            chart.Titles.Add(title);
                            title = new ChartTitle();
                            title.Font = new Font("Tahoma", 10);
                            title.Text = d_type;
                            title.Dock = ChartTitleDockStyle.Left;
                            title.Antialiasing = true;
                            chart.Titles.Add(title);
                            title = new ChartTitle();
                            title.Font = new Font("Tahoma", 10);
                            title.Text = "Groups in selected analytes";
                            title.Dock = ChartTitleDockStyle.Bottom;
                            title.Antialiasing = true;
                            chart.Titles.Add(title);
                        }
                        foreach (var item in wells)
                        {
                            double dataTypeValue = -1, dataEValues = -1, valueMax = -1, valueMin = -1, pointValue = -1;
                            string dataStrValue = "";
                            string data = item.Key;

                            // The leaf keys are chosen before the Component check. They are only
                            // used when a well was stored, not for Calculate results.
                            dataTypeID = -1;
                            voicesID = -1;
                            if (dataType.Equals(AQSStrings.GetMFI(isNormalized)))
                            {
                                dataTypeID = 305;
                                voicesID = 158;
                            }
                            else if (dataType.Equals(AQSStrings.Concentration))
                            {
                                dataTypeID = 1048582;
                                voicesID = 1048583;
                            }

                            // Same bead scan as in the Wells per Analyte replicate branch. A group
                            // whose well has no bead child matching key 19 is skipped with
                            // continue.
                            if (item.Value[0] is Component)
                            {
                                var well = item.Value[0] as Component;
                                beadID = Convert.ToInt32(((Leaf)well.GetChildByKey(27).GetChildByKey(m_DataTypes["SingleBID"])).Value);

                                Component dataFlocPlex = well.GetChildByKey(10);
                                Component beadData = null;
                                for (int i = 0; i < dataFlocPlex.GetSize(); i++)
                                {
                                    beadData = dataFlocPlex.GetChild(i);
                                    int beadId2 = Convert.ToInt32(((Leaf)beadData.GetChildByKey(19)).Value);
                                    if (beadId2.Equals(beadID))
                                    {
                                        break;
                                    }
                                    beadData = null;
                                }
                                if (beadData == null)
                                {
                                    continue;
                                }

                                dataTypeValue = Convert.ToDouble(((Leaf)beadData.GetChildByKey(dataTypeID)).Value);
                                dataEValues = Convert.ToDouble(((Leaf)beadData.GetChildByKey(voicesID)).Value);
                            }
                            else
                            {
                                // This path handles Calculate's result: element 0 is the plotted
                                // value and element 1 is the error.
                                var singleValues = item.Value as ArrayList;
                                dataTypeValue = Convert.ToDouble(singleValues[0]);
                                dataEValues = Convert.ToDouble(singleValues[1]);
                            }
                            valueMax = dataTypeValue + dataEValues;
                            valueMin = dataTypeValue - dataEValues;
                            dataStrValue = dataTypeValue.ToString();
                            #region Add points
                            if (double.TryParse(dataStrValue, out pointValue) && utils.IsValidDouble(pointValue))
                            {
                                SeriesPoint point = new SeriesPoint(data, new object[] { pointValue.ToString("0.00") });
                                series.Points.Add(point);

                                SeriesPoint errorSeriesPoint = new SeriesPoint(data, new object[] { valueMin.ToString(), valueMax.ToString(), valueMin.ToString(), valueMin.ToString() });
                                newSeries.Points.Add(errorSeriesPoint);

                                SeriesPoint zeroPoint = new SeriesPoint(data, new object[] { 0, 0, valueMax.ToString(), valueMax.ToString() });
                                newSeries.Points.Add(zeroPoint);
                            }
                            #endregion
                        }
                        series.ShowInLegend = false;
                        newSeries.ShowInLegend = false;
                        series.PointOptions.PointView = PointView.Values;
                        series.ArgumentScaleType = ScaleType.Qualitative;
                        if (property != null)
                        {
                            // As in the non-replicate Wells chart, ColorEach is true, so each
                            // group's bar gets its own colour.
                            property.SetValue(series.View, true, null);
                        }
                        chart.Series.Add(series);
                        stockView.LineThickness = 2;
                        stockView.ReductionOptions.Color = Color.Black;
                        stockView.LevelLineLength = .1;
                        newSeries.View = stockView;
                        newSeries.View.Color = Color.Black;
                        newSeries.Label.Visible = false;
                        newSeries.ShowInLegend = false;
                        newSeries.Name = "Error Series";
                        chart.Series.Add(newSeries);
                    }
                    break;
                case "Group by Analyte":
                    // Args here are [dataType, address to analyte to value text]. Each address
                    // becomes a series whose points are analytes.
                    dataType = args[0].ToString();
                    if (chart.Titles.Count == 0)
                    {
                        ChartTitle title = new ChartTitle();
                        title.Font = new Font("Tahoma", 12);
                        string d_type = dataType.Equals("Standards") ? "Expected Concentration" : dataType;
                        title.Text = d_type + " vs. Analyte group";
                        title.Antialiasing = true;
                        chart.Titles.Add(title);
                        title = new ChartTitle();
                        title.Font = new Font("Tahoma", 10);
                        title.Text = d_type;
                        title.Dock = ChartTitleDockStyle.Left;
                        title.Antialiasing = true;
                        chart.Titles.Add(title);
                        title = new ChartTitle();
                        title.Font = new Font("Tahoma", 10);
                        title.Text = "Analytes grouped by Sample name";
                        title.Dock = ChartTitleDockStyle.Bottom;
                        title.Antialiasing = true;
                        chart.Titles.Add(title);
                    }
                    Dictionary<string, Dictionary<string, string>> analyteGroup = args[1] as Dictionary<string, Dictionary<string, string>>;
                    foreach (KeyValuePair<string, Dictionary<string, string>> kv in analyteGroup)
                    {
                        Series series = (templateSeries as ICloneable).Clone() as Series;
                        series.Points.Clear();
                        series.Name = kv.Key;

                        foreach (KeyValuePair<string, string> cKV in kv.Value)
                        {
                            double mfi_conc; 
                            // The text values stored by PreProcessCharts are parsed here.
                            // Unparsable, NaN or infinite values add no point, and this check does
                            // not use IsValidDouble.
                            if (double.TryParse(cKV.Value, out mfi_conc) && !Double.IsNaN(mfi_conc) && !Double.IsInfinity(mfi_conc))
                            {
                                SeriesPoint point = new SeriesPoint(cKV.Key, new object[] { mfi_conc.ToString("0.00") });
                                series.Points.Add(point);
                            }
                        }
                        if (property != null)
                        {
                            property.SetValue(series.View, false, null);
                        }
                        chart.Series.Add(series);
                    }
                    break;
                case "Group by Sample name":
                    // Args here are [dataType, analyte to address to value text]. Each analyte
                    // becomes a series whose points are sample addresses.
                    dataType = args[0].ToString();
                    if (chart.Titles.Count == 0)
                    {
                        ChartTitle title = new ChartTitle();
                        title.Font = new Font("Tahoma", 12);
                        string d_type = dataType.Equals("Standards") ? "Expected Concentration" : dataType;
                        title.Text = d_type + " vs. Sample name group";
                        title.Antialiasing = true;
                        chart.Titles.Add(title);
                        title = new ChartTitle();
                        title.Font = new Font("Tahoma", 10);
                        title.Text = d_type;
                        title.Dock = ChartTitleDockStyle.Left;
                        title.Antialiasing = true;
                        chart.Titles.Add(title);
                        title = new ChartTitle();
                        title.Font = new Font("Tahoma", 10);
                        title.Text = "Sample name grouped by Analytes";
                        title.Dock = ChartTitleDockStyle.Bottom;
                        title.Antialiasing = true;
                        chart.Titles.Add(title);
                    }
                    Dictionary<string, Dictionary<string, string>> sGroup = args[1] as Dictionary<string, Dictionary<string, string>>;
                    foreach (KeyValuePair<string, Dictionary<string, string>> skv in sGroup)
                    {
                        Series series = (templateSeries as ICloneable).Clone() as Series;
                        series.Points.Clear();
                        // The series name is the analyte name, and the legend text comes from it.
                        series.Name = skv.Key;
                        foreach (KeyValuePair<string, string> kv in skv.Value)
                        {
                            double mfi_Conc;
                            // Same filter as Group by Analyte: text that fails to parse, NaN and
                            // infinity are dropped. A value such as 7.005 parses and is shown to
                            // two decimals.
                            if (double.TryParse(kv.Value, out mfi_Conc) && !Double.IsNaN(mfi_Conc) && !Double.IsInfinity(mfi_Conc))
                            {
                                SeriesPoint point = new SeriesPoint(kv.Key, new object[] { mfi_Conc.ToString("0.00") });
                                series.Points.Add(point);
                            }
                        }
                        if (property != null)
                        {
                            property.SetValue(series.View, false, null);
                        }
                        chart.Series.Add(series);
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
