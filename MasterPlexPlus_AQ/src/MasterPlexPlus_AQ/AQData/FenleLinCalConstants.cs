/*
 * Enumerations for well types, curve fit status, standard averaging, regression weighting and
 * calculation type; FENLELIN_AVERAGE_STD, FENLELIN_COPIED_STD and rctLinear share the values of
 * stdAverage, stdDiscrete and rctStandard.
 */
namespace MasterPlexPlus_AQ.AQData
{
    public enum MLxWellType : int
    {
        wtUnmarked = 0,
        wtStandard,
        wtUnknown,
        wtControl,
        wtBackground,
        wtRegression,
        // A well type with no group: GetWellGroup gives null for it.
        wtUnknownStd,
    }

    public enum FenleLinFitStatus : int
    {
        stsUnFitted = 0,
        stsFitError = 1,
        /// <summary>
        /// FenleLinConCalc solves concentrations only for curves whose fit flag equals 2.
        /// </summary>
        stsFitted = 2
    }

    public enum FenleLinStdAvg : int
    {
        stdAverage = 0,
        stdDiscrete,
        FENLELIN_AVERAGE_STD = stdAverage,
        FENLELIN_COPIED_STD = stdDiscrete
    }

    public enum FenleLinWeight : int
    {
        rwtOneOverYSquare = 0,
        rwtOneOverY,
        rwtOneOverXSquare,
        rwtOneOverX,
    }

    public enum FenleLinRegCalType : int
    {
        rctStandard = 0,
        rctRegression = 1,
        rctLinear = rctStandard,
    }

}
