using System.Windows.Forms;

namespace FactoryProduct.FenleLinData
{
    /// <summary>
    /// This enumeration defines FenleLin plate Types
    /// </summary>
    public enum FenleLinPlateType
    {
        /// <summary>
        /// Virtual plates come from IFactoryProduct.CreateVirtualForm with a given row and column
        /// count.
        /// </summary>
        ptNormal,   //<summary>Normal FenleLin Plate</summary>
        ptVirtual,  //<summary>Virtual FenleLin Plate</summary>
        ptZBCalibration = ptVirtual
    }

    /// <summary>
    /// This enumeration defines FenleLin background Types
    /// </summary>
    public enum BackgroundType
    {
        /// <summary>
        /// This names how background wells are combined into one background value.
        /// </summary>
        Average,    //<summary>Background using the average of the wells</summary>
        Peak,       //<summary>Background using the Peak of the wells</summary>
        lowest      //<summary>Background using the lowest of the wells</summary>
    }
}
