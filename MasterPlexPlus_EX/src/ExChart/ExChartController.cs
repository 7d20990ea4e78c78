using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraCharts;
using MasterPlexPlus_EX.EXApp;

namespace MasterPlexPlus_EX.ExChart
{
    /// <summary>
    /// This class acts as the intermediate class between the ChartControl and EXApp
    /// the controller will get the numbers from the EXApp module and build the
    /// series for the corresponding graphs.
    /// </summary>
    public class ExChartController
    {
        #region Global Vars

        private ExApp mExApp;

        private Dashboard.ChartOptions mChartOptions;
        #endregion

        #region Properties

        public FactoryProduct.FenleLinData.FenleLinPlate CMLPlate
        {
            get
            {
                // This casts PlateCML from the plate component on every access; no value is
                // cached.
                return ((ExPlateAppCom)mExApp[typeof(ExPlateAppCom)]).PlateCML;
            }
        }

        /// <summary>
        /// Chart Option Enum
        /// </summary>
        /// <remarks>
        /// Chart Types:
        /// This property stores the chart option.
        /// </remarks>
        private Dashboard.ChartOptions ChartOption
        {
            get { return mChartOptions; }
            set { mChartOptions = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Class Constructor
        /// </summary>
        /// <param name="_ExApp">
        /// The ExApp is the execution model of the program
        /// </param>
        public ExChartController(ExApp _ExApp)
        {
            mExApp = _ExApp;
        }

        #endregion

        /// <summary>
        /// return the bead names
        /// </summary>
        /// <returns>the string list of bead names</returns>
        public List<string> GetBeadNames()
        {
            return mExApp.getBeadNames();
        }

        /// <summary>
        /// generate the sample vs mfi data
        /// </summary>
        /// <param name="wellIDs">wellIDs</param>
        /// <param name="useNormalizedMFI">use normalized mfi or not</param>
        /// <returns>the series</returns>
        public Series[] GetSampleVsMfi(List<int> wellIDs, bool useNormalizedMFI)
        {
            // if the current selected bead list is empty, return null
            if (mExApp.CurrentSelectedBeads.Count < 1)
            {
                // Only the first selected bead is charted. An empty selection, or no data for it,
                // yields null rather than empty series.
                return null;
            }

            Series[] seriesList = new Series[2];

            // create a scatter view series
            seriesList[0] = new Series("Correlation", ViewType.Point);
            seriesList[0].ValueScaleType = ScaleType.Numerical;
            seriesList[0].ArgumentScaleType = ScaleType.Numerical;
            seriesList[0].Label.Visible = false;
            ((PointSeriesView)seriesList[0].View).PointMarkerOptions.Size = 4;

            // take the first matching bead
            int beadID = mExApp.CurrentSelectedBeads[0];

            // get the correlation data
            EXData.SampleMFIPoint[] data = ((ExChartAppCom)mExApp[typeof(ExChartAppCom)]).getSampleVsMFi(((ExPlateAppCom)mExApp[typeof(ExPlateAppCom)]).Plate, wellIDs, beadID, useNormalizedMFI);
            if (data == null)
            {
                return null;
            }
            if (data.Length == 0)
            {
                return null;
            }

            // copy the x value ( sample amount)
            double[] xValueCopy = new double[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                xValueCopy[i] = data[i].sampleamount;

                // NaN and infinity are replaced with 0 to keep them out of the chart control. Such
                // a point is still plotted, at 0, and still counts in the correlation.
                if (Double.IsInfinity(xValueCopy[i]) ||
                    Double.IsNaN(xValueCopy[i]))
                {
                    xValueCopy[i] = 0;
                }
            }

            // copy the y value ( mfi )
            double[] yValueCopy = new double[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                yValueCopy[i] = data[i].mfi;

                if (Double.IsInfinity(yValueCopy[i]) ||
                    Double.IsNaN(yValueCopy[i]))
                {
                    yValueCopy[i] = 0;
                }
            }

            // calculate the correlation
            List<double> resultList = ((ExAnalyzeAppCom)mExApp[typeof(ExAnalyzeAppCom)]).CalculateCorrelation(xValueCopy, yValueCopy);
            if (resultList == null)
            {
                // A null result becomes three zeros, so the chart still gets a flat line at y = 0
                // and the text reads a correlation of 0.0000 instead of failing.
                resultList = new List<double>(new double[3]);
            }
            // CalculateCorrelation's result is read by position: index 0 is the correlation shown
            // in the text, index 1 the slope and index 2 the intercept of the drawn line.
            if (Double.IsInfinity(resultList[0]) ||
                Double.IsNaN(resultList[0]))
            {
                resultList[0] = 0;
            }
            if (Double.IsInfinity(resultList[1]) ||
                Double.IsNaN(resultList[1]))
            {
                resultList[1] = 0;
            }
            if (Double.IsInfinity(resultList[2]) ||
                Double.IsNaN(resultList[2]))
            {
                resultList[2] = 0;
            }
            // generate the scatter points
            double minValue = Double.MaxValue;
            double maxValue = Double.MinValue;
            for (int pointIdx = 0; pointIdx < xValueCopy.Length; pointIdx++)
            {
                if (xValueCopy[pointIdx] < minValue)
                {
                    minValue = xValueCopy[pointIdx];
                }
                if (xValueCopy[pointIdx] > maxValue)
                {
                    maxValue = xValueCopy[pointIdx];
                }
                SeriesPoint pt = new SeriesPoint(xValueCopy[pointIdx], new double[] { yValueCopy[pointIdx] });
                seriesList[0].Points.Add(pt);
            }
            // The upper bound is widened using the already lowered minimum, so the two pads are
            // not equal: x from 0 to 80 gives minValue 0 - 80/8 = -10, then maxValue 80 + (80 -
            // (-10))/8 = 91.25. When every x is the same, both pads are 0 and the fitted line
            // collapses to a single x.
            minValue -= (maxValue - minValue) / 8;
            maxValue += (maxValue - minValue) / 8;

            // generate line series
            seriesList[1] = new Series("CorrelationLine", ViewType.Line);
            ((LineSeriesView)seriesList[1].View).LineMarkerOptions.Visible = false;
            seriesList[1].Label.Visible = false;
            seriesList[1].ArgumentScaleType = ScaleType.Numerical;
            seriesList[1].ValueScaleType = ScaleType.Numerical;
            seriesList[1].Points.Add(new SeriesPoint(minValue, new double[] { resultList[1] * minValue + resultList[2] }));
            seriesList[1].Points.Add(new SeriesPoint(maxValue, new double[] { resultList[1] * maxValue + resultList[2] }));

            // generate equation
            string equationTxt = "Y = (" + String.Format("{0:0.00}", resultList[1]) + ")x";
            // A negative intercept already carries its own minus sign from the format, so only a
            // space is added, giving text such as "Y = (1.50)x -2.00".
            equationTxt += resultList[2] >= 0 ? " + " : " ";
            equationTxt += String.Format("{0:0.00}\nCorrelation: ", resultList[2]) + String.Format("{0:0.0000}", resultList[0]);
            // The equation and correlation text travel on the line series' Tag rather than as a
            // chart label, so whoever reads the series must take it from there.
            seriesList[1].Tag = equationTxt;


            return seriesList;
        }

        /// <summary>
        /// Get the Analyte comparison data
        /// </summary>
        /// <remarks>
        /// Creates a Series[] containing the bead correlation.  The Series[] contains just 2 series,
        /// the correlation points and the correlation line.
        /// </remarks>        
        /// <returns>Series[] - generated series array</returns>
        public Series[] GetAnalyteComparisonData(int beadID_1, int beadID_2, Dashboard.CorrelationOptions correlationoption)
        {
            Series[] seriesList = new Series[2];

            // if beadID_1 or beadID_2 is -1, that means none of them is selected, return here
            if (beadID_1 == -1 || beadID_2 == -1)
            {
                // Here the caller gets an array holding two null series, whereas GetSampleVsMfi
                // returns null, so both cases have to be handled by callers.
                return seriesList;
            }

            // cache the background used flag
            bool backgroundUsed = mExApp.UseBackground;

            seriesList[0] = new Series("Correlation", ViewType.Point);
            seriesList[0].ValueScaleType = ScaleType.Numerical;
            seriesList[0].ArgumentScaleType = ScaleType.Numerical;
            seriesList[0].Label.Visible = false;
            ((PointSeriesView)seriesList[0].View).PointMarkerOptions.Size = 4;

            // get the bead1 chart point list
            EXData.ExChartPoint[] bead1_ChtPtList = ((ExChartAppCom)mExApp[typeof(ExChartAppCom)]).getAnalyzeChartPointList(((ExPlateAppCom)mExApp[typeof(ExPlateAppCom)]).Plate, beadID_1, backgroundUsed);

            // get the bead2 chart point list
            EXData.ExChartPoint[] bead2_ChtPtList = ((ExChartAppCom)mExApp[typeof(ExChartAppCom)]).getAnalyzeChartPointList(((ExPlateAppCom)mExApp[typeof(ExPlateAppCom)]).Plate, beadID_2, backgroundUsed);

            // copy the x value ( all the bead1chtptlist mfi or normal )
            double[] xValueCopy = new double[bead2_ChtPtList.Length];
            // Both arrays are sized from bead 2's list while bead 1's list is read at the same
            // index. Points pair the two beads by position, so the lists must be in the same well
            // order, and bead 1's list must be at least as long as bead 2's.
            for (int i = 0; i < bead2_ChtPtList.Length; i++)
            {
                xValueCopy[i] = correlationoption == Dashboard.CorrelationOptions.MFI ? bead1_ChtPtList[i].mfi : bead1_ChtPtList[i].normal;

                if (Double.IsInfinity(xValueCopy[i]) ||
                    Double.IsNaN(xValueCopy[i]))
                {
                    xValueCopy[i] = 0;
                }
            }

            // copy the y value ( all the bead2chtptlist mfi or normal )
            double[] yValueCopy = new double[bead2_ChtPtList.Length];
            for (int i = 0; i < bead2_ChtPtList.Length; i++)
            {
                yValueCopy[i] = correlationoption == Dashboard.CorrelationOptions.MFI ? bead2_ChtPtList[i].mfi : bead2_ChtPtList[i].normal;

                if (Double.IsInfinity(yValueCopy[i]) ||
                    Double.IsNaN(yValueCopy[i]))
                {
                    yValueCopy[i] = 0;
                }
            }

            // calculate the correlation
            List<double> resultList = ((ExAnalyzeAppCom)mExApp[typeof(ExAnalyzeAppCom)]).CalculateCorrelation(xValueCopy, yValueCopy);
            if (resultList == null)
            {
                resultList = new List<double>(new double[3]);
            }
            if (Double.IsInfinity(resultList[0]) ||
                Double.IsNaN(resultList[0]))
            {
                resultList[0] = 0;
            }
            if (Double.IsInfinity(resultList[1]) ||
                Double.IsNaN(resultList[1]))
            {
                resultList[1] = 0;
            }
            if (Double.IsInfinity(resultList[2]) ||
                Double.IsNaN(resultList[2]))
            {
                resultList[2] = 0;
            }
            // generate the scatter points
            double minValue = Double.MaxValue;
            double maxValue = Double.MinValue;
            for (int pointIdx = 0; pointIdx < xValueCopy.Length; pointIdx++)
            {
                if (xValueCopy[pointIdx] < minValue)
                {
                    minValue = xValueCopy[pointIdx];
                }
                if (xValueCopy[pointIdx] > maxValue)
                {
                    maxValue = xValueCopy[pointIdx];
                }
                SeriesPoint pt = new SeriesPoint(xValueCopy[pointIdx], new double[] { yValueCopy[pointIdx] });
                // The point keeps bead 1's well name so a point can be traced back to its well.
                pt.Tag = bead1_ChtPtList[pointIdx].name;
                seriesList[0].Points.Add(pt);
            }
            // generate line series
            seriesList[1] = new Series("CorrelationLine", ViewType.Line);
            ((LineSeriesView)seriesList[1].View).LineMarkerOptions.Visible = false;
            seriesList[1].Label.Visible = false;
            // The line runs only across the observed x range, unpadded, unlike the
            // sample-versus-MFI chart.
            seriesList[1].Points.Add(new SeriesPoint(minValue, new double[] { resultList[1] * minValue + resultList[2] }));
            seriesList[1].Points.Add(new SeriesPoint(maxValue, new double[] { resultList[1] * maxValue + resultList[2] }));

            // generate equation
            string equationTxt = "Y = (" + String.Format("{0:0.00}", resultList[1]) + ")x";
            equationTxt += resultList[2] >= 0 ? " + " : " ";
            equationTxt += String.Format("{0:0.00}\nCorrelation: ", resultList[2]) + String.Format("{0:0.0000}", resultList[0]);

            seriesList[1].ArgumentScaleType = ScaleType.Numerical;
            seriesList[1].ValueScaleType = ScaleType.Numerical;

            seriesList[1].Tag = equationTxt;

            return seriesList;
        }

        /// <summary>
        /// Creates the charts series depending on the chartoption
        /// </summary>
        /// <param name="miniplateSelectionList">List of wells to create the series for</param>
        /// <param name="chartOption">Determines if a area of spline chart</param>
        /// <returns>Series[] with the area graph or a Line graph for each bead selected
        /// in {MFI, Normalized}</returns>
        public Series[] getChartSeries_Wells(List<int> miniplateSelectionList, Dashboard.ChartOptions chartOption)
        {
            ViewType viewType;
            if (chartOption == Dashboard.ChartOptions.AreaGraph)
            {
                viewType = ViewType.Area;
            }
            else
            {
                viewType = ViewType.Spline;
            }
            List<int> CurrentSelectedBeads = mExApp.CurrentSelectedBeads;
            // No selected wells gives null, not an empty array.
            if (miniplateSelectionList.Count == 0) { return null; }

            // Series are laid out in pairs per bead: the MFI series at even index beadIdx * 2, the
            // normalized series at the odd index after it. An empty bead selection yields an empty
            // array.
            Series[] seriesList = new Series[CurrentSelectedBeads.Count * 2];

            for (int beadIdx = 0; beadIdx < CurrentSelectedBeads.Count; beadIdx++)
            {
                // The chart point list comes from mExApp directly, with no background flag, unlike
                // the correlation and comparison charts which pass UseBackground.
                EXData.ExChartPoint[] cpl = mExApp.getAnalyzeChartPointList(CurrentSelectedBeads[beadIdx]);
                
                Series viewRaw = new Series(mExApp.getBeadNames()[CurrentSelectedBeads[beadIdx]] + " MFI", viewType);
                if (viewRaw.View is LineSeriesView) ((LineSeriesView)viewRaw.View).LineMarkerOptions.Visible = false;
                viewRaw.Label.Visible = false;
                // Sorting is off and arguments are qualitative well names, so points appear in the
                // order of the selection list, not by value or name.
                viewRaw.SeriesPointsSorting = SortingMode.None;
                viewRaw.ArgumentScaleType = ScaleType.Qualitative;

                Series viewNor = new Series(
                    mExApp.getBeadNames()[CurrentSelectedBeads[beadIdx]] + " N-MFI",
                    viewType);
                if (viewNor.View is LineSeriesView) ((LineSeriesView)viewNor.View).LineMarkerOptions.Visible = false;
                viewNor.SeriesPointsSorting = SortingMode.None;
                viewNor.ArgumentScaleType = ScaleType.Qualitative;
                viewNor.Label.Visible = false;

                for (int selectionIdx = 0; selectionIdx < miniplateSelectionList.Count; selectionIdx++)
                {
                    int SelectedWellID = miniplateSelectionList[selectionIdx];
                    // A well with no matching chart point is skipped, so the series can hold fewer
                    // points than wells selected. The break means only the first matching entry is
                    // used.
                    for (int wellIdx = 0; wellIdx < cpl.Length; wellIdx++)
                    {
                        if (cpl[wellIdx].wellID == SelectedWellID)
                        {
                            // to avoid the infinity error from chart control
                            if (Double.IsNaN(cpl[wellIdx].mfi) || Double.IsInfinity(cpl[wellIdx].mfi))
                            {
                                // This writes 0 back into the cpl array itself, not into a copy.
                                cpl[wellIdx].mfi = 0;
                            }
                            if (Double.IsNaN(cpl[wellIdx].normal) || Double.IsInfinity(cpl[wellIdx].normal))
                            {
                                cpl[wellIdx].normal = 0;
                            }
                            // Add to the raw view
                            viewRaw.Points.Add(new SeriesPoint(cpl[wellIdx].name, new double[] { cpl[wellIdx].mfi }));
                            // Add to the normal view
                            viewNor.Points.Add(new SeriesPoint(cpl[wellIdx].name, new double[] { cpl[wellIdx].normal }));
                            break;
                        }
                    }
                }
                seriesList[beadIdx * 2] = viewRaw;
                seriesList[beadIdx * 2 + 1] = viewNor;
            }

            return seriesList;
        }

        /// <summary>
        /// Generates the chart series for correlation charts
        /// </summary>
        /// <param name="useNormalized"> Determines if we should use the raw or normalized values </param>
        /// <returns>Series[]</returns>
        public Series[] getChartSeries_Correlation(bool useNormalized)
        {
            List<int> CurrentSelectedBeads = mExApp.CurrentSelectedBeads;
            Dictionary<string, List<double>> groupMFI = new Dictionary<string, List<double>>();
            Series[] seriesList;
            // The same even/odd layout is used: each bead's group averages at beadIdx * 2, and its
            // standard-deviation bars at beadIdx * 2 + 1.
            seriesList = new Series[CurrentSelectedBeads.Count * 2];
            for (int beadIdx = 0; beadIdx < CurrentSelectedBeads.Count; beadIdx++)
            {
                List<EXData.EXCorCalcChartPoint> calcChartPointList = mExApp.getCorrelationTreatmentChartPointList_WellMFI(CurrentSelectedBeads[beadIdx], mExApp.UseBackground, useNormalized);

                seriesList[beadIdx * 2] = new Series(mExApp.getBeadNames()[CurrentSelectedBeads[beadIdx]], ViewType.Point);
                seriesList[beadIdx * 2].PointOptions.ValueNumericOptions.Format = NumericFormat.Fixed;
                seriesList[beadIdx * 2].PointOptions.ValueNumericOptions.Precision = 2;
                seriesList[beadIdx * 2].ArgumentScaleType = ScaleType.Qualitative;
                // A 7-point font and 45-degree labels keep the group average labels from
                // overlapping neighbouring points.
                seriesList[beadIdx * 2].Label.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 7);
                seriesList[beadIdx * 2].Label.Antialiasing = true;
                
                seriesList[beadIdx * 2].Label.Border.Visible = false;
                seriesList[beadIdx * 2].Label.LineLength = 15;
                ((PointSeriesLabel)seriesList[beadIdx * 2].Label).Angle = 45;

                for (int pointIdx = 0; pointIdx < calcChartPointList.Count; pointIdx++)
                {
                    seriesList[beadIdx * 2].Points.Add(new SeriesPoint(calcChartPointList[pointIdx].GroupName, new double[] { calcChartPointList[pointIdx].groupMFIAvg }));
                }
                ((PointSeriesView)seriesList[beadIdx * 2].View).PointMarkerOptions.Size = 4;

                // Now set up the group data for the stock series, first clear the dictionary
                groupMFI.Clear();
                foreach (EXData.EXCorCalcChartPoint calcpoint in calcChartPointList)
                {
                    // Add it to the dictionary if it does not already exist
                    if (!groupMFI.ContainsKey(calcpoint.GroupName))
                    {
                        groupMFI.Add(calcpoint.GroupName, new List<double>());
                    }
                    List<double> tempMFIList = groupMFI[calcpoint.GroupName];
                    tempMFIList.Add(calcpoint.groupMFIAvg);
                }

                // Now process the group data to get the average and std dev
                Series stockSeries = new Series();
                StockSeriesView view = new StockSeriesView();
                stockSeries.View = view;
                view.ShowOpenClose = StockType.None;
                stockSeries.Label.Visible = false;
                stockSeries.ArgumentScaleType = ScaleType.Qualitative;
                view.LineThickness = 2;
                view.Color = System.Drawing.Color.Black;
                view.ReductionOptions.Color = System.Drawing.Color.Black;
                // LevelLineLength sets the width of the level ticks at each end of the bar.
                view.LevelLineLength = .05;


                // key is the group name
                foreach (KeyValuePair<string, List<double>> entry in groupMFI)
                {
                    double avg = 0;
                    double StdDev = 0;

                    // Calculate the mean
                    for (int i = 0; i < entry.Value.Count; i++)
                    {
                        avg = avg + entry.Value[i];
                    }
                    // Every list has at least one value, since a key is only added together with a
                    // value, so this never divides by zero.
                    avg = avg / entry.Value.Count;

                    // Calculate the square difference from the mean
                    for (int i = 0; i < entry.Value.Count; i++)
                    {
                        StdDev = StdDev + Math.Pow((entry.Value[i] - avg), 2);
                    }
                    // Calculate the sample variance (n - 1), as the group statistics do; a single
                    // value has no spread
                    StdDev = entry.Value.Count > 1 ? StdDev / (entry.Value.Count - 1) : 0;
                    // Square root the variance to get the stdDev
                    StdDev = Math.Pow(Math.Abs(StdDev), .5);

                    // Calculate the min and max levels of the stock series
                    double levelMin = avg - StdDev;
                    double levelMax = avg + StdDev;

                    // Add two points per group spanning levelMin to levelMax so that the
                    // stock series draws the standard deviation range for the group
                    stockSeries.Points.Add(new SeriesPoint(entry.Key, new double[] { levelMin, levelMax, levelMin, levelMin }));
                    stockSeries.Points.Add(new SeriesPoint(entry.Key, new double[] { levelMin, levelMax, levelMax, levelMax }));
                }

                seriesList[beadIdx * 2 + 1] = stockSeries;
            }

            return seriesList;
        }

        #region Other Methods

        /// <summary>
        /// Retrieves the dimensions of the current plate
        /// </summary>
        /// <returns>Point.(rowNumber, colNumber)</returns>
        public System.Drawing.Point getPlateDimensions()
        {
            // If the plate is not a FenleLinPlate, the "as" cast yields null and the next line throws
            // NullReferenceException.
            FactoryProduct.FenleLinData.FenleLinPlate CMLplate = ((ExPlateAppCom)mExApp[typeof(ExPlateAppCom)]).Plate as FactoryProduct.FenleLinData.FenleLinPlate;
            // The Point holds rows in X and columns in Y, not width and height, so callers must
            // read it that way round.
            System.Drawing.Point p = new System.Drawing.Point(CMLplate.RowsCount, CMLplate.ColsCount);

            return p;
        }

        /// <summary>
        /// Gets the chart title for the first currently selected bead
        /// </summary>
        /// <returns>String ChartTitle</returns>
        public string getWellChartTitle()
        {
            // With no bead selected, indexing the list throws ArgumentOutOfRangeException, so a
            // bead must be selected before a title is asked for.
            return mExApp.getChartTitle(mExApp.CurrentSelectedBeads[0]);
        }

        #endregion
    }
}
