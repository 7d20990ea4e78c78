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
        ptZBCalibration = ptVirtual,
        // The QT product's names for the same two types: a plate read from a file, and the
        // empty plate it builds itself.
        FILE = ptNormal,
        EMPTY = ptVirtual,
        bpTarget = ptVirtual,
        Standard = ptVirtual,
        // The AQS product's names: a plate read from a file, and the virtual plate it builds,
        // pastes response values into, dispenses into and deletes wells from.
        Real = ptNormal,
        Virtual = ptVirtual,
        RawData = ptVirtual,
        Source = ptVirtual,
        PROTEIN_ARRAY = ptVirtual,
        // The EX product's names: a plate read from a file, and the empty plate of a given size
        // it builds itself, the one wells are dispensed into and deleted from.
        ctNormal = ptNormal,
        FENLELIN_BLANK_PLATE = ptVirtual,
        plate_cart = ptVirtual,
        fenlelinPlateAssay = ptVirtual,
        CM_96 = ptVirtual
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
        lowest,     //<summary>Background using the lowest of the wells</summary>
        // The QT product's names for the same three.
        btAverage = Average,
        btMaximum = Peak,
        btMinimum = lowest,
        // The AQS product's names for the last two.
        Maximum = Peak,
        Minimum = lowest,
        // The EX product's names for the same three.
        kAverage = Average,
        kPeak = Peak,
        kLowest = lowest
    }
}
