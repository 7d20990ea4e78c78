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
        ReCurveFit
    }

    /// <summary>
    /// A parameterless callback for telling listeners to refresh.
    /// </summary>
    public delegate void UpdateDelegate();
}
