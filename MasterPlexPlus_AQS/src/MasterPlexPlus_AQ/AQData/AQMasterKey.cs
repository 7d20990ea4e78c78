/*
 * Enumerations for standard-curve fitting: the fit state, the role of a plate well, the regression
 * weighting, how standard replicates are combined and the regression calculation type.
 */
namespace MasterPlexPlus_AQ.AQData
{
    public enum FenleLinFitStatus
    {
        stsUnFitted,
        stsFitError,
        stsFitted
    }
    public enum MLxWellType
    {
        wtUnmarked,
        wtStandard,
        wtUnknown,
        wtControl,
        wtBackground,
        wtRegression,
        // A well type with no group: GetWellGroup gives null for it.
        wtUnknownStd
    }
    public enum FenleLinWeight
    {
        rwtOneOverYSquare = 0,
        rwtOneOverY,
        rwtOneOverXSquare,
        rwtOneOverX
    }

    public enum FenleLinStdAvg
    {
        stdAverage = 0,
        stdDiscrete,
        /// <summary>
        /// These names share values with the members above, so FENLELIN_AVERAGE_STD equals
        /// stdAverage (0).
        /// </summary>
        FENLELIN_AVERAGE_STD = stdAverage,
        FENLELIN_COPIED_STD = stdDiscrete
    }

    public enum FenleLinRegCalType
    {
        rctStandard,
        rctRegression,
        rctLinear = rctStandard
    }
}
