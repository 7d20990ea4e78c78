using System.Windows.Forms;

namespace MasterPlexPlus_UIControls
{
    #region Delegates & Enums

    /// <summary>
    /// Raised with the updated analyte record.
    /// </summary>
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
        ProgressBar,
        Marquee
    }

    public delegate void EditingStart(
        object sender,
        CSMLxAnalyteRecord record);

    public delegate void GroupsCreated(
        object sender, 
        System.Collections.Generic.Dictionary<int, System.Collections.ArrayList> groups);


    /// <summary>
    /// Groups well IDs per well type. Each inner list is one group.
    /// </summary>
    public delegate void GroupsCreatedN(
        object sender, int welltype, 
        System.Collections.Generic.List< 
            System.Collections.Generic.List<int> > group_wellID
        );


    public delegate void MouseUp(
        object sender, 
        MLxWellData cell);

    public delegate void ProgressDelegate();

    /// <summary>
    /// mismatch flags a group whose members disagree. This is a reading of the name only.
    /// </summary>
    internal struct GroupProperties
    {
        public System.String grpName;
        public System.Boolean mismatch;
    }


    /// <summary>
    /// Sets how a well cell is shown and whether it can be edited.
    /// </summary>
    public enum WellEditType
    {
        None,
        TextBoxRead,
        TextBoxStringWrite,
        TextBoxNumericWrite,
        CheckBoxRead,
        CheckBoxWrite,
        Intensity,
        ColorTextWrite,
        ColorTextRead
        
    }

    /// <summary>
    /// index gives the position of the changed value within the well.
    /// </summary>
    public delegate void ValueChanged(
        object well,
        MLxSimpleData value,
        int index);

    #endregion
}
