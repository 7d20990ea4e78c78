/*
 * Shows audit log records one per card in a read-only DevExpress grid that switches to carousel
 * mode on load. A caller passes a record list and the record to focus to SetCriteria, which binds
 * the list to the grid and focuses that record's row. Closing the window only hides it, so the
 * same instance can be shown again with new records.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout; 

namespace Part11.Log
{
	public class AuditViewerCard : DevExpress.XtraEditors.XtraForm
	{
        private LogRecords m_Records;

		private System.ComponentModel.IContainer components;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Layout.LayoutView layoutView1;
        private DevExpress.XtraGrid.Views.Layout.LayoutViewCard layoutViewCard1;

		public AuditViewerCard()
		{
			InitializeComponent();
		}

        /// <summary>
        /// _Records must not be null, since IndexOf is called on it directly.
        /// </summary>
        public void SetCriteria(LogRecords _Records, LogRecord _Record)
        {
            // Any previously bound list is emptied before the new one replaces it.
            if (m_Records != null)
            {
                m_Records.Clear();
                m_Records = _Records;
            }
            else
            {
                m_Records = _Records;
            }

            // IndexOf gives -1 when _Record is not in the list.
            int iIndex = m_Records.IndexOf(_Record);

            gridControl1.DataSource = m_Records;
            layoutView1.FocusedRowHandle = iIndex;
        }
        private void AuditViewerCard_Load(object sender, EventArgs e)
        {
            layoutView1.OptionsView.ViewMode = LayoutViewMode.Carousel;
        }

        /// <summary>
        /// Cancelling the close and hiding keeps the form and its grid alive for the next
        /// SetCriteria call.
        /// </summary>
        private void AuditViewerCard_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.Hide();

            e.Cancel = true;
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.layoutView1 = new DevExpress.XtraGrid.Views.Layout.LayoutView();
            this.layoutViewCard1 = new DevExpress.XtraGrid.Views.Layout.LayoutViewCard();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewCard1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl1
            // 
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.Location = new System.Drawing.Point(0, 0);
            this.gridControl1.MainView = this.layoutView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new System.Drawing.Size(704, 336);
            this.gridControl1.TabIndex = 0;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.layoutView1});
            // 
            // layoutView1
            // 
            this.layoutView1.CardCaptionFormat = "Event [{0} of {1}]";
            this.layoutView1.GridControl = this.gridControl1;
            this.layoutView1.Name = "layoutView1";
            this.layoutView1.OptionsBehavior.Editable = false;
            this.layoutView1.OptionsCarouselMode.BottomCardAlphaLevel = 2F;
            this.layoutView1.OptionsCarouselMode.BottomCardScale = 0.3F;
            this.layoutView1.OptionsCarouselMode.CardCount = 10;
            this.layoutView1.OptionsCarouselMode.FrameCount = 200;
            this.layoutView1.OptionsCarouselMode.FrameDelay = 3000;
            this.layoutView1.OptionsCarouselMode.RollAngle = 3.141592F;
            this.layoutView1.OptionsHeaderPanel.EnableCustomizeButton = false;
            this.layoutView1.OptionsHeaderPanel.ShowCustomizeButton = false;
            this.layoutView1.OptionsHeaderPanel.ShowPanButton = false;
            this.layoutView1.TemplateCard = this.layoutViewCard1;
            // 
            // layoutViewCard1
            // 
            this.layoutViewCard1.AllowHide = false;
            this.layoutViewCard1.CustomizationFormText = "layoutViewCard1";
            this.layoutViewCard1.ExpandButtonLocation = DevExpress.Utils.GroupElementLocation.AfterText;
            this.layoutViewCard1.Name = "layoutViewCard1";
            this.layoutViewCard1.OptionsCustomization.AllowDrag = DevExpress.XtraLayout.ItemDragDropMode.Enable;
            this.layoutViewCard1.OptionsCustomization.AllowDrop = DevExpress.XtraLayout.ItemDragDropMode.Enable;
            this.layoutViewCard1.Text = "layoutViewCard1";
            // 
            // AuditViewerCard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(704, 336);
            this.Controls.Add(this.gridControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "AuditViewerCard";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Event Viewer";
            this.Load += new System.EventHandler(this.AuditViewerCard_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AuditViewerCard_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewCard1)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
	}
}
