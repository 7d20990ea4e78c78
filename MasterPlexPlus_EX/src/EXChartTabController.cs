/*
 * Reads one EX plate into a ChartSettings (analytes, chart types, data types, wells and the
 * colours of their well types) and passes it to the view, then rebuilds the charts on every change
 * the view reports. m_View_OnPropertyChanged sends each choice to PreProcessCharts.
 * PreProcessCharts gathers an ArrayList of arguments for each chart, and AddChart fills a clone of
 * the view's chart with it through GenerateChart. GenerateChart reads those arguments by position
 * in the order PreProcessCharts added them, so the two must change together. m_DataTypes maps each
 * shown data type to the leaf key read from a well's bead set, and both stages use it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using DevExpress.XtraCharts;
using MasterPlexPlus_Chart;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using MasterPlexPlus_EX.EXData;

namespace MasterPlexPlus_EX
{
    /// <summary>
    /// Chart controller of the chart tab for one EX plate: builds the selector lists (analytes,
    /// chart types, data types, wells and the colours of their well types) and turns each choice
    /// in the view into one or more cloned bar charts. The twin of the QT product's controller,
    /// with the EX data types and well types.
    /// </summary>
    class EXChartController : ChartController
    {
        /// <summary>
        /// Two-decimal format for bar values and means, e.g. 12.345 is shown as "12.35".
        /// </summary>
        private const string format = "0.00";

        #region Constructor
        /// <summary>
        /// The lists are filled before the view is initialized, because Initialize receives the
        /// finished settings object.
        /// </summary>
        public EXChartController(ChartView m_View, FenleLinPlate m_Plate)
        {
            this.m_View = m_View;
            this.m_Plate = m_Plate;
            // m_DataTypes and chartSettings are created before the Init methods run because those
            // methods fill them.
            m_DataTypes = new Dictionary<string, int>();
            chartSettings = new ChartSettings();
            chartSettings.IsAnalyteSelectorEnabled = true;
            chartSettings.IsAnalyteRadioEnabled = false;
            chartSettings.IsMiniPlateEnabled = true;
            chartSettings.IsReplicateEnabled = true;
            // The grid size comes from the plate, so the view's mini plate matches the plate's
            // layout instead of the default 8 by 12.
            chartSettings.Rows = m_Plate.RowsCount;
            chartSettings.Columns = m_Plate.ColsCount;
            InitAddAnalytes();
            InitAddChartTypes();
            InitAddDataTypes();
            AddWells();
            // No charts exist yet, so the view is told not to redraw them; the property-change
            // handler sets this back to true.
            chartSettings.NeedsUpdateCharts = false;

            // Without a view the settings are still built, but nothing is initialized and no
            // change handler is attached, so no charts are ever made.
            if (m_View != null)
            {
                m_View.Initialize(chartSettings);
                // The handler is attached after Initialize, so Initialize cannot call it before
                // the constructor has finished setting up.
                m_View.OnPropertyChanged += new PropertyChanged(m_View_OnPropertyChanged);
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// The plate's analyte names, each once, in bead order.
        /// </summary>
        protected override void InitAddAnalytes()
        {
            // Names are read from child 18 of each bead info. A repeated name keeps only its first
            // place, so plates with several beads under one name list it once.
            for (int k = 0; k < m_Plate.BeadInfoArray.GetSize(); k++)
            {
                string analyteName = ((Leaf)m_Plate.BeadInfoArray.GetChild(k).GetChildByKey(18)).Value.ToString();
                if (!chartSettings.Analytes.Contains(analyteName))
                    chartSettings.Analytes.Add(analyteName);
            }
        }

        /// <summary>
        /// These names are matched literally by PreProcessCharts and GenerateChart.
        /// </summary>
        protected override void InitAddChartTypes()
        {
            // Adding or renaming a type here also needs matching cases in PreProcessCharts,
            // GenerateChart and the selector rules in m_View_OnPropertyChanged. Without them a new
            // type produces no charts.
            chartSettings.ChartTypes.Add("Well Group");
            chartSettings.ChartTypes.Add("Single Analyte");
            chartSettings.ChartTypes.Add("Group by Analyte");
            chartSettings.ChartTypes.Add("Group by Sample name");
        }

        /// <summary>
        /// Each data type shown to the user and the leaf key of a well's bead set that holds it.
        /// </summary>
        protected override void InitAddDataTypes()
        {
            // Both lists are cleared first so a second call does not add duplicate keys, which
            // would make Dictionary.Add throw.
            m_DataTypes.Clear();
            chartSettings.DataTypes.Clear();
            // The order of these Add calls is the order the data types appear in the view, because
            // the loop below walks the same dictionary.
            m_DataTypes.Add("Raw MFI", 14);
            m_DataTypes.Add("Count", 16);
            m_DataTypes.Add("Normalized MFI", 2097155);
            m_DataTypes.Add("Fold Change", 2097156);

            // Only the names go to the view. The settings that come back name a data type, and
            // m_DataTypes turns it back into the leaf key.
            foreach (KeyValuePair<string, int> pair in m_DataTypes)
                chartSettings.DataTypes.Add(pair.Key);
        }

        /// <summary>
        /// The plate's wells by well id (leaf 24), named by their sample name (leaf 20) and
        /// coloured by their well type (leaf 21) as the plate tab colours them.
        /// </summary>
        protected override void AddWells()
        {
            // Both maps are cleared so the wells can be rebuilt from the current plate without
            // stale entries.
            chartSettings.Wells.Clear();
            chartSettings.Groups.Clear();

            for (int k = 0; k < m_Plate.WellArray.GetSize(); k++)
            {
                Component onechild = m_Plate.WellArray.GetChild(k);
                // Null entries in the well array are skipped, so those positions get no entry in
                // Wells and cannot be picked.
                if (onechild == null)
                    continue;

                Component welldetails = onechild.GetChildByKey(27);
                int wellId = Convert.ToInt32(((Leaf)welldetails.GetChildByKey(24)).Value);
                string wellName = ((Leaf)welldetails.GetChildByKey(20)).Value.ToString();

                // When two wells share an id, the first one's name and colour are kept.
                if (!chartSettings.Wells.ContainsKey(wellId))
                    chartSettings.Wells.Add(wellId, wellName);

                // Well types other than the three below keep Color.Empty, which still goes into
                // Groups so the well is drawn plain.
                Color colorValue = Color.Empty;
                switch ((EXWellType)Convert.ToInt32(((Leaf)welldetails.GetChildByKey(21)).Value))
                {
                    case EXWellType.wtControl: colorValue = Color.FromArgb(251, 221, 49); break;
                    case EXWellType.wtBackground: colorValue = Color.FromArgb(216, 81, 35); break;
                    case EXWellType.wtTreatment: colorValue = Color.FromArgb(67, 233, 137); break;
                }

                if (!chartSettings.Groups.ContainsKey(wellId))
                    chartSettings.Groups.Add(wellId, colorValue);
            }
        }

        /// <summary>
        /// Builds the charts for the choice and sets which selectors the chart type uses.
        /// </summary>
        protected override void m_View_OnPropertyChanged(object sender, AppSettings settings)
        {
            // With no picked wells, the old charts are only cleared, so the view ends up showing
            // no charts.
            if (settings.Wells.Count > 0)
                PreProcessCharts(settings);
            else
                chartSettings.Charts.Clear();

            // Only "Single Analyte" uses the analyte radio; the two "Group by" types have no
            // replicate view.
            chartSettings.IsAnalyteSelectorEnabled = true;
            // These flags are set on every change, so each chart type's selector rules hold no
            // matter which type was shown before.
            chartSettings.IsMiniPlateEnabled = true;
            chartSettings.IsAnalyteRadioEnabled = settings.ChartType == "Single Analyte";
            chartSettings.IsReplicateEnabled = settings.ChartType == "Well Group" || settings.ChartType == "Single Analyte";

            // This is set to true on every change, even when Charts is empty, so the view always
            // replaces its charts with this list.
            chartSettings.NeedsUpdateCharts = true;

            if (m_View != null)
            {
                m_View.UpdateView(chartSettings);
            }
        }

        /// <summary>
        /// Gathers the data of each chart for the choice of wells, analytes, data type and
        /// replicate view, and has GenerateChart fill a clone of the view's chart with it.
        /// </summary>
        protected override void PreProcessCharts(AppSettings settings)
        {
            // The picked wells are turned into plate components first. Picks that do not resolve
            // to a well are left out of every chart type.
            List<Component> wells = GetWells(settings.Wells);
            List<string> analytes = settings.Analytes;
            // Charts are cleared before each build, so each change replaces the earlier charts
            // instead of adding to them.
            chartSettings.Charts.Clear();

            switch (settings.ChartType)
            {
                case "Well Group":
                    // ReplicateView switches between one chart per well and one chart per group of
                    // wells.
                    if (!settings.ReplicateView.Value)
                    {
                        // One chart a well: [data type, well, analytes].
                        foreach (Component oneWell in wells)
                        {
                            ArrayList args = new ArrayList();
                            args.Add(settings.DataType);
                            args.Add(oneWell);
                            args.Add(analytes);
                            // The chart name uses child 25 of the well, the address shown in
                            // parentheses by GetWellDescName.
                            AddChart(settings, args, "Chart for well " + ((Leaf)oneWell.GetChildByKey(25)).Value.ToString());
                        }
                    }
                    else
                    {
                        // One chart a group: [data type, first picked well of the group, analytes,
                        // group], and for "Count" the mean and sigma of each analyte over the group.
                        List<string> listGroupKeys = new List<string>();
                        foreach (Component oneWell in wells)
                        {
                            int samType = Convert.ToInt32(((Leaf)oneWell.GetChildByKey(27).GetChildByKey(21)).Value);
                            int samId = Convert.ToInt32(((Leaf)oneWell.GetChildByKey(27).GetChildByKey(89)).Value);
                            // Unmarked wells and wells with group id -1 belong to no group and get
                            // no chart.
                            if (samType == (int)EXWellType.wtUnmarked || samId == -1)
                                continue;

                            // The key joins type and id, e.g. type 2 and group 5 give "t2g5". The
                            // same group id under two types stays two groups, and the first picked
                            // well of a group stands for the whole group.
                            string strGroupKey = "t" + samType.ToString() + "g" + samId.ToString();
                            if (listGroupKeys.Contains(strGroupKey))
                                continue;
                            listGroupKeys.Add(strGroupKey);

                            // A group missing from the plate's group types is skipped, but its key
                            // stays recorded, so later wells of that group are skipped too.
                            Component groupData = m_View.Utility.GetGroup(m_Plate, samType, samId);
                            if (groupData == null)
                                continue;

                            ArrayList args = new ArrayList();
                            args.Add(settings.DataType);
                            args.Add(oneWell);
                            args.Add(analytes);
                            args.Add(groupData);
                            // Only "Count" gets computed statistics added as argument 4. The other
                            // data types read the stored group mean and deviation from the well in
                            // AddMeanSeries.
                            if (settings.DataType.Equals("Count"))
                                args.Add(Calculate(groupData, analytes, m_DataTypes[settings.DataType]));
                            AddChart(settings, args, "Chart for groups");
                        }
                    }
                    break;
                case "Single Analyte":
                    {
                        // This chart type uses SingleAnalyte, the one analyte chosen with the
                        // radio, not the Analytes list. Its bead id is looked up once for every
                        // well.
                        string oneAnalyte = settings.SingleAnalyte;
                        // If no bead info has this name, the id is -1, and FindBead then matches
                        // only a bead set whose id leaf is -1.
                        int beadId = m_View.Utility.GetBeadID(m_Plate, oneAnalyte);
                        ArrayList args = new ArrayList();
                        args.Add(settings.DataType);
                        if (!settings.ReplicateView.Value)
                        {
                            // One bar a picked well: [data type, wells, analyte, bead id].
                            args.Add(new ArrayList(wells));
                        }
                        else
                        {
                            // One bar a group, by group name: the group's first picked well, or
                            // for "Count" the mean and sigma over the group.
                            List<string> listGroupKeys = new List<string>();
                            Dictionary<string, object> dicGroupData = new Dictionary<string, object>();
                            foreach (Component oneWell in wells)
                            {
                                int samType = Convert.ToInt32(((Leaf)oneWell.GetChildByKey(27).GetChildByKey(21)).Value);
                                int samId = Convert.ToInt32(((Leaf)oneWell.GetChildByKey(27).GetChildByKey(89)).Value);
                                // Unlike "Well Group", this path does not skip unmarked wells or
                                // group id -1. Such wells are kept only if GetGroup returns a
                                // group, and GetGroup returns null for an id of -1.
                                string strGroupKey = "t" + samType.ToString() + "g" + samId.ToString();
                                if (listGroupKeys.Contains(strGroupKey))
                                    continue;
                                listGroupKeys.Add(strGroupKey);

                                Component groupData = m_View.Utility.GetGroup(m_Plate, samType, samId);
                                if (groupData == null)
                                    continue;

                                string groupName = ((Leaf)groupData.GetChildByKey(88)).Value.ToString();
                                // Groups are keyed by name for the bars, so two groups with the
                                // same name (child 88) give one bar, taken from the first of them.
                                if (dicGroupData.ContainsKey(groupName))
                                    continue;
                                if (settings.DataType.Equals("Count"))
                                    dicGroupData.Add(groupName, Calculate(groupData, beadId, m_DataTypes[settings.DataType]));
                                else
                                    dicGroupData.Add(groupName, oneWell);
                            }
                            // In replicate view, argument 1 is this name-to-value dictionary
                            // instead of a list of wells. AddMeanSeries accepts a well or a [mean,
                            // sigma] list for each name.
                            args.Add(dicGroupData);
                        }
                        // The argument order [data type, wells or groups, analyte, bead id] is the
                        // order GenerateChart reads.
                        args.Add(oneAnalyte);
                        args.Add(beadId);
                        AddChart(settings, args, "Chart for analyte " + oneAnalyte);
                    }
                    break;
                case "Group by Analyte":
                    {
                        // One series a well ("sample name(address)"), one point an analyte.
                        Dictionary<string, Dictionary<string, string>> dicWellAnalyteValue = new Dictionary<string, Dictionary<string, string>>();
                        foreach (Component oneWell in wells)
                        {
                            // Wells with the same description share one inner dictionary, and the
                            // first value found for each analyte is kept.
                            string wellName = GetWellDescName(oneWell);
                            if (!dicWellAnalyteValue.ContainsKey(wellName))
                                dicWellAnalyteValue.Add(wellName, new Dictionary<string, string>());

                            foreach (string analyte in analytes)
                            {
                                // The bead id is looked up again for each well and analyte.
                                // Analytes a well has no bead set for get no entry, so that series
                                // has no point for them.
                                Component bead = FindBead(oneWell, m_View.Utility.GetBeadID(m_Plate, analyte));
                                if (bead != null && !dicWellAnalyteValue[wellName].ContainsKey(analyte))
                                    dicWellAnalyteValue[wellName].Add(analyte, ((Leaf)bead.GetChildByKey(m_DataTypes[settings.DataType])).Value.ToString());
                            }
                        }
                        ArrayList args = new ArrayList();
                        args.Add(settings.DataType);
                        args.Add(dicWellAnalyteValue);
                        AddChart(settings, args, "Chart for analyte groups");
                    }
                    break;
                case "Group by Sample name":
                    {
                        // One series an analyte, one point a well ("sample name(address)").
                        Dictionary<string, Dictionary<string, string>> dicAnalyteWellValue = new Dictionary<string, Dictionary<string, string>>();
                        // Series and points swap roles compared with "Group by Analyte": each
                        // analyte becomes a series and each well a point within it.
                        foreach (string analyte in analytes)
                        {
                            Dictionary<string, string> wellValues = new Dictionary<string, string>();
                            int analyteId = m_View.Utility.GetBeadID(m_Plate, analyte);
                            foreach (Component oneWell in wells)
                            {
                                string wellName = GetWellDescName(oneWell);
                                Component bead = FindBead(oneWell, analyteId);
                                if (bead != null && !wellValues.ContainsKey(wellName))
                                    wellValues.Add(wellName, ((Leaf)bead.GetChildByKey(m_DataTypes[settings.DataType])).Value.ToString());
                            }
                            // An analyte listed twice keeps its first set of well values.
                            if (!dicAnalyteWellValue.ContainsKey(analyte))
                                dicAnalyteWellValue.Add(analyte, wellValues);
                        }
                        ArrayList args = new ArrayList();
                        args.Add(settings.DataType);
                        args.Add(dicAnalyteWellValue);
                        // Both "Group by" types send just [data type, nested dictionary] and make
                        // a single chart.
                        AddChart(settings, args, "Chart for analyte groups");
                    }
                    break;
            }
        }

        /// <summary>
        /// Fills one chart from the data PreProcessCharts gathered. The chart's first series is
        /// the template every series is cloned from.
        /// </summary>
        protected override void GenerateChart(ChartControl chart, ArrayList args, string type, Boolean isReplicate)
        {
            // The titles are removed from the clone so AddTitles can add this chart's titles
            // without mixing them with the template's.
            chart.Titles.Clear();

            Series ts = null;
            // The template series is cloned before Series.Clear. It keeps the first series' view
            // and style for every new series, and a plain Series is used when the chart has none.
            if (chart.Series.Count > 0)
                ts = chart.Series[0].Clone() as Series;
            if (ts == null)
                ts = new Series();
            ts.Points.Clear();
            chart.Series.Clear();

            // ColorEach is set by reflection because not every series view has it: one series
            // colours each bar, several series keep one colour each.
            PropertyInfo prop = ts.View == null ? null : ts.View.GetType().GetProperty("ColorEach");
            // Argument 0 is the data type in every layout PreProcessCharts builds. It is used both
            // as a title and as the key into m_DataTypes.
            string dataType = args[0].ToString();

            switch (type)
            {
                case "Well Group":
                    {
                        Component oneWell = args[1] as Component;
                        List<string> analytes = args[2] as List<string>;
                        // isReplicate must match the layout PreProcessCharts chose for the same
                        // ReplicateView value, since the argument positions differ between the
                        // two.
                        if (!isReplicate)
                        {
                            string wellName = ((Leaf)oneWell.GetChildByKey(27).GetChildByKey(20)).Value.ToString();
                            AddTitles(chart, "Selected analytes in well " + wellName + "(" + ((Leaf)oneWell.GetChildByKey(25)).Value.ToString() + ")",
                                      dataType, "Selected Analytes");

                            Series series = NewSeries(ts, prop, true);
                            foreach (string analyte in analytes)
                            {
                                Component bead = FindBead(oneWell, m_View.Utility.GetBeadID(m_Plate, analyte));
                                // Analytes the well has no bead set for get no bar.
                                if (bead == null)
                                    continue;
                                series.Name = analyte;
                                // The leaf read is the one m_DataTypes gives for the data type,
                                // e.g. key 16 for "Count". ValueText turns that leaf's value into
                                // the bar height.
                                series.Points.Add(new SeriesPoint(analyte, ValueText(((Leaf)bead.GetChildByKey(m_DataTypes[dataType])).Value)));
                            }
                            chart.Series.Add(series);
                        }
                        else
                        {
                            Component oneGroup = args[3] as Component;
                            // Argument 4 exists only for "Count". If it is absent or is not a
                            // dictionary keyed by analyte, the well's stored group statistics are
                            // used instead.
                            Dictionary<string, ArrayList> calculated = args.Count > 4 ? args[4] as Dictionary<string, ArrayList> : null;
                            AddTitles(chart, "Selected analytes in group " + ((Leaf)oneGroup.GetChildByKey(88)).Value.ToString(),
                                      dataType, "Selected Analytes");

                            Dictionary<string, object> means = new Dictionary<string, object>();
                            foreach (string analyte in analytes)
                            {
                                if (means.ContainsKey(analyte))
                                    continue;
                                // With computed statistics, every analyte must be a key of the
                                // dictionary, or the indexer throws KeyNotFoundException.
                                if (calculated != null)
                                    means.Add(analyte, calculated[analyte]);
                                else
                                    means.Add(analyte, oneWell);
                            }
                            // beadId -1 tells AddMeanSeries to find the bead by the analyte name
                            // in each key.
                            AddMeanSeries(chart, ts, prop, means, dataType, -1);
                        }
                    }
                    break;
                case "Single Analyte":
                    {
                        string analyte = args[2].ToString();
                        int beadId = Convert.ToInt32(args[3]);
                        // Names of 30 characters or more are cut to their first 30 and "..." is
                        // added. A 35-character name shows 30 characters plus "...", and a name of
                        // exactly 30 keeps all 30 plus "...".
                        string shown = analyte.Length >= 30 ? analyte.Substring(0, 30) + "..." : analyte;
                        if (!isReplicate)
                        {
                            AddTitles(chart, shown + " in wells ", dataType, "Selected Wells");

                            Series series = NewSeries(ts, prop, true);
                            // Here argument 1 is the ArrayList of wells built in the non-replicate
                            // branch. Each well with a bead set for the analyte gives one bar
                            // named by GetWellDescName.
                            foreach (Component oneWell in (ArrayList)args[1])
                            {
                                Component bead = FindBead(oneWell, beadId);
                                if (bead == null)
                                    continue;
                                series.Name = GetWellDescName(oneWell);
                                series.Points.Add(new SeriesPoint(series.Name, ValueText(((Leaf)bead.GetChildByKey(m_DataTypes[dataType])).Value)));
                            }
                            chart.Series.Add(series);
                        }
                        else
                        {
                            AddTitles(chart, "Analyte " + shown + " in groups", dataType, "Selected Groups");
                            // In replicate view, argument 1 holds the group-name dictionary, and
                            // the bead id stays fixed for every group.
                            AddMeanSeries(chart, ts, prop, (Dictionary<string, object>)args[1], dataType, beadId);
                        }
                    }
                    break;
                case "Group by Analyte":
                    AddTitles(chart, dataType + " vs. Analyte group", dataType, "Analytes grouped by Sample name");
                    // Both "Group by" types are drawn the same way; only the nesting of the
                    // dictionary decides what becomes a series and what becomes a point.
                    AddNamedSeries(chart, ts, prop, (Dictionary<string, Dictionary<string, string>>)args[1]);
                    break;
                case "Group by Sample name":
                    AddTitles(chart, dataType + " vs. Sample name group", dataType, "Sample name grouped by Analytes");
                    AddNamedSeries(chart, ts, prop, (Dictionary<string, Dictionary<string, string>>)args[1]);
                    break;
            }
        }
        #endregion

        #region Helpers
        private void AddChart(AppSettings settings, ArrayList args, string name)
        {
            // The view's chart is cloned for each chart so all charts share its look, and the
            // template is left unchanged.
            ChartControl chart = settings.Chart.Clone() as ChartControl;
            // The clone is filled before it is added, so Charts only ever holds finished charts.
            // Several charts can share a name such as "Chart for groups".
            GenerateChart(chart, args, settings.ChartType, settings.ReplicateView.Value);
            chart.Name = name;
            chartSettings.Charts.Add(chart);
        }

        /// <summary>
        /// The picked wells ("row,column" from zero) as plate wells, in the order of the choice.
        /// </summary>
        private List<Component> GetWells(Dictionary<int, string> picked)
        {
            FenleLinUtils utils = new FenleLinUtils(this.m_Plate);
            List<Component> wells = new List<Component>();
            // Each address is "row,column" counted from zero. For example "0,0" becomes
            // ComponentsToID(1, 1), the first row and first column.
            foreach (string address in GetWellStrAddr(picked))
            {
                string[] rowCol = address.Split(',');
                Component oneWell = m_Plate.GetWell(utils.ComponentsToID(Convert.ToInt32(rowCol[0]) + 1, Convert.ToInt32(rowCol[1]) + 1));
                // An address with no well in the plate is dropped, so the result can be shorter
                // than the choice.
                if (oneWell != null)
                    wells.Add(oneWell);
            }
            return wells;
        }

        /// <summary>
        /// "sample name(address)" of a well.
        /// </summary>
        private static string GetWellDescName(Component well)
        {
            // For a well whose sample name is S1 and whose child 25 is A1, the result is "S1(A1)".
            return ((Leaf)well.GetChildByKey(27).GetChildByKey(20)).Value.ToString() + "(" + ((Leaf)well.GetChildByKey(25)).Value.ToString() + ")";
        }

        /// <summary>
        /// The bead set of a well with bead id (leaf 19) beadId, or null.
        /// </summary>
        private static Component FindBead(Component well, int beadId)
        {
            Component beads = well.GetChildByKey(10);
            // A well without child 10 has no bead sets, so the loop does not run and null is
            // returned.
            for (int j = 0; beads != null && j < beads.GetSize(); j++)
            {
                // The first bead set with a matching id is returned, so later duplicates are never
                // read.
                if (Convert.ToInt32(((Leaf)beads.GetChild(j).GetChildByKey(19)).Value) == beadId)
                    return beads.GetChild(j);
            }
            return null;
        }

        /// <summary>
        /// A value as the bar shows it, rounded to two decimals; anything that is not a valid
        /// number is drawn as 0.
        /// </summary>
        private static string ValueText(object value)
        {
            double dataValue;
            // A null value, text that does not parse, or a number IsValidDouble rejects all give
            // "0". For example "abc" becomes "0" and "3.14159" becomes "3.14".
            if (value != null && double.TryParse(value.ToString(), out dataValue) && new FenleLinUtils().IsValidDouble(dataValue))
                return dataValue.ToString(format);
            return "0";
        }

        /// <summary>
        /// The keys of the group mean and standard deviation the group calculation stores for a
        /// data type.
        /// </summary>
        private static void GetMeanKeys(string dataType, out int meanKey, out int sigmaKey)
        {
            switch (dataType)
            {
                case "Normalized MFI": meanKey = 2097158; sigmaKey = 2097159; break;
                case "Fold Change": meanKey = 2097160; sigmaKey = 2097161; break;
                // "Raw MFI", "Count" and any other name fall through to the default pair of keys.
                default: meanKey = 305; sigmaKey = 158; break;
            }
        }

        private static Series NewSeries(Series template, PropertyInfo prop, bool colorEach)
        {
            Series series = template.Clone() as Series;
            series.Points.Clear();
            // When the view has no ColorEach property, the colour settings copied from the
            // template are kept.
            if (prop != null)
                prop.SetValue(series.View, colorEach, null);
            return series;
        }

        private static void AddTitles(ChartControl chart, string title, string axisTitle, string topTitle)
        {
            // Three titles are added: the main title in the default place, the data type docked
            // left as the value axis label, and a subtitle docked on top.
            ChartTitle chartTitle = new ChartTitle();
            chartTitle.Font = new Font("Tahoma", 12);
            chartTitle.Text = title;
            chartTitle.Antialiasing = true;
            chart.Titles.Add(chartTitle);

            chartTitle = new ChartTitle();
            chartTitle.Font = new Font("Tahoma", 10);
            chartTitle.Text = axisTitle;
            chartTitle.Dock = ChartTitleDockStyle.Left;
            chartTitle.Antialiasing = true;
            chart.Titles.Add(chartTitle);

            chartTitle = new ChartTitle();
            chartTitle.Font = new Font("Tahoma", 10);
            chartTitle.Text = topTitle;
            chartTitle.Dock = ChartTitleDockStyle.Top;
            chartTitle.Antialiasing = true;
            chart.Titles.Add(chartTitle);
        }

        /// <summary>
        /// One bar a name with an error bar of one standard deviation. Each value is either a
        /// well, whose stored group mean and deviation for the bead are read (beadId -1: the bead
        /// of the name, which is then an analyte), or a computed [mean, sigma].
        /// </summary>
        private void AddMeanSeries(ChartControl chart, Series ts, PropertyInfo prop, Dictionary<string, object> values, string dataType, int beadId)
        {
            // The bars and the error bars are two series: colour-per-bar bars, and a stock series
            // that draws the deviation range.
            Series series = NewSeries(ts, prop, true);
            Series errors = new Series();
            errors.Name = "Error Series";

            int meanKey, sigmaKey;
            GetMeanKeys(dataType, out meanKey, out sigmaKey);
            FenleLinUtils utils = new FenleLinUtils();

            foreach (KeyValuePair<string, object> pair in values)
            {
                double mean, sigma;
                // A value that is not a Component is cast to ArrayList and read as [mean, sigma].
                // Anything else throws InvalidCastException.
                Component well = pair.Value as Component;
                if (well != null)
                {
                    // With beadId -1 each name is looked up as an analyte, so names that match no
                    // bead info give no bead and are skipped, with no bar and no error bar.
                    Component bead = FindBead(well, beadId == -1 ? m_View.Utility.GetBeadID(m_Plate, pair.Key) : beadId);
                    if (bead == null)
                        continue;
                    mean = Convert.ToDouble(((Leaf)bead.GetChildByKey(meanKey)).Value);
                    sigma = Convert.ToDouble(((Leaf)bead.GetChildByKey(sigmaKey)).Value);
                }
                else
                {
                    ArrayList meanSigma = (ArrayList)pair.Value;
                    mean = Convert.ToDouble(meanSigma[0]);
                    sigma = Convert.ToDouble(meanSigma[1]);
                }

                // Only valid means get an error bar. For example, mean 10 and sigma 2 give a bar
                // of 10.00 and a range from 8 to 12, while an invalid mean is drawn as a 0 bar
                // with no range.
                if (utils.IsValidDouble(mean))
                {
                    series.Points.Add(new SeriesPoint(pair.Key, mean.ToString(format)));
                    double upLimit = mean + sigma;
                    double downLimit = mean - sigma;
                    // Each name gets two stock points, one placed at the lower limit and one at
                    // the upper limit, which the stock view joins into the error bar.
                    errors.Points.Add(new SeriesPoint(pair.Key, downLimit.ToString(), upLimit.ToString(), downLimit.ToString(), downLimit.ToString()));
                    errors.Points.Add(new SeriesPoint(pair.Key, 0, 0, upLimit.ToString(), upLimit.ToString()));
                }
                else
                {
                    series.Points.Add(new SeriesPoint(pair.Key, "0"));
                }
            }
            chart.Series.Add(series);

            // The stock view draws the range in black with short level lines. Hiding its labels
            // and legend entry keeps the error series out of the reader's way.
            StockSeriesView stockview = new StockSeriesView();
            stockview.Color = Color.Black;
            stockview.LineThickness = 2;
            stockview.ReductionOptions.Color = Color.Black;
            stockview.LevelLineLength = 0.1;
            errors.View = stockview;
            errors.Label.Visible = false;
            errors.ShowInLegend = false;
            chart.Series.Add(errors);
        }

        /// <summary>
        /// One series an outer key, one point an inner key; values that are not numbers are left
        /// out.
        /// </summary>
        private static void AddNamedSeries(ChartControl chart, Series ts, PropertyInfo prop, Dictionary<string, Dictionary<string, string>> values)
        {
            foreach (KeyValuePair<string, Dictionary<string, string>> pair in values)
            {
                // ColorEach is off here, so each series keeps one colour and the legend tells the
                // series apart.
                Series series = NewSeries(ts, prop, false);
                series.Name = pair.Key;
                foreach (KeyValuePair<string, string> subpair in pair.Value)
                {
                    double result;
                    // Text that does not parse, NaN and infinity are left out instead of drawn as
                    // 0, unlike ValueText.
                    if (double.TryParse(subpair.Value, out result) && !double.IsNaN(result) && !double.IsInfinity(result))
                        series.Points.Add(new SeriesPoint(subpair.Key, result.ToString(format)));
                }
                // Every outer key gets a series, even when none of its values parsed and it has no
                // points.
                chart.Series.Add(series);
            }
        }
        #endregion
    }
}
