/*
 * Shows the account list in a read-only grid and lets a permitted user add or edit accounts. The
 * grid is bound to the list UserAccounts holds, so Add appends straight to it and Edit hands the
 * focused User to UserAddDlg. Each confirmed change goes through Changed, which records a
 * Management action, saves the accounts at once and refreshes the grid. A cancelled dialog changes
 * nothing, and Close only dismisses the form as its cancel button.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Part11
{
    /// <summary>
    /// The user manager (UserLogin.StartUserManager): the list of users, with Add and Edit through
    /// UserAddDlg. Every change is logged as Management and the accounts are saved at once.
    /// </summary>
    internal class UserManagerDlg : XtraForm
    {
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn colUserID;
        private DevExpress.XtraGrid.Columns.GridColumn colFullName;
        private DevExpress.XtraGrid.Columns.GridColumn colLevel;
        private DevExpress.XtraGrid.Columns.GridColumn colDescription;
        private SimpleButton addBtn;
        private SimpleButton editBtn;
        private SimpleButton closeBtn;

        #region Constructor
        public UserManagerDlg()
        {
            InitializeComponent();
            // Binds the grid to the same list object UserAccounts returns, so rows added to it
            // show once the grid is refreshed.
            gridControl1.DataSource = UserLogin.Instance.UserAccounts.UserList;
        }
        #endregion

        #region Event handler
        private void addBtn_Click(object sender, EventArgs e)
        {
            using (UserAddDlg dlg = new UserAddDlg())
            {
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
                UserLogin.Instance.UserAccounts.UserList.Add(dlg.UserObj);
                Changed("Added user " + dlg.UserObj.UserID);
            }
        }

        private void editBtn_Click(object sender, EventArgs e)
        {
            // Null when no row is focused, as with an empty list; then Edit does nothing.
            User user = gridView1.GetFocusedRow() as User;
            if (user == null)
                return;
            using (UserAddDlg dlg = new UserAddDlg(user, false))
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    Changed("Modified user " + user.UserID);
            }
        }
        #endregion

        #region Auxilary function
        /// <summary>
        /// Saves after every single change rather than only at close, and refreshes last so the
        /// grid redraws the list as saved.
        /// </summary>
        private void Changed(string detail)
        {
            LogCommand.Log(FenleLinCmd.Management, string.Empty, string.Empty, detail);
            UserLogin.Instance.UserAccounts.SaveAccounts();
            gridControl1.RefreshDataSource();
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colUserID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFullName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLevel = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.addBtn = new SimpleButton();
            this.editBtn = new SimpleButton();
            this.closeBtn = new SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl1
            // 
            this.gridControl1.Location = new System.Drawing.Point(12, 12);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new System.Drawing.Size(460, 240);
            this.gridControl1.TabIndex = 0;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colUserID,
            this.colFullName,
            this.colLevel,
            this.colDescription});
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // colUserID
            // 
            this.colUserID.Caption = "User ID";
            this.colUserID.FieldName = "UserID";
            this.colUserID.Name = "colUserID";
            this.colUserID.Visible = true;
            this.colUserID.VisibleIndex = 0;
            // 
            // colFullName
            // 
            this.colFullName.Caption = "Full Name";
            this.colFullName.FieldName = "FullName";
            this.colFullName.Name = "colFullName";
            this.colFullName.Visible = true;
            this.colFullName.VisibleIndex = 1;
            // 
            // colLevel
            // 
            this.colLevel.Caption = "Level";
            this.colLevel.FieldName = "Level";
            this.colLevel.Name = "colLevel";
            this.colLevel.Visible = true;
            this.colLevel.VisibleIndex = 2;
            // 
            // colDescription
            // 
            this.colDescription.Caption = "Description";
            this.colDescription.FieldName = "Description";
            this.colDescription.Name = "colDescription";
            this.colDescription.Visible = true;
            this.colDescription.VisibleIndex = 3;
            // 
            // addBtn
            // 
            this.addBtn.Location = new System.Drawing.Point(235, 262);
            this.addBtn.Name = "addBtn";
            this.addBtn.Size = new System.Drawing.Size(75, 23);
            this.addBtn.TabIndex = 1;
            this.addBtn.Text = "Add...";
            this.addBtn.Click += new System.EventHandler(this.addBtn_Click);
            // 
            // editBtn
            // 
            this.editBtn.Location = new System.Drawing.Point(316, 262);
            this.editBtn.Name = "editBtn";
            this.editBtn.Size = new System.Drawing.Size(75, 23);
            this.editBtn.TabIndex = 2;
            this.editBtn.Text = "Edit...";
            this.editBtn.Click += new System.EventHandler(this.editBtn_Click);
            // 
            // closeBtn
            // 
            this.closeBtn.DialogResult = DialogResult.Cancel;
            this.closeBtn.Location = new System.Drawing.Point(397, 262);
            this.closeBtn.Name = "closeBtn";
            this.closeBtn.Size = new System.Drawing.Size(75, 23);
            this.closeBtn.TabIndex = 3;
            this.closeBtn.Text = "Close";
            // 
            // UserManagerDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.closeBtn;
            this.ClientSize = new System.Drawing.Size(484, 297);
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.addBtn);
            this.Controls.Add(this.editBtn);
            this.Controls.Add(this.closeBtn);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "UserManagerDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "User Manager";
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
