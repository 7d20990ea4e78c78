/*
 * Builds DevExpress bar charts of per-well bead readings from a plate, and keeps the chart view's
 * option flags in step with the chosen chart type. The constructor fills one shared ChartSettings
 * with analytes, chart types, data types and well groups, passes it to the view, and subscribes to
 * the view's property-change event. On each change, PreProcessCharts collects wells, groups and
 * values for the chosen chart type into an ArrayList of arguments. It then clones the view's
 * template chart and calls GenerateChart to fill in titles and series. The filled charts collect
 * in chartSettings.Charts and go back to the view through UpdateView, so both methods must agree
 * on each chart type's argument layout and on the m_DataTypes map from data-type label to leaf
 * key.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraCharts;
using MasterPlexPlus_Chart;
using FactoryProduct.FenleLinData;
using FactoryProduct;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Reflection;

namespace MasterPlexPlus_AQ
{
    /// <summary>
    /// The chart-type strings compared in m_View_OnPropertyChanged, PreProcessCharts and
    /// GenerateChart must match the four names added in InitAddChartTypes exactly. An unmatched
    /// name falls through every switch: flags stay as they were, no chart is added, and
    /// GenerateChart only empties the chart.
    /// </summary>
    class AQChartController : ChartController
    {
        #region Constructor
        /// <summary>
        /// The steps run in a fixed order. The settings flags and plate size are set first, then
        /// the Init methods fill analytes, chart types and the data-type map, and AddWells fills
        /// wells and group colours. The view therefore receives a complete ChartSettings in
        /// Initialize. NeedsUpdateCharts starts false because no charts exist yet; the first
        /// property change sets it true.
        /// </summary>
        public AQChartController(ChartView m_View, FenleLinPlate m_Plate)
        {
            this.m_View = m_View;
            this.m_Plate = m_Plate;
            // m_DataTypes must exist before InitAddDataTypes fills it, because every later lookup
            // of a data-type label goes through this map.
            m_DataTypes = new Dictionary<string, int>();
            chartSettings = new ChartSettings();
            chartSettings.IsAnalyteSelectorEnabled = true;
            chartSettings.IsAnalyteRadioEnabled = false;
            chartSettings.IsMiniPlateEnabled = true;
            chartSettings.IsReplicateEnabled = true;
            // Rows and columns are copied from the plate so the view gets the plate's dimensions
            // along with everything else in Initialize.
            chartSettings.Rows = m_Plate.RowsCount;
            chartSettings.Columns = m_Plate.ColsCount;
            // InitAddAnalytes reads chartSettings.Analytes, so chartSettings must already be
            // assigned above; the same holds for the other Init calls and AddWells.
            InitAddAnalytes();
            InitAddChartTypes();
            InitAddDataTypes();
            AddWells();
            chartSettings.NeedsUpdateCharts = false;

            if (m_View != null)
            {
                m_View.Initialize(chartSettings);
            }

            // The handler is attached after Initialize, so a property change raised during
            // Initialize does not reach this controller.
            m_View.OnPropertyChanged += new PropertyChanged(m_View_OnPropertyChanged);
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Add analytes from plate object
        /// </summary>
        protected override void InitAddAnalytes()
        {
            Component onechild;
            string analyteName;
            // Walks every bead-info child of the plate and reads its leaf under key 18 as the
            // analyte name. A name already in the list is skipped, so an analyte found on several
            // beads appears once, in first-seen order.
            for (int k = 0; k < m_Plate.BeadInfoArray.GetSize(); k++)
            {
                onechild = m_Plate.BeadInfoArray.GetChild(k);
                // The cast to Leaf and the ToString call expect each bead-info child to carry a
                // leaf under key 18 with a value.
                analyteName = ((Leaf)onechild.GetChildByKey(18)).Value.ToString();
                if (!chartSettings.Analytes.Contains(analyteName))
                    chartSettings.Analytes.Add(analyteName);
            }
        }

        /// <summary>
        /// Add chart types
        /// </summary>
        protected override void InitAddChartTypes()
        {
            // These four strings are the only chart types that the switches in this class
            // recognise, so renaming one means changing every matching case label too.
            chartSettings.ChartTypes.Add("Well Group");
            chartSettings.ChartTypes.Add("Single Analyte");
            chartSettings.ChartTypes.Add("Group by Analyte");
            chartSettings.ChartTypes.Add("Group by Sample name");
        }

        protected override void InitAddDataTypes()
        {
            // Both collections are cleared first. Calling this method again then rebuilds them,
            // instead of throwing on a duplicate key in m_DataTypes.Add.
            m_DataTypes.Clear();
            chartSettings.DataTypes.Clear();
            // Each value is the child key under which a bead-info component stores that reading.
            // PreProcessCharts and GenerateChart index m_DataTypes with the label the user chose,
            // so a label offered by the view but missing here throws KeyNotFoundException. The
            // "Concentration" label also picks the stored mean and sigma path in the replicate
            // charts.
            m_DataTypes.Add("Raw MFI", 14);
            m_DataTypes.Add("Count", 16);
            m_DataTypes.Add("Concentration", 1048580);

            // The view's list mirrors the map's keys, so the labels the user can pick are exactly
            // the keys looked up later.
            foreach (KeyValuePair<string, int> pair in m_DataTypes)
                chartSettings.DataTypes.Add(pair.Key);
        
        }


        /// <summary>
        /// Builds two maps keyed by the group id under key 24 of each well's detail node (key 27).
        /// Wells holds the well name from key 20, and Groups holds a colour chosen from the code
        /// under key 21. Only the first well of each group sets either entry; later wells with the
        /// same group id are ignored, even if their name or colour code differs.
        /// </summary>
        protected override void AddWells()
        {
            chartSettings.Wells.Clear();
            chartSettings.Groups.Clear();

            FenleLinUtils utils = new FenleLinUtils(this.m_Plate);

            Component onechild;
            Component welldetails;

            int groupId = -1;
            string wellName = "";
            // WellArray is walked in index order, and that order decides which well is "first" for
            // each group id.
            for (int k = 0; k < m_Plate.WellArray.GetSize(); k++)
            {
                onechild = m_Plate.WellArray.GetChild(k);
                // Null children are skipped, so the loop goes on past them to the remaining wells.
                if (onechild == null)
                    continue;

                welldetails = onechild.GetChildByKey(27);
                // Convert.ToInt32 accepts a numeric value or a numeric string. A non-numeric group
                // id throws here and ends AddWells with both maps half filled.
                groupId = Convert.ToInt32(((Leaf)welldetails.GetChildByKey(24)).Value);
                wellName = ((Leaf)welldetails.GetChildByKey(20)).Value.ToString();

                if (!chartSettings.Wells.ContainsKey(groupId))
                    chartSettings.Wells.Add(groupId, wellName);

                // The colour code is parsed from its string form with int.Parse, so a non-integer
                // value throws. Codes 1 to 5 map to fixed RGB colours; any other code, for example
                // 0 or 6, leaves Color.Empty.
                int color = int.Parse(((Leaf)welldetails.GetChildByKey(21)).Value.ToString());
                Color colorValue = Color.Empty;
                switch (color)
                {
                    case 1: colorValue = Color.FromArgb(45, 150, 255); break;//blue
                    case 2: colorValue = Color.FromArgb(67, 233, 137); break;//green
                    case 4: colorValue = Color.FromArgb(170, 173, 126); break;
                    case 3: colorValue = Color.FromArgb(251, 221, 49); break;
                    case 5: colorValue = Color.FromArgb(232, 158, 85); break;
                    default: break;
                }
 
                // Colour is stored once per group. If group 3 holds a well coded 1 followed by a
                // well coded 2, the group keeps the blue of the first.
                if (!chartSettings.Groups.ContainsKey(groupId))
                    chartSettings.Groups.Add(groupId, colorValue);
            }
        }

        /// <summary>
        /// Action to be performed while modifying the series based on the property changed events
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="settings"></param>
        protected override void m_View_OnPropertyChanged(object sender, AppSettings settings)
        {
            // Charts are rebuilt only when at least one well is selected. Otherwise the previous
            // charts are dropped and the view gets an empty list.
            if (settings.Wells.Count > 0)
                PreProcessCharts(settings);
            else
                chartSettings.Charts.Clear();

            // Only "Single Analyte" enables the analyte radio. The replicate option is offered
            // only for "Well Group" and "Single Analyte", which are the two types that have a
            // replicate branch in PreProcessCharts. An unrecognised type leaves the previous flags
            // in place.
            switch (settings.ChartType)
            {
                case "Well Group":
                    chartSettings.IsAnalyteSelectorEnabled = true;
                    chartSettings.IsAnalyteRadioEnabled = false;
                    chartSettings.IsReplicateEnabled = true ;
                    chartSettings.IsMiniPlateEnabled = true;
                    break;
                case "Single Analyte":
                    chartSettings.IsAnalyteSelectorEnabled = true;
                    chartSettings.IsAnalyteRadioEnabled = true;
                    chartSettings.IsReplicateEnabled = true;
                    chartSettings.IsMiniPlateEnabled = true;
                    break;
                case "Group by Analyte":
                    chartSettings.IsAnalyteSelectorEnabled = true;
                    chartSettings.IsAnalyteRadioEnabled = false;
                    chartSettings.IsReplicateEnabled = false ;
                    chartSettings.IsMiniPlateEnabled = true;
                    break;
                case "Group by Sample name":
                    chartSettings.IsAnalyteSelectorEnabled = true;
                    chartSettings.IsAnalyteRadioEnabled = false;
                    chartSettings.IsReplicateEnabled = false ;
                    chartSettings.IsMiniPlateEnabled = true;
                    break;
            }


            // The flag is set after every property change; with no wells selected the chart list
            // is empty.
            chartSettings.NeedsUpdateCharts = true;

            // UpdateView receives the same ChartSettings object that the constructor passed to
            // Initialize, now carrying the rebuilt Charts and the updated flags.
            if (m_View != null)
            {
                m_View.UpdateView(chartSettings);
            }
        }


        /// <summary>
        /// Pre process the charts based on the selection of Wells, analytes etc - generally the data modelling process comes in this functions
        /// </summary>
        /// <param name="settings">AppSettings</param>
        protected override void PreProcessCharts(AppSettings settings)
        {
            FenleLinUtils utils = new FenleLinUtils(this.m_Plate);
            // Each selected well comes back as a string of two comma-separated integers. Both are
            // raised by one before ComponentsToID, so "2,5" looks up ComponentsToID(3, 6).
            List<string> listWellsStr = GetWellStrAddr(settings.Wells);
            // These as casts give null when the settings hold some other type, instead of throwing
            // at this point.
            List<string> analytes = settings.Analytes as List<string>;            
            string singleAnalyte = settings.SingleAnalyte as string;
            // dateType is reused in several branches. In "Single Analyte" it holds the bead id
            // from GetBeadID; in the grouped branches it holds the key-19 value of the bead last
            // examined during a search.
            int dateType = -1;
            // Charts is emptied first, so the list holds only the charts built from the current
            // selection.
            chartSettings.Charts.Clear();

            switch (settings.ChartType)
            {
                case "Well Group":
                    // Without replicates, one chart is built per selected well. Each gets args of
                    // [data type label, well component, analytes list] and a cloned template chart
                    // of its own.
                    if (!settings.ReplicateView.Value)
                    {
                        for (int k = 0; k < listWellsStr.Count; k++)
                        {
                            ChartControl chart = settings.Chart.Clone() as ChartControl;
                            ArrayList args = new ArrayList();
                            string strWellAddr = listWellsStr[k].ToString();
                            char[] separator = new char[] { ',' };
                            string[] splitStrs = strWellAddr.Split(separator);
                            int splitInt = Convert.ToInt32(splitStrs[0]);
                            int splitInt1 = Convert.ToInt32(splitStrs[1]);
                            Component oneWell = m_Plate.GetWell(utils.ComponentsToID(splitInt + 1, splitInt1 + 1));
                            // The well's leaf under key 25 supplies the chart name. A value of "x"
                            // gives "Chart for well x".
                            string wellDescriptiveName = ((Leaf)oneWell.GetChildByKey(25)).Value.ToString();
                            args.Add(settings.DataType);
                            args.Add(oneWell);
                            args.Add(analytes);
                            // The name is set after GenerateChart, so the chart's name plays no
                            // part in how it is drawn.
                            GenerateChart(chart, args, settings.ChartType, settings.ReplicateView.Value);
                            chart.Name = "Chart for well " + wellDescriptiveName;
                            chartSettings.Charts.Add(chart);
                        }

                    }
                    else
                    {
                        // With replicates, wells are folded into sample groups keyed by "t" +
                        // sample type + "g" + sample id, both read from the well's detail node
                        // (keys 21 and 89). Wells whose type or id is -1 are left out. Type 2 and
                        // id 7 give the key "t2g7", so a second selected well of that group adds
                        // no extra chart, and the group's chart uses the first selected well.
                        List<string> listGroupKeys = new List<string>();
                        foreach (string eachWell in listWellsStr)
                        {
                            char[] separator = new char[] { ',' };
                            string[] splitStrs = eachWell.Split(separator);
                            int splitInt = Convert.ToInt32(splitStrs[0]);
                            int splitInt1 = Convert.ToInt32(splitStrs[1]);
                            // The pre-increments give the same +1 shift as the other branches,
                            // turning the stored address into the values ComponentsToID takes.
                            Component oneWell = m_Plate.GetWell(utils.ComponentsToID(++splitInt, ++splitInt1));
                            int samType = Convert.ToInt32(((Leaf)oneWell.GetChildByKey(27).GetChildByKey(21)).Value);
                            int samId = Convert.ToInt32(((Leaf)oneWell.GetChildByKey(27).GetChildByKey(89)).Value);
                            if (samType == -1 || samId == -1)
                                continue;

                            string strGroupKey = "t" + samType.ToString() + "g" + samId.ToString();
                            if (!listGroupKeys.Contains(strGroupKey))
                            {
                                // The key is recorded before GetGroup is called. A group for which
                                // GetGroup returns null is therefore not looked up again for later
                                // wells of that group.
                                listGroupKeys.Add(strGroupKey);
                                Component groupData = m_View.Utility.GetGroup(m_Plate, samType, samId);
                                if (groupData == null)
                                    continue;

                                ChartControl chart = settings.Chart.Clone() as ChartControl;
                                ArrayList args = new ArrayList();
                                args.Add(settings.DataType);
                                args.Add(oneWell);
                                args.Add(analytes);
                                // Args are [data type, first selected well of the group, analytes,
                                // group]; a fifth item is added for "Count" and "Raw MFI".
                                args.Add(groupData);

                                // For "Count" and "Raw MFI" mean and sigma are computed here
                                // across the group (the stored MFI mean may have the background
                                // subtracted); for "Concentration" GenerateChart reads stored mean
                                // and sigma leaves from the well passed in args.
                                if (!settings.DataType.Equals("Concentration"))
                                {
                                    // GenerateChart casts this fifth item to Dictionary<string,
                                    // ArrayList> and indexes it by analyte name, reading element 0
                                    // as the mean and element 1 as sigma. Calculate gets the
                                    // selected analyte list and the leaf key for the chosen data
                                    // type.
                                    args.Add(Calculate(groupData, settings.Analytes, m_DataTypes[settings.DataType]));
                                }
                                GenerateChart(chart, args, settings.ChartType, settings.ReplicateView.Value);
                                chart.Name = "Chart for groups";
                                chartSettings.Charts.Add(chart);
                            }
                        }
                    }
                    break;
                case "Single Analyte":
                    // Without replicates, every selected well goes into a single chart for the one
                    // analyte. The args are [data type label, ArrayList of well components,
                    // analyte name, bead id]. Wells keep the order of listWellsStr, which sets the
                    // order of the bars.
                    if (!settings.ReplicateView.Value)
                    {
                        ChartControl chart = settings.Chart.Clone() as ChartControl;
                        ArrayList args = new ArrayList();
                        ArrayList groupData = new ArrayList();
                        foreach (string eachWell in listWellsStr)
                        {
                            char[] separator = new char[] { ',' };
                            string[] splitStrs = eachWell.Split(separator);
                            int splitInt = Convert.ToInt32(splitStrs[0]);
                            int splitInt1 = Convert.ToInt32(splitStrs[1]);
                            Component oneWell = m_Plate.GetWell(utils.ComponentsToID(splitInt + 1, splitInt1 + 1));
                            groupData.Add(oneWell);
                        }
                        string oneAnalyte = singleAnalyte;
                        // GetBeadID turns the analyte name into the bead id that GenerateChart
                        // compares with key 19 of each bead-info child.
                        dateType = m_View.Utility.GetBeadID(m_Plate, oneAnalyte);
                        args.Add(settings.DataType);
                        args.Add(groupData);
                        args.Add(oneAnalyte);
                        args.Add(dateType);
                        GenerateChart(chart, args, settings.ChartType, settings.ReplicateView.Value);
                        chart.Name = "Chart for analyte " + oneAnalyte;
                        chartSettings.Charts.Add(chart);
                    }
                    else
                    {
                        // One chart with one bar per sample group. The dictionary value is either
                        // a computed mean and sigma list (for "Count" and "Raw MFI") or a
                        // representative well (otherwise), and GenerateChart tells them apart by type.
                        ChartControl chart = settings.Chart.Clone() as ChartControl;
                        ArrayList args = new ArrayList();
                        List<string> listGroupKeys = new List<string>();
                        Dictionary<string, Object> dicGroupData = new Dictionary<string, Object>();
                        string oneAnalyte = settings.SingleAnalyte;
                        // The bead id is looked up once, before the loop, and is shared by every
                        // group's Calculate call and by GenerateChart.
                        dateType = m_View.Utility.GetBeadID(m_Plate, oneAnalyte);
                        foreach (string eachWell in listWellsStr)
                        {
                            char[] separator = new char[] { ',' };
                            string[] splitStrs = eachWell.Split(separator);
                            int splitInt = Convert.ToInt32(splitStrs[0]);
                            int splitInt1 = Convert.ToInt32(splitStrs[1]);
                            Component oneWell = m_Plate.GetWell(utils.ComponentsToID(++splitInt, ++splitInt1));
                            int samType = Convert.ToInt32(((Leaf)oneWell.GetChildByKey(27).GetChildByKey(21)).Value);
                            int samId = Convert.ToInt32(((Leaf)oneWell.GetChildByKey(27).GetChildByKey(89)).Value);
                            string strGroupKey = "t" + samType.ToString() + "g" + samId.ToString();
                            if (!listGroupKeys.Contains(strGroupKey))
                            {
                                listGroupKeys.Add(strGroupKey);
                                Component groupData = m_View.Utility.GetGroup(m_Plate, samType, samId);
                                if (groupData != null)
                                {
                                    // Entries are keyed by the group's name leaf under key 88. Two
                                    // groups with the same name collapse into the first one seen,
                                    // and the later group is not charted.
                                    string groupDescriptiveName = ((Leaf)groupData.GetChildByKey(88)).Value.ToString();
                                    if (!dicGroupData.ContainsKey(groupDescriptiveName))
                                    {
                                        if (!settings.DataType.Equals("Concentration"))
                                            dicGroupData.Add(groupDescriptiveName, Calculate(groupData, dateType, m_DataTypes[settings.DataType]));
                                        else
                                            dicGroupData.Add(groupDescriptiveName, oneWell);
                                    }
                                }
                            }
                        }
                        // The args are [data type label, group-name dictionary, analyte name, bead
                        // id], matching the replicate "Single Analyte" branch in GenerateChart.
                        args.Add(settings.DataType);
                        args.Add(dicGroupData);
                        args.Add(oneAnalyte);
                        args.Add(dateType);                
                        GenerateChart(chart, args, settings.ChartType, settings.ReplicateView.Value);
                        chart.Name = "Chart for analyte " + oneAnalyte;
                        chartSettings.Charts.Add(chart);
                    }
                    break;
                case "Group by Analyte":
                        // Builds one chart. The outer dictionary is keyed by well label and each
                        // inner dictionary maps analyte name to the raw leaf string, so
                        // GenerateChart makes one series per well with one bar per analyte.
                        ChartControl chart1 = settings.Chart.Clone() as ChartControl;
                        List<string> lisTempDictionaryKeys = new List<string>();
                        ArrayList args1 = new ArrayList();
                        Dictionary<string, Dictionary<string, string>> dicAnalyteWellValue = new Dictionary<string, Dictionary<string, string>>();
                        for (int j = 0; j < listWellsStr.Count; j++)
                        {
                            char[] separator = new char[] { ',' };
                            string[] splitStrs = listWellsStr[j].Split(separator);
                            int splitInt = Convert.ToInt32(splitStrs[0]);
                            int splitInt1 = Convert.ToInt32(splitStrs[1]);
                            Component oneWell = m_Plate.GetWell(utils.ComponentsToID(splitInt + 1, splitInt1 + 1));

                            string oneWellDescname = ((Leaf)oneWell.GetChildByKey(27).GetChildByKey(20)).Value.ToString();
                            // The label joins the detail name (key 27, then 20) with the leaf
                            // under key 25 in brackets. Name "S" and leaf "x" give "S(x)".
                            oneWellDescname = oneWellDescname + "(" + ((Leaf)oneWell.GetChildByKey(25)).Value.ToString() + ")";

                            // Wells with the same label share one inner dictionary. For an analyte
                            // already present, the first well's value is kept.
                            if (!dicAnalyteWellValue.ContainsKey(oneWellDescname))
                                dicAnalyteWellValue.Add(oneWellDescname, new Dictionary<string, string>());

                            foreach (string eachAnalyte in analytes)
                            {
                                string eachAnalyteStr = eachAnalyte as string ;
                                int analyteId = m_View.Utility.GetBeadID(m_Plate, eachAnalyteStr);
                                // The bead search runs over this well's bead-info children (key
                                // 10) and compares each key-19 value with the analyte's bead id.
                                Component beadInfoArray = oneWell.GetChildByKey(10);
                                Component oneBeadInfo = null;

                                // Linear search for the bead whose id matches the analyte. If none
                                // matches, oneBeadInfo is null and no value is stored for that
                                // analyte.
                                for (int i = 0; i < beadInfoArray.GetSize(); i++)
                                {
                                    oneBeadInfo = beadInfoArray.GetChild(i);
                                    dateType = Convert.ToInt32(((Leaf)oneBeadInfo.GetChildByKey(19)).Value);
                                    if (dateType == analyteId)
                                        break;
                                    oneBeadInfo = null;
                                }
                                
                                if (null != oneBeadInfo)
                                {
                                    // The value stays a string here. GenerateChart parses it and
                                    // drops anything that is non-numeric, NaN or infinite.
                                    string dataValue = ((Leaf)oneBeadInfo.GetChildByKey(m_DataTypes[settings.DataType])).Value.ToString();
                                    if (!dicAnalyteWellValue[oneWellDescname].ContainsKey(eachAnalyteStr))
                                        dicAnalyteWellValue[oneWellDescname].Add(eachAnalyteStr, dataValue);
                                }

                            }
                        }
                        args1.Add(settings.DataType);
                        args1.Add(dicAnalyteWellValue);
                        GenerateChart(chart1, args1, settings.ChartType, settings.ReplicateView.Value);
                        chart1.Name = "Chart for analyte groups";
                        chartSettings.Charts.Add(chart1);
                    break;
                // Mirrors "Group by Analyte" with the roles swapped. The outer key is the analyte
                // and the inner key the well label, so GenerateChart makes one series per analyte
                // with one bar per well. GetBeadID runs once per analyte rather than once per
                // analyte and well.
                case "Group by Sample name":
                        lisTempDictionaryKeys = new List<string>();
                        ChartControl chart2 = settings.Chart.Clone() as ChartControl;
                        ArrayList args2 = new ArrayList();
                        Dictionary<string, Dictionary<string, string>> dicWellAnalyteValue = new Dictionary<string, Dictionary<string, string>>();
                        foreach (string eachAnalyte in analytes)
                        {
                            Dictionary<string, string> analyteWellValueDict = new Dictionary<string, string>();  
                            int analyteId = m_View.Utility.GetBeadID(m_Plate, eachAnalyte);

                            for (int j = 0; j < listWellsStr.Count; j++)
                            {
                                char[] separator = new char[] { ',' };
                                string[] splitStrs = listWellsStr[j].Split(separator);
                                int splitInt = Convert.ToInt32(splitStrs[0]);
                                int splitInt1 = Convert.ToInt32(splitStrs[1]);
                                Component oneWell = m_Plate.GetWell(utils.ComponentsToID(splitInt + 1, splitInt1 + 1));

                               // The well label is built the same way as in "Group by Analyte", so
                               // the same well gets the same argument text in both chart types.
                               string oneWellDescname = ((Leaf)oneWell.GetChildByKey(27).GetChildByKey(20)).Value.ToString();
                               oneWellDescname = oneWellDescname + "(" + ((Leaf)oneWell.GetChildByKey(25)).Value.ToString() + ")";

                               Component beadInfoArray = oneWell.GetChildByKey(10);
                               Component oneBeadInfo = null;

                                // Same search as in "Group by Analyte": a missing bead leaves
                                // oneBeadInfo null, so no value is stored for that well.
                                for (int i = 0; i < beadInfoArray.GetSize(); i++)
                                {
                                    oneBeadInfo = beadInfoArray.GetChild(i);
                                    dateType = Convert.ToInt32(((Leaf)oneBeadInfo.GetChildByKey(19)).Value);
                                    if (dateType == analyteId)
                                        break;
                                    oneBeadInfo = null;
                                }

                                if (null != oneBeadInfo)
                                {
                                    string dataValue = ((Leaf)oneBeadInfo.GetChildByKey(m_DataTypes[settings.DataType])).Value.ToString();
                                    // Within one analyte, wells that share a label keep the first
                                    // well's value.
                                    if (!analyteWellValueDict.ContainsKey(oneWellDescname))
                                        analyteWellValueDict.Add(oneWellDescname, dataValue);
                                }
                            }
                            // An analyte listed twice in the selection keeps only its first
                            // dictionary.
                            if (!dicWellAnalyteValue.ContainsKey(eachAnalyte))
                                dicWellAnalyteValue.Add(eachAnalyte, analyteWellValueDict);

                        }
                        args2.Add(settings.DataType);
                        args2.Add(dicWellAnalyteValue);
                        GenerateChart(chart2, args2, settings.ChartType, settings.ReplicateView.Value);
                        // This chart reuses the name given to the "Group by Analyte" chart.
                        chart2.Name = "Chart for analyte groups";
                        chartSettings.Charts.Add(chart2);
                        break;
            }
        }


        /// <summary>  
        /// Generate charts  
        /// </summary>  
        /// <param name="chart">ChartControl</param>  
        /// <param name="args">Data</param>  
        /// <param name="type">Chart type</param> 
        /// <param name="isReplicate">Replicate status</param>   
        protected override void GenerateChart(ChartControl chart, ArrayList args, string type, Boolean isReplicate)
        {
            // Argument layouts by chart type, as PreProcessCharts builds them. "Well Group": [data
            // type, well, analytes]; with replicates, [data type, well, analytes, group], plus an
            // optional analyte-to-[mean, sigma] map. "Single Analyte": [data type, wells, analyte,
            // bead id]; with replicates, [data type, group-name dictionary, analyte, bead id]. The
            // two grouped types: [data type, outer-to-inner value dictionary]. This utils instance
            // is used only for IsValidDouble.
            FenleLinUtils utils = new FenleLinUtils();
            List<string> analytes;
            // Bar values are written as strings with two decimals, so 1234.567 becomes "1234.57".
            string format = "0.00";
            string dataType;
            int beadId = -1;
            string analyte = "";
            string wellDescriptive = "";
            string title = "";

            // Titles are emptied here, so every branch below finds Titles empty on this call, and
            // their Count == 0 checks add the titles.
            while (chart.Titles.Count > 0)
                chart.Titles.Clear();

            #region Preparing template series
            // The first series on the chart is cloned, after its points are removed, to serve as a
            // template that keeps its view and styling; then all series are removed. The loop body
            // runs once, because Clear empties the collection. The chart must arrive with at least
            // one series, since the template is taken from its first.
            Series ts = null;
            while (chart.Series.Count > 0)
            {
                foreach (Series series in chart.Series)
                {
                    while (series.Points.Count > 0)
                        series.Points.Clear();
                }

                ts = chart.Series[0].Clone() as Series;
                if (null == ts)
                    ts = new Series();

                chart.Series.Clear();
            }

            #endregion

            // ColorEach is found by reflection because only some series view types have it; a null
            // result means the view lacks it and the setting is skipped. Single-series charts
            // below set it true so each bar gets its own colour, while the grouped charts set it
            // false so each series keeps one colour.
            PropertyInfo prop = ts.View.GetType().GetProperty("ColorEach");

            switch (type)
            {
                case "Well Group":
                    if (!isReplicate)
                    {
                        dataType = args[0].ToString();
                        // The well passed in args supplies both the bead readings and the title
                        // text from keys 27/20 and 25.
                        Component oneWell = args[1] as Component;
                        analytes = args[2] as List<string>;
                        wellDescriptive = ((Leaf)oneWell.GetChildByKey(27).GetChildByKey(20)).Value.ToString();

                        if (chart.Titles.Count == 0) 
                        {

                            ChartTitle chartTitle = new ChartTitle();
                            chartTitle.Font = new Font("Tahoma", 12);
                            chartTitle.Text = "Selected analytes in well " + wellDescriptive + "(" + ((Leaf)oneWell.GetChildByKey(25)).Value.ToString() + ")";
                            chartTitle.Antialiasing = true;
                            chart.Titles.Add(chartTitle);

                            // When the view's ToString contains "3D", the left and top titles are
                            // left out and only the main title is added.
                            if (!m_View.ToString().Contains("3D"))
                            {
                                chartTitle = new ChartTitle();
                                chartTitle.Font = new Font("Tahoma", 10);
                                title = dataType;
                                // A data type of "Standards" is titled "Expected Concentration";
                                // any other label is used as it is.
                                if (dataType == "Standards")
                                    title = "Expected Concentration";

                                chartTitle.Text = title;
                                chartTitle.Dock = ChartTitleDockStyle.Left;
                                chartTitle.Antialiasing = true;
                                chart.Titles.Add(chartTitle);

                                chartTitle = new ChartTitle();
                                chartTitle.Font = new Font("Tahoma", 10);
                                chartTitle.Text = "Selected Analytes";
                                chartTitle.Dock = ChartTitleDockStyle.Top;
                                chartTitle.Antialiasing = true;
                                chart.Titles.Add(chartTitle);
                            }
                        }

                        // Each chart gets a fresh clone of the template, so points from one chart
                        // never carry over into another.
                        Series series = ts.Clone() as Series;

                        while (series.Points.Count > 0)
                            series.Points.Clear();

                        // For each analyte, every bead-info child whose key 19 matches the
                        // analyte's bead id adds a point. The loop does not stop at the first
                        // match, so two matching beads give two bars, and an analyte with no
                        // matching bead adds none.
                        foreach (string anal in analytes)
                        {
                            analyte = anal;
                            int analyteId = m_View.Utility.GetBeadID(m_Plate, anal);
                            Component beadInfoarray = oneWell.GetChildByKey(10);

                            for (int j = 0; j < beadInfoarray.GetSize(); j++)
                            {
                                Component oneBeadInfo = beadInfoarray.GetChild(j);
                                beadId = Convert.ToInt32(((Leaf)oneBeadInfo.GetChildByKey(19)).Value);
                                if (analyteId.Equals(beadId))
                                {
                                    series.Name = analyte;
                                    string data = ((Leaf)oneBeadInfo.GetChildByKey(m_DataTypes[dataType])).Value.ToString();
                                    double dataValue;
                                    SeriesPoint point;
                                    // A value that fails to parse, or that IsValidDouble rejects,
                                    // is drawn as "0" rather than dropped, so each matching bead
                                    // still shows a bar.
                                    if (double.TryParse(data, out dataValue))
                                    {
                                        if (utils.IsValidDouble(dataValue))
                                        {
                                            point = new SeriesPoint(series.Name, dataValue.ToString(format));
                                        }
                                        else
                                        {
                                            point = new SeriesPoint(series.Name, "0");
                                        }
                                    }
                                    else
                                    {
                                        point = new SeriesPoint(series.Name, "0");
                                    }
                                    series.Points.Add(point);
                                }
                            }
                        }
                        // Setting ColorEach to true colours each analyte's bar differently within
                        // this single series.
                        if (prop != null)
                            prop.SetValue(series.View, true, null);
                        chart.Series.Add(series);
                    }
                    else
                    {
                        dataType = args[0].ToString();
                        Component oneWell = args[1] as Component;
                        analytes = args[2] as List<string>;
                        Component oneGroup = args[3] as Component;
                        Dictionary<string, ArrayList> dicGroupAnalyteValue = new Dictionary<string, ArrayList>();
                        // A fifth arg is present for "Count" and "Raw MFI"; it maps each analyte to [mean,
                        // sigma] computed over the group. Otherwise mean and sigma come from the
                        // stored leaves of the representative well.
                        if (args.Count > 4)
                            dicGroupAnalyteValue = args[4] as Dictionary<string, ArrayList>;
                        // The title uses the group's name leaf under key 88. Unlike the branch
                        // without replicates, the left and top titles are added even for a 3D
                        // view.
                        ChartTitle chartTitle = new ChartTitle();

                        chartTitle.Font = new Font("Tahoma", 12);
                        chartTitle.Text = "Selected analytes in group " + ((Leaf)oneGroup.GetChildByKey(88)).Value.ToString();
                        chartTitle.Antialiasing = true;
                        chart.Titles.Add(chartTitle);

                        chartTitle = new ChartTitle();
                        chartTitle.Font = new Font("Tahoma", 10);
                        title = dataType;
                        if (dataType == "Standards")
                           title = "Expected Concentration";

                        chartTitle.Text = title;
                        chartTitle.Dock = ChartTitleDockStyle.Left;
                        chartTitle.Antialiasing = true;
                        chart.Titles.Add(chartTitle);

                        chartTitle = new ChartTitle();
                        chartTitle.Font = new Font("Tahoma", 10);
                        chartTitle.Text = "Selected Analytes";
                        chartTitle.Dock = ChartTitleDockStyle.Top;
                        chartTitle.Antialiasing = true;
                        chart.Titles.Add(chartTitle);

                        // This stock view draws series1, which carries the error bars. It is
                        // configured after the loop and attached once all points are in.
                        StockSeriesView stockview = new StockSeriesView();
                        stockview.Color = Color.Black;

                        Series series = ts.Clone() as Series;

                        while (series.Points.Count > 0)
                            series.Points.Clear();

                        // series1 is a new Series, not a template clone, so the template's view
                        // and styling do not apply to it.
                        Series series1 = new Series();
                        series1.Name = "Error Series";

                        foreach (string anal in analytes)
                        {
                            double mean = -1;
                            double sigma = -1;
                            if (dicGroupAnalyteValue.Count <= 0)
                            {
                                int analyteId = m_View.Utility.GetBeadID(m_Plate, anal);
                                Component beadInfoarray = oneWell.GetChildByKey(10);
                                Component oneBeadInfo = null;

                                for (int j = 0; j < beadInfoarray.GetSize(); j++)
                                {
                                    oneBeadInfo = beadInfoarray.GetChild(j);
                                    beadId = Convert.ToInt32(((Leaf)oneBeadInfo.GetChildByKey(19)).Value);
                                    if (analyteId.Equals(beadId))
                                        break;
                                    oneBeadInfo = null;
                                }
                                // The search leaves oneBeadInfo null when nothing matches, so an
                                // analyte without a bead in this well is skipped.
                                if (null == oneBeadInfo)
                                    continue;

                                int meanBeadIdx = -1, sigmaBeadIdx = -1;
                               if (dataType.Equals("Raw MFI"))
                               {
                                   meanBeadIdx = 305;
                                   sigmaBeadIdx = 158;
                               }
                               else if (dataType.Equals("Concentration"))
                               {
                                   meanBeadIdx = 1048582;
                                   sigmaBeadIdx = 1048583;
                               }

                               mean = Convert.ToDouble(((Leaf)oneBeadInfo.GetChildByKey(meanBeadIdx)).Value);
                               sigma = Convert.ToDouble(((Leaf)oneBeadInfo.GetChildByKey(sigmaBeadIdx)).Value);
                            }
                            else
                            {
                                ArrayList meanAndSigma = dicGroupAnalyteValue[anal];
                                mean = Convert.ToDouble(meanAndSigma[0]);
                                sigma = Convert.ToDouble(meanAndSigma[1]);
                            }

                            SeriesPoint point;
                            // Only a mean that IsValidDouble accepts gets error points. Each such
                            // analyte adds two stock points: the first carries down, up, down,
                            // down and the second 0, 0, up, up. For mean 100 and sigma 15 they are
                            // (85, 115, 85, 85) and (0, 0, 115, 115), and the bar shows "100.00".
                            // An invalid mean gives a "0" bar and no error points.
                            if (utils.IsValidDouble(mean))
                            {
                                point = new SeriesPoint(anal, mean.ToString(format));

                                double upLimit = mean + sigma;
                                double downLimit = mean - sigma;

                                SeriesPoint errorPoint = new SeriesPoint(anal, downLimit.ToString(), upLimit.ToString(), downLimit.ToString(), downLimit.ToString());
                                series1.Points.Add(errorPoint);
                                errorPoint = new SeriesPoint(anal, 0, 0, upLimit.ToString(), upLimit.ToString());
                                series1.Points.Add(errorPoint);
                            }
                            else
                            {
                                point = new SeriesPoint(anal, "0");
                            }
                            series.Points.Add(point);
                        }
                        if (prop != null)
                            prop.SetValue(series.View, true, null);
                        chart.Series.Add(series);
                        // The stock view is black with thickness 2 and level lines of length 0.1.
                        // series1 is added after the bar series, and its labels and legend entry
                        // are hidden, so the legend lists only the bars.
                        stockview.LineThickness = 2;
                        stockview.ReductionOptions.Color = Color.Black;
                        stockview.LevelLineLength = 0.1;
                        series1.View = stockview;
                        series1.View.Color = Color.Black;
                        series1.Label.Visible = false;
                        series1.ShowInLegend = false;
                        chart.Series.Add(series1);
                    }
                    break;
                case "Single Analyte":
                    if (!isReplicate)
                    {
                        dataType = args[0].ToString();
                        // args[1] is the ArrayList of wells built by PreProcessCharts, and args[3]
                        // is the bead id that each bead's key 19 is compared with.
                        ArrayList onegroup = args[1] as ArrayList;
                        analyte = args[2].ToString();
                        beadId = Convert.ToInt32(args[3]);
                        ChartTitle chartTitle = new ChartTitle();
                        chartTitle.Font = new Font("Tahoma", 12);

                        // Long analyte names are cut to their first 30 characters plus "...". A
                        // 35-character name shows 30 characters and the ellipsis, and a name of
                        // exactly 30 characters also gets the ellipsis.
                        if (analyte.Length >= 30)
                        {
                            string tempTitle = analyte.Substring(0, 30);
                            tempTitle += "...";
                            chartTitle.Text = tempTitle + " in wells ";
                        }
                        else
                            chartTitle.Text = analyte + " in wells ";

                        chartTitle.Antialiasing = true;
                        chart.Titles.Add(chartTitle);

                        if (!m_View.ToString().Contains("3D"))
                        {
                            chartTitle = new ChartTitle();
                            chartTitle.Font = new Font("Tahoma", 10);
                            title = dataType;
                            if (dataType == "Standards")
                                  title = "Expected Concentration";

                            chartTitle.Text = title;
                            chartTitle.Dock = ChartTitleDockStyle.Left;
                            chartTitle.Antialiasing = true;
                            chart.Titles.Add(chartTitle);

                            chartTitle = new ChartTitle();
                            chartTitle.Font = new Font("Tahoma", 10);
                            chartTitle.Text = "Selected Wells";
                            chartTitle.Dock = ChartTitleDockStyle.Top;
                            chartTitle.Antialiasing = true;
                            chart.Titles.Add(chartTitle);
                        }

                        Series series = ts.Clone() as Series;

                        while (series.Points.Count > 0)
                            series.Points.Clear();

                        // One bar per well. series.Name is overwritten on every match, so the
                        // series ends up named after the last matching well, while each point's
                        // argument is the label of the well it came from.
                        foreach (Component groups in onegroup)
                        {
                            Component beadArray = groups.GetChildByKey(10);
                            for (int j = 0; j < beadArray.GetSize(); j++)
                            {
                                Component oneBead = beadArray.GetChild(j);
                                int count = Convert.ToInt32(((Leaf)oneBead.GetChildByKey(19)).Value);

                                if (count.Equals(beadId))
                                {
                                    string wellname = ((Leaf)groups.GetChildByKey(27).GetChildByKey(20)).Value.ToString();
                                    series.Name = wellname + "(" + ((Leaf)groups.GetChildByKey(25)).Value.ToString() + ")";
                                    string data = ((Leaf)oneBead.GetChildByKey(m_DataTypes[dataType])).Value.ToString();
                                    double dataValue;
                                    SeriesPoint valuepoint;

                                    // The parse rule is the same as in "Well Group": an unparsable
                                    // or invalid value still gives a "0" bar for that well.
                                    if (double.TryParse(data, out dataValue))
                                    {
                                        if (utils.IsValidDouble(dataValue))
                                        {
                                            valuepoint = new SeriesPoint(series.Name, dataValue.ToString(format));
                                        }
                                        else
                                        {
                                            valuepoint = new SeriesPoint(series.Name, "0");
                                        }
                                    }
                                    else
                                    {
                                        valuepoint = new SeriesPoint(series.Name, "0");
                                    }
                                    series.Points.Add(valuepoint);
                                }
                            }
                        }

                        if (prop != null)
                            prop.SetValue(series.View, true, null);
                        chart.Series.Add(series);
                    }
                    else
                    { 
                        // The group-name dictionary from PreProcessCharts gives one bar per entry,
                        // with the key as the bar's argument and the value supplying mean and
                        // sigma.
                        dataType = args[0].ToString();
                        Dictionary<string, object> dicgroupDataName = args[1] as Dictionary<string, object>;
                        analyte = args[2].ToString();
                        beadId = Convert.ToInt32(args[3]);
                        if (chart.Titles.Count == 0)
                        {
                            ChartTitle chartTitle = new ChartTitle();
                            chartTitle.Font = new Font("Tahoma", 12);

                            if (analyte.Length >= 30)
                            {
                                string tempTitle = analyte.Substring(0, 30);
                                tempTitle += "...";
                                chartTitle.Text = "Analyte " + tempTitle + " in grops";
                            }
                            else
                                chartTitle.Text = "Analyte " + analyte + " in groups";

                            chartTitle.Antialiasing = true;
                            chart.Titles.Add(chartTitle);

                            chartTitle = new ChartTitle();
                            chartTitle.Font = new Font("Tahoma", 10);                            
                            title = dataType;
                            if (dataType == "Standards")
                                title = "Expected Concentration";
    
                            chartTitle.Text = title;
                            chartTitle.Dock = ChartTitleDockStyle.Left;
                            chartTitle.Antialiasing = true;
                            chart.Titles.Add(chartTitle);

                            chartTitle = new ChartTitle();
                            chartTitle.Font = new Font("Tahoma", 10);
                            chartTitle.Text = "Selected Groups";
                            chartTitle.Dock = ChartTitleDockStyle.Top;
                            chartTitle.Antialiasing = true;
                            chart.Titles.Add(chartTitle);
                        }

                        // The stock view and error series are set up as in "Well Group" with
                        // replicates, and they carry the same two points per valid mean.
                        StockSeriesView sv = new StockSeriesView();
                        sv.Color = Color.Black;
                        Series series = ts.Clone() as Series;

                        while (series.Points.Count > 0)
                            series.Points.Clear();

                        Series series1 = new Series();
                        series1.Name = "Error Series";

                        foreach (KeyValuePair<string, object> pair in dicgroupDataName)
                        {
                            string name = pair.Key;
                            double meanValue = -1;
                            double sigmaValue = -1;                            
                            // A Component value is a representative well whose stored mean and
                            // sigma are read; any other value is taken to be the [mean, sigma]
                            // list computed for "Count" and "Raw MFI".
                            if (pair.Value is Component)
                            { 
                                Component groupData = pair.Value as Component;
                                Component beadArray = groupData.GetChildByKey(10);
                                Component beadInfo = null;

                                for (int j = 0; j < beadArray.GetSize(); j++)
                                {
                                    beadInfo = beadArray.GetChild(j);
                                    int count = Convert.ToInt32(((Leaf)beadInfo.GetChildByKey(19)).Value);

                                    if (count.Equals(beadId))
                                        break;
                                    beadInfo = null;
                                }
                                // As above, when no bead matches, beadInfo is null and the group
                                // is skipped.
                                if (null == beadInfo)
                                    continue;

                                int meanBeadIdx = -1, sigmaBeadIdx = -1;
                                if (dataType.Equals("Raw MFI"))
                                {
                                    meanBeadIdx = 305;
                                    sigmaBeadIdx = 158;
                                }
                                else if (dataType.Equals("Concentration"))
                                {
                                    meanBeadIdx = 1048582;
                                    sigmaBeadIdx = 1048583;
                                }

                                meanValue = Convert.ToDouble(((Leaf)beadInfo.GetChildByKey(meanBeadIdx)).Value);
                                sigmaValue = Convert.ToDouble(((Leaf)beadInfo.GetChildByKey(sigmaBeadIdx)).Value); 
                            }
                            else
                            {
                                // This cast expects the ArrayList that Calculate produced in
                                // PreProcessCharts, with the mean at index 0 and sigma at index 1.
                                ArrayList meanSigmaValue = pair.Value as ArrayList;  
                                meanValue = Convert.ToDouble(meanSigmaValue[0]);
                                sigmaValue = Convert.ToDouble(meanSigmaValue[1]);                          
                            }

                            SeriesPoint point;
                            // A valid mean gives a bar plus two error points, using the same down
                            // and up values as in "Well Group"; an invalid mean gives a "0" bar
                            // with no error points.
                            if (utils.IsValidDouble(meanValue))
                            {
                                point = new SeriesPoint(name, meanValue.ToString(format));

                                double upLimit = meanValue + sigmaValue;
                                double downLimit = meanValue - sigmaValue;

                                SeriesPoint errorPoint = new SeriesPoint(name, downLimit.ToString(), upLimit.ToString(), downLimit.ToString(), downLimit.ToString());
                                series1.Points.Add(errorPoint);
                                errorPoint = new SeriesPoint(name, 0, 0, upLimit.ToString(), upLimit.ToString());
                                series1.Points.Add(errorPoint);
                            }
                            else
                            {
                                point = new SeriesPoint(name, "0");
                            }
                            series.Points.Add(point);
                        }
                        if (prop != null)
                            prop.SetValue(series.View, true, null);
                        chart.Series.Add(series);
                        sv.LineThickness = 2;
                        sv.ReductionOptions.Color = Color.Black;
                        sv.LevelLineLength = 0.1;
                        series1.View = sv;
                        series1.View.Color = Color.Black;
                        series1.Label.Visible = false;
                        series1.ShowInLegend = false;
                        chart.Series.Add(series1);
                    }
                    break;
                // Each outer key becomes a series named after it, and each inner key becomes an
                // argument on the shared axis, so bars for the same analyte line up across wells.
                // Values that do not parse, or that are NaN or infinite, are left out rather than
                // drawn as zero, so one well can have fewer bars than another.
                case "Group by Analyte":
                    dataType = args[0].ToString();
                    if (chart.Titles.Count == 0)
                    {
                        ChartTitle chartTitle = new ChartTitle();
                        chartTitle.Font = new Font("Tahoma", 12);
                        title = dataType;
                        if (dataType == "Standards")
                            title = "Expected Concentration";
                        chartTitle.Text = title + " vs. Analyte group";
                        chartTitle.Antialiasing = true;
                        chart.Titles.Add(chartTitle);

                        chartTitle = new ChartTitle();
                        chartTitle.Font = new Font("Tahoma", 10);
                        chartTitle.Text = title;
                        chartTitle.Dock = ChartTitleDockStyle.Left;
                        chartTitle.Antialiasing = true;
                        chart.Titles.Add(chartTitle);

                        chartTitle = new ChartTitle();
                        chartTitle.Font = new Font("Tahoma", 10);
                        chartTitle.Text = "Analytes grouped by Sample name";
                        chartTitle.Dock = ChartTitleDockStyle.Top;
                        chartTitle.Antialiasing = true;
                        chart.Titles.Add(chartTitle);
                    }

                    // A direct cast is used here, so anything other than this dictionary type in
                    // args[1] throws InvalidCastException.
                    Dictionary<string, Dictionary<string, string>> dicWellDescname = (Dictionary<string, Dictionary<string, string>>)args[1];

                    foreach (KeyValuePair<string, Dictionary<string, string>> pair in dicWellDescname)
                    {
                        Series series = ts.Clone() as Series;

                        while (series.Points.Count > 0)
                            series.Points.Clear();
                        
                        series.Name = pair.Key;

                        foreach (KeyValuePair<string, string> subpair in pair.Value)
                        {
                            double result;
                            string value = subpair.Value;

                            if (double.TryParse(value, out result) && !double.IsNaN(result) && !double.IsInfinity(result))
                            {
                                SeriesPoint point = new SeriesPoint(subpair.Key, result.ToString(format));
                                series.Points.Add(point);
                            }
                        }
                        // ColorEach is turned off so each series is drawn in one colour across all
                        // its arguments.
                        if (prop != null)
                            prop.SetValue(series.View, false, null);
                        chart.Series.Add(series);
                    }
                    break;
                // Draws in the same way as "Group by Analyte". PreProcessCharts has already
                // swapped the roles, so series are analytes and arguments are well labels.
                case "Group by Sample name":

                    dataType = args[0].ToString();
                    if (chart.Titles.Count == 0)
                    {
                        ChartTitle chartTitle = new ChartTitle();
                        chartTitle.Font = new Font("Tahoma", 12);
                        title = dataType;
                        if (dataType == "Standards")
                            title = "Expected Concentration";
                        chartTitle.Text = title + " vs. Sample name group";
                        chartTitle.Antialiasing = true;
                        chart.Titles.Add(chartTitle);

                        chartTitle = new ChartTitle();
                        chartTitle.Font = new Font("Tahoma", 10);
                        chartTitle.Text = title;
                        chartTitle.Dock = ChartTitleDockStyle.Left;
                        chartTitle.Antialiasing = true;
                        chart.Titles.Add(chartTitle);

                        chartTitle = new ChartTitle();
                        chartTitle.Font = new Font("Tahoma", 10);
                        chartTitle.Text = "Sample name grouped by Analytes";
                        chartTitle.Dock = ChartTitleDockStyle.Top;
                        chartTitle.Antialiasing = true;
                        chart.Titles.Add(chartTitle);
                    }
                    
                    Dictionary<string, Dictionary<string, string>> dicAnalyte = (Dictionary<string, Dictionary<string, string>>)args[1];

                    foreach (KeyValuePair<string, Dictionary<string, string>> pair in dicAnalyte)
                    {
                        Series series = ts.Clone() as Series;

                        while (series.Points.Count > 0)
                            series.Points.Clear();

                        series.Name = pair.Key;
                        foreach (KeyValuePair<string, string> subpair in pair.Value)
                        {
                            double result;
                            string value = subpair.Value;
                            // The same filter applies as in "Group by Analyte": only finite
                            // numbers become bars, formatted with two decimals.
                            if (double.TryParse(value, out result) && !double.IsNaN(result) && !double.IsInfinity(result))
                            {
                                SeriesPoint point = new SeriesPoint(subpair.Key, result.ToString(format));
                                series.Points.Add(point);
                            }
                        }
                        if (prop != null)
                            prop.SetValue(series.View, false, null);

                        chart.Series.Add(series);
                    }                             
                    break;        
            }
        }
    }
    #endregion
}
