/*
 * A one-row control for a single condition: a numbered label, read-only text showing the
 * condition, three hidden combo boxes for editing it, two buttons and a color picker. Clicking
 * Edit hides the text and shows the combos. Clicking OK checks that all three combos have values,
 * builds the condition string, stores its left-hand term in First, and switches back. The color
 * picker paints the row and records the color in MarkerColor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MasterPlexPlus_Report {
	public class Marker : UserControl
	{
		#region fields definition
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		public DevExpress.XtraEditors.ComboBoxEdit comboEqLeft;
		public DevExpress.XtraEditors.TextEdit txtEquation;
		public DevExpress.XtraEditors.ComboBoxEdit comboEqOp;
		public DevExpress.XtraEditors.ComboBoxEdit comboEqRight;
		private DevExpress.XtraEditors.SimpleButton bnEdit;
		public DevExpress.XtraEditors.SimpleButton bnDelete;
		private DevExpress.XtraEditors.ColorEdit colorEdit1;

		/// <summary>
		/// Holds the text built by the last accepted edit and stays empty until then.
		/// </summary>
		private string m_sEquation;
		
		private int m_Index = -1;
		private string m_sFirst;
		private System.Drawing.Color m_Color;
		
		#endregion


		#region Public properties
		
		public string Equation
		{
			set
			{
				m_sEquation = value;
			}
			
			get
			{
				return m_sEquation;
			}
		
		}
		
		public int Index
		{
			get
			{
				return m_Index;
			}
			
			set
			{
				m_Index = value;
			}
		}
		
		public string First
		{
			set
			{
				m_sFirst = value;
			}
			
			get
			{
				return m_sFirst;
			}
		}
		
		public System.Drawing.Color MarkerColor
		{
			set
			{
				m_Color = value;
			}
			
			get
			{
				return m_Color;
			}
		}
		#endregion


		/// <summary>
		/// constructor
		/// </summary>
		public Marker(int index)
		{
			InitializeComponent();

			m_sEquation = "";
			// Index and the label text start out matching, and SetIndex keeps them matched.
			// Assigning the Index property alone leaves the label unchanged.
			m_Index = index;
			m_sFirst = "";
			m_Color = System.Drawing.Color.Orange;
			
			this.colorEdit1.Color = System.Drawing.Color.Orange;
			this.labelControl1.Text = m_Index.ToString() + ".";
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.comboEqLeft = new DevExpress.XtraEditors.ComboBoxEdit();
            this.txtEquation = new DevExpress.XtraEditors.TextEdit();
            this.comboEqOp = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboEqRight = new DevExpress.XtraEditors.ComboBoxEdit();
            this.bnEdit = new DevExpress.XtraEditors.SimpleButton();
            this.bnDelete = new DevExpress.XtraEditors.SimpleButton();
            this.colorEdit1 = new DevExpress.XtraEditors.ColorEdit();
            ((System.ComponentModel.ISupportInitialize)(this.comboEqLeft.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEquation.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboEqOp.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboEqRight.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.colorEdit1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(3, 4);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(63, 13);
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = "labelControl1";
            // 
            // comboEqLeft
            // 
            this.comboEqLeft.Location = new System.Drawing.Point(37, 0);
            this.comboEqLeft.Name = "comboEqLeft";
            this.comboEqLeft.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboEqLeft.Properties.Items.AddRange(new object[] {
            "MFI",
            "Concentration",
            "Count",
            "Dilution",
            "Standard value",
            "Average",
            "SD",
            "%CV"});
            this.comboEqLeft.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboEqLeft.Size = new System.Drawing.Size(46, 20);
            this.comboEqLeft.TabIndex = 1;
            this.comboEqLeft.Visible = false;
            // 
            // txtEquation
            // 
            this.txtEquation.EditValue = "Please click Edit";
            this.txtEquation.Location = new System.Drawing.Point(37, 0);
            this.txtEquation.Name = "txtEquation";
            this.txtEquation.Properties.ReadOnly = true;
            this.txtEquation.Size = new System.Drawing.Size(150, 20);
            this.txtEquation.TabIndex = 2;
            // 
            // comboEqOp
            // 
            this.comboEqOp.Location = new System.Drawing.Point(89, 0);
            this.comboEqOp.Name = "comboEqOp";
            this.comboEqOp.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboEqOp.Properties.Items.AddRange(new object[] {
            "<",
            ">",
            "=",
            "<=",
            ">="});
            this.comboEqOp.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboEqOp.Size = new System.Drawing.Size(46, 20);
            this.comboEqOp.TabIndex = 3;
            this.comboEqOp.Visible = false;
            // 
            // comboEqRight
            // 
            this.comboEqRight.Location = new System.Drawing.Point(141, 0);
            this.comboEqRight.Name = "comboEqRight";
            this.comboEqRight.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboEqRight.Properties.Items.AddRange(new object[] {
            "MFI",
            "Concentration",
            "Count",
            "Dilution",
            "Standard value",
            "Average",
            "SD",
            "%CV"});
            this.comboEqRight.Size = new System.Drawing.Size(46, 20);
            this.comboEqRight.TabIndex = 4;
            this.comboEqRight.Visible = false;
            // 
            // bnEdit
            // 
            this.bnEdit.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.bnEdit.Location = new System.Drawing.Point(205, 0);
            this.bnEdit.Name = "bnEdit";
            this.bnEdit.Size = new System.Drawing.Size(38, 20);
            this.bnEdit.TabIndex = 5;
            this.bnEdit.Text = "Edit";
            this.bnEdit.Click += new System.EventHandler(this.bnEdit_Click);
            // 
            // bnDelete
            // 
            this.bnDelete.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.bnDelete.Location = new System.Drawing.Point(249, 0);
            this.bnDelete.Name = "bnDelete";
            this.bnDelete.Size = new System.Drawing.Size(43, 20);
            this.bnDelete.TabIndex = 6;
            this.bnDelete.Text = "Delete";
            // 
            // colorEdit1
            // 
            this.colorEdit1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.colorEdit1.EditValue = System.Drawing.Color.Empty;
            this.colorEdit1.Location = new System.Drawing.Point(298, 0);
            this.colorEdit1.Name = "colorEdit1";
            this.colorEdit1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.colorEdit1.Size = new System.Drawing.Size(47, 20);
            this.colorEdit1.TabIndex = 7;
            this.colorEdit1.EditValueChanged += new System.EventHandler(this.colorEdit1_EditValueChanged);
            // 
            // Marker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Orange;
            this.Controls.Add(this.colorEdit1);
            this.Controls.Add(this.bnDelete);
            this.Controls.Add(this.bnEdit);
            this.Controls.Add(this.comboEqRight);
            this.Controls.Add(this.comboEqOp);
            this.Controls.Add(this.comboEqLeft);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.txtEquation);
            this.Name = "Marker";
            this.Size = new System.Drawing.Size(355, 20);
            ((System.ComponentModel.ISupportInitialize)(this.comboEqLeft.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEquation.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboEqOp.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboEqRight.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colorEdit1.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion


		#region Public methods
		public void  SetWidth(int width)
		{
			this.Size = new System.Drawing.Size(width, this.Height);
		}
		#endregion

		private void bnEdit_Click(object sender, EventArgs e) {
			// The button caption doubles as the mode flag: "Edit" means viewing, and anything else
			// means the combos are open.
			if (bnEdit.Text.Equals("Edit")) {
				comboEqLeft.Visible = true;
				comboEqOp.Visible = true;
				comboEqRight.Visible = true;
				bnEdit.Text = "OK";
				txtEquation.Visible = false;
			} else {
				// Rejects OK while any combo has no value, so edit mode stays open.
				if (comboEqLeft.EditValue == null
					|| comboEqOp.EditValue == null
					|| comboEqRight.EditValue == null) {
					MessageBox.Show("Please make sure all values are valid before clicking OK");
					return;
				}
				comboEqLeft.Visible = false;
				comboEqOp.Visible = false;
				comboEqRight.Visible = false;
				// Only comboEqRight leaves text entry enabled, so its EditValue may be typed text
				// as well as a listed item. For example, choosing MFI and >= and typing 100 gives
				// "MFI >= 100".
				m_sEquation = comboEqLeft.SelectedItem + " " + comboEqOp.SelectedItem + " " + comboEqRight.EditValue;
				txtEquation.Text = m_sEquation;
				this.First = comboEqLeft.SelectedItem.ToString();
				txtEquation.Visible = true;
				bnEdit.Text = "Edit";
			}
		}

		public void SetIndex(int num) {
			Index = num;
			this.labelControl1.Text = num + ".";
		}

		private void colorEdit1_EditValueChanged(object sender, EventArgs e) {
			this.BackColor = this.colorEdit1.Color;
			m_Color = this.colorEdit1.Color;
		}
	}
}
