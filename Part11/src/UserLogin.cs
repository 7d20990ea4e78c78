using System;
using System.Windows.Forms;

namespace Part11
{
    /// <summary>
    /// The signed-in user and the account list of the running program (one instance). The host
    /// calls Initialize with the Part 11 data folder, Login at start and Logoff at the end.
    /// CurrentUser is never null: while nobody is signed in, or Part 11 is off, it is an empty
    /// user (UserID "").
    /// </summary>
    public class UserLogin
    {
        const string ACCOUNTS_FILENAME = "Accounts.xml";

        private static readonly UserLogin m_instance = new UserLogin();

        /// <summary>
        /// Kept for the whole run: the login dialog copies the matched account into it, so
        /// callers that hold it see every later login and logoff.
        /// </summary>
        private User m_currentUser = new User();
        private Accounts m_accounts = new Accounts(string.Empty);

        private UserLogin()
        {
        }

        public static UserLogin Instance
        {
            get { return m_instance; }
        }

        public User CurrentUser
        {
            get { return m_currentUser; }
        }

        internal Accounts UserAccounts
        {
            get { return m_accounts; }
        }

        /// <summary>
        /// Loads the account file of the data folder (a path ending with a separator); a missing
        /// file is made from the default accounts, asking for the Administrator password. Returns
        /// false when the accounts cannot be used. With Part 11 off nothing is loaded.
        /// </summary>
        public bool Initialize(string datapath)
        {
            m_currentUser.Reset();
            m_accounts = new Accounts(datapath + ACCOUNTS_FILENAME);
            return m_accounts.Initialize();
        }

        /// <summary>
        /// Shows the login dialog; on OK the user is signed in and the logon is logged. Returns
        /// false when the dialog is cancelled. With Part 11 off there is nothing to do.
        /// </summary>
        public bool Login()
        {
            if (!Part11Plugin.m_enabled)
                return true;

            // A signed-in user would only be asked for the password again, so sign off first.
            Logoff();
            using (UserLoginDlg dlg = new UserLoginDlg(m_currentUser))
            {
                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    m_currentUser.Reset();
                    return false;
                }
            }
            LogCommand.Log(FenleLinCmd.Logon, string.Empty, string.Empty, string.Empty);
            return true;
        }

        /// <summary>
        /// Logs the logoff and signs the current user off.
        /// </summary>
        public void Logoff()
        {
            if (!Part11Plugin.m_enabled || !m_currentUser.IsLogin)
                return;

            LogCommand.Log(FenleLinCmd.Logoff, string.Empty, string.Empty, string.Empty);
            m_currentUser.Reset();
        }

        /// <summary>
        /// The user manager: the list of users, adding and editing them. Only a level allowed to
        /// manage users gets it; the accounts are saved when it closes.
        /// </summary>
        public void StartUserManager()
        {
            if (!Part11Plugin.m_enabled)
                return;
            if (!LogCommand.Log(FenleLinCmd.Management, string.Empty, string.Empty, "User manager"))
                return;

            using (UserManagerDlg dlg = new UserManagerDlg())
            {
                dlg.ShowDialog();
            }
            m_accounts.SaveAccounts();
        }
    }
}
