using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using DevExpress.XtraCharts;
using DevExpress.XtraEditors;

using FactoryProduct;

namespace MasterPlexPlus_Report
{
    /// <summary>
    /// The export manager on a product's report tab. It lists the report templates the designer
    /// saved (StartupPath\Data\QT\reporttemplates), builds a report from the chosen template and
    /// the window's plate, opens the template in the designer, and exports the plate as XML.
    /// After an XML export it raises OnBase64Image, so the product can add its curve images
    /// (when HasBase64 is set) and its threshold settings to the file.
    /// </summary>
    public class ExportMgr : UserControl
    {
        /// <summary>
        /// Called with the exported XML file once it is written; doBase64 is HasBase64.
        /// </summary>
        public delegate void Base64Image(string filename, bool doBase64);
        public event Base64Image OnBase64Image;

        private System.ComponentModel.IContainer components = null;
        private DataGridView gridTemplates;
        private DataGridViewTextBoxColumn colName;
        private DataGridViewTextBoxColumn colNotes;
        private DataGridViewTextBoxColumn colDateTime;
        private PanelControl panelButtons;
        private SimpleButton bnReport;
        private SimpleButton bnEdit;
        private SimpleButton bnExport;

        private Component m_plate;
        private string m_dataPath = "";
        private bool m_hasBase64;
        private Dictionary<string, ChartControl> m_charts;

        public ExportMgr()
        {
            InitializeComponent();
            PopulateFileList();
        }

        /// <summary>
        /// Set by the product: true when its exports carry Base64 curve images.
        /// </summary>
        public bool HasBase64
        {
            get { return m_hasBase64; }
            set { m_hasBase64 = value; }
        }

        /// <summary>
        /// The plate reports and exports are made from, and the product's data folder relative
        /// to the program folder (for example "\Data\QT\").
        /// </summary>
        public void SetPlate(Component plate, string dataPath)
        {
            m_plate = plate;
            m_dataPath = dataPath;
        }

        /// <summary>
        /// The charts the window's chart tab shows now, by name.
        /// </summary>
        public void SetCharts(Dictionary<string, ChartControl> charts)
        {
            m_charts = charts;
        }

        /// <summary>
        /// Offers copies of the window's charts in a designer opened on its plate; the chart tab
        /// disposes its charts when it draws new ones.
        /// </summary>
        public void OfferCharts(ReportMainForm designer)
        {
            if (m_charts == null || m_charts.Count == 0)
                return;
            Dictionary<string, ChartControl> copies = new Dictionary<string, ChartControl>();
            foreach (KeyValuePair<string, ChartControl> chart in m_charts)
                copies.Add(chart.Key, (ChartControl)chart.Value.Clone());
            designer.SetChartObject(copies);
        }

        /// <summary>
        /// The column items the designer offers beside its fixed ones, with the plate key each
        /// reads. The names are also the fields a threshold marker can test. None of them may be
        /// one of the designer's fixed columns (TableLayout.InitColumns), which it adds itself.
        /// </summary>
        public static Dictionary<string, int> GetReportTypes()
        {
            Dictionary<string, int> types = new Dictionary<string, int>();
            types.Add("MFI", (int)FenleLinKeyID.MFI);
            types.Add("Count", (int)FenleLinKeyID.COUNT);
            // The key the QT products keep a well's concentration under (AQ_CON).
            types.Add("Concentration", 1048580);
            types.Add("Standard value", (int)FenleLinKeyID.FENLELIN_STDCON);
            types.Add("Average", (int)FenleLinKeyID.MFIAVG);
            types.Add("SD", (int)FenleLinKeyID.MFISTDEV);
            return types;
        }

        /// <summary>
        /// Reads the saved templates again: one row per .xml file in the template folder, with
        /// its Name, Notes and DateTime elements. A file that cannot be read is left out.
        /// </summary>
        public void PopulateFileList()
        {
            List<GridUnboundRecord> records = new List<GridUnboundRecord>();
            string folder = Application.StartupPath + "\\Data\\QT\\reporttemplates\\";

            if (Directory.Exists(folder))
            {
                string[] files = Directory.GetFiles(folder, "*.xml");
                Array.Sort(files);
                foreach (string file in files)
                {
                    try
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.XmlResolver = null;
                        doc.Load(file);
                        records.Add(new GridUnboundRecord(ElementText(doc, "Name"), ElementText(doc, "Notes"),
                            ElementText(doc, "DateTime"), file));
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Unable to read report template " + file + ". " + ex.Message);
                    }
                }
            }

            gridTemplates.DataSource = records;
        }

        private static string ElementText(XmlDocument doc, string name)
        {
            XmlNode node = doc.GetElementsByTagName(name)[0];
            return node == null ? "" : node.InnerText;
        }

