// The tutorial video player of the help wizard, which hosts it in an ElementHost. The player was
// a WPF media element; WPF does not run under Mono, so this is a plain WinForms control with the
// members the wizard calls. It cannot play video here: it shows the name of the file the page
// would play.
using System.IO;
using System.Windows.Forms;

namespace MasterPlexPlus
{
    public class MLxMediaPlayer : Label
    {
        public MLxMediaPlayer()
        {
            this.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        }

        /// <summary>
        /// The video file of the page.
        /// </summary>
        public string FileName
        {
            get;
            set;
        }

        public void Play()
        {
            this.Text = Path.GetFileName(FileName) + " (the video cannot be played here)";
        }

        public void Pause()
        {
        }
    }
}
