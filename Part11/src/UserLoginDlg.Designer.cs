namespace Part11
{
    partial class UserLoginDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserLoginDlg));
            this.okBtn = new DevExpress.XtraEditors.SimpleButton();
            this.cancelBtn = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.useridEdit = new DevExpress.XtraEditors.ButtonEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.pwdEdit = new DevExpress.XtraEditors.ButtonEdit();
            this.loginLbl = new DevExpress.XtraEditors.LabelControl();
            this.newPwdBtn = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.commentMemo = new DevExpress.XtraEditors.MemoEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.veinPic = new DevExpress.XtraEditors.PictureEdit();
            ((System.ComponentModel.ISupportInitialize)(this.useridEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pwdEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.commentMemo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.veinPic.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // okBtn
            // 
            this.okBtn.Location = new System.Drawing.Point(225, 171);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 3;
            this.okBtn.Text = "OK";
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Location = new System.Drawing.Point(306, 171);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 4;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(41, 25);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(40, 13);
            this.labelControl1.TabIndex = 2;
            this.labelControl1.Text = "User ID:";
            // 
            // useridEdit
            // 
            this.useridEdit.EditValue = "";
            this.useridEdit.Location = new System.Drawing.Point(100, 22);
            this.useridEdit.Name = "useridEdit";
            this.useridEdit.Properties.MaxLength = 100;
            this.useridEdit.Size = new System.Drawing.Size(207, 20);
            this.useridEdit.TabIndex = 0;
            this.useridEdit.Modified += new System.EventHandler(this.pwdEdit_Change);
            this.useridEdit.Enter += new System.EventHandler(this.useridEdit_Enter);
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(41, 60);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(50, 13);
            this.labelControl2.TabIndex = 4;
            this.labelControl2.Text = "Password:";
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(41, 84);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(0, 13);
            this.labelControl3.TabIndex = 5;
            // 
            // pwdEdit
            // 
            this.pwdEdit.EditValue = "";
            this.pwdEdit.Location = new System.Drawing.Point(100, 57);
            this.pwdEdit.Name = "pwdEdit";
            this.pwdEdit.Properties.MaxLength = 100;
            this.pwdEdit.Properties.PasswordChar = '*';
            this.pwdEdit.Size = new System.Drawing.Size(207, 20);
            this.pwdEdit.TabIndex = 1;
            this.pwdEdit.Modified += new System.EventHandler(this.pwdEdit_Change);
            this.pwdEdit.Enter += new System.EventHandler(this.pwdEdit_Enter);
            // 
            // loginLbl
            // 
            this.loginLbl.Appearance.ForeColor = System.Drawing.Color.Red;
            this.loginLbl.Appearance.Options.UseForeColor = true;
            this.loginLbl.Location = new System.Drawing.Point(41, 84);
            this.loginLbl.Name = "loginLbl";
            this.loginLbl.Size = new System.Drawing.Size(9, 13);
            this.loginLbl.TabIndex = 7;
            this.loginLbl.Text = "   ";
            // 
            // newPwdBtn
            // 
            this.newPwdBtn.Location = new System.Drawing.Point(12, 171);
            this.newPwdBtn.Name = "newPwdBtn";
            this.newPwdBtn.Size = new System.Drawing.Size(107, 23);
            this.newPwdBtn.TabIndex = 5;
            this.newPwdBtn.Text = "Change Password";
            this.newPwdBtn.Click += new System.EventHandler(this.newPwdBtn_Click);
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(41, 110);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(49, 13);
            this.labelControl4.TabIndex = 9;
            this.labelControl4.Text = "Comment:";
            // 
            // commentMemo
            // 
            this.commentMemo.Location = new System.Drawing.Point(100, 107);
            this.commentMemo.Name = "commentMemo";
            this.commentMemo.Properties.MaxLength = 200;
            this.commentMemo.Size = new System.Drawing.Size(207, 44);
            this.commentMemo.TabIndex = 2;
            // 
            // labelControl5
            // 
            this.labelControl5.Location = new System.Drawing.Point(41, 129);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(48, 13);
            this.labelControl5.TabIndex = 11;
            this.labelControl5.Text = "(Optional)";
            // 
            // veinPic
            // 
            this.veinPic.EditValue = resources.GetObject("veinPic.EditValue");
            this.veinPic.Location = new System.Drawing.Point(323, 19);
            this.veinPic.Name = "veinPic";
            this.veinPic.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.veinPic.Properties.Appearance.Options.UseBackColor = true;
            this.veinPic.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
            this.veinPic.Size = new System.Drawing.Size(58, 58);
            this.veinPic.TabIndex = 12;
            // 
            // UserLoginDlg
            // 
            this.AcceptButton = this.okBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new System.Drawing.Size(389, 201);
            this.Controls.Add(this.veinPic);
            this.Controls.Add(this.labelControl5);
            this.Controls.Add(this.commentMemo);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.newPwdBtn);
            this.Controls.Add(this.loginLbl);
            this.Controls.Add(this.pwdEdit);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.useridEdit);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "UserLoginDlg";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Logon";
            this.Load += new System.EventHandler(this.UserLoginDlg_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UserLoginDlg_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.useridEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pwdEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.commentMemo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.veinPic.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton okBtn;
        private DevExpress.XtraEditors.SimpleButton cancelBtn;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.ButtonEdit useridEdit;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.ButtonEdit pwdEdit;
        private DevExpress.XtraEditors.LabelControl loginLbl;
        private DevExpress.XtraEditors.SimpleButton newPwdBtn;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.MemoEdit commentMemo;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.PictureEdit veinPic;
    }
}
