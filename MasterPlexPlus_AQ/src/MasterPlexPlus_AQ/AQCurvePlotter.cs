/*
 * Draws standard curves for a plate on a chart. For each selected standard it adds a data point
 * series, an optional fitted-curve line sampled from the standard's equation, and optionally the
 * unknown wells of the standard's group. PlotCurves drives the run: it takes one concentration
 * range across all selected standards, clears the chart, calls Plot and PlotUnknowns for each
 * standard, builds the titles, and finally applies the log-axis flags. StdList must be assigned,
 * and SetXYLog, StdOption and CalcType set, before PlotCurves, because the plotting methods read
 * these fields. Axis and chart titles are written back into the plate's option storage as well as
 * onto the chart.
 */
using System;
using System.Collections.Generic;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using DevExpress.XtraCharts;
using System.Windows.Forms;
using System.Drawing;
using CMMath;

namespace MasterPlexPlus_AQ
{
    class AQCurvePlotter
    {
        /// <summary>
        /// The plate supplies the option storage that holds the titles, the group type array used
        /// to find unknown wells, and the wells themselves.
        /// </summary>
        FenleLinPlate m_plate;
        DevExpress.XtraCharts.ChartControl m_chart;
        /// <summary>
        /// These three flags are written only by SetXYLog. m_xlog also decides how the fitted line
        /// is sampled, and m_unknown decides whether PlotUnknowns runs.
        /// </summary>
        bool m_xlog;
        bool m_ylog;
        bool m_unknown;
        AQData.FenleLinStdAvg m_avgStd = AQData.FenleLinStdAvg.stdDiscrete;
        AQData.FenleLinRegCalType m_ctype;
        /// <summary>
        /// Each key is a standard component to draw. Its bead info gives the background value, bead
        /// id and line legend. This must be assigned before PlotCurves, which enumerates it.
        /// </summary>
        Dictionary<Component, FenleLinBeadInfo> m_selStds;      //Standard ptr, bead info
        /// <summary>
        /// Holds the chart title text. Init loads it from option storage, and AddChartProperties
        /// puts it on the chart.
        /// </summary>
        string m_OptTitle;

