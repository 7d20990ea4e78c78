/*
 * Holds one user's account data: ID, password string, full name, description, privilege level, and
 * flags for logged-in, locked and prompt state, plus a try count, a last-logon string and a vein
 * value. Password, lock, prompt, try, logon-time and vein data are internal, so only this assembly
 * reads or sets them. Reset blanks the identity fields and level, while Copy takes every field
 * from another user.
 */
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Security.AccessControl;
using System.ComponentModel; 
using System.Windows.Forms;

namespace Part11
{
    /// <summary>
    /// Defines the level of user privileges.
    /// </summary>
    public enum UserLevel : int
    {
        /// <summary>
        /// Defines the "Adminstrator" privileges.
        /// </summary>
        Administrator,
        /// <summary>
        /// By declaration order these three take values 1 to 3, between Administrator (0) and
        /// Reviewer (4).
        /// </summary>
        Analyst1,
        Analyst2,
        Analyst3,
        /// <summary>
        /// Defines the "Guest" privileges.
        /// </summary>
        Reviewer
    }

    /// <summary>
    /// Defines UserInfo. It stores an individual user's information
    /// and privileges. 
    /// </summary>
    public class User
    {
        private string m_id = string.Empty;
        private string m_encryptedPwd = string.Empty;
        private string m_fullname = string.Empty;
        private string m_description = string.Empty;
        /// <summary>
        /// New users start at Reviewer, the last UserLevel value; Reset restores it.
        /// </summary>
        private UserLevel m_level = UserLevel.Reviewer;
        private bool m_islogin = false;
        private bool m_islock = false;
        private bool m_isprompt = false;
        private int m_trys = 0;
        private string m_lasttime = "1/1/0001";
        private string m_vein = string.Empty;

        public User()
        { 
        }

        /// <summary>
        /// Only identity, password, level, login state and vein are cleared; lock, prompt, try
        /// count and last-logon time keep their values.
        /// </summary>
        internal void Reset()
        {
            m_id = string.Empty;
            m_encryptedPwd = string.Empty;
            m_fullname = string.Empty;
            m_description = string.Empty;
            m_level = UserLevel.Reviewer;
            m_islogin = false;
            m_vein = string.Empty;
        }

        /// <summary>
        /// u must not be null; the vein is read straight from its private field, and lock, prompt,
        /// tries and last-logon time are copied as well.
        /// </summary>
        internal void Copy(User u)
        {
            m_id = u.UserID;
            m_encryptedPwd = u.Password;
            m_fullname = u.FullName;
            m_description = u.Description;
            m_level = u.Level;
            m_islogin = u.IsLogin;
            m_islock = u.IsLocked;
            m_isprompt = u.IsPrompt;
            m_lasttime = u.LastLogonTime;
            m_trys = u.Trys;
            m_vein = u.m_vein;
        }

        public string UserID
        {
            get { return m_id; }
            set { m_id = value; }
        }

        /// <summary>
        /// Returns the stored string as it is; nothing here encrypts or checks it.
        /// </summary>
        internal string Password
        {
            get { return m_encryptedPwd; }
            set { m_encryptedPwd = value; }
        }

        public string FullName
        {
            get { return m_fullname; }
            set { m_fullname = value; }
        }

        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        /// <summary>
        /// Gets or sets UserLevel property. 
        /// </summary>
        public UserLevel Level
        {
            get { return m_level; }
            set { m_level = value; }
        }

        public bool IsLogin
        {
            get { return m_islogin; }
            set { m_islogin = value; }
        }

        /// <summary>
        /// Gets boolean value as to whether this user belongs to  
        /// administrator.
        /// </summary>
        public bool IsAdmin
        {
            get
            {
                // Only Administrator counts; Analyst1 to Analyst3 and Reviewer all give false.
                if (m_level == UserLevel.Administrator)
                    return true;
                else
                    return false;
            }
        }

		 internal bool IsLocked
        {
            get { return m_islock; }
            set { m_islock = value; }
        }
         
         internal bool IsPrompt
        {
            get { return m_isprompt; }
            set { m_isprompt = value; }
        }

         internal string LastLogonTime
        {
            get { return m_lasttime; }
            set { m_lasttime = value; }
        }

         /// <summary>
         /// The setter accepts any int; no bound or reset is applied here.
         /// </summary>
         internal int Trys
        {
            get { return m_trys; }
            set { m_trys = value; }
        }

        internal string Vein
        {
            get { return m_vein; }
            set { m_vein = value; }
        }
    }
}
