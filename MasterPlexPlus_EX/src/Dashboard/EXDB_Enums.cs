namespace MasterPlexPlus_EX.Dashboard
{
    /// <summary>
    /// Kinds of graphs
    /// </summary>
    public enum ChartOptions
    {
        /// <summary>
        /// Chart drawing style choices.
        /// </summary>
        LineGraph = 0,
        AreaGraph = 1,
    }

    /// <summary>
    /// Values used for correlation
    /// </summary>
    public enum CorrelationOptions
    {
        MFI = 0,
        NormalizedMFI = 1,
    }

    /// <summary>
    /// Number of charts being displayed
    /// </summary>
    public enum CurrentChartView
    {
        /// <summary>
        /// Values are zero-based, so charts_3 is 2.
        /// </summary>
        charts_1 = 0,
        charts_2 = 1,
        charts_3 = 2,
    }

    /// <summary>
    /// Normalization methods
    /// </summary>
    public enum NormalizationOptions
    {
        None = 0,
        GeometricMean = 1,
        HKGene = 2,
        HKLeastCV = 3,
        Constant = 4,
        IntersampleNormalizationFactor = 5,
    }
}
