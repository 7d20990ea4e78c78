// Stand-in for Part11.Vein.VeinRegisterDlg, the dialog of the finger-vein reader (a biometric
// device that is not to be had here). It reports no reader connected, never raises OnVeinCapture
// and matches no one, so login and signatures go by user ID and password. Compiled into Part11
// (see Part11/Part11.csproj).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Part11.Vein
{
    public class VeinRegisterDlg : Form
    {
        public delegate void VeinCapture();

        /// <summary>
        /// Raised when the reader has captured a finger. Without a reader it is never raised.
        /// </summary>
        public event VeinCapture OnVeinCapture;

        public VeinRegisterDlg(bool register)
        {
            Label label = new Label();
            label.Text = "No finger vein reader is connected.";
            label.Location = new Point(12, 15);
            label.AutoSize = true;
            Button closeBtn = new Button();
            closeBtn.Text = "Close";
            closeBtn.DialogResult = DialogResult.Cancel;
            closeBtn.Location = new Point(177, 45);
            this.Controls.Add(label);
            this.Controls.Add(closeBtn);
            this.CancelButton = closeBtn;
            this.ClientSize = new Size(264, 80);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = register ? "Finger Registration" : "Finger Identification";
        }

        public bool Connected
        {
            get { return false; }
        }

        /// <summary>
        /// The user whose registered finger matched the last capture; empty when none did.
        /// </summary>
        public string MatchedUserID
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// The vein pattern of the last capture, as stored in User.Vein.
        /// </summary>
        public string VeinImage
        {
            get { return string.Empty; }
        }

        public void DoSuccess()
        {
        }

        public void DoFailure()
        {
        }

        public void StartCapture()
        {
        }
    }
}
