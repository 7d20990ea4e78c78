/*
 * Runs a modal dialog that either adds a new User or edits an existing one, and in edit mode it
 * can be limited to a password change. Load fills the level list and copies the User's fields into
 * the controls. OK runs every check and then Apply copies the control values back into m_user,
 * while the Register button writes a captured vein pattern straight into m_user. The four fields
 * m_new, m_pwdchanged, m_doPassword and m_user carry the mode and state across these handlers.
 * Load must run before OK, because Apply reads the level from the combo items that Load adds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace Part11
{
    /// <summary>
    /// User add/edit dlg
    /// </summary>
    internal class UserAddDlg : DevExpress.XtraEditors.XtraForm
    {
        #region Fields
        /// <summary>
        /// Set true only by the parameterless constructor. It selects the add-user path in Load, OK
        /// and Apply.
        /// </summary>
        private bool m_new = true;
        /// <summary>
        /// Raised by either password editor's EditValueChanged. When it stays false, Apply leaves
        /// the stored hash untouched.
        /// </summary>
        private bool m_pwdchanged;
        /// <summary>
        /// Password-only mode: every field except the two password boxes is locked or hidden.
        /// </summary>
        private bool m_doPassword;
        /// <summary>
        /// CheckStrLength allows at most this many characters, which equals nameEdit's designer
        /// MaxLength of 100.
        /// </summary>
        private int m_nameLength = 100;
        /// <summary>
        /// CheckStrLength allows at most this many characters, which equals desMemo's designer
        /// MaxLength of 200.
        /// </summary>
        private int m_memoLength = 200;
        /// <summary>
        /// In edit mode this is the caller's own object, and Apply and regBtn_Click change it in
        /// place.
        /// </summary>
        private User m_user;
        #endregion

        #region Constructor
        public UserAddDlg()
        {
            // The controls are built first so that the fields set below never touch null controls.
            InitializeComponent();
            // A blank User that Apply fills in, and that the caller reads back through UserObj.
            m_user = new User();
            m_new = true;
        }
        /// <summary>
        /// The user passed in must have a non-null Vein, because Load calls Vein.Equals on it.
        /// </summary>
        public UserAddDlg(User user, bool doPassword)
        {
            InitializeComponent();
            // The caller's reference is kept as it is, so a vein capture in regBtn_Click changes
            // it even when OK is never pressed.
            m_user = user;
            m_new = false;
            m_doPassword = doPassword;
        }
        #endregion

        #region Methods
        /// <summary>
        /// The combo items are added in Enum.GetNames order, so item index i is taken to be the
        /// level whose value is i. This holds only if UserLevel's values run 0, 1, 2... in
        /// declaration order.
        /// </summary>
        private void AddUserDlg_Load(object sender, EventArgs e)
        {
            // Without these items SelectedIndex stays at -1, and CheckUserLevel then rejects the
            // form.
            levelCmbBx.Properties.Items.AddRange(Enum.GetNames(typeof(UserLevel)));
            if (m_new)
            {
                // Setting the text raises EditValueChanged and sets m_pwdchanged. A new user
                // therefore always goes through the password checks, even if the designer
                // placeholders are never touched.
                pwdEdit.Text = string.Empty;
                rePwdEdit.Text = string.Empty;
                this.Text = "Add A User";
            }
            else
            {
                this.Text = "Change Profile";
                // Apply writes UserID only when m_new is true, so the ID shown here is never
                // written back.
                useridEdit.Enabled = false;
                useridEdit.Text = m_user.UserID;
                // This relies on the index mapping described at the top of this method.
                levelCmbBx.SelectedIndex = (int)m_user.Level;
                nameEdit.Text = m_user.FullName;
                desMemo.Text = m_user.Description;
                lockChk.Checked = m_user.IsLocked;
                promptChk.Checked = m_user.IsPrompt;
                // The Administrator account cannot have its level changed or be locked from here.
                if (m_user.UserID.Equals("Administrator"))
                {
                    levelCmbBx.Enabled = false;
                    lockChk.Enabled = false;
                }
                if (m_doPassword)
                {
                    // Apply still writes lockChk.Checked and promptChk.Checked. Those keep the
                    // values loaded above, so the hidden flags stay as they were.
                    levelCmbBx.Enabled = false;
                    nameEdit.Enabled = false;
                    desMemo.Enabled = false;
                    regBtn.Enabled = false;
                    lockChk.Visible = false;
                    promptChk.Visible = false;
                    panelControl1.Visible = false;
                    // Clearing the boxes sets m_pwdchanged, so a new password must be typed and
                    // checked.
                    pwdEdit.Text = string.Empty;
                    rePwdEdit.Text = string.Empty;
                }
            }
            // An empty Vein string means no pattern is stored, and the label starts in the
            // matching state.
            bool isEnrolled = m_user.Vein.Equals(string.Empty) ? false : true;
            UpdateVeinLabel(isEnrolled);
        }
        /// <summary>
        /// Every check runs in turn, and each one may show its own message. The form stays open
        /// unless all of them pass.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            // Each result goes into its own local before they are combined, so an earlier failure
            // never skips a later check.
            bool pwdValid = CheckPassword();
            bool levelValid = CheckUserLevel();
            bool userIDValid = true;
            // The user ID can only be edited when adding, so only then is it checked.
            if (m_new)
                userIDValid = CheckUserIDValid();
            bool lengthCheck = CheckStrLength();
            // okBtn has no DialogResult of its own, so when a check fails the modal form stays
            // open and the user can correct the input.
            if (userIDValid && pwdValid && levelValid && lengthCheck)
            {
                Apply();
                // Setting DialogResult closes the modal form, and the caller can then read the
                // updated UserObj.
                this.DialogResult = DialogResult.OK;
            }
        }
        /// <summary>
        /// The character test lowercases each char first, so upper and lower case both pass. The
        /// duplicate test uses an exact, case-sensitive match, so "Bob" does not clash with "bob".
        /// On any failure the box is cleared.
        /// </summary>
        private bool CheckUserIDValid()
        {
            string newName = useridEdit.Text;
            string msg;
            if (newName.Equals(string.Empty))
            {
                msg = "Invalid User ID. User ID cannot be empty. ";
                DevExpress.XtraEditors.XtraMessageBox.Show(msg, "Error!",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                useridEdit.Text = "";
                return false;
            }

            // The test covers ASCII letters and digits only. "Bob_1" fails on '_', and an accented
            // letter also fails because its lowercase form is not in this list.
            const string keys = "abcdefghijklmnopqrstuvwxyz0123456789";
            foreach (char c in newName)
            {
                if (!keys.Contains(c.ToString().ToLower()))
                {
                    msg = "Invalid User ID. ";
                    msg += "Only letters (A-Z, a-z) and numbers (0-9) are allowed. ";
                    DevExpress.XtraEditors.XtraMessageBox.Show(msg, "Error!",
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    useridEdit.Text = "";
                    return false;
                }
            }

            // Each existing account in the shared list is compared with the new ID.
            foreach (User user in UserLogin.Instance.UserAccounts.UserList)
            {
                if (user.UserID.Equals(newName))
                {
                    msg = "The User ID already exists. Please try a different one. ";
                    DevExpress.XtraEditors.XtraMessageBox.Show(msg, "Error!",
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    useridEdit.Text = "";
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// The length and match rules apply only after a password box has changed. In password-only
        /// mode the new hash must also differ from the stored one. On failure both boxes are
        /// cleared and focus returns to the first.
        /// </summary>
        private bool CheckPassword()
        {
            bool isValid = true;
            string msg = "";
            if (m_pwdchanged)
            {
                // The minimum is read from the shared account settings each time this check runs.
                int minPwdLen = UserLogin.Instance.UserAccounts.MinLength;
                // With MinLength 8, "abc1234" (7 characters) is rejected and "abc12345" is
                // accepted.
                if (pwdEdit.Text.Length < minPwdLen)
                {
                    isValid = false;
                    msg = "Invalid password. Passwords must be a minimum of ";
                    msg += minPwdLen + " characters in length. ";
                }
                else if (pwdEdit.Text != rePwdEdit.Text)
                {
                    isValid = false;
                    msg = "The passwords do not match. Please try again. ";
                }
            }
            // In password-only mode Load has already cleared the boxes, so the length rules above
            // have run first. Typing the current password again gives a hash equal to the stored
            // one and is rejected.
            if (isValid && m_doPassword)
            {
                string newHash = DigitalSignature.CreateHash(pwdEdit.Text);
                if (m_user.Password.Equals(newHash))
                {
                    isValid = false;
                    msg = "Invalid password. The new password must be different from the old one. ";
                }
            }
            if (!isValid)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(msg, "Error!",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // Clearing the boxes raises EditValueChanged, so m_pwdchanged stays true and the
                // next OK checks the password again.
                pwdEdit.Text = "";
                rePwdEdit.Text = "";
                pwdEdit.Focus();
            }
            return isValid;
        }
        private bool CheckUserLevel()
        {
            // A new user starts with no selection, because Load sets SelectedIndex only in edit
            // mode.
            if (levelCmbBx.SelectedIndex < 0)
            {
                string msg = "You must assign an operation level for the user. ";
                DevExpress.XtraEditors.XtraMessageBox.Show(msg, "Error!",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Lengths equal to the limit pass: a 100-character name or a 200-character description is
        /// accepted, and 101 or 201 is rejected. Only the first failing field is reported.
        /// </summary>
        private bool CheckStrLength()
        {
            string msg;
            // The name is checked before the description, so a form where both are too long shows
            // only the name message.
            if (nameEdit.Text.Length > m_nameLength)
            {
                msg = "Full name must be less than ";
                msg += m_nameLength + " characters in length. ";
                msg += "\n(Current length = " + nameEdit.Text.Length + " )";
                DevExpress.XtraEditors.XtraMessageBox.Show(msg,
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            else if (desMemo.Text.Length > m_memoLength)
            {
                msg = "Descriptions must be less than ";
                msg += m_memoLength + " characters in length ";
                msg += "\n(Current length = " + desMemo.Text.Length + " )";
                DevExpress.XtraEditors.XtraMessageBox.Show(msg,
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Call this only after all checks in okBtn_Click have passed.
        /// </summary>
        private void Apply()
        {
            if (m_new)
            {
                // The ID is not trimmed, so the text that passed CheckUserIDValid is stored
                // exactly as it was typed.
                m_user.UserID = useridEdit.Text;
            }
            // Nothing in this class ever resets m_pwdchanged to false. Typing in a box and then
            // restoring its text still counts as a change.
            if (m_pwdchanged)
            {
                // Only the hash is stored, never the typed text.
                string pwd = DigitalSignature.CreateHash(pwdEdit.Text);
                m_user.Password = pwd;
                // Any password change also resets LastLogonTime to the current local time.
                m_user.LastLogonTime = System.DateTime.Now.ToString();
            }
            // A numeric string parses to the enum member with that value. Index 2, for example,
            // gives the level whose value is 2.
            m_user.Level = (UserLevel)Enum.Parse(typeof(UserLevel),
                levelCmbBx.SelectedIndex.ToString());
            // The name, description and flags are copied every time, whether or not the user
            // edited them.
            m_user.FullName = nameEdit.Text;
            m_user.Description = desMemo.Text;
            m_user.IsLocked = lockChk.Checked;
            m_user.IsPrompt = promptChk.Checked;
        }
        /// <summary>
        /// The colours match the designer default for regLbl, which starts red with the text "Not
        /// registered".
        /// </summary>
        private void UpdateVeinLabel(bool isRegistered)
        {
            if (isRegistered)
            {
                regLbl.Text = "Registered";
                regLbl.ForeColor = Color.Green;
            }
            else
            {
                regLbl.Text = "Not registered";
                regLbl.ForeColor = Color.Red;
            }
        }
        #endregion

        #region Event Handlers
        private void pwdEdit_EditValueChanged(object sender, EventArgs e)
        {
            // This flag is also raised when the code itself sets Text, as in Load and in
            // CheckPassword.
            m_pwdchanged = true;
        }
        private void rePwdEdit_EditValueChanged(object sender, EventArgs e)
        {
            m_pwdchanged = true;
        }
        /// <summary>
        /// If the user confirms, the existing pattern is removed before capture starts. A cancelled
        /// or rejected capture then leaves Vein empty, and this happens on the User object itself
        /// even if the outer dialog is later cancelled.
        /// </summary>
        private void regBtn_Click(object sender, EventArgs e)
        {
            string msg = "";
            // A non-empty Vein means a pattern is stored, so the user is asked before it is
            // replaced.
            if (!m_user.Vein.Equals(string.Empty))
            {
                msg = "This user has already registered. \r\n";
                msg += "Do you want to re-register for this user? \r\n\r\n";
                msg += "The vein data currently registerd is removed at the start.";
                DialogResult res =
                    DevExpress.XtraEditors.XtraMessageBox.Show(
                    msg, "Finger Registration",
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
                if (res == DialogResult.OK)
                    m_user.Vein = string.Empty;
                else
                    return;
            }
            bool success = false;
            // The capture dialog is created fresh on each click and disposed at the end of this
            // method.
            Vein.VeinRegisterDlg dlg
                = new Vein.VeinRegisterDlg(true);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // An empty MatchedUserID means the captured finger matched no other account.
                if (dlg.MatchedUserID.Equals(string.Empty))
                {
                    // The captured VeinImage string becomes the stored Vein.
                    m_user.Vein = dlg.VeinImage;
                    success = true;
                }
                else
                {
                    msg = "This finger has been already ";
                    msg += "been registered by another user. Please try again. ";
                    DevExpress.XtraEditors.XtraMessageBox.Show(msg, "Finger Registration",
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            // The capture dialog is told the outcome before it is disposed, in both branches.
            if (success)
                dlg.DoSuccess();
            else
                dlg.DoFailure();
            // On every path that reaches this line, the label matches Vein. Success stores a
            // pattern, and failure leaves Vein empty, either because it was empty already or
            // because it was cleared after the prompt.
            UpdateVeinLabel(success);
            // The dialog is disposed only after DoSuccess or DoFailure has run on it.
            dlg.Dispose();
            dlg = null;
        }
        #endregion

        #region Properties
        /// <summary>
        /// This returns the same instance that was edited, not a copy.
        /// </summary>
        public User UserObj
        {
            // The caller reads this after DialogResult.OK to get the added or edited user.
            get { return m_user; }
        }
        #endregion

        #region Select the text 
        private void useridEdit_Enter(object sender, System.EventArgs e)
        {
            // Selecting all the text when a box gains focus means typing replaces the old value
            // instead of adding to it.
            useridEdit.SelectAll();
        }
        private void pwdEdit_Enter(object sender, System.EventArgs e)
        {
            pwdEdit.SelectAll();
        }
        private void rePwdEdit_Enter(object sender, System.EventArgs e)
        {
            rePwdEdit.SelectAll();
        }
        private void nameEdit_Enter(object sender, System.EventArgs e)
        {
            nameEdit.SelectAll();
        }
        private void desMemo_Enter(object sender, System.EventArgs e)
        {
            desMemo.SelectAll();
        }
        #endregion

        #region Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only when disposing is true, and then the base
            // form cleans up its own resources.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The change handlers for the password boxes are attached after their EditValue
        /// placeholders are set, so those placeholders do not raise m_pwdchanged. In edit mode,
        /// unless the form is in password-only mode, the flag stays false until the user types in
        /// either box. AcceptButton maps the Enter key to okBtn_Click. CancelButton, whose
        /// DialogResult is Cancel, closes the form without calling Apply.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipItem3 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipItem5 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem6 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipItem7 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem8 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipItem9 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem10 = new DevExpress.Utils.ToolTipItem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserAddDlg));
            this.pwdEdit = new DevExpress.XtraEditors.ButtonEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.useridEdit = new DevExpress.XtraEditors.ButtonEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.cancelBtn = new DevExpress.XtraEditors.SimpleButton();
            this.okBtn = new DevExpress.XtraEditors.SimpleButton();
            this.rePwdEdit = new DevExpress.XtraEditors.ButtonEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.nameEdit = new DevExpress.XtraEditors.ButtonEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.desMemo = new DevExpress.XtraEditors.MemoEdit();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.levelCmbBx = new DevExpress.XtraEditors.ComboBoxEdit();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.promptChk = new DevExpress.XtraEditors.CheckEdit();
            this.lockChk = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.regBtn = new DevExpress.XtraEditors.SimpleButton();
            this.regLbl = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.pwdEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.useridEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rePwdEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nameEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.desMemo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.levelCmbBx.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.promptChk.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lockChk.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // pwdEdit
            // 
            this.pwdEdit.EditValue = "12345678";
            this.pwdEdit.Location = new System.Drawing.Point(115, 46);
            this.pwdEdit.Name = "pwdEdit";
            this.pwdEdit.Properties.MaxLength = 50;
            this.pwdEdit.Properties.PasswordChar = '*';
            this.pwdEdit.Size = new System.Drawing.Size(207, 20);
            toolTipItem1.Text = "Password";
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = "Up to 50 characters in length.";
            superToolTip1.Items.Add(toolTipItem1);
            superToolTip1.Items.Add(toolTipItem2);
            this.pwdEdit.SuperTip = superToolTip1;
            this.pwdEdit.TabIndex = 1;
            this.pwdEdit.EditValueChanged += new System.EventHandler(this.pwdEdit_EditValueChanged);
            this.pwdEdit.Enter += new System.EventHandler(this.pwdEdit_Enter);
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(21, 93);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(0, 13);
            this.labelControl3.TabIndex = 14;
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(59, 49);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(50, 13);
            this.labelControl2.TabIndex = 13;
            this.labelControl2.Text = "Password:";
            // 
            // useridEdit
            // 
            this.useridEdit.EditValue = "";
            this.useridEdit.Location = new System.Drawing.Point(115, 17);
            this.useridEdit.Name = "useridEdit";
            this.useridEdit.Properties.MaxLength = 50;
            this.useridEdit.Size = new System.Drawing.Size(207, 20);
            toolTipItem3.Text = "User ID";
            toolTipItem4.LeftIndent = 6;
            toolTipItem4.Text = "A-Z, a-z and 0-9 charanters can be used. Up to 20 characters in length.";
            superToolTip2.Items.Add(toolTipItem3);
            superToolTip2.Items.Add(toolTipItem4);
            this.useridEdit.SuperTip = superToolTip2;
            this.useridEdit.TabIndex = 0;
            this.useridEdit.Enter += new System.EventHandler(this.useridEdit_Enter);
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(69, 20);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(40, 13);
            this.labelControl1.TabIndex = 12;
            this.labelControl1.Text = "User ID:";
            // 
            // cancelBtn
            // 
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Location = new System.Drawing.Point(240, 331);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(82, 23);
            this.cancelBtn.TabIndex = 9;
            this.cancelBtn.Text = "Cancel";
            // 
            // okBtn
            // 
            this.okBtn.Location = new System.Drawing.Point(152, 331);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(82, 23);
            this.okBtn.TabIndex = 6;
            this.okBtn.Text = "OK";
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // rePwdEdit
            // 
            this.rePwdEdit.EditValue = "abcdefgh";
            this.rePwdEdit.Location = new System.Drawing.Point(115, 75);
            this.rePwdEdit.Name = "rePwdEdit";
            this.rePwdEdit.Properties.MaxLength = 50;
            this.rePwdEdit.Properties.PasswordChar = '*';
            this.rePwdEdit.Size = new System.Drawing.Size(207, 20);
            this.rePwdEdit.TabIndex = 2;
            this.rePwdEdit.EditValueChanged += new System.EventHandler(this.rePwdEdit_EditValueChanged);
            this.rePwdEdit.Enter += new System.EventHandler(this.rePwdEdit_Enter);
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(21, 78);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(88, 13);
            this.labelControl4.TabIndex = 16;
            this.labelControl4.Text = "Retype Password:";
            // 
            // nameEdit
            // 
            this.nameEdit.EditValue = "";
            this.nameEdit.Location = new System.Drawing.Point(115, 133);
            this.nameEdit.Name = "nameEdit";
            this.nameEdit.Properties.MaxLength = 100;
            this.nameEdit.Size = new System.Drawing.Size(207, 20);
            toolTipItem5.Text = "Full Name(optional)";
            toolTipItem6.LeftIndent = 6;
            toolTipItem6.Text = "Up to 100 character in length";
            superToolTip3.Items.Add(toolTipItem5);
            superToolTip3.Items.Add(toolTipItem6);
            this.nameEdit.SuperTip = superToolTip3;
            this.nameEdit.TabIndex = 4;
            this.nameEdit.Enter += new System.EventHandler(this.nameEdit_Enter);
            // 
            // labelControl5
            // 
            this.labelControl5.Location = new System.Drawing.Point(59, 136);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(50, 13);
            this.labelControl5.TabIndex = 18;
            this.labelControl5.Text = "Full Name:";
            // 
            // labelControl6
            // 
            this.labelControl6.Location = new System.Drawing.Point(52, 203);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(57, 13);
            this.labelControl6.TabIndex = 19;
            this.labelControl6.Text = "Description:";
            // 
            // desMemo
            // 
            this.desMemo.Location = new System.Drawing.Point(115, 200);
            this.desMemo.Name = "desMemo";
            this.desMemo.Properties.MaxLength = 200;
            this.desMemo.Size = new System.Drawing.Size(207, 45);
            toolTipItem7.Text = "Description(optional)";
            toolTipItem8.LeftIndent = 6;
            toolTipItem8.Text = "Free text up to 200 characters in length.";
            superToolTip4.Items.Add(toolTipItem7);
            superToolTip4.Items.Add(toolTipItem8);
            this.desMemo.SuperTip = superToolTip4;
            this.desMemo.TabIndex = 5;
            this.desMemo.Enter += new System.EventHandler(this.desMemo_Enter);
            // 
            // labelControl7
            // 
            this.labelControl7.Location = new System.Drawing.Point(80, 107);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(29, 13);
            this.labelControl7.TabIndex = 21;
            this.labelControl7.Text = "Level:";
            // 
            // levelCmbBx
            // 
            this.levelCmbBx.Location = new System.Drawing.Point(115, 104);
            this.levelCmbBx.Name = "levelCmbBx";
            this.levelCmbBx.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.levelCmbBx.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.levelCmbBx.Size = new System.Drawing.Size(207, 20);
            this.levelCmbBx.TabIndex = 3;
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.promptChk);
            this.panelControl1.Controls.Add(this.lockChk);
            this.panelControl1.Location = new System.Drawing.Point(21, 259);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(301, 51);
            this.panelControl1.TabIndex = 22;
            // 
            // promptChk
            // 
            this.promptChk.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.promptChk.Location = new System.Drawing.Point(10, 27);
            this.promptChk.Name = "promptChk";
            this.promptChk.Properties.Caption = "Prompt to change password at next password input";
            this.promptChk.Size = new System.Drawing.Size(278, 19);
            this.promptChk.TabIndex = 1;
            // 
            // lockChk
            // 
            this.lockChk.Location = new System.Drawing.Point(10, 5);
            this.lockChk.Name = "lockChk";
            this.lockChk.Properties.Caption = "Lock account";
            this.lockChk.Size = new System.Drawing.Size(179, 19);
            this.lockChk.TabIndex = 0;
            // 
            // labelControl8
            // 
            this.labelControl8.Location = new System.Drawing.Point(52, 169);
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Size = new System.Drawing.Size(57, 13);
            this.labelControl8.TabIndex = 23;
            this.labelControl8.Text = "Finger Vein:";
            // 
            // regBtn
            // 
            this.regBtn.Location = new System.Drawing.Point(254, 165);
            this.regBtn.Name = "regBtn";
            this.regBtn.Size = new System.Drawing.Size(68, 23);
            toolTipItem9.Text = "Vein pattern registration(optional)";
            toolTipItem10.LeftIndent = 6;
            toolTipItem10.Text = "Capture finger vein pattern. Vein pattern can be used as a substitute for ID and" +
    " password input.";
            superToolTip5.Items.Add(toolTipItem9);
            superToolTip5.Items.Add(toolTipItem10);
            this.regBtn.SuperTip = superToolTip5;
            this.regBtn.TabIndex = 24;
            this.regBtn.Text = "Register";
            this.regBtn.Click += new System.EventHandler(this.regBtn_Click);
            // 
            // regLbl
            // 
            this.regLbl.Appearance.ForeColor = System.Drawing.Color.Red;
            this.regLbl.Appearance.Options.UseForeColor = true;
            this.regLbl.Location = new System.Drawing.Point(115, 169);
            this.regLbl.Name = "regLbl";
            this.regLbl.Size = new System.Drawing.Size(69, 13);
            this.regLbl.TabIndex = 25;
            this.regLbl.Text = "Not registered";
            // 
            // UserAddDlg
            // 
            this.AcceptButton = this.okBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new System.Drawing.Size(346, 362);
            this.Controls.Add(this.regLbl);
            this.Controls.Add(this.regBtn);
            this.Controls.Add(this.labelControl8);
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this.levelCmbBx);
            this.Controls.Add(this.labelControl7);
            this.Controls.Add(this.desMemo);
            this.Controls.Add(this.labelControl6);
            this.Controls.Add(this.nameEdit);
            this.Controls.Add(this.labelControl5);
            this.Controls.Add(this.rePwdEdit);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.pwdEdit);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.useridEdit);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserAddDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add A User";
            this.Load += new System.EventHandler(this.AddUserDlg_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pwdEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.useridEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rePwdEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nameEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.desMemo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.levelCmbBx.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.promptChk.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lockChk.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Controls
        /// <summary>
        /// This container is disposed in Dispose when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.ButtonEdit pwdEdit;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.ButtonEdit useridEdit;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SimpleButton cancelBtn;
        private DevExpress.XtraEditors.SimpleButton okBtn;
        private DevExpress.XtraEditors.ButtonEdit rePwdEdit;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.ButtonEdit nameEdit;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.MemoEdit desMemo;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        /// <summary>
        /// The text editor is disabled, so only list items can be chosen, and SelectedIndex is the
        /// only value that Apply reads.
        /// </summary>
        private DevExpress.XtraEditors.ComboBoxEdit levelCmbBx;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.CheckEdit promptChk;
        private DevExpress.XtraEditors.CheckEdit lockChk;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.SimpleButton regBtn;
        /// <summary>
        /// UpdateVeinLabel changes this label's text and colour to show whether a vein pattern is
        /// registered.
        /// </summary>
        private DevExpress.XtraEditors.LabelControl regLbl;
        #endregion
    }
}
