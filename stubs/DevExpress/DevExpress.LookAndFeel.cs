// Stand-in for the DevExpress namespace DevExpress.LookAndFeel (skin settings of a control), built
// on System.Windows.Forms. The controls draw the WinForms way; the settings are only kept.
namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public string SkinName { get; set; }
        public bool UseDefaultLookAndFeel { get; set; }
        public bool UseWindowsXPTheme { get; set; }
    }
}
