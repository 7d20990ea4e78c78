/*
 * A WinForms user control edits a report's table and chart layout inside a navigation bar with two
 * groups. On the table side, a one-row grid of combo cells holds one cell per output column. The
 * choices come from two dictionaries in the shared CompGlobals object: TableItems lists every
 * known column and AvailableItems those still free. Adding a column withdraws the last pick, and
 * removing a column returns it. Hidden +/- buttons appear when the pointer passes over their saved
 * rectangles, and their clicks grow or shrink the grid. The host fills the items, layer captions,
 * threshold markers and chart thumbnails through public calls, and GetProperties reads the chosen
 * columns back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MasterPlexPlus_Report {
    public class TableLayout : UserControl {
        private IContainer components;

        private DevExpress.XtraEditors.GroupControl groupControl2;
        public DevExpress.XtraEditors.ComboBoxEdit comboReplicates;
        private DataGridView dataGridView1;
        private DevExpress.XtraEditors.SimpleButton nbAdd;
        private DevExpress.XtraEditors.SimpleButton nbRemove;

        private DevExpress.XtraEditors.GroupControl groupControl1;
        public DevExpress.XtraEditors.GroupControl groupOrder1;
        public DevExpress.XtraEditors.GroupControl groupOrder2;
        public DevExpress.XtraEditors.GroupControl groupOrder3;
        private DevExpress.XtraEditors.GroupControl groupControl3;
        private DevExpress.XtraEditors.XtraScrollableControl xtraScrollableControl1;

        public DevExpress.XtraNavBar.NavBarControl navBarControl1;
        public DevExpress.XtraNavBar.NavBarGroup navGrpTableLayout;
        private DevExpress.XtraNavBar.NavBarGroupControlContainer navBarGroupControlContainer1;
        private DevExpress.XtraNavBar.NavBarGroupControlContainer navBarGroupControlContainer2;
        public DevExpress.XtraNavBar.NavBarGroup navGrpChartLayout;
        private DevExpress.XtraEditors.XtraScrollableControl xtraScrollableControl2;

        /// <summary>
        /// Copy of removeRect, taken the first time the pointer hovers over the remove spot. It
        /// starts empty, and nbRemove_MouseClick does nothing while it is empty.
        /// </summary>
        private Rectangle removeRC = new Rectangle();
        public DevExpress.XtraEditors.ComboBoxEdit numCharts;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        /// <summary>
        /// The combo cell of the first column made in the constructor. AddItem, InitColumns and
        /// RemoveItem loop over the row's cells instead, so cells of later columns are covered too.
        /// </summary>
        private DataGridViewComboBoxCell cell;

        /// <summary>
        /// Bounds of nbAdd and nbRemove in groupControl2's client coordinates, where both buttons
        /// live. TableLayout_MouseMove tests the pointer against them because hidden buttons get no
        /// mouse events of their own. Every move or resize of the grid must rebuild them.
        /// </summary>
        private Rectangle addRect;
        private Rectangle removeRect;
        private Rectangle rect;

        /// <summary>
        /// Shared layout state: the column dictionaries, layer names and marker list. It also holds
        /// dgSize, the grid width that AddColumn and the remove handler add or subtract as one
        /// step.
        /// </summary>
        private CompGlobals m_Globals;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree. The Table Layout group holds the Layer box with three nested
        /// layer groups, the Columns box with the grid, the buttons and a hidden replicate combo,
        /// and the Threshold marker box. The Chart Layout group, hidden at first, holds the
        /// charts-per-page combo and the chart panel. Mouse moves on the Columns box and on the
        /// first group container both go to TableLayout_MouseMove.
        /// </summary>
        private void InitializeComponent() {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            this.comboReplicates = new DevExpress.XtraEditors.ComboBoxEdit();
            this.dataGridView1 = new DataGridView();
            this.nbAdd = new DevExpress.XtraEditors.SimpleButton();
            this.nbRemove = new DevExpress.XtraEditors.SimpleButton();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.groupOrder1 = new DevExpress.XtraEditors.GroupControl();
            this.groupOrder2 = new DevExpress.XtraEditors.GroupControl();
            this.groupOrder3 = new DevExpress.XtraEditors.GroupControl();
            this.groupControl3 = new DevExpress.XtraEditors.GroupControl();
            this.xtraScrollableControl1 = new DevExpress.XtraEditors.XtraScrollableControl();
            this.navBarControl1 = new DevExpress.XtraNavBar.NavBarControl();
            this.navGrpTableLayout = new DevExpress.XtraNavBar.NavBarGroup();
            this.navBarGroupControlContainer1 = new DevExpress.XtraNavBar.NavBarGroupControlContainer();
            this.navBarGroupControlContainer2 = new DevExpress.XtraNavBar.NavBarGroupControlContainer();
            this.xtraScrollableControl2 = new DevExpress.XtraEditors.XtraScrollableControl();
            this.numCharts = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.navGrpChartLayout = new DevExpress.XtraNavBar.NavBarGroup();
            ((ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            ((ISupportInitialize)(this.comboReplicates.Properties)).BeginInit();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((ISupportInitialize)(this.groupOrder1)).BeginInit();
            this.groupOrder1.SuspendLayout();
            ((ISupportInitialize)(this.groupOrder2)).BeginInit();
            this.groupOrder2.SuspendLayout();
            ((ISupportInitialize)(this.groupOrder3)).BeginInit();
            ((ISupportInitialize)(this.groupControl3)).BeginInit();
            this.groupControl3.SuspendLayout();
            ((ISupportInitialize)(this.navBarControl1)).BeginInit();
            this.navBarControl1.SuspendLayout();
            this.navBarGroupControlContainer1.SuspendLayout();
            this.navBarGroupControlContainer2.SuspendLayout();
            ((ISupportInitialize)(this.numCharts.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // groupControl2
            // 
            this.groupControl2.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.groupControl2.Controls.Add(this.comboReplicates);
            this.groupControl2.Controls.Add(this.dataGridView1);
            this.groupControl2.Controls.Add(this.nbAdd);
            this.groupControl2.Controls.Add(this.nbRemove);
            this.groupControl2.Location = new Point(0, 109);
            this.groupControl2.LookAndFeel.UseDefaultLookAndFeel = false;
            this.groupControl2.LookAndFeel.UseWindowsXPTheme = true;
            this.groupControl2.Name = "groupControl2";
            this.groupControl2.Size = new Size(463, 87);
            this.groupControl2.TabIndex = 1;
            this.groupControl2.Text = "Columns";
            this.groupControl2.MouseMove += new MouseEventHandler(this.TableLayout_MouseMove);
            // 
            // comboReplicates
            // 
            this.comboReplicates.Location = new Point(256, 47);
            this.comboReplicates.Name = "comboReplicates";
            this.comboReplicates.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboReplicates.Properties.Items.AddRange(new object[] {
                "Background",
                "Standard",
                "Control",
                "Unknown",
                "Regression"});
            this.comboReplicates.Properties.NullText = "Select a replicate:";
            this.comboReplicates.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.comboReplicates.Size = new Size(121, 20);
            this.comboReplicates.TabIndex = 19;
            this.comboReplicates.Visible = false;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToOrderColumns = true;
            this.dataGridView1.AllowUserToResizeColumns = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.ColumnHeadersVisible = false;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Window;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.EditMode = DataGridViewEditMode.EditOnEnter;
            this.dataGridView1.Location = new Point(23, 50);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.ScrollBars = ScrollBars.None;
            this.dataGridView1.ShowCellErrors = false;
            this.dataGridView1.ShowCellToolTips = false;
            this.dataGridView1.ShowEditingIcon = false;
            this.dataGridView1.ShowRowErrors = false;
            this.dataGridView1.Size = new Size(190, 33);
            this.dataGridView1.TabIndex = 18;
            this.dataGridView1.CurrentCellDirtyStateChanged += new EventHandler(this.dataGridView1_CurrentCellDirtyStateChanged);
            // 
            // nbAdd
            // 
            this.nbAdd.Location = new Point(136, 21);
            this.nbAdd.Name = "nbAdd";
            this.nbAdd.Size = new Size(23, 23);
            this.nbAdd.TabIndex = 17;
            this.nbAdd.Text = "+";
            this.nbAdd.Click += new EventHandler(this.nbAdd_MouseClick);
            // 
            // nbRemove
            // 
            this.nbRemove.Location = new Point(80, 21);
            this.nbRemove.Name = "nbRemove";
            this.nbRemove.Size = new Size(23, 23);
            this.nbRemove.TabIndex = 16;
            this.nbRemove.Text = "-";
            this.nbRemove.Click += new EventHandler(this.nbRemove_MouseClick);
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.groupOrder1);
            this.groupControl1.Dock = DockStyle.Top;
            this.groupControl1.Location = new Point(0, 0);
            this.groupControl1.LookAndFeel.UseDefaultLookAndFeel = false;
            this.groupControl1.LookAndFeel.UseWindowsXPTheme = true;
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new Size(462, 108);
            this.groupControl1.TabIndex = 0;
            this.groupControl1.Text = "Layer";
            // 
            // groupOrder1
            // 
            this.groupOrder1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.groupOrder1.Appearance.BackColor = Color.LightGray;
            this.groupOrder1.Appearance.Options.UseBackColor = true;
            this.groupOrder1.AppearanceCaption.ForeColor = Color.Black;
            this.groupOrder1.AppearanceCaption.Options.UseFont = true;
            this.groupOrder1.AppearanceCaption.Options.UseForeColor = true;
            this.groupOrder1.Controls.Add(this.groupOrder2);
            this.groupOrder1.Location = new Point(23, 21);
            this.groupOrder1.LookAndFeel.UseDefaultLookAndFeel = false;
            this.groupOrder1.LookAndFeel.UseWindowsXPTheme = true;
            this.groupOrder1.Name = "groupOrder1";
            this.groupOrder1.Size = new Size(439, 85);
            this.groupOrder1.TabIndex = 16;
            this.groupOrder1.Text = "None";
            // 
            // groupOrder2
            // 
            this.groupOrder2.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.groupOrder2.Appearance.BackColor = Color.LightGray;
            this.groupOrder2.Appearance.Options.UseBackColor = true;
            this.groupOrder2.AppearanceCaption.ForeColor = Color.Black;
            this.groupOrder2.AppearanceCaption.Options.UseFont = true;
            this.groupOrder2.AppearanceCaption.Options.UseForeColor = true;
            this.groupOrder2.Controls.Add(this.groupOrder3);
            this.groupOrder2.Location = new Point(76, 22);
            this.groupOrder2.LookAndFeel.SkinName = "iMaginary";
            this.groupOrder2.LookAndFeel.UseDefaultLookAndFeel = false;
            this.groupOrder2.LookAndFeel.UseWindowsXPTheme = true;
            this.groupOrder2.Name = "groupOrder2";
            this.groupOrder2.Size = new Size(363, 62);
            this.groupOrder2.TabIndex = 0;
            this.groupOrder2.Text = "None";
            // 
            // groupOrder3
            // 
            this.groupOrder3.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.groupOrder3.Appearance.BackColor = Color.LightGray;
            this.groupOrder3.Appearance.Options.UseBackColor = true;
            this.groupOrder3.AppearanceCaption.ForeColor = Color.Black;
            this.groupOrder3.AppearanceCaption.Options.UseFont = true;
            this.groupOrder3.AppearanceCaption.Options.UseForeColor = true;
            this.groupOrder3.Location = new Point(74, 21);
            this.groupOrder3.LookAndFeel.SkinName = "iMaginary";
            this.groupOrder3.LookAndFeel.UseDefaultLookAndFeel = false;
            this.groupOrder3.LookAndFeel.UseWindowsXPTheme = true;
            this.groupOrder3.Name = "groupOrder3";
            this.groupOrder3.Size = new Size(289, 39);
            this.groupOrder3.TabIndex = 0;
            this.groupOrder3.Text = "None";
            // 
            // groupControl3
            // 
            this.groupControl3.Controls.Add(this.xtraScrollableControl1);
            this.groupControl3.Dock = DockStyle.Bottom;
            this.groupControl3.Location = new Point(0, 198);
            this.groupControl3.LookAndFeel.UseDefaultLookAndFeel = false;
            this.groupControl3.LookAndFeel.UseWindowsXPTheme = true;
            this.groupControl3.Name = "groupControl3";
            this.groupControl3.Size = new Size(462, 113);
            this.groupControl3.TabIndex = 2;
            this.groupControl3.Text = "Threshold marker";
            // 
            // xtraScrollableControl1
            // 
            this.xtraScrollableControl1.Dock = DockStyle.Fill;
            this.xtraScrollableControl1.Location = new Point(2, 18);
            this.xtraScrollableControl1.Name = "xtraScrollableControl1";
            this.xtraScrollableControl1.Size = new Size(458, 92);
            this.xtraScrollableControl1.TabIndex = 0;
            // 
            // navBarControl1
            // 
            this.navBarControl1.ActiveGroup = this.navGrpTableLayout;
            this.navBarControl1.BackColor = Color.Transparent;
            this.navBarControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.navBarControl1.ContentButtonHint = null;
            this.navBarControl1.Controls.Add(this.navBarGroupControlContainer1);
            this.navBarControl1.Controls.Add(this.navBarGroupControlContainer2);
            this.navBarControl1.Dock = DockStyle.Fill;
            this.navBarControl1.Groups.AddRange(new DevExpress.XtraNavBar.NavBarGroup[] {
                this.navGrpTableLayout,
                this.navGrpChartLayout});
            this.navBarControl1.Location = new Point(0, 0);
            this.navBarControl1.Name = "navBarControl1";
            this.navBarControl1.OptionsNavPane.ExpandedWidth = 468;
            this.navBarControl1.Size = new Size(466, 451);
            this.navBarControl1.TabIndex = 3;
            this.navBarControl1.Text = "navBarControl1";
            // 
            // navGrpTableLayout
            // 
            this.navGrpTableLayout.Caption = "Table Layout";
            this.navGrpTableLayout.ControlContainer = this.navBarGroupControlContainer1;
            this.navGrpTableLayout.Expanded = true;
            this.navGrpTableLayout.GroupClientHeight = 313;
            this.navGrpTableLayout.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
            this.navGrpTableLayout.Name = "navGrpTableLayout";
            // 
            // navBarGroupControlContainer1
            // 
            this.navBarGroupControlContainer1.Controls.Add(this.groupControl1);
            this.navBarGroupControlContainer1.Controls.Add(this.groupControl3);
            this.navBarGroupControlContainer1.Controls.Add(this.groupControl2);
            this.navBarGroupControlContainer1.Name = "navBarGroupControlContainer1";
            this.navBarGroupControlContainer1.Size = new Size(462, 311);
            this.navBarGroupControlContainer1.TabIndex = 0;
            this.navBarGroupControlContainer1.MouseMove += new MouseEventHandler(this.TableLayout_MouseMove);
            // 
            // navBarGroupControlContainer2
            // 
            this.navBarGroupControlContainer2.Controls.Add(this.xtraScrollableControl2);
            this.navBarGroupControlContainer2.Controls.Add(this.numCharts);
            this.navBarGroupControlContainer2.Controls.Add(this.labelControl1);
            this.navBarGroupControlContainer2.Name = "navBarGroupControlContainer2";
            this.navBarGroupControlContainer2.Size = new Size(462, 397);
            this.navBarGroupControlContainer2.TabIndex = 1;
            // 
            // xtraScrollableControl2
            // 
            this.xtraScrollableControl2.Dock = DockStyle.Bottom;
            this.xtraScrollableControl2.Location = new Point(0, 26);
            this.xtraScrollableControl2.Name = "xtraScrollableControl2";
            this.xtraScrollableControl2.Size = new Size(462, 371);
            this.xtraScrollableControl2.TabIndex = 2;
            // 
            // numCharts
            // 
            this.numCharts.EditValue = "1";
            this.numCharts.Location = new Point(236, 0);
            this.numCharts.Name = "numCharts";
            this.numCharts.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.numCharts.Properties.Items.AddRange(new object[] {
                "1",
                "2",
                "4",
                "6"});
            this.numCharts.Size = new Size(46, 20);
            this.numCharts.TabIndex = 1;
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new Point(148, 3);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new Size(82, 13);
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = "Charts per page:";
            // 
            // navGrpChartLayout
            // 
            this.navGrpChartLayout.Caption = "Chart Layout";
            this.navGrpChartLayout.ControlContainer = this.navBarGroupControlContainer2;
            this.navGrpChartLayout.Expanded = true;
            this.navGrpChartLayout.GroupClientHeight = 399;
            this.navGrpChartLayout.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
            this.navGrpChartLayout.Name = "navGrpChartLayout";
            this.navGrpChartLayout.Visible = false;
            // 
            // TableLayout
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(this.navBarControl1);
            this.Name = "TableLayout";
            this.Size = new Size(466, 451);
            ((ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            ((ISupportInitialize)(this.comboReplicates.Properties)).EndInit();
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            ((ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            ((ISupportInitialize)(this.groupOrder1)).EndInit();
            this.groupOrder1.ResumeLayout(false);
            ((ISupportInitialize)(this.groupOrder2)).EndInit();
            this.groupOrder2.ResumeLayout(false);
            ((ISupportInitialize)(this.groupOrder3)).EndInit();
            ((ISupportInitialize)(this.groupControl3)).EndInit();
            this.groupControl3.ResumeLayout(false);
            ((ISupportInitialize)(this.navBarControl1)).EndInit();
            this.navBarControl1.ResumeLayout(false);
            this.navBarGroupControlContainer1.ResumeLayout(false);
            this.navBarGroupControlContainer2.ResumeLayout(false);
            this.navBarGroupControlContainer2.PerformLayout();
            ((ISupportInitialize)(this.numCharts.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The width comes from an 850-unit page minus both margins, then scaled. For example,
        /// margins 50 and 50 with scale 0.6 give DefaultWidth 750 and a 450-pixel control. The grid
        /// starts with one combo column and one row whose cell has no items yet, so no column can
        /// be added until items are loaded and one is picked.
        /// </summary>
        public TableLayout(double scale, int lMargin, int rMargin) {
            InitializeComponent();
            this.DoubleBuffered = true;

            m_Globals = new CompGlobals();
            m_Globals.Scale = scale;
            rect = new System.Drawing.Rectangle();

            m_Globals.DefaultWidth = (850 - (lMargin + rMargin));
            int dw = (int)((double)m_Globals.DefaultWidth * scale);
            this.Size = new System.Drawing.Size(dw, this.Size.Height);

            m_Globals.TableItems = new Dictionary<string, int>();
            m_Globals.AvailableItems = new Dictionary<string, int>();

            m_Globals.dgSize = new Size();
            DataGridViewComboBoxColumn column = new DataGridViewComboBoxColumn();
            dataGridView1.Columns.Add(column);
            cell = new DataGridViewComboBoxCell();
            DataGridViewRow row = new DataGridViewRow();
            row.Cells.Add(cell);
            dataGridView1.Rows.Add(row);
            dataGridView1.Size = dataGridView1.Rows[0].Cells[0].Size;

            // The grid spans the control minus a 23-pixel inset on each side and is one cell tall.
            // This width is saved in dgSize as the step used when columns are added or removed.
            dataGridView1.Size = new Size(this.Size.Width - (23 * 2), dataGridView1.Rows[0].Cells[0].Size.Height);
            dataGridView1.Location = new Point(23, 46);
            m_Globals.dgSize = dataGridView1.Size;
            
            // The add button sits at the grid's top-right corner, and the remove button 23 pixels
            // left of and 23 above it. Both stay hidden until the pointer reaches the saved
            // rectangles.
            nbAdd.Location = new Point(dataGridView1.Right, dataGridView1.Top);
            nbRemove.Location = new Point(dataGridView1.Right - 23, dataGridView1.Top - 23);
            nbAdd.Hide();
            nbRemove.Hide();
            addRect = new Rectangle(nbAdd.Location, nbAdd.Size);
            removeRect = new Rectangle(nbRemove.Location, nbRemove.Size);


            groupOrder1.Size = new Size(groupOrder1.Size.Width - 23, groupOrder1.Size.Height);
            xtraScrollableControl1.HorizontalScroll.Enabled = false;


        }

        public void SetCaption(string caption) {
            this.Text = caption;
        }

        public void setLoc(System.Drawing.Point p) {
            this.Location = p;
        }

        /// <summary>
        /// Stores a grouping name for layer "one", "two" or "three"; any other key leads only to
        /// the repaint. The name is saved in m_Globals and shown as the layer's caption. The
        /// layer's look switches from the XP theme to the default skin, the reverse of what
        /// RemoveOrder does.
        /// </summary>
        public void AddOrder(string orderNo, string order) {
          switch (orderNo) {
            case ("one"): {
                  m_Globals.sOrder1 = order;
                  groupOrder1.Text = order;

                  groupOrder1.LookAndFeel.UseWindowsXPTheme = false;
                  groupOrder1.LookAndFeel.UseDefaultLookAndFeel = true;
                
                  // There is one replicate combo. Adding it to this layer's Controls takes it out
                  // of whichever layer held it before, since a WinForms control has one parent.
                  // Choosing "Replicates" for another layer therefore moves it there.
                  if (order.Equals("Replicates")) {
                    comboReplicates.Visible = true;
                    groupOrder1.Controls.Add(comboReplicates);
                    comboReplicates.Location = new System.Drawing.Point(100, 0);
                  }
                  else {
                    // For any other name, the combo is removed only if this layer holds it, so a
                    // combo in another layer stays where it is.
                    if (groupOrder1.Controls.Contains(comboReplicates))
                      groupOrder1.Controls.Remove(comboReplicates);
                  }

                  this.Refresh();
                }
                break;
            case ("two"): {
                  m_Globals.sOrder2 = order;
                  groupOrder2.Text = order;

                  groupOrder2.LookAndFeel.UseWindowsXPTheme = false;
                  groupOrder2.LookAndFeel.UseDefaultLookAndFeel = true;
              
                  if (order.Equals("Replicates")) {
                    comboReplicates.Visible = true;
                    groupOrder2.Controls.Add(comboReplicates);
                    comboReplicates.Location = new System.Drawing.Point(100, 0);
                  }
                  else {
                    if (groupOrder2.Controls.Contains(comboReplicates))
                      groupOrder2.Controls.Remove(comboReplicates);
                  }

                  this.Refresh();
                }
                break;
            case ("three"): {
                  m_Globals.sOrder3 = order;
                  groupOrder3.Text = order;

                  groupOrder3.LookAndFeel.UseWindowsXPTheme = false;
                  groupOrder3.LookAndFeel.UseDefaultLookAndFeel = true;
                
                  if (order.Equals("Replicates")) {
                    comboReplicates.Visible = true;
                    groupOrder3.Controls.Add(comboReplicates);
                    comboReplicates.Location = new System.Drawing.Point(100, 0);
                  }
                  else {
                    if (groupOrder3.Controls.Contains(comboReplicates))
                      groupOrder3.Controls.Remove(comboReplicates);
                  }

                  this.Refresh();
                }
                break;
          }

          this.Invalidate();
        }

        /// <summary>
        /// Only layers two and three can be cleared; layer one and other keys fall through to the
        /// repaint. The caption goes back to "None" and the look back to the XP theme. A replicate
        /// combo inside the layer is hidden but stays a child, so a later AddOrder with
        /// "Replicates" shows it again. The sOrder value in m_Globals keeps the old name.
        /// </summary>
        public void RemoveOrder(string order) {
          switch (order) {
            case ("two"): {
                  groupOrder2.LookAndFeel.UseDefaultLookAndFeel = false;
                  groupOrder2.LookAndFeel.UseWindowsXPTheme = true;

                  if (groupOrder2.Controls.Contains(comboReplicates))
                    comboReplicates.Visible = false;
                  groupOrder2.Text = "None";
                }
              break;
            case ("three"): {
                  groupOrder3.LookAndFeel.UseDefaultLookAndFeel = false;
                  groupOrder3.LookAndFeel.UseWindowsXPTheme = true;

                  if (groupOrder3.Controls.Contains(comboReplicates))
                    comboReplicates.Visible = false;
                  groupOrder3.Text = "None";
                }
              break;
          }

          this.Invalidate();
        }

        /// <summary>
        /// Repeats the constructor's width formula for new margins or scale. The grid is reset to
        /// the full inner width whatever its column count. That width becomes the new dgSize, which
        /// later add and remove steps use.
        /// </summary>
        public void SetSize(double scale, int lMargin, int rMargin) {
            m_Globals.DefaultWidth = (850 - (lMargin + rMargin));
            int dw = (int)((double)m_Globals.DefaultWidth * scale);
            this.Size = new System.Drawing.Size(dw, this.Size.Height);

            dataGridView1.Size = new Size(this.Size.Width - (23*2), dataGridView1.Rows[0].Cells[0].Size.Height);

            nbAdd.Location = new Point(dataGridView1.Right, dataGridView1.Top);
            addRect.Size = nbAdd.Size;
            addRect.Location = nbAdd.Location;
            nbRemove.Location = new Point(dataGridView1.Right - 23, dataGridView1.Top - 23);
            removeRect.Size = nbRemove.Size;
            removeRect.Location = nbRemove.Location;
            nbAdd.Hide();
            nbRemove.Hide();
            m_Globals.dgSize = dataGridView1.Size;

            this.Refresh();
        }

        public void SetRect() {
            rect = new Rectangle(new Point(0, 0), this.Size);
        }

        /// <summary>
        /// Builds a properties object whose only filled part is the column list, read from the
        /// grid's single row.
        /// </summary>
        public ReportTableProperties GetProperties() {
            ReportTableProperties properties = new ReportTableProperties();

            // Yields one entry per chosen column in collection order. An unset column (no value,
            // or the empty text the grid may leave) is left out, so with none chosen the list is
            // empty and Preview asks for column names.
            for (int i = 0; i < dataGridView1.Columns.Count; ++i) {
                if (!string.IsNullOrEmpty((string)dataGridView1.Rows[0].Cells[i].Value))
                    properties.Columns.Add((string)dataGridView1.Rows[0].Cells[i].Value);
            }
            return properties;
        }

        /// <summary>
        /// Adds a column choice to both dictionaries and to every existing cell. The stored value
        /// is the entry count before the add, minus one; with the twelve InitColumns entries
        /// present, the new item gets 11. A name already in TableItems makes the first Add throw
        /// before anything changes. A name only in AvailableItems throws after TableItems has
        /// already taken it.
        /// </summary>
        public void AddItem(string item) {
            m_Globals.TableItems.Add(item, m_Globals.TableItems.Count - 1);
            m_Globals.AvailableItems.Add(item, m_Globals.AvailableItems.Count - 1);

            foreach (DataGridViewComboBoxCell cell in dataGridView1.Rows[0].Cells) {
                cell.Items.Add(item);
            }
        }

        /// <summary>
        /// Loads the fixed column set into both dictionaries with their index values.
        /// Dictionary.Add throws on a repeated key, so calling this twice, or after AddItem added
        /// one of these names, throws.
        /// </summary>
        public void InitColumns() {
            m_Globals.TableItems.Add("Well", 0);
            m_Globals.TableItems.Add("Sample name", 1);
            m_Globals.TableItems.Add("Type", 2);
            m_Globals.TableItems.Add("Outlier", 3);
            m_Globals.TableItems.Add("Description", 4);
            m_Globals.TableItems.Add("MFI-background", 6);
            m_Globals.TableItems.Add("%CV", 8);
            m_Globals.TableItems.Add("Expected conc.", 10);
            m_Globals.TableItems.Add("%Diff conc.", 11);
            m_Globals.TableItems.Add("Group", 12);
            m_Globals.TableItems.Add("Dilution", 13);
            m_Globals.TableItems.Add("Unit", 15);

            m_Globals.AvailableItems.Add("Well", 0);
            m_Globals.AvailableItems.Add("Sample name", 1);
            m_Globals.AvailableItems.Add("Type", 2);
            m_Globals.AvailableItems.Add("Outlier", 3);
            m_Globals.AvailableItems.Add("Description", 4);
            m_Globals.AvailableItems.Add("MFI-background", 6);
            m_Globals.AvailableItems.Add("%CV", 8);
            m_Globals.AvailableItems.Add("Expected conc.", 10);
            m_Globals.AvailableItems.Add("%Diff conc.", 11);
            m_Globals.AvailableItems.Add("Group", 12);
            m_Globals.AvailableItems.Add("Dilution", 13);
            m_Globals.AvailableItems.Add("Unit", 15);

            // Each cell gets only the names it lacks, so cells that already got items through
            // AddItem get no duplicates.
            foreach (DataGridViewComboBoxCell cell in dataGridView1.Rows[0].Cells) {
                foreach (String item in m_Globals.TableItems.Keys) {
                    if (!cell.Items.Contains(item))
                        cell.Items.Add(item);
                }
            }
            // Mono's grid may already edit the first cell with an editor made before these items
            // existed; it would write that empty editor back over a column a template filled in.
            dataGridView1.RefreshEdit();
        }

        /// <summary>
        /// Withdraws a choice from both dictionaries and from every cell's list; any place that
        /// lacks the name is skipped. The cells' Value is not touched, so a cell showing the name
        /// keeps it.
        /// </summary>
        public void RemoveItem(string item) {

            if (m_Globals.TableItems.ContainsKey(item)) {
                    m_Globals.TableItems.Remove(item);
            }
            if (m_Globals.AvailableItems.ContainsKey(item)) {
                m_Globals.AvailableItems.Remove(item);
            }

            foreach (DataGridViewComboBoxCell cell in dataGridView1.Rows[0].Cells) {
                if (item != null && cell.Items.Contains(item)) {
                    cell.Items.Remove(item);
                }
            }
        }

        public void dataGridViewEnable(bool enable) {
          dataGridView1.Enabled = enable;
        }

        /// <summary>
        /// Adds a column only while fewer than nine exist and only once the last column has a
        /// Value. The dirty-state handler writes that Value as soon as a pick is made. The new
        /// column offers whatever AvailableItems still holds after the last pick is withdrawn.
        /// </summary>
        public void AddColumn() {
            if (dataGridView1.Columns.Count >= 9)
                return;
            if (((DataGridViewComboBoxCell)dataGridView1.Rows[0].Cells[dataGridView1.Rows[0].Cells.Count - 1]).Value != null) {

                int width = this.Width;
                bool newrow = false;

                // If one more dgSize step would pass the control's width, the grid is pinned to
                // the inner width and Fill mode shares it among the columns; otherwise it grows by
                // one step below. For example, with control 450, grid 404 and dgSize 404, 808 >
                // 450, so the grid stays 404 wide. This branch is taken right after the
                // constructor or SetSize.
                if (dataGridView1.Size.Width + m_Globals.dgSize.Width > width) {
                    dataGridView1.Size = new Size(width - (23 * 2), dataGridView1.Size.Height);
                    newrow = true;
                }
                else
                    newrow = false;

                if (dataGridView1.Rows[0].Cells[dataGridView1.Columns.Count - 1].Value != null) {
                    string s = dataGridView1.Rows[0].Cells[dataGridView1.Columns.Count - 1].Value.ToString();
                    // A value picked in the last column is withdrawn from AvailableItems, so
                    // the column added below and later ones do not offer it.
                    if (m_Globals.AvailableItems.ContainsKey(s))
                        m_Globals.AvailableItems.Remove(dataGridView1.Rows[0].Cells[dataGridView1.Columns.Count - 1].Value.ToString());
                }

                // Adding a column to a grid that already has a row gives that row a new combo cell
                // from the column's template. That new cell is the last cell filled below.
                dataGridView1.Columns.Add(new DataGridViewComboBoxColumn());
                foreach (string item in m_Globals.AvailableItems.Keys) {
                    ((DataGridViewComboBoxCell)dataGridView1.Rows[0].Cells[dataGridView1.Rows[0].Cells.Count - 1]).Items.Add(item);
                }

                if (!(newrow)) {
                    dataGridView1.Size = new Size(dataGridView1.Size.Width + m_Globals.dgSize.Width,
                      dataGridView1.Size.Height);
                }

                // The buttons and their hover rectangles follow the grid's new right edge, and
                // both stay hidden until the pointer reaches the new spots.
                nbAdd.Location = new Point(dataGridView1.Right, dataGridView1.Top);
                addRect = new Rectangle(nbAdd.Location, nbAdd.Size);
                nbAdd.Hide();
                nbRemove.Location = new Point(dataGridView1.Right - 23, dataGridView1.Top - 23);
                removeRect = new Rectangle(nbRemove.Location, nbRemove.Size);
                nbRemove.Hide();

                this.Refresh();
            }
        }

        /// <summary>
        /// Writes a name straight into a column's cell; colIndex must be an existing column or the
        /// cell lookup throws. AvailableItems is left as it is.
        /// </summary>
        public void SetColItem(int colIndex, string item) {
            DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)dataGridView1.Rows[0].Cells[colIndex];
            cell.Value = item;
        }

        /// <summary>
        /// Markers are keyed by a running count: the new key is NumMarkers after the increment.
        /// Each marker sits 20 pixels per key down the panel, so the third one is at y 60. Its
        /// width leaves 48 pixels of the control's width free, the same margin SetThresholdSizes
        /// uses.
        /// </summary>
        public void AddThresholdMarker() {
            ++m_Globals.NumMarkers;
            m_Globals.Markers.Add(m_Globals.NumMarkers, new Marker(m_Globals.NumMarkers));

            m_Globals.Markers[m_Globals.NumMarkers].SetWidth(this.Width - 48);
            m_Globals.Markers[m_Globals.NumMarkers].Location = new Point(23, m_Globals.NumMarkers * 20);
            m_Globals.Markers[m_Globals.NumMarkers].bnDelete.Click += bnDelete_Click;
            xtraScrollableControl1.Controls.Add(m_Globals.Markers[m_Globals.NumMarkers]);
        }

        /// <summary>
        /// Fills a marker from an equation of at least three space-separated tokens: left operand,
        /// operator and right side. For example, "MFI &gt; 100" gives First and the left combo
        /// "MFI", the operator combo "&gt;" and the right text "100". With fewer tokens the
        /// indexing throws after the marker is in Markers but before it is on the panel.
        /// </summary>
        public void AddThresholdMarker(string equation, Color c) {
            ++m_Globals.NumMarkers;
            m_Globals.Markers.Add(m_Globals.NumMarkers, new Marker(m_Globals.NumMarkers));

            m_Globals.Markers[m_Globals.NumMarkers].SetWidth(this.Width - 48);
            m_Globals.Markers[m_Globals.NumMarkers].Location = new Point(23, m_Globals.NumMarkers * 20);
            m_Globals.Markers[m_Globals.NumMarkers].bnDelete.Click += bnDelete_Click;

            m_Globals.Markers[m_Globals.NumMarkers].Equation = equation;
            m_Globals.Markers[m_Globals.NumMarkers].First = equation.Split(' ')[0];
            m_Globals.Markers[m_Globals.NumMarkers].MarkerColor = c;

            m_Globals.Markers[m_Globals.NumMarkers].txtEquation.Text = equation;
            m_Globals.Markers[m_Globals.NumMarkers].comboEqLeft.SelectedItem = equation.Split(' ')[0];
            m_Globals.Markers[m_Globals.NumMarkers].comboEqOp.SelectedItem = equation.Split(' ')[1];
            m_Globals.Markers[m_Globals.NumMarkers].comboEqRight.SelectedText = equation.Split(' ')[2];

            xtraScrollableControl1.Controls.Add(m_Globals.Markers[m_Globals.NumMarkers]);
        }

        /// <summary>
        /// Call after the control's width changes, so every marker keeps the 48-pixel margin it was
        /// added with.
        /// </summary>
        public void SetThresholdSizes() {
            foreach(KeyValuePair<int, Marker> item in m_Globals.Markers) {
                item.Value.SetWidth(this.Width - 48);
            }
        }

        /// <summary>
        /// Every marker's delete button shares this handler, and sender is not consulted. It
        /// removes the marker under the current NumMarkers key, which is the newest one left. It
        /// then lowers the count, so the next add reuses that key.
        /// </summary>
        private void bnDelete_Click(object sender, EventArgs e) {
            xtraScrollableControl1.Controls.Remove(m_Globals.Markers[m_Globals.NumMarkers]);
            m_Globals.Markers.Remove(m_Globals.NumMarkers);
            --m_Globals.NumMarkers;
        }

        public void SetTableLayoutVisibility(bool visible) {
          navGrpTableLayout.Visible = visible;
        }

        public void SetChartLayoutVisibility(bool visible) {
          navGrpChartLayout.Visible = visible;
        }

        /// <summary>
        /// Each chart gets half the panel's width and height, so two fit per row. Its place follows
        /// n, the number of charts already present: even n goes to the left column and odd n to the
        /// right, both in row n/2. With three charts present, the new one lands at x = one chart
        /// width, y = one chart height. The name rootName+chartName is the key RemoveChart uses.
        /// </summary>
        public void AddChart(string rootName, string chartName, Bitmap chartBmp) {

            ChartObject cObj = new ChartObject(rootName, chartName, chartBmp);
            cObj.SetSize(new Size(xtraScrollableControl2.Width / 2, xtraScrollableControl2.Height / 2));

            // Scrolling back to the origin first makes the computed Location count from the
            // panel's top-left corner rather than from the current scroll offset.
            xtraScrollableControl2.HorizontalScroll.Value = 0;
            xtraScrollableControl2.VerticalScroll.Value = 0;

            if (xtraScrollableControl2.Controls.Count % 2 == 0) {
                if (xtraScrollableControl2.Controls.Count == 0) {
                    cObj.Location = new Point(0, cObj.Height * xtraScrollableControl2.Controls.Count);
                }
                else {
                    cObj.Location = new Point(0, cObj.Height * (xtraScrollableControl2.Controls.Count / 2));
                }
            }
            else {
                int index = xtraScrollableControl2.Controls.Count / 2;
                cObj.Location = new Point(cObj.Width, cObj.Height * index);
            }

            cObj.Name = rootName + chartName;
            xtraScrollableControl2.Controls.Add(cObj);
        }

        /// <summary>
        /// Lays the charts out again in collection order with the same two-per-row rule as
        /// AddChart, using each chart's own size, so a removal closes the gap. Every child of the
        /// panel is cast to ChartObject, and the scroll position is not reset here.
        /// </summary>
        public void RefreshCharts() {
            int i = 0;
            foreach (ChartObject cObj in xtraScrollableControl2.Controls) {
                if (i % 2 == 0) { // Even
                    if (i == 0)
                        cObj.Location = new Point(0, cObj.Height * i);
                    else
                        cObj.Location = new Point(0, cObj.Height * (i / 2));
                }
                else {
                    int index = i / 2; // round down
                    cObj.Location = new Point(cObj.Width, cObj.Height * index);
                }
                ++i;
            }

            this.Refresh();
        }

        public void RemoveChart(string rootName, string chartName) {
            xtraScrollableControl2.Controls.RemoveByKey(rootName + chartName);
            RefreshCharts();
        }

        /// <summary>
        /// Returns the shared dictionary itself, so the caller sees later adds and deletes, and the
        /// control sees the caller's changes.
        /// </summary>
        public Dictionary<int, Marker> GetMarkers() {
            return m_Globals.Markers;
        }



        /// <summary>
        /// Shows each hidden button only while the pointer is over its rectangle. e.Location is
        /// relative to whichever control raised the event, the Columns box or the group container.
        /// Hovering over the remove spot also copies its rectangle into removeRC, which
        /// nbRemove_MouseClick checks.
        /// </summary>
        private void TableLayout_MouseMove(object sender, MouseEventArgs e) {
            if (addRect.Contains(e.Location)) {
                nbAdd.Show();
            }
            else {
                nbAdd.Hide();
            }
            if (removeRect.Contains(e.Location)) {
                removeRC = removeRect;
                nbRemove.Show();
            }
            else {
                nbRemove.Hide();
            }

            this.Invalidate();
        }

        private void nbAdd_MouseClick(object sender, EventArgs e) {
            AddColumn();
        }

        /// <summary>
        /// Removes the last column but always keeps at least one. The removed column's pick goes
        /// back into AvailableItems with the index TableItems holds for it, so a column added later
        /// offers it again. A pick that is not in TableItems makes that lookup throw.
        /// </summary>
        private void nbRemove_MouseClick(object sender, EventArgs e) {
            if (!removeRC.IsEmpty && dataGridView1.Columns.Count >= 2) {

                if (((string)dataGridView1.Rows[0].Cells[dataGridView1.Columns.Count - 1].Value) != null &&
                  !m_Globals.AvailableItems.ContainsKey(dataGridView1.Rows[0].Cells[dataGridView1.Columns.Count - 1].Value.ToString()))
                    m_Globals.AvailableItems.Add((string)dataGridView1.Rows[0].Cells[dataGridView1.Columns.Count - 1].Value,
                        m_Globals.TableItems[(string)dataGridView1.Rows[0].Cells[dataGridView1.Columns.Count - 1].Value]);
                dataGridView1.Columns.RemoveAt(dataGridView1.Columns.Count - 1);


                // The grid shrinks by one dgSize step only when the remaining first column is
                // exactly dgSize.Width wide. Otherwise its size stays, and Fill mode shares it
                // among the remaining columns.
                if (dataGridView1.Columns[0].Width == m_Globals.dgSize.Width)
                    dataGridView1.Size = new Size(dataGridView1.Size.Width - m_Globals.dgSize.Width, dataGridView1.Height);

                nbAdd.Location = new Point(dataGridView1.Right, dataGridView1.Top);
                addRect = new Rectangle(nbAdd.Location, nbAdd.Size);
                nbAdd.Hide();
                nbRemove.Location = new Point(dataGridView1.Right - 23, dataGridView1.Top - 23);
                removeRect = new Rectangle(nbRemove.Location, nbRemove.Size);
                nbRemove.Hide();
            }
        }

        /// <summary>
        /// Copies the editor's shown value into the cell as soon as the combo changes, so Value is
        /// set without leaving the cell. AddColumn, nbRemove_MouseClick and GetProperties all read
        /// Value, not the editor.
        /// </summary>
        private void dataGridView1_CurrentCellDirtyStateChanged(object sender, EventArgs e) {
            dataGridView1.CurrentCell.Value = dataGridView1.CurrentCell.EditedFormattedValue;
        }
    }
}
