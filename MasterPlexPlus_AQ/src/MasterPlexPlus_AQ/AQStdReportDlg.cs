/*
 * Modal dialog that asks whether to print standard curves and tables for the currently selected
 * analytes or for all of them. A read-only memo explains the chosen option. OK sets
 * DialogResult.OK, and Cancel (also Esc, through CancelButton) closes with Cancel. The caller then
 * reads PrintAll.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MasterPlexPlus_AQ
{
	public class AQStdReportDlg : DevExpress.XtraEditors.XtraForm
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private global::DevExpress.XtraEditors.SimpleButton okBtn;
        private global::DevExpress.XtraEditors.SimpleButton cancelBtn;
        private global::DevExpress.XtraEditors.RadioGroup printRBtn;
        private global::DevExpress.XtraEditors.MemoEdit memoEdit1;
        private void InitializeComponent()
		{
			this.okBtn = new DevExpress.XtraEditors.SimpleButton();
			this.cancelBtn = new DevExpress.XtraEditors.SimpleButton();
			this.printRBtn = new DevExpress.XtraEditors.RadioGroup();
			this.memoEdit1 = new DevExpress.XtraEditors.MemoEdit();
			((System.ComponentModel.ISupportInitialize)(this.printRBtn.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.memoEdit1.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// okBtn
			// 
			this.okBtn.Location = new System.Drawing.Point(108, 131);
			this.okBtn.Name = "okBtn";
			this.okBtn.Size = new System.Drawing.Size(75, 23);
			this.okBtn.TabIndex = 0;
			this.okBtn.Text = "OK";
			this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
			// 
			// cancelBtn
			// 
			this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelBtn.Location = new System.Drawing.Point(190, 130);
			this.cancelBtn.Name = "cancelBtn";
			this.cancelBtn.Size = new System.Drawing.Size(75, 23);
			this.cancelBtn.TabIndex = 1;
			this.cancelBtn.Text = "Cancel";
			// 
			// printRBtn
			// 
			this.printRBtn.Location = new System.Drawing.Point(12, 12);
			this.printRBtn.Name = "printRBtn";
			this.printRBtn.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
																											   new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Current selected"),
																											   new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "All")});
			this.printRBtn.Size = new System.Drawing.Size(147, 97);
			this.printRBtn.TabIndex = 3;
			this.printRBtn.SelectedIndexChanged += new System.EventHandler(this.printRBtn_SelectedIndexChanged);
			// 
			// memoEdit1
			// 
			this.memoEdit1.Location = new System.Drawing.Point(165, 13);
			this.memoEdit1.Name = "memoEdit1";
			this.memoEdit1.Properties.ReadOnly = true;
			this.memoEdit1.Size = new System.Drawing.Size(196, 96);
			this.memoEdit1.TabIndex = 4;
			// 
			// AQStdReportDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelBtn;
			this.ClientSize = new System.Drawing.Size(372, 165);
			this.Controls.Add(this.memoEdit1);
			this.Controls.Add(this.printRBtn);
			this.Controls.Add(this.cancelBtn);
			this.Controls.Add(this.okBtn);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AQStdReportDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Print Standard Report";
			this.Load += new System.EventHandler(this.AQStdReportDlg_Load);
			((System.ComponentModel.ISupportInitialize)(this.printRBtn.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.memoEdit1.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public AQStdReportDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void AQStdReportDlg_Load(object sender, System.EventArgs e)
		{
		    // Runs the change handler once so the memo text matches the initial selection before
		    // the user clicks anything.
		    printRBtn_SelectedIndexChanged(printRBtn, null);
		}

		private void okBtn_Click(object sender, System.EventArgs e)
		{
		    // Setting DialogResult on a modal form closes it.
		    DialogResult = DialogResult.OK;
		}

		private void printRBtn_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		    if (PrintAll)
		    {
		        memoEdit1.Text = "\r\nPrint all standard curves and tables from the plate. \r\n\r\nThis could take a while depending on the number of analytes in the plate. ";
		    }
		    else
		    {
		        memoEdit1.Text = "\r\nPrint the standard curves and tables for the current selected analytes. ";
		    }
		}
		/// <summary>
		/// True for index 1 (All) and also for −1 when nothing is selected; only index 0 means the
		/// current selection.
		/// </summary>
		public bool PrintAll
		{
			get
			{
			    if( printRBtn.SelectedIndex != 0)
			        return true;
                return false;
			}
		}
	}
}