        public AQData.FenleLinStdAvg StdOption
        {
            get
            {
                return m_avgStd;
            }
            set
            {
                m_avgStd = value;
            }
        }
        public AQData.FenleLinRegCalType CalcType
        {
            get
            {
                return m_ctype;
            }
            set
            {
                m_ctype = value;
            }
        }
        public Dictionary<Component, FenleLinBeadInfo> StdList
        {
            get
            {
                return m_selStds;
            }
            set
            {
                m_selStds = value;
            }
        }
        /// <summary>
        /// The getter returns "" when the diagram is not an XYDiagram. The setter updates both the
        /// chart axis and the option storage leaf, and does nothing at all for a non-XY diagram.
        /// </summary>
        public string XAxisLabel
        {
            get
            {
                XYDiagram xydiagram = m_chart.Diagram as XYDiagram;
                if (xydiagram != null)
                {
                    return xydiagram.AxisX.Title.Text;
                }
                return "";
            }
            set
            {
                XYDiagram xydiagram = m_chart.Diagram as XYDiagram;
                if (xydiagram != null)
                {
                    xydiagram.AxisX.Title.Text = value;
                    Component optcomp = ((Component)m_plate).GetChildByKey((int)FenleLinDataIds.cdOptionStorage).GetChildByKey((int)AQData.FenleLinOptionIds.fenleLinAxisTitle);
                    ((Leaf)optcomp).Value = value;
                }
            }
        }
        /// <summary>
        /// Mirrors XAxisLabel for the Y axis, storing the text under the Y axis title option.
        /// </summary>
        public string YAxisLabel
        {
            get
            {
                XYDiagram xydiagram = m_chart.Diagram as XYDiagram;
                if (xydiagram != null)
                {
                    return xydiagram.AxisY.Title.Text;
                }
                return "";
            }
            set
            {
                XYDiagram xydiagram = m_chart.Diagram as XYDiagram;
                if (xydiagram != null)
                {
                    xydiagram.AxisY.Title.Text = value;
                    Component optcomp = ((Component)m_plate).GetChildByKey((int)FenleLinDataIds.cdOptionStorage).GetChildByKey((int)AQData.FenleLinOptionIds.cmlYAxisTitle);
                    ((Leaf)optcomp).Value = value;
                }
            }
        }
        /// <summary>
        /// The setter always keeps the value. It updates the chart and option storage only when the
        /// chart already has a title. A null or empty title hides that first title instead of
        /// showing a blank one.
        /// </summary>
        public string OptTitle
        {
            get
            {
                return m_OptTitle;
            }
            set
            {
                m_OptTitle = value;
                if (m_chart.Titles.Count > 0)
                {
                    m_chart.Titles[0].Text = m_OptTitle;

                    Component optcomp = ((Component)m_plate).GetChildByKey((int)FenleLinDataIds.cdOptionStorage).GetChildByKey((int)AQData.FenleLinOptionIds.cmlChartTitle);
                    ((Leaf)optcomp).Value = m_OptTitle;
                    if (string.IsNullOrEmpty(m_OptTitle) == true)
                    {
                        m_chart.Titles[0].Visible = false;
                    }
                    else
                    {
                        m_chart.Titles[0].Visible = true;
                    }                   
                }
            }
        }
        AQCurvePlotter()
        {    
        }
        /// <summary>
        /// Init runs here, before CalcType can be assigned, so it sees m_ctype at its default enum
        /// value.
        /// </summary>
        public AQCurvePlotter(FenleLinPlate plate, ChartControl chart, string _xAxix, string _yAxis)
        {
            m_plate = plate;
            m_chart = chart;
            Init(_xAxix, _yAxis);
        }
        /// <summary>
        /// When subbkg is true, each standard's BkgValue is the background handed to Plot and
        /// PlotUnknowns; otherwise 0 is passed.
        /// </summary>
        public void PlotCurves(bool subbkg)
        {
            double minx = 0, maxx = 0;

            // The range is computed once across all standards, so every fitted line spans the same
            // x interval. If no standard has a data series, min and max stay 0.
            FindMinMaxCon(ref minx, ref maxx);
            try
            {
                ClearAllChartSeries();
                // The chart is disabled while series are rebuilt. The finally block re-enables it
                // and applies the log axis settings even when plotting throws.
                m_chart.Enabled = false;
                foreach (Component stdptr in m_selStds.Keys)
                {
                    FenleLinBeadInfo binfo = m_selStds[stdptr];
                    if (stdptr != null)
                    {
                        double bkgval = 0;

                        if (subbkg == true)
                        {
                            bkgval = binfo.BkgValue;
                        }
                        Plot(stdptr, minx, maxx, bkgval);
                        if (m_unknown == true)
                        {
                            PlotUnknowns(stdptr, binfo.BeadId, bkgval);
                        }
                    }
                }
                // ClearAllChartSeries has already removed the old titles, so with no selected
                // standard the chart is left without any.
                if (m_selStds.Count > 0)
                {
                    AddChartProperties();
                }
            }
            finally
            {
                SetXYLogGUI();
                m_chart.Enabled = true;
            }
        }
        /// <summary>
        /// Adds up to three series for one standard, in this order: the fitted line, which is
        /// always added and may be empty; the stdev bars, added only when they have points; and the
        /// data points. It returns without adding anything when the standard has no data series.
        /// </summary>
        public void Plot(Component stdptr, double min, double max, double bkgval)
        {
            AQData.FenleLinEquation eq = (stdptr.GetChildByKey((int)AQData.FenleLinStdIds.cmlEquationChild) as AQData.FenleLinEquation);
            AQData.FenleLinDataSeries dataseries = (stdptr.GetChildByKey((int)AQData.FenleLinStdIds.cmlDataSerChild) as AQData.FenleLinDataSeries);
            if (dataseries == null)
            {
                return;
            }
            // The bead info name labels the fitted line, while the point series is labelled from
            // the standard's own name leaf.
            FenleLinBeadInfo binfo = m_selStds[stdptr];
            string beadName = ((stdptr.GetChildByKey((int)AQData.FenleLinStdIds.cmlStdNameChild)) as Leaf).Value.ToString();
            bool reversed = false;
            string guid = eq.EquationGUID;
            // Only the equation with this GUID is treated as reversed: curve sampling converts
            // between log10 and linear values around Evaluate.
            if (guid == "{BFFF5CCB-E182-4FB0-90EC-C12BDFE7E89E}")
            {
                reversed = true;
            }
            Series series = new Series();
            Series seriesbase = new Series();
            // Discrete mode plots each element's MfiAvg with a stock-style bar from mean minus
            // stdev to mean plus stdev. bkgval is not subtracted in this branch.
            if (m_avgStd == AQData.FenleLinStdAvg.stdDiscrete)
            {
                StockSeriesView ssview1 = new StockSeriesView();
                ssview1.ShowOpenClose = StockType.None;
                seriesbase.View = ssview1;
                seriesbase.Label.Visible = false;
                seriesbase.ArgumentScaleType = ScaleType.Numerical;
                ssview1.LineThickness = 2;
                ssview1.Color = Color.Black;
                ssview1.ReductionOptions.Color = Color.Black;
                ssview1.LevelLineLength = 0.1;

                PointSeriesView viewstd = new PointSeriesView();
                series.View = viewstd;
                series.Label.Visible = false;
                series.ArgumentScaleType = ScaleType.Numerical;
                series.LegendText = beadName;

                //choose selected std
                List<double> keepargx = new List<double>();
                int dsercnt = dataseries.GetSize();
                for (int idx = 0; idx < dsercnt; ++idx)
                {
                    AQData.FenleLinSeriesElement elem = dataseries.GetChild(idx) as AQData.FenleLinSeriesElement;
                    if (elem.StdOutlier == true)
                    {
                        continue;
                    }
                    double x = 0, y = 0, y2 = 0;
                    elem.GetX(ref x);
                    // Only the first non-outlier element at a given x is drawn, and x = 0 is
                    // skipped. For example, elements at x 10, 10 and 20 give points at 10 and 20.
                    if (keepargx.Contains(x) == false && x != 0)
                    {
                        keepargx.Add(x);
                        y = elem.MfiAvg;
                        y2 = elem.MfiStdev;
                        SeriesPoint point1, point2;
                        double low = (y - y2);
                        double hi = (y + y2);
                        // Two stock points at the same x, both spanning low to hi, form one
                        // vertical bar. For example, mean 100 and stdev 5 give a bar from 95 to
                        // 105.
                        point1 = new SeriesPoint(x, low, (hi), low, low);
                        point2 = new SeriesPoint(x, low, hi, hi, hi);
                        seriesbase.Points.Add(point1);
                        seriesbase.Points.Add(point2);

                        SeriesPoint point = new SeriesPoint(x, (double)y);
                        series.Points.Add(point);
                    }
                }
            }
            else  //std average
            {
                // Average mode draws every non-outlier element with non-zero x. Y comes from GetY
                // for linear or GetYCon for regression, minus bkgval; with any other CalcType y
                // stays 0 before the subtraction. The element is kept in the point Tag.
                PointSeriesView viewstd = new PointSeriesView();
                series.View = viewstd;
                series.Label.Visible = false;
                series.LegendText = beadName;
                series.ArgumentScaleType = ScaleType.Numerical;
                viewstd.PointMarkerOptions.Kind = MarkerKind.Triangle;
                viewstd.PointMarkerOptions.Size = 10;
                ///std pts
                int dsercnt = dataseries.GetSize();
                for (int idx = 0; idx < dsercnt; ++idx)
                {
                    AQData.FenleLinSeriesElement elem = (dataseries.GetChild(idx) as AQData.FenleLinSeriesElement);
                    double x = 0, y = 0;
                    if (m_ctype == AQData.FenleLinRegCalType.rctLinear)
                    {
                        elem.GetY(ref y);
                    }
                    else if (m_ctype == AQData.FenleLinRegCalType.rctRegression)
                    {
                        elem.GetYCon(ref y);
                    }
                    y -= bkgval;
                    elem.GetX(ref x);
                    if ((elem.StdOutlier == false) && (x != 0))
                    {
                        SeriesPoint point = new SeriesPoint(x, (double)y);
                        point.Tag = elem;
                        series.Points.Add(point);
                    }
                }
            }
            Series lineseries = new Series();
            LineSeriesView hview = new LineSeriesView();
            lineseries.View = hview;
            lineseries.Label.Visible = false;
            lineseries.LegendText = binfo.BeadName;
            hview.LineStyle.Thickness = 2;
            hview.LineMarkerOptions.Visible = false;
            lineseries.ArgumentScaleType = ScaleType.Numerical;
            // The fitted line is sampled only when the selected-function leaf holds 2. For any
            // other value, lineseries is still added but has no points.
            int selfnauto = Convert.ToInt32((stdptr.GetChildByKey((int)AQData.FenleLinStdIds.cmlSelFnChild) as Leaf).Value);
            if (selfnauto == 2)
            {
                CMMResult result = new CMMResult();
                CMEqEvaluator cmf = new CMEqEvaluator();
                try
                {
                    // Parsing must come before SetSymbolsValues and Evaluate. An exception ends
                    // sampling, keeping the points added so far, and ReleaseHandles still runs.
                    eq.ParseExpression(cmf);
                    eq.SetSymbolsValues();
                    if (m_xlog == true)
                    {
                        // On a log x axis the curve is sampled evenly in log10 space. A
                        // non-positive max gives exponent 0 and a non-positive min gives -5. For
                        // example, min 1 and max 1000 give exponents 0 to 3 in steps of 0.03,
                        // about 101 samples.
                        double logmax = 0;
                        double logmin = -5;
                        if (max > Math.Abs(0))
                        {
                            logmax = Math.Log10(max);
                        }
                        if (min > Math.Abs(0))
                        {
                            logmin = Math.Log10(min);
                        }
                        double division = (logmax - logmin) / 100;
                        for (double x = logmin; x < logmax + division; x += division)
                        {
                            double yval = 0;
                            double ix = Math.Pow(10, x);
                            // For the reversed equation the exponent itself goes to Evaluate, and
                            // after a successful evaluation both x and y are raised as powers of
                            // 10.
                            if (reversed == true)
                            {
                                ix = x;
                            }
                            cmf.Evaluate(ix, ref yval, ref result);
                            // A sample is kept only when Evaluate reports no error and
                            // IsValidDouble accepts both coordinates; otherwise that x is skipped
                            // and sampling continues.
                            if (result.Error == 0)
                            {
                                if (reversed == true)
                                {
                                    ix = Math.Pow(10, ix);
                                    yval = Math.Pow(10, yval);
                                }
                                if (FenleLinUtilsStatic.IsValidDouble(ix) == true && FenleLinUtilsStatic.IsValidDouble(yval) == true)
                                {
                                    SeriesPoint point = new SeriesPoint(ix, yval);
                                    lineseries.Points.Add(point);
                                }
                            }
                        }
                    }
                    else  //non log scale
                    {
                        // On a linear x axis the range is split into 100 steps. For example, min 0
                        // and max 50 sample x = 0, 0.5, ... up to about 50. A reversed equation
                        // receives log10(x), so non-positive x values are skipped.
                        double division = (max - min) / 100;
                        for (double x = min; x < max + division; x += division)
                        {
                            double yval = 0, ix = x;
                            if (reversed == true)
                            {
                                if (ix <= 0)
                                {
                                    continue;
                                }
                                ix = Math.Log10(x);
                            }
                            cmf.Evaluate(ix, ref yval, ref result);
                            if (result.Error == 0)
                            {
                                if (reversed == true)
                                {
                                    ix = Math.Pow(10, ix);
                                    yval = Math.Pow(10, yval);
                                }
                                if (FenleLinUtilsStatic.IsValidDouble(ix) == true && FenleLinUtilsStatic.IsValidDouble(yval) == true)
                                {
                                    SeriesPoint point = new SeriesPoint(ix, yval);
                                    lineseries.Points.Add(point);
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
                finally
                {
                    cmf.ReleaseHandles();
                }
            }
            m_chart.Series.Add(lineseries);
            // Only discrete mode fills the bar series, so in average mode it is never added to the
            // chart.
            if (seriesbase.Points.Count > 0)
            {
                seriesbase.View.Color = Color.Black;
                m_chart.Series.Add(seriesbase);
            }
            m_chart.Series.Add(series);
        }
        /// <summary>
        /// Gathers the wells of the unknown groups whose id matches the standard's bead group id.
        /// Each well's reported concentration is plotted against its reported MFI minus bkgvalue,
        /// with the well id in the point Tag. The series is added even when no well qualifies.
        /// </summary>
        void PlotUnknowns(Component stddata, int bid, double bkgvalue)
        {
            List<int> foundwells = new List<int>();
            int unknownsgroup = Convert.ToInt32(((stddata.GetChildByKey((int)AQData.FenleLinStdIds.cmlBeadGrpRootChild).GetChildByKey((int)AQData.FenleLinGrpIds.cmlGrpID)) as Leaf).Value);

            Component grptypeary = m_plate.GroupTypeArray.GetChild((int)PlateUnknowns.plUnknowns);
            if (grptypeary != null)
            {
                Component grpinfoary = grptypeary.GetChildByKey((int)FenleLinDataIds.cdGroupInfo);
                for (int grpidx = 0; grpidx < grpinfoary.GetSize(); ++grpidx)
                {
                    Component ginfo = grpinfoary.GetChild(grpidx);
                    int gid = Convert.ToInt32(((ginfo.GetChildByKey((int)FenleLinGroupIds.cdGrpID)) as Leaf).Value);
                    // Every group info entry with a matching id contributes all of its wells to
                    // the list.
                    if (gid == unknownsgroup)
                    {
                        Component wells = ginfo.GetChildByKey((int)FenleLinGroupIds.cdGrpWells);
                        for (int idx = 0; idx < wells.GetSize(); ++idx)
                        {
                            int wid = Convert.ToInt32((wells.GetChild(idx) as Leaf).Value);
                            foundwells.Add(wid);
                        }
                    }
                }
            }

            Series lineseries = new Series();
            PointSeriesView hview = new PointSeriesView();
            lineseries.View = hview;
            lineseries.Label.Visible = false;
            lineseries.LegendText = "Unknown";
            lineseries.ArgumentScaleType = ScaleType.Numerical;
            hview.PointMarkerOptions.Kind = MarkerKind.Circle;
            hview.PointMarkerOptions.Size = 4;

            foreach (int wellid in foundwells)
            {
                Component well = m_plate.GetWell(wellid);
                if (well != null)
                {//checks the outlier and then excluded
                    // bid is used as a child index into the well's result root, selecting that
                    // bead's result.
                    Component rres = (well.GetChildByKey((int)FenleLinDataIds.cdResultRoot)).GetChild(bid);
                    int outlier = Convert.ToInt32((rres.GetChildByKey((int)AQData.FenleLinRResultIds.cmlOutLier) as Leaf).Value);
                    string replname = ((rres.GetChildByKey((int)AQData.FenleLinRResultIds.cmlSelExcluded)) as Leaf).Value.ToString();
                    // A result is drawn only when its outlier leaf is 0 and its exclusion leaf is
                    // an empty string.
                    if ((outlier == 0) && (replname.Equals("")))
                    {
                        double yval = Convert.ToDouble((rres.GetChildByKey((int)AQData.FenleLinRResultIds.cmlRptMFI) as Leaf).Value);
                        yval -= bkgvalue;

                        
                        double xval = Convert.ToDouble((rres.GetChildByKey((int)AQData.FenleLinRResultIds.cmlRptCon) as Leaf).Value);
                        if (FenleLinUtilsStatic.IsValidDouble(xval) == true && FenleLinUtilsStatic.IsValidDouble(yval) == true)
                        {
                            SeriesPoint point = new SeriesPoint(xval, yval);
                            point.Tag = (int)wellid;
                            lineseries.Points.Add(point);
                        }
                    }
                }
            }
            m_chart.Series.Add(lineseries);
        }
        /// <summary>
        /// Reads the three stored titles. In linear mode, if either stored axis title is empty,
        /// both are replaced by the given defaults and written back through the setters, which also
        /// stores them. In regression mode fixed axis titles go to the chart only. The chart title
        /// is only kept in m_OptTitle here.
        /// </summary>
        void Init(string _xAxis, string _yAxis)
        {
            Component optcmp = ((Component)m_plate).GetChildByKey((int)FenleLinDataIds.cdOptionStorage);
            string xtitle = ((optcmp.GetChildByKey((int)AQData.FenleLinOptionIds.fenleLinAxisTitle)) as Leaf).Value.ToString();
            string ytitle = ((optcmp.GetChildByKey((int)AQData.FenleLinOptionIds.cmlYAxisTitle)) as Leaf).Value.ToString();
            string optitle = ((optcmp.GetChildByKey((int)AQData.FenleLinOptionIds.cmlChartTitle)) as Leaf).Value.ToString();
            if (m_ctype == AQData.FenleLinRegCalType.rctLinear)
            {
                if (String.IsNullOrEmpty(xtitle) || String.IsNullOrEmpty(ytitle))
                {
                    xtitle = _xAxis;
                    ytitle = _yAxis;
                }
                XAxisLabel = xtitle;
                YAxisLabel = ytitle;
            }
            else if (m_ctype == AQData.FenleLinRegCalType.rctRegression)
            {
                (m_chart.Diagram as XYDiagram).AxisY.Title.Text = "Observed Responses";
                (m_chart.Diagram as XYDiagram).AxisX.Title.Text = "Indepedent X-Values (Dosage) in log scales.";
            }
            m_OptTitle = optitle;
        }
        /// <summary>
        /// Rebuilds the title stack. First comes the stored chart title. Then, for several
        /// standards, a fixed heading follows; for a single standard, its equation name with any
        /// weighting and a line of R-square, RMSE and fitted parameters follow. It returns without
        /// titles when the diagram is not an XYDiagram.
        /// </summary>
        void AddChartProperties()
        {
            XYDiagram xydiagram = m_chart.Diagram as XYDiagram;
            if (xydiagram == null)
            {
                return;
            }
            xydiagram.AxisY.Title.Visible = true;
            xydiagram.AxisX.Title.Visible = true;
            m_chart.Titles.Clear();

            ChartTitle charttitle = new ChartTitle();
            charttitle.Text = m_OptTitle;
            charttitle.Font = new Font(charttitle.Font.Name, 12);
            m_chart.Titles.Add(charttitle);
            // Passing the title through the setter stores it in option storage and hides it when
            // empty. This must come after the Add, because the setter acts only when Titles is
            // non-empty.
            this.OptTitle = this.m_OptTitle;

            if (m_selStds.Count > 1)
            {
                ChartTitle charttitle2 = new ChartTitle();
                charttitle2.Text = "All Selected Standard Curves";
                charttitle2.Font = new Font(charttitle2.Font.Name, 12);
                m_chart.Titles.Add(charttitle2);
            }
            else
            {
                // The loop just takes the single key; with an empty dictionary stdobj stays null
                // and no equation titles are added.
                Component stdobj = null;
                foreach (Component key in m_selStds.Keys)
                {
                    stdobj = key;
                    break;
                }
                if (stdobj != null)
                {
                    AQData.FenleLinEquation eq = (stdobj.GetChildByKey((int)AQData.FenleLinStdIds.cmlEquationChild) as AQData.FenleLinEquation);
                    if (eq != null)
                    {
                        ChartTitle eqtitle = new ChartTitle();
                        eqtitle.Text = eq.EquationName;
                        if (eq.UseWeight == true)
                        {
                            string weighttxt = "";
                            // A weight method not listed here gives an empty suffix, so the title
                            // ends in " ()".
                            switch (eq.WeightMethod)
                            {
                                case (int)(AQData.FenleLinDataWeightMethod.wmObservedSqr):
                                    weighttxt = "1/Y^2";
                                    break;
                                case (int)(AQData.FenleLinDataWeightMethod.wmObserved):
                                    weighttxt = "1/Y";
                                    break;
                                case (int)(AQData.FenleLinDataWeightMethod.wmIndependentSqr):
                                    weighttxt = "1/X^2";
                                    break;
                                case (int)(AQData.FenleLinDataWeightMethod.wmIndependent):
                                    weighttxt = "1/X";
                                    break;
                            }
                            eqtitle.Text += " (" + weighttxt + ")";
                        }
                        eqtitle.Font = new Font(eqtitle.Font.Name, 12);
                        m_chart.Titles.Add(eqtitle);
                        ChartTitle eqvals = new ChartTitle();
                        double rsquare = Convert.ToDouble(((stdobj.GetChildByKey((int)AQData.FenleLinStdIds.cmlRSquareChild)) as Leaf).Value);
                        double rmse = Convert.ToDouble(((stdobj.GetChildByKey((int)AQData.FenleLinStdIds.cmlRMSEChild)) as Leaf).Value);
                        // R-square shows 7 decimals and RMSE 5, for example 0.9987654 and
                        // 12.34568. A failed automatic selection appends " (failed)".
                        eqvals.Text = "R-Square = " + string.Format("{0:F7}", rsquare);
                        eqvals.Text += " , RMSE = " + string.Format("{0:F5}", rmse);
                        int selfn = Convert.ToInt32((stdobj.GetChildByKey((int)AQData.FenleLinStdIds.cmlSelFnChild) as Leaf).Value);
                        if (selfn == (int)AQData.FenleLinSelectedFn.cmlSelAutoFailed)
                        {
                            eqvals.Text += " (failed)";
                        }
                        eqvals.Text += "\r\n";


                        int paramcnt = eq.ParameterCount;
                        // Parameters are joined as "sym = value" with 5 decimals and comma
                        // separators, for example "a = 1.00000, b = 2.50000".
                        for (int idx = 0; idx < paramcnt; ++idx)
                        {
                            string sym = "";
                            double paramval = 0;
                            eq.GetParamSymbol(idx, ref sym);
                            eq.GetParameter(idx, ref paramval);
                            if (idx == 0)
                            {
                                eqvals.Text += sym + " = " + string.Format("{0:F5}", paramval);
                            }
                            else
                            {
                                eqvals.Text += ", " + sym + " = " + string.Format("{0:F5}", paramval);
                            }
                        }
                        // The parameter line reuses the equation title's font face at size 8.
                        eqvals.Font = new Font(eqtitle.Font.Name, 8);
                        m_chart.Titles.Add(eqvals);
                    }
                }
            }
        }
        /// <summary>
        /// Only stores the flags; nothing changes on screen until the next PlotCurves.
        /// </summary>
        public void SetXYLog(bool xlog, bool ylog, bool unknown)
        {
            m_xlog = xlog;
            m_ylog = ylog;
            m_unknown = unknown;
        }
        /// <summary>
        /// Applies base-10 log scaling to each axis according to its flag. It runs in PlotCurves'
        /// finally block, so the axes match the flags even after a failed plot.
        /// </summary>
        void SetXYLogGUI()
        {

            if (m_chart.Diagram != null)
            {
                if (m_xlog == true)
                {
                    (m_chart.Diagram as XYDiagram).AxisX.Logarithmic = true;
                    (m_chart.Diagram as XYDiagram).AxisX.LogarithmicBase = 10;
                }
                else
                {
                    (m_chart.Diagram as XYDiagram).AxisX.Logarithmic = false;
                }
                if (m_ylog == true)
                {
                    (m_chart.Diagram as XYDiagram).AxisY.Logarithmic = true;
                    (m_chart.Diagram as XYDiagram).AxisY.LogarithmicBase = 10;
                }
                else
                {
                    (m_chart.Diagram as XYDiagram).AxisY.Logarithmic = false;
                }
            }

        }
        /// <summary>
        /// Each series is disposed before the collection is cleared. All titles are removed too, so
        /// AddChartProperties starts from an empty title list.
        /// </summary>
        void ClearAllChartSeries()
        {
            //first remove the points on Win chart curve
            for (int idx = 0; idx < m_chart.Series.Count; ++idx)
            {
                m_chart.Series[idx].Dispose();
            }
            m_chart.Series.Clear();
            m_chart.Titles.Clear();
        }
        /// <summary>
        /// Takes the smallest minimum and largest maximum concentration over all standards that
        /// have a data series. For example, ranges 1–100 and 0.5–50 give 0.5–100. If no standard
        /// has a series, min and max keep the caller's values.
        /// </summary>
        void FindMinMaxCon(ref double min, ref double max)
        {
            bool first = true;
            foreach (Component stdptr in m_selStds.Keys)
            {
                AQData.FenleLinDataSeries dataseries = stdptr.GetChildByKey((int)AQData.FenleLinStdIds.cmlDataSerChild) as AQData.FenleLinDataSeries;
                if (dataseries != null)
                {
                    double dsmin = dataseries.GetMinValue((int)AQData.FenleLinSerElemIds.cmlConValue);
                    double dsmax = dataseries.GetMaxValue((int)AQData.FenleLinSerElemIds.cmlConValue);
                    if (first == true)
                    {
                        min = dsmin;
                        max = dsmax;
                        first = false;
                    }
                    else
                    {
                        if (min > dsmin)
                        {
                            min = dsmin;
                        }
                        if (max < dsmax)
                        {
                            max = dsmax;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Runs the same scan as FindMinMaxCon, but over each series' MfiAvg values instead of
        /// concentrations.
        /// </summary>
        void FindMinMaxMfi(ref double min, ref double max)
        {
            bool first = true;
            foreach (Component stdptr in m_selStds.Keys)
            {
                AQData.FenleLinDataSeries dataseries = stdptr.GetChildByKey((int)AQData.FenleLinStdIds.cmlDataSerChild) as AQData.FenleLinDataSeries;
                if (dataseries != null)
                {
                    double dsmin = dataseries.GetMinValue((int)AQData.FenleLinSerElemIds.cmlMfiAvg);
                    double dsmax = dataseries.GetMaxValue((int)AQData.FenleLinSerElemIds.cmlMfiAvg);
                    if (first == true)
                    {
                        min = dsmin;
                        max = dsmax;
                        first = false;
                    }
                    else
                    {
                        if (min > dsmin)
                        {
                            min = dsmin;
                        }
                        if (max < dsmax)
                        {
                            max = dsmax;
                        }
                    }
                }
            }
        }
    }
}
