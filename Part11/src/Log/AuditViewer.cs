/*
 * Builds the audit trail window from the log files that log4net's file appenders write.
 * LoadRecords goes through every appender of the log4net repository, and ReadLogFile turns each
 * full line of an existing file into a LogRecord in one shared LogRecords list, which is bound to
 * the grid. Refresh builds a new list and binds it again. Details passes a copy of that list and
 * the focused record to a single AuditViewerCard, which is created on first use and reused after
 * that.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using log4net;
using log4net.Appender;

namespace Part11.Log
{
    /// <summary>
    /// The audit trail: the records of the log files log4net writes (its file appenders), read
    /// back into LogRecords and listed oldest first. Details shows the selected record in
    /// AuditViewerCard.
    /// </summary>
    public class AuditViewer : XtraForm
    {
        /// <summary>
        /// The line layout the host gives the audit log's file appender: date, level, then
        /// Logger's fields (user, message, application, file, raw file, signed, comment).
        /// </summary>
        public const string LinePattern = "%date{yyyy-MM-dd HH:mm:ss},%level,%message%newline";

        /// <summary>
        /// Replaced with a new list, not cleared, each time the files are read again.
        /// </summary>
        private LogRecords m_Records = new LogRecords();
        /// <summary>
        /// Created on the first Details click, then shown again for later clicks; Dispose releases
        /// it.
        /// </summary>
        private AuditViewerCard m_card;

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn colTimeStamp;
        private DevExpress.XtraGrid.Columns.GridColumn colUserID;
        private DevExpress.XtraGrid.Columns.GridColumn colLevel;
        private DevExpress.XtraGrid.Columns.GridColumn colMessage;
        private DevExpress.XtraGrid.Columns.GridColumn colApplication;
        private DevExpress.XtraGrid.Columns.GridColumn colFileName;
        private DevExpress.XtraGrid.Columns.GridColumn colSigned;
        private DevExpress.XtraGrid.Columns.GridColumn colComment;
        private SimpleButton detailsBtn;
        private SimpleButton refreshBtn;
        private SimpleButton closeBtn;

        #region Constructor
        public AuditViewer()
        {
            InitializeComponent();
            // Reading here means the grid is already filled when the form first appears.
            LoadRecords();
        }
        #endregion

        #region Event handler
        private void detailsBtn_Click(object sender, EventArgs e)
        {
            LogRecord record = gridView1.GetFocusedRow() as LogRecord;
            // There is no focused row, for example when the files hold no records, so the card is
            // not shown.
            if (record == null)
                return;

            if (m_card == null)
            {
                m_card = new AuditViewerCard();
                // As the owner, this form keeps the card above it.
                m_card.Owner = this;
            }
            // SetCriteria empties the list the card had before, so the card gets its own copy.
            LogRecords records = new LogRecords();
            foreach (LogRecord r in m_Records)
                records.Add(r);
            m_card.SetCriteria(records, record);
            m_card.Show();
            m_card.BringToFront();
        }

        private void refreshBtn_Click(object sender, EventArgs e)
        {
            LoadRecords();
        }
        #endregion

        #region Auxilary function
        private void LoadRecords()
        {
            // Records come in appender order, and within each file in line order.
            m_Records = new LogRecords();
            foreach (IAppender appender in LogManager.GetRepository().GetAppenders())
            {
                FileAppender fileAppender = appender as FileAppender;
                // An appender that has not created its file yet is passed over.
                if (fileAppender != null && File.Exists(fileAppender.File))
                    ReadLogFile(fileAppender.File, m_Records);
            }
            gridControl1.DataSource = m_Records;
            gridControl1.RefreshDataSource();
        }

        /// <summary>
        /// Reads the lines written with LinePattern. Only the comment is escaped by Logger, so a
        /// line whose message holds a comma shifts its later fields.
        /// </summary>
        private static void ReadLogFile(string filename, LogRecords records)
        {
            // log4net keeps the file open for writing.
            using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (StreamReader sr = new StreamReader(fs))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        // The limit of 9 keeps any further commas in the last field, so a line
                        // with ten commas gives nine fields, the last one "a,b" holding the
                        // comment's own comma.
                        string[] f = line.Split(new char[] { ',' }, 9);
                        // A line with fewer than eight commas, such as an empty line, does not
                        // hold all the fields and is skipped.
                        if (f.Length < 9)
                            continue;
                        // Fields are passed in the constructor's order, not the line's; signed is
                        // true only when the text is exactly bool.TrueString ("True").
                        LogRecord record = new LogRecord(f[2], f[0], f[4], f[1], f[6], f[5], f[3],
                                                         f[7] == bool.TrueString, f[8]);
                        records.Add(record);
                        // Each record is given the list it belongs to.
                        record.SetRecords(records);
                    }
                }
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_card != null)
                    m_card.Dispose();
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Close uses DialogResult Cancel and is the form's CancelButton, so Esc closes the window;
        /// the grid view is read-only.
        /// </summary>
        private void InitializeComponent()
        {
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colTimeStamp = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colUserID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLevel = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMessage = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colApplication = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFileName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSigned = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colComment = new DevExpress.XtraGrid.Columns.GridColumn();
            this.detailsBtn = new SimpleButton();
            this.refreshBtn = new SimpleButton();
            this.closeBtn = new SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl1
            // 
            this.gridControl1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.gridControl1.Location = new System.Drawing.Point(12, 12);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new System.Drawing.Size(760, 400);
            this.gridControl1.TabIndex = 0;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colTimeStamp,
            this.colUserID,
            this.colLevel,
            this.colMessage,
            this.colApplication,
            this.colFileName,
            this.colSigned,
            this.colComment});
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // colTimeStamp
            // 
            this.colTimeStamp.Caption = "Time";
            this.colTimeStamp.FieldName = "TimeStamp";
            this.colTimeStamp.Name = "colTimeStamp";
            this.colTimeStamp.Visible = true;
            this.colTimeStamp.VisibleIndex = 0;
            // 
            // colUserID
            // 
            this.colUserID.Caption = "User ID";
            this.colUserID.FieldName = "UserID";
            this.colUserID.Name = "colUserID";
            this.colUserID.Visible = true;
            this.colUserID.VisibleIndex = 1;
            // 
            // colLevel
            // 
            this.colLevel.Caption = "Level";
            this.colLevel.FieldName = "Level";
            this.colLevel.Name = "colLevel";
            this.colLevel.Visible = true;
            this.colLevel.VisibleIndex = 2;
            // 
            // colMessage
            // 
            this.colMessage.Caption = "Event";
            this.colMessage.FieldName = "Message";
            this.colMessage.Name = "colMessage";
            this.colMessage.Visible = true;
            this.colMessage.VisibleIndex = 3;
            // 
            // colApplication
            // 
            this.colApplication.Caption = "Application";
            this.colApplication.FieldName = "Application";
            this.colApplication.Name = "colApplication";
            this.colApplication.Visible = true;
            this.colApplication.VisibleIndex = 4;
            // 
            // colFileName
            // 
            this.colFileName.Caption = "File";
            this.colFileName.FieldName = "FileName";
            this.colFileName.Name = "colFileName";
            this.colFileName.Visible = true;
            this.colFileName.VisibleIndex = 5;
            // 
            // colSigned
            // 
            this.colSigned.Caption = "Signed";
            this.colSigned.FieldName = "Signed";
            this.colSigned.Name = "colSigned";
            this.colSigned.Visible = true;
            this.colSigned.VisibleIndex = 6;
            // 
            // colComment
            // 
            this.colComment.Caption = "Comment";
            this.colComment.FieldName = "Comment";
            this.colComment.Name = "colComment";
            this.colComment.Visible = true;
            this.colComment.VisibleIndex = 7;
            // 
            // detailsBtn
            // 
            this.detailsBtn.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.detailsBtn.Location = new System.Drawing.Point(535, 422);
            this.detailsBtn.Name = "detailsBtn";
            this.detailsBtn.Size = new System.Drawing.Size(75, 23);
            this.detailsBtn.TabIndex = 1;
            this.detailsBtn.Text = "Details...";
            this.detailsBtn.Click += new System.EventHandler(this.detailsBtn_Click);
            // 
            // refreshBtn
            // 
            this.refreshBtn.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.refreshBtn.Location = new System.Drawing.Point(616, 422);
            this.refreshBtn.Name = "refreshBtn";
            this.refreshBtn.Size = new System.Drawing.Size(75, 23);
            this.refreshBtn.TabIndex = 2;
            this.refreshBtn.Text = "Refresh";
            this.refreshBtn.Click += new System.EventHandler(this.refreshBtn_Click);
            // 
            // closeBtn
            // 
            this.closeBtn.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.closeBtn.DialogResult = DialogResult.Cancel;
            this.closeBtn.Location = new System.Drawing.Point(697, 422);
            this.closeBtn.Name = "closeBtn";
            this.closeBtn.Size = new System.Drawing.Size(75, 23);
            this.closeBtn.TabIndex = 3;
            this.closeBtn.Text = "Close";
            // 
            // AuditViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.closeBtn;
            this.ClientSize = new System.Drawing.Size(784, 457);
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.detailsBtn);
            this.Controls.Add(this.refreshBtn);
            this.Controls.Add(this.closeBtn);
            this.Name = "AuditViewer";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Audit Trail";
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
