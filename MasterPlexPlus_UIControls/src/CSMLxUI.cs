/*
 * Declares the delegate signatures for analyte, group, auto-fill, mouse, progress and value
 * events, plus the progress-type and edit-mode enums and a small group record. Many enum members
 * are aliases sharing another member's value, so they compare equal and cannot appear as separate
 * case labels in one switch.
 */
using System.Windows.Forms;

namespace MasterPlexPlus_UIControls
{
    #region Delegates & Enums

    public delegate void AnalyteModified(
        object sender,
        CSMLxAnalyteRecord newAnly);

    public delegate void AnalyteRemoved(
        object sender,
        CSMLxAnalyteRecord record);

    public delegate void AutoFill(
        System.Collections.Generic.List<int> beadlist,
        string grpname, 
        string unit);

    public enum CSMLxProgressType
    {
        /// <summary>
        /// ProgressBar is 0 and Marquee is 1; every later name equals Marquee, so converting such a
        /// value to text may give any of those names.
        /// </summary>
        ProgressBar,
        Marquee,
        // The names the products pass; each comes with OnProgress, which only Marquee runs.
        CONTINUOUS = Marquee,
        ptPrintData = Marquee,
        ReportGeneration = Marquee,
        MLCProgressBar = Marquee
    }

    public delegate void EditingStart(
        object sender,
        CSMLxAnalyteRecord record);

    public delegate void GroupsCreated(
        object sender, 
        System.Collections.Generic.Dictionary<int, System.Collections.ArrayList> groups);


    public delegate void GroupsCreatedN(
        object sender, int welltype, 
        System.Collections.Generic.List< 
            System.Collections.Generic.List<int> > group_wellID
        );


    public delegate void MouseUp(
        object sender, 
        MLxWellData cell);

    public delegate void ProgressDelegate();

    internal struct GroupProperties
    {
        public System.String grpName;
        public System.Boolean mismatch;
    }


    public enum WellEditType
    {
        /// <summary>
        /// None through ColorTextRead take the values 0 to 8, and every alias after them reuses one
        /// of those values, so parsing an alias name works, but converting back to text may give
        /// another name.
        /// </summary>
        None,
        TextBoxRead,
        TextBoxStringWrite,
        TextBoxNumericWrite,
        CheckBoxRead,
        CheckBoxWrite,
        Intensity,
        ColorTextWrite,
        ColorTextRead,

        // The names the products give these modes (AQ, AQS, EX): read-only values, editable
        // numbers, editable text, the outlier check box, no value, and the coloured ones.
        BKGMFI = TextBoxRead, ReadOnly = TextBoxRead, STRING = TextBoxRead, Value = TextBoxRead, Numeric = TextBoxRead,
        BKGSTDS = TextBoxNumericWrite, SpinEdit = TextBoxNumericWrite, weTextBox = TextBoxNumericWrite,
        Edit = TextBoxNumericWrite, Text = TextBoxNumericWrite, DilutionFactor = TextBoxNumericWrite,
        BKGSTRING = TextBoxStringWrite, ConvertEdit = TextBoxStringWrite, Name = TextBoxStringWrite, String = TextBoxStringWrite,
        BKGBOOL = CheckBoxWrite, CheckedEdit = CheckBoxWrite, ToogleValue = CheckBoxWrite, Outlier = CheckBoxWrite,
        NA = None, NoEdit = None, weNone = None, MFI_AVERAGE = None, Normal = None, pePPT_None = None, Empty = None,
        INTENSITY = Intensity,
        QC = ColorTextRead, AnalyteName = ColorTextRead
    }

    public delegate void ValueChanged(
        object well,
        MLxSimpleData value,
        int index);

    #endregion
}
