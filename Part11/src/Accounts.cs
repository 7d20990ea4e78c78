/*
 * Keeps the user accounts, the password and vein settings, and the per-level command permissions
 * in memory, and moves them to and from one XML account file. Initialize is the entry point. With
 * the plugin enabled, it either verifies and loads the existing file through DigitalSignature, or,
 * if the file is missing, loads an embedded default, has the first user's details set in a dialog
 * and saves. LoadAccounts fills the fields from the shared XmlDocument and then LoadLevelArray
 * builds the permission tables. SaveAccounts writes the fields back into that same document,
 * rebuilds the Users and UserLevels nodes, and saves it through DigitalSignature. Because saving
 * edits the loaded document in place, LoadAccounts must have run on a filled m_xmldoc before
 * SaveAccounts.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Security.AccessControl;
using System.IO;
using System.Reflection;

namespace Part11
{
    class Accounts
    {
        #region Members
        /// <summary>
        /// Path of the account file; set once by the constructor and used for the existence check,
        /// the verified load and every save.
        /// </summary>
        private string m_filename = string.Empty;
        /// <summary>
        /// The one document read and written: LoadAccounts reads from it and SaveAccounts edits it
        /// in place, so any nodes that saving does not rebuild carry over unchanged.
        /// </summary>
        private XmlDocument m_xmldoc = new XmlDocument();

        private List<User> m_userlist = new List<User>();
        /// <summary>
        /// Defaults that hold only until LoadAccounts reads a GlobalSettings/Password node, which
        /// overwrites all three together.
        /// </summary>
        private int m_pwdlength = 6;
        private int m_expdays = 180;
        private int m_attempts = 3;

        /// <summary>
        /// Names of all commands, taken from the first Level node only and rebuilt by
        /// LoadLevelArray.
        /// </summary>
        private List<string> m_allCmds = new List<string>();
        /// <summary>
        /// One command-to-askpwd table per UserLevel name, indexed by the Level node's position in
        /// the file; null until LoadAccounts has run.
        /// </summary>
        private Dictionary<string, bool>[] m_levelArray;
        #endregion

        #region Newly added
        /// <summary>
        /// Vein settings default to 1, 3 and true until a GlobalSettings/Vein node is read;
        /// SaveAccounts writes them to its security, trys and beep attributes.
        /// </summary>
        private int m_SecurityLevel = 1;
        private int m_NumCapture = 3;
        private bool m_Beep = true;
        #endregion

        #region Constructor and Properties
        /// <summary>
        /// Only records the path; nothing is read until Initialize.
        /// </summary>
        public Accounts(string filename)
        {
            m_filename = filename;
        }

        /// <summary>
        /// These properties hand out the live collections, so a caller's edits to users or
        /// permissions are exactly what the next SaveAccounts writes.
        /// </summary>
        public List<User> UserList  { get { return m_userlist; } }
        public List<string> Commands { get { return m_allCmds; } }
        public Dictionary<string, bool>[] LevelArray   {   get { return m_levelArray; }  }

        #region Global settings
        /// <summary>
        /// Setters change memory only; the file changes on the next SaveAccounts.
        /// </summary>
        public int MinLength
        {
            get { return m_pwdlength; }
            set { m_pwdlength = value; }
        }

        public int ExpirationDays
        {
            get { return m_expdays; }
            set { m_expdays = value; }
        }

        public int MaxAttempts
        {
            get { return m_attempts; }
            set { m_attempts = value; }
        }
        #endregion
        #region Newly added
        public int SecurityLevel
        {
            get { return m_SecurityLevel; }
            set { m_SecurityLevel = value; }
        }

        public int NumCapture
        {
            get { return m_NumCapture; }
            set { m_NumCapture = value; }
        }
        public bool Beep
        {
            get { return m_Beep; }
            set { m_Beep = value; }
        }
        #endregion
        #endregion

        #region Initialization and Load/Save
        /// <summary>
        /// Returns true with nothing loaded when the plugin is off, so UserList stays empty and
        /// LevelArray stays null in that case.
        /// </summary>
        public bool Initialize()
        {
            bool ret = true;
            if (!Part11Plugin.m_enabled)
                return true;
            if (!File.Exists(m_filename))
            {
                // Create the directory
                FileInfo fi = new FileInfo(m_filename);
                // Creating the directory first lets the later save open the file for writing.
                if (!Directory.Exists(fi.DirectoryName))
                    Directory.CreateDirectory(fi.DirectoryName);

                if (LoadDefault())
                {
                    LoadAccounts();
                    string strMessage = "Please set Administrator password in the next dialog.";
                    DevExpress.XtraEditors.XtraMessageBox.Show(strMessage, "Initial setup",
                                      System.Windows.Forms.MessageBoxButtons.OK,
                                      System.Windows.Forms.MessageBoxIcon.Information);
                    // The dialog edits the first user held by UserLogin.Instance.UserAccounts, so
                    // the first User element of the embedded defaults is the one whose details the
                    // dialog sets.
                    User account = UserLogin.Instance.UserAccounts.UserList[0];

                    UserAddDlg dlg = new UserAddDlg(account, true);
                    if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // Only this OK path writes the file; once it exists, the next start takes
                        // the verify-and-load branch instead of first-time setup.
                        SaveAccounts();
                        UserLogin.Instance.CurrentUser.Level = UserLevel.Administrator;
                        UserLogin.Instance.CurrentUser.IsLogin = true;
                        UserLogin.Instance.StartUserManager();
                        UserLogin.Instance.CurrentUser.Reset();
                    }
                    else
                    {
                        LogCommand.Log(FenleLinCmd.Warn, "", "", "Failed to setup Administrator password.");
                        string strText = "Failed to setup Administrator password.";
                        DevExpress.XtraEditors.XtraMessageBox.Show(strText, "Failed",
                                          System.Windows.Forms.MessageBoxButtons.OK,
                                          System.Windows.Forms.MessageBoxIcon.Error);
                        // The file is still not written, so the next Initialize runs first-time
                        // setup again.
                        return false;
                    }
                }
                else
                {
                    LogCommand.Log(FenleLinCmd.Warn, "", "", "Failed to load the default account file.");
                    return false;
                }
                // These entries are logged only after a successful first-time setup, since both
                // failure branches return early.
                LogCommand.Log(FenleLinCmd.Warn, "", "", "The account file is missing.");
                LogCommand.Log(FenleLinCmd.Warn, "", "", "The default acount file is loaded.");
                ret = true;
            }
            else {
                // The plugin is on here, so OpenXMLFile checks the stored hash before loading; an
                // altered, unsigned or unparsable file lands in the error branch.
                if (DigitalSignature.OpenXMLFile(m_filename, m_xmldoc))
                {
                    LoadAccounts();
                    ret = true;
                }
                else
                {
                    string strText = "The account file is corrupted. Please check with the administrator.";
                    LogCommand.Log(FenleLinCmd.Fatal, "", "", strText);
                    DevExpress.XtraEditors.XtraMessageBox.Show(strText, "Error!", 
                                          System.Windows.Forms.MessageBoxButtons.OK,
                                          System.Windows.Forms.MessageBoxIcon.Error);
                    ret = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// Reads the defaults embedded in this assembly under its name plus .DefaultAccounts.xml
        /// into m_xmldoc, with no hash check. It returns true whenever it finishes; a missing
        /// resource or bad XML surfaces as an exception, not as false.
        /// </summary>
        private bool LoadDefault()
        {
            Assembly _asm = Assembly.GetExecutingAssembly();
            string strName = _asm.GetName().Name;
            using (Stream stream = _asm.GetManifestResourceStream(strName + ".DefaultAccounts.xml"))
            {
                using (XmlTextReader tr = new XmlTextReader(stream))
                {
                    m_xmldoc.Load(tr);
                }
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the in-memory state from m_xmldoc. An empty document returns early and leaves
        /// every earlier value, the user list included, untouched. A missing Password or Vein node
        /// keeps the current values, but once a node is present each attribute it names must exist,
        /// or the lookup throws.
        /// </summary>
        public void LoadAccounts()
        {
            XmlNode xmlnode = m_xmldoc.DocumentElement;
            if (xmlnode == null)
                return;
            XmlNode pwdnode = xmlnode.SelectSingleNode("GlobalSettings/Password");
            if (pwdnode != null)
            {
                m_pwdlength = Convert.ToInt32(pwdnode.Attributes["length"].InnerText);
                m_expdays = Convert.ToInt32(pwdnode.Attributes["expiration"].InnerText);
                m_attempts = Convert.ToInt32(pwdnode.Attributes["attempts"].InnerText);
            }
            #region added
            XmlNode veinnode = xmlnode.SelectSingleNode("GlobalSettings/Vein");
            if (veinnode != null)
            {
                m_SecurityLevel = Convert.ToInt32(veinnode.Attributes["security"].InnerText);
                m_NumCapture = Convert.ToInt32(veinnode.Attributes["trys"].InnerText);
                
                // Convert.ToBoolean accepts the True/False text that bool.ToString writes in
                // SaveAccounts, ignoring case.
                m_Beep = Convert.ToBoolean(veinnode.Attributes["beep"].Value);
            
            }
            #endregion

            // Clearing first makes a reload replace the user list rather than append to it.
            m_userlist.Clear();
            XmlNodeList nodelist = xmlnode.SelectNodes("Users/User");
            foreach (XmlNode node in nodelist)
            {
                // Each User needs UserID, Password, FullName, Description, Level and Vein children
                // plus locked, prompt, time and try attributes; UpdateXmlUsers writes exactly
                // these.
                User user = new User();
                user.UserID = node.SelectSingleNode("UserID").InnerText;
                user.Password = node.SelectSingleNode("Password").InnerText;
                user.FullName = node.SelectSingleNode("FullName").InnerText;
                user.Description = node.SelectSingleNode("Description").InnerText;
                // Level is stored as the enum's integer, so a Level text of 2 becomes
                // (UserLevel)2.
                user.Level = (UserLevel)Convert.ToInt32(node.SelectSingleNode("Level").InnerText);
                user.Vein = node.SelectSingleNode("Vein").InnerText;
                // Login state is never read from the file; every loaded user starts logged out.
                user.IsLogin = false;
                user.IsLocked = Convert.ToBoolean(node.Attributes["locked"].Value);
                user.IsPrompt = Convert.ToBoolean(node.Attributes["prompt"].Value);
                user.LastLogonTime = node.Attributes["time"].Value;
                user.Trys = Convert.ToInt32(node.Attributes["try"].Value);

                m_userlist.Add(user);
            }

            // Level tables are built last, from the same document.
            LoadLevelArray();
        }

        /// <summary>
        /// Copies the settings back into the existing GlobalSettings/Password and
        /// GlobalSettings/Vein nodes, which must already be present. It then rebuilds Users and
        /// UserLevels and writes the document through SaveXMLFile, which adds the signature
        /// attributes when the plugin is on.
        /// </summary>
        public void SaveAccounts()
        {
            XmlNode xmlnode = m_xmldoc.DocumentElement;
            if (xmlnode == null)
                return;

            XmlNode pwdnode = m_xmldoc.DocumentElement.SelectSingleNode("GlobalSettings/Password");
            pwdnode.Attributes["length"].InnerText = m_pwdlength.ToString();
            pwdnode.Attributes["expiration"].InnerText = m_expdays.ToString();
            pwdnode.Attributes["attempts"].InnerText = m_attempts.ToString();
            #region added
            XmlNode veinnode = m_xmldoc.DocumentElement.SelectSingleNode("GlobalSettings/Vein");
            veinnode.Attributes["security"].InnerText = m_SecurityLevel.ToString();
            veinnode.Attributes["trys"].InnerText = m_NumCapture.ToString();
            veinnode.Attributes["beep"].InnerText = m_Beep.ToString();
            #endregion

            UpdateXmlUsers();
            // UpdateXmlUserLevel reads m_levelArray, which only LoadAccounts fills, so an earlier
            // LoadAccounts is required.
            UpdateXmlUserLevel();

            DigitalSignature.SaveXMLFile(m_filename, m_xmldoc);
            // Add permission for all users to modify this file
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)   // ACLs are Windows only
            {
                try
                {
                    FileSecurity fsecurity = File.GetAccessControl(m_filename);
                    // Grants the Everyone group read and write on the saved file so that other
                    // Windows accounts can update it; the rule is applied again on every save.
                    fsecurity.SetAccessRule(new FileSystemAccessRule("Everyone", FileSystemRights.Read | FileSystemRights.Write, AccessControlType.Allow));
                    File.SetAccessControl(m_filename, fsecurity);
                }
                catch (UnauthorizedAccessException)
                {
                    // Only the file's owner may change its rules; other users still save it.
                }
            }
        }

        #endregion

        #region Private function
        /// <summary>
        /// Allocates one empty table per UserLevel name, then fills table n from the n-th Level
        /// node in document order; the id attribute is not read. The file may hold at most as many
        /// Level nodes as UserLevel has names, since a further node would index past the array.
        /// Slots with no node stay empty, and a command repeated within one Level makes
        /// Dictionary.Add throw.
        /// </summary>
        private void LoadLevelArray()
        {
            int count = Enum.GetNames(typeof(UserLevel)).Length;
            m_levelArray = new Dictionary<string, bool>[count];
            int i;
            Dictionary<string, bool> dict;
            for (i = 0; i < count; i++)
            {
                dict = new Dictionary<string, bool>();
                m_levelArray[i] = dict;
            }

            XmlNodeList levelNodes = m_xmldoc.DocumentElement.SelectNodes("GlobalSettings/UserLevels/Level");
            if (levelNodes != null)
            {
                // The command list is reset only when level nodes are found, and it is filled from
                // the first level alone, so a command listed only under later levels is absent
                // from Commands.
                m_allCmds.Clear();
                for (int n = 0; n < levelNodes.Count; n++)
                {
                    XmlNode levelnode = levelNodes[n];
                    Dictionary<string, bool> pairs = m_levelArray[n];
                    pairs.Clear();
                    foreach (XmlNode node in levelnode.ChildNodes)
                    {
                        // The element name itself is the command key; its askpwd attribute must be
                        // present and hold boolean text.
                        string cmd = node.Name;
                        bool flag = Convert.ToBoolean(node.Attributes["askpwd"].InnerText);
                        pairs.Add(cmd, flag);
                        if (n == 0)
                            m_allCmds.Add(cmd);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces all GlobalSettings/UserLevels content with one Level per array slot, empty
        /// slots included, giving each an id equal to its index so that LoadLevelArray reads them
        /// back into the same positions. GlobalSettings must exist when UserLevels has to be
        /// created, and command keys become element names, so they must be valid XML names.
        /// </summary>
        private void UpdateXmlUserLevel()
        {
            XmlNode xmlnode = m_xmldoc.DocumentElement;
            if (xmlnode != null)
            {
                XmlNode levelNode = xmlnode.SelectSingleNode("GlobalSettings/UserLevels");
                if (levelNode == null)
                {
                    levelNode = m_xmldoc.CreateNode(XmlNodeType.Element, "UserLevels", "");
                    xmlnode.SelectSingleNode("GlobalSettings").AppendChild(levelNode);
                }
                // RemoveAll drops both the children and the attributes of UserLevels before
                // rebuilding.
                levelNode.RemoveAll();
                for (int n = 0; n < m_levelArray.Length; n++)
                {
                    XmlNode node = m_xmldoc.CreateNode(XmlNodeType.Element, "Level", "");
                    XmlAttribute xa = m_xmldoc.CreateAttribute("id");
                    xa.InnerText = n.ToString();
                    node.Attributes.Append(xa);
                    levelNode.AppendChild(node);
                    Dictionary<string, bool> pairs = m_levelArray[n];
                    foreach (string key in pairs.Keys)
                    {
                        XmlNode command = m_xmldoc.CreateNode(XmlNodeType.Element, key, ""); ;
                        xa = m_xmldoc.CreateAttribute("askpwd");
                        xa.InnerText = pairs[key].ToString();
                        command.Attributes.Append(xa);
                        node.AppendChild(command);
                    }
                }
            }
        }

        /// <summary>
        /// Empties the existing Users node, which must be present, and writes one User per list
        /// entry in list order, using the names LoadAccounts reads; an empty list leaves an empty
        /// Users node.
        /// </summary>
        private void UpdateXmlUsers()
        {
            XmlNode xmlnode = m_xmldoc.DocumentElement;
            if (xmlnode != null)
            {
                XmlNode usersNode = xmlnode.SelectSingleNode("Users");
                usersNode.RemoveAll();
                foreach (User user in m_userlist)
                {
                    XmlNode node = m_xmldoc.CreateNode(XmlNodeType.Element, "User", "");
                    XmlAttribute attr = m_xmldoc.CreateAttribute("locked");
                    attr.InnerText = user.IsLocked.ToString();
                    node.Attributes.Append(attr);
                    attr = m_xmldoc.CreateAttribute("prompt");
                    attr.InnerText = user.IsPrompt.ToString();
                    node.Attributes.Append(attr);
                    attr = m_xmldoc.CreateAttribute("time");
                    attr.InnerText = user.LastLogonTime.ToString();
                    node.Attributes.Append(attr);
                    attr = m_xmldoc.CreateAttribute("try");
                    attr.InnerText = user.Trys.ToString();
                    node.Attributes.Append(attr);

                    XmlNode _child = m_xmldoc.CreateNode(XmlNodeType.Element, "UserID", "");
                    _child.InnerText = user.UserID;
                    node.AppendChild(_child);
                    _child = m_xmldoc.CreateNode(XmlNodeType.Element, "Password", "");
                    _child.InnerText = user.Password;
                    node.AppendChild(_child);
                    _child = m_xmldoc.CreateNode(XmlNodeType.Element, "FullName", "");
                    _child.InnerText = user.FullName;
                    node.AppendChild(_child);
                    _child = m_xmldoc.CreateNode(XmlNodeType.Element, "Description", "");
                    _child.InnerText = user.Description;
                    node.AppendChild(_child);
                    _child = m_xmldoc.CreateNode(XmlNodeType.Element, "Level", "");
                    // Stores the enum as its integer so that LoadAccounts can cast it back.
                    _child.InnerText = ((int)(user.Level)).ToString();
                    node.AppendChild(_child);
                    _child = m_xmldoc.CreateNode(XmlNodeType.Element, "Vein", "");
                    _child.InnerText = user.Vein;
                    node.AppendChild(_child);

                    usersNode.AppendChild(node);
                }
            }
        }
        #endregion
    }
}
