using System.Windows.Forms;

namespace FactoryProduct
{
    /// <summary>
    /// Status messages for the status bar, from idle to recalculation and curve refitting.
    /// </summary>
    public enum StatusBarMsg
    {
        Ready,
        ReCalculate,
        ReCurveFit,
        // The QT product's names for the first two.
        Good = Ready,
        NeedsReCalc = ReCalculate,
        // The AQS product's names for the same two.
        VALIDATED = Ready,
        RECALC_NEEDED = ReCalculate,
        // The EX product's names for the same two.
        msgNone = Ready,
        msgReCalculateRequired = ReCalculate
    }

    /// <summary>
    /// A parameterless callback for telling listeners to refresh.
    /// </summary>
    public delegate void UpdateDelegate();
}
