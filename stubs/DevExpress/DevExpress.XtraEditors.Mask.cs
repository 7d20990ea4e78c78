// Stand-in for the DevExpress namespace DevExpress.XtraEditors.Mask (input masks of text editors),
// built on System.Windows.Forms. Only the members the program calls.
namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, Numeric, RegEx }

    /// <summary>The input mask of an editor. A numeric mask lets only number characters be typed
    /// (see TextEdit); the other settings are kept as given.</summary>
    public class MaskProperties
    {
        public MaskType MaskType { get; set; }
        public string EditMask { get; set; }
        public bool ShowPlaceHolders { get; set; }
        public bool UseMaskAsDisplayFormat { get; set; }
    }
}