        /// <summary>
        /// The template of the selected row, or null.
        /// </summary>
        private GridUnboundRecord SelectedTemplate()
        {
            if (gridTemplates.CurrentRow == null)
                return null;
            return gridTemplates.CurrentRow.DataBoundItem as GridUnboundRecord;
        }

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
            this.gridTemplates = new DataGridView();
            this.colName = new DataGridViewTextBoxColumn();
            this.colNotes = new DataGridViewTextBoxColumn();
            this.colDateTime = new DataGridViewTextBoxColumn();
            this.panelButtons = new PanelControl();
            this.bnReport = new SimpleButton();
            this.bnEdit = new SimpleButton();
            this.bnExport = new SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.gridTemplates)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelButtons)).BeginInit();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridTemplates
            // 
            this.gridTemplates.AllowUserToAddRows = false;
            this.gridTemplates.AllowUserToDeleteRows = false;
            this.gridTemplates.AutoGenerateColumns = false;
            this.gridTemplates.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.gridTemplates.BackgroundColor = SystemColors.Window;
            this.gridTemplates.Columns.AddRange(new DataGridViewColumn[] {
                this.colName,
                this.colNotes,
                this.colDateTime});
            this.gridTemplates.Dock = DockStyle.Fill;
            this.gridTemplates.MultiSelect = false;
            this.gridTemplates.Name = "gridTemplates";
            this.gridTemplates.ReadOnly = true;
            this.gridTemplates.RowHeadersVisible = false;
            this.gridTemplates.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.gridTemplates.TabIndex = 0;
            // 
            // colName
            // 
            this.colName.DataPropertyName = "Name";
            this.colName.HeaderText = "Name";
            this.colName.Name = "colName";
            // 
            // colNotes
            // 
            this.colNotes.DataPropertyName = "Notes";
            this.colNotes.HeaderText = "Notes";
            this.colNotes.Name = "colNotes";
            // 
            // colDateTime
            // 
            this.colDateTime.DataPropertyName = "DateTime";
            this.colDateTime.HeaderText = "Saved";
            this.colDateTime.Name = "colDateTime";
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.bnReport);
            this.panelButtons.Controls.Add(this.bnEdit);
            this.panelButtons.Controls.Add(this.bnExport);
            this.panelButtons.Dock = DockStyle.Bottom;
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new Size(480, 36);
            this.panelButtons.TabIndex = 1;
            // 
            // bnReport
            // 
            this.bnReport.Location = new Point(6, 6);
            this.bnReport.Name = "bnReport";
            this.bnReport.Size = new Size(110, 23);
            this.bnReport.TabIndex = 0;
            this.bnReport.Text = "Create Report";
            this.bnReport.Click += new EventHandler(this.bnReport_Click);
            // 
            // bnEdit
            // 
            this.bnEdit.Location = new Point(122, 6);
            this.bnEdit.Name = "bnEdit";
            this.bnEdit.Size = new Size(110, 23);
            this.bnEdit.TabIndex = 1;
            this.bnEdit.Text = "Edit Template";
            this.bnEdit.Click += new EventHandler(this.bnEdit_Click);
            // 
            // bnExport
            // 
            this.bnExport.Location = new Point(238, 6);
            this.bnExport.Name = "bnExport";
            this.bnExport.Size = new Size(110, 23);
            this.bnExport.TabIndex = 2;
            this.bnExport.Text = "Export XML";
            this.bnExport.Click += new EventHandler(this.bnExport_Click);
            // 
            // ExportMgr
            // 
            this.Controls.Add(this.gridTemplates);
            this.Controls.Add(this.panelButtons);
            this.Name = "ExportMgr";
            this.Size = new Size(480, 300);
            ((System.ComponentModel.ISupportInitialize)(this.gridTemplates)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelButtons)).EndInit();
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Opens the template with the plate in the designer. The template list of every window
        /// is read again when the designer closes, since it may have saved a template.
        /// </summary>
        private ReportMainForm OpenDesigner(GridUnboundRecord template)
        {
            ReportMainForm designer = new ReportMainForm(template.FileName, m_plate);
            designer.SetPlate(m_plate, GetReportTypes());
            OfferCharts(designer);
            designer.FormClosed += new FormClosedEventHandler(designer_FormClosed);
            designer.Show();
            return designer;
        }

        private void designer_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (CMGlobals.OnUpdateExpMgr != null)
                CMGlobals.OnUpdateExpMgr();
        }

        /// <summary>
        /// Builds the report of the selected template and opens its preview. The designer closes
        /// with the preview; it stays open when the template's layout cannot make a report.
        /// </summary>
        private void bnReport_Click(object sender, EventArgs e)
        {
            GridUnboundRecord template = SelectedTemplate();
            if (template == null || m_plate == null)
            {
                XtraMessageBox.Show("Please select a report template");
                return;
            }
            // A template with charts on reports every chart of the window's chart tab.
            ReportMainForm designer = OpenDesigner(template);
            designer.AutoAddAllCharts();
            designer.Preview(true);
        }

        private void bnEdit_Click(object sender, EventArgs e)
        {
            GridUnboundRecord template = SelectedTemplate();
            if (template == null || m_plate == null)
            {
                XtraMessageBox.Show("Please select a report template");
                return;
            }
            OpenDesigner(template);
        }

        /// <summary>
        /// Writes the plate as XML (one element per node, named K_ and its key) and hands the
        /// file to OnBase64Image.
        /// </summary>
        private void bnExport_Click(object sender, EventArgs e)
        {
            if (m_plate == null)
                return;

            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "XML files (*.xml)|*.xml";
            dlg.InitialDirectory = Application.StartupPath + m_dataPath;
            if (dlg.ShowDialog() != DialogResult.OK)
            {
                dlg.Dispose();
                return;
            }
            string filename = dlg.FileName;
            dlg.Dispose();

            XmlDocument doc = new XmlDocument();
            m_plate.Save(doc, doc);
            doc.Save(filename);

            if (OnBase64Image != null)
                OnBase64Image(filename, m_hasBase64);
        }
    }
}
