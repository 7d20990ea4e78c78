/*
 * Signs a user in, or re-confirms the user already signed in, by typed user ID and password or by
 * a finger-vein match from a hidden VeinRegisterDlg. Both paths look the account up in
 * UserLogin.Instance.UserAccounts.UserList and refuse locked accounts. On success they copy the
 * matched account into the User given to the constructor and set DialogResult to OK. The password
 * path also counts failed attempts, may lock the account and refuses expired passwords. The vein
 * dialog is created in Load and released in FormClosing, so Load must run before the form closes.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;


namespace Part11
{
    internal partial class UserLoginDlg : DevExpress.XtraEditors.XtraForm
    {
        User m_user;
        Part11.Vein.VeinRegisterDlg m_veindlg = null;

        public UserLoginDlg(User user)
        {
            InitializeComponent();
            m_user = user;
        }

        private void UserLoginDlg_Load(object sender, EventArgs e)
        {

            // When someone is already logged in, the ID is fixed to that user and the comment box
            // opens, so the dialog acts as a password confirmation for that same account.
            if (m_user.IsLogin)
            {
                useridEdit.Text = m_user.UserID;
                useridEdit.Enabled = false;
                commentMemo.Enabled = true;
                this.Text = "Password Required";
            }
            else
            {
                useridEdit.Enabled = true;
                commentMemo.Enabled = false;
                this.Text = "User Login";
            }

            // The vein dialog is shown and then hidden at once, so capture runs out of sight.
            // veinPic is enabled only when the dialog reports a connected device.
            m_veindlg = new Vein.VeinRegisterDlg(false);
            m_veindlg.OnVeinCapture += new Vein.VeinRegisterDlg.VeinCapture(OnVeinCapture);
            m_veindlg.Show();
            m_veindlg.Visible = false;
            veinPic.Enabled = m_veindlg.Connected;

        }

        /// <summary>
        /// Called by the vein dialog after a capture. A match counts only if the matched ID is
        /// non-empty and, when someone is logged in, equals that user's ID. Every failure shows the
        /// error, marks the vein dialog cancelled and restarts capture.
        /// </summary>
        void OnVeinCapture()
        {
            string ErrMsg = "Finger identification not matched. Please try again. ";

            if (!m_veindlg.MatchedUserID.Equals(string.Empty))
            {
                if (!m_user.IsLogin || m_veindlg.MatchedUserID.Equals(m_user.UserID))
                {
                    User current = CheckUserID(m_veindlg.MatchedUserID);
                    if (CheckLocked(current))
                    {
                        ErrMsg = "Your account is locked. Please check with your Administrator. ";
                    }
                    else
                    {
                        UpdateLoginUser(current);
                        DialogResult = DialogResult.OK;
                        m_veindlg.DoSuccess();
                        return;
                    }
                }                
            }

            m_veindlg.DialogResult = DialogResult.Cancel;
            m_veindlg.DoFailure();
            loginLbl.Text = ErrMsg;
            m_veindlg.StartCapture();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            // The checks run in order: existence, lock, password, expiry. A locked account is
            // turned away before the password is compared, so its attempt counter is not changed.
            User current = CheckUserID(useridEdit.Text);
            if (current != null)
            {
                if (CheckLocked(current))
                {
                    pwdEdit.Text = "";
                    loginLbl.Text = "Your account is locked. Please check with your Administrator. ";
                    return;
                }

                if (!CheckPassword(current))
                {
                    pwdEdit.Text = "";
                    loginLbl.Text = "                    Incorrect password. Please try again. ";
                    return;
                }
                // An expired password is refused even though it matched. The user stays logged out
                // until the password is changed through Change Password.
                if (NeedChangePwd(current))
                {
                    loginLbl.Text = "   Your password has expired. Please change your password. ";
                    return;
                }

                UpdateLoginUser(current);
                DialogResult = DialogResult.OK;
                return;
            }

            pwdEdit.Text = "";
            loginLbl.Text = "                   The user ID doesn't exist. Please try again. ";
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            if (m_veindlg != null)   // Mono closes the form (FormClosing) before this Click
                m_veindlg.DialogResult = DialogResult.Cancel;
        }

        User CheckUserID(string userid)
        {
            // The first account whose ID equals the text exactly, compared case-sensitively, is
            // returned. Null means no account matched.
            foreach (User ui in UserLogin.Instance.UserAccounts.UserList)
            {
                if (ui.UserID.Equals(userid))
                    return ui;
            }

            return null;
        }

        Boolean CheckPassword(User u)
        {
            Boolean result = false;
            // Example with MaxAttempts 3: the first two failures leave Trys at 1 and 2. The third
            // failure locks the account and resets Trys to 0. The account "Administrator" keeps
            // counting but is never locked.
            if (u.Password == DigitalSignature.CreateHash(pwdEdit.Text))
            {
                u.Trys = 0;
                result = true;
            }
            else
            {
                u.Trys++;
                if (u.Trys >= UserLogin.Instance.UserAccounts.MaxAttempts && !u.UserID.Equals("Administrator"))
                {
                    u.IsLocked = true;
                    u.Trys = 0;
                }
                result = false;
            }

            return result;            
        }

        Boolean CheckLocked(User u)
        {
            return u.IsLocked;            
        }

        Boolean NeedChangePwd(User u)
        {
            bool enforce = u.IsPrompt;
            // Only whole days count. With ExpirationDays 30, a last logon 30 days and 5 hours ago
            // gives Days 30, so a change is required, while 29 days and 23 hours gives 29.
            // IsPrompt forces a change either way.
            DateTime lastDate = Convert.ToDateTime(u.LastLogonTime);
            if ((DateTime.Now - lastDate).Days >= UserLogin.Instance.UserAccounts.ExpirationDays)
            {
                enforce = true;
            }
            return enforce;
        }

        void UpdateLoginUser(User current)
        {
            // The account is copied into the caller's User object rather than replacing the
            // reference, so the caller sees the login. IsLogin is set after Copy, so it ends true
            // whatever Copy carries over.
            m_user.Copy(current);

            m_user.IsLogin = true;
        }

        private void newPwdBtn_Click(object sender, EventArgs e)
        {
            User current = CheckUserID(useridEdit.Text);
            if (current != null)
            {
                if (CheckLocked(current))
                {
                    loginLbl.Text = "Your account is locked. Please check with your Administrator. ";
                    pwdEdit.Text = "";
                }
                else if (!CheckPassword(current))
                {
                    pwdEdit.Text = "";
                    loginLbl.Text = "                    Incorrect password. Please try again. ";
                }
                else
                {
                    // The dialog opens only after the current password has passed. On OK the
                    // prompt flag and the attempt counter are cleared.
                    UserAddDlg userAdd = new UserAddDlg(current, true);

                    if (userAdd.ShowDialog() == DialogResult.OK)
                    {
                        current.IsPrompt = false;
                        current.Trys = 0;
                        loginLbl.Text = "                                                              ";
                        DevExpress.XtraEditors.XtraMessageBox.Show("Password has been changed successfully.",
                            "Changed successfully", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        loginLbl.Text = "                                                              ";
                        DevExpress.XtraEditors.XtraMessageBox.Show("Password has not been changed.",
                            "Confirmation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    pwdEdit.Text = string.Empty;
                }
            }
            else
            {
                loginLbl.Text = "                                                              ";
                loginLbl.Text = "                   The user ID doesn't exist. Please try again. ";
            }
        }

        private void UserLoginDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The accounts are saved on every close, so changes to Trys and locks persist whether
            // the login succeeded or was cancelled.
            UserLogin.Instance.UserAccounts.SaveAccounts();

            // An OK result from a successful vein match is kept; any other result is forced to
            // Cancel before the vein dialog is closed.
            if (m_veindlg.DialogResult != DialogResult.OK)
                m_veindlg.DialogResult = DialogResult.Cancel;
            m_veindlg.Close();
            m_veindlg.Dispose();
            m_veindlg = null;
        }

        private void useridEdit_Enter(object sender, EventArgs e)
        {
            useridEdit.SelectAll();
        }

        private void pwdEdit_Enter(object sender, EventArgs e)
        {
            pwdEdit.SelectAll();
        }

        public string Comment
        {
            // The comment box can be edited only when confirming an already logged-in user.
            get { return commentMemo.Text; }
        }

        private void pwdEdit_Change(object sender, EventArgs e)
        {
            // This handler is wired to Modified on both the ID box and the password box, so the
            // error message clears as soon as either is edited.
            loginLbl.Text = "";
        }
    }
}
