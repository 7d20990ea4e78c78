/*
 * Builds one plate-format CSV from several single-analyte export files listed in a grid whose
 * first row is the file the wizard was opened with. On Import, each row's file goes through its
 * own converter and the resulting "well=value" entries are merged in the order the wells first
 * appear. The merged list is then written by CSMLxSinglePlexOutput. MCsvFile, Analytes and Wells
 * are filled by a successful Import and read by the caller after an OK result. Any exception
 * during the import is shown and keeps the dialog open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FactoryProduct.FenleLinData;

namespace MasterPlexPlus_UIControls
{
    /// <summary>
    /// Imports single-plex exports, one analyte per file, as one plate. Each file is converted by
    /// CSMLxSinglePlexCvt with the pattern file that matches it (datapath\patternfiles); the
    /// wells of all files are written together as one CSV in the bead-array layout (MCsvFile),
    /// where a well takes its value from the first file that has one. Analytes maps each analyte
    /// name to its index and Wells maps each well id to the analyte of its file.
    /// </summary>
    public class CSMLxSinglePlexWizard : XtraForm
    {
        /// <summary>
        /// Marks a well without a reading: entries whose value starts with it are skipped, and
        /// wells that no file fills are written with it.
        /// </summary>
        private const string EMPTY = "empty";
        private string m_datapath;
        /// <summary>
        /// Stays empty until Import succeeds, then holds the path of the written CSV.
        /// </summary>
        private string m_mcsvfile = string.Empty;
        /// <summary>
        /// Maps each analyte name to an index numbered 0, 1, 2 in the order each analyte first wins
        /// a well, so an analyte whose file fills no well gets no index.
        /// </summary>
        private Dictionary<string, int> m_analytes = new Dictionary<string, int>();
        /// <summary>
        /// Maps a well number, as FenleLinUtils translates the well name, to the analyte of the
        /// file that supplied its value; wells left empty are absent.
        /// </summary>
        private Dictionary<int, string> m_wells = new Dictionary<int, string>();

        private LabelControl infoLbl;
        private DataGridView fileGrid;
        private SimpleButton addBtn;
        private SimpleButton removeBtn;
        private SimpleButton okBtn;
        private SimpleButton cancelBtn;

        public CSMLxSinglePlexWizard(string datapath, string filename)
        {
            InitializeComponent();
            m_datapath = datapath;
            // The opening file becomes row 0, which removeBtn_Click never removes and whose path
            // names the output.
            AddFile(filename);
        }

        public string MCsvFile
        {
            get { return m_mcsvfile; }
        }

        public Dictionary<string, int> Analytes
        {
            get { return m_analytes; }
        }

        public Dictionary<int, string> Wells
        {
            get { return m_wells; }
        }

        /// <summary>
        /// Adds a file to the import; its analyte is named after the file until the user renames it.
        /// </summary>
        public void AddFile(string filename)
        {
            fileGrid.Rows.Add(filename, Path.GetFileNameWithoutExtension(filename));
        }

        /// <summary>
        /// Converts every listed file and writes the combined CSV. Throws when a file matches no
        /// pattern file or cannot be converted.
        /// </summary>
        private void Import()
        {
            // Commits a pending edit in the analyte cell so the typed name is read below.
            fileGrid.EndEdit();
            // The plate size is the largest any file reports, so the wells of every file fit.
            int rows = 0, cols = 0;
            List<string> order = new List<string>();
            Dictionary<string, string> values = new Dictionary<string, string>();
            Dictionary<string, string> analyteOfWell = new Dictionary<string, string>();
            // Cleared so that trying again after an error message starts from nothing.
            m_analytes.Clear();
            m_wells.Clear();

            foreach (DataGridViewRow row in fileGrid.Rows)
            {
                string file = row.Cells[0].Value.ToString();
                // A blank analyte cell falls back to the file name, as when the row was added.
                string analyte = (row.Cells[1].Value ?? "").ToString().Trim();
                if (analyte.Length == 0)
                    analyte = Path.GetFileNameWithoutExtension(file);

                // A new converter is made for each file, and each file is checked against the
                // pattern files on its own.
                CSMLxSinglePlexCvt cvt = new CSMLxSinglePlexCvt(m_datapath);
                cvt.SetVars(new ImportVars());
                if (!cvt.CheckAutoMode(file))
                    throw new Exception("No pattern file matches " + Path.GetFileName(file) + ".");
                if (!cvt.ProcessCSV())
                    throw new Exception("The data of " + Path.GetFileName(file) + " lie outside the plate.");
                rows = Math.Max(rows, cvt.GetRow());
                cols = Math.Max(cols, cvt.GetCol());

                // Entries are "A1=value" or "A1=value=sample"; the first file with a value for a
                // well wins it.
                foreach (string entry in cvt.MFIList)
                {
                    // For "B3=1234=S1" the split is at index 2, giving well "B3" and value
                    // "1234=S1", so a trailing sample name stays attached to the value.
                    int split = entry.IndexOf('=');
                    string well = entry.Substring(0, split);
                    string value = entry.Substring(split + 1);
                    // Keeps each well once, in the order it was first met across all files,
                    // whether empty or not; this fixes the row order of the output.
                    if (!order.Contains(well))
                        order.Add(well);
                    // Example: file 1 gives A1=empty and file 2 gives A1=500, so A1 takes 500 and
                    // the analyte of file 2; a later file with A1=700 is ignored.
                    if (!value.StartsWith(EMPTY) && !values.ContainsKey(well))
                    {
                        values.Add(well, value);
                        analyteOfWell.Add(well, analyte);
                        if (!m_analytes.ContainsKey(analyte))
                            m_analytes.Add(analyte, m_analytes.Count);
                    }
                }
            }

            // Uses the largest row and column counts, so every merged well name translates to a
            // number on that grid.
            FenleLinUtils utils = new FenleLinUtils(rows, cols);
            List<string> dataList = new List<string>();
            foreach (string well in order)
            {
                string value;
                if (values.TryGetValue(well, out value))
                {
                    dataList.Add(well + "=" + value);
                    m_wells.Add(utils.TranslateToNumber(well), analyteOfWell[well]);
                }
                else
                {
                    dataList.Add(well + "=" + EMPTY);
                }
            }

            // The output is named from the first row's file, the one the wizard was opened with.
            CSMLxSinglePlexOutput output = new CSMLxSinglePlexOutput(fileGrid.Rows[0].Cells[0].Value.ToString());
            output.OutputDataFile(dataList);
            m_mcsvfile = output.OutputFilePath;
        }

        private void addBtn_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Multiselect = true;
                dlg.Filter = "Data files (*.csv;*.txt;*.xls;*.xlsx)|*.csv;*.txt;*.xls;*.xlsx|All files (*.*)|*.*";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    foreach (string file in dlg.FileNames)
                        AddFile(file);
                }
            }
        }

        private void removeBtn_Click(object sender, EventArgs e)
        {
            // The file the wizard was opened with stays.
            if (fileGrid.CurrentRow != null && fileGrid.CurrentRow.Index > 0)
                fileGrid.Rows.Remove(fileGrid.CurrentRow);
        }

        /// <summary>
        /// A converter failure or an unmatched file surfaces here as a message, and the dialog
        /// stays open so the list can be corrected.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            try
            {
                Import();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.infoLbl = new LabelControl();
            this.fileGrid = new DataGridView();
            this.addBtn = new SimpleButton();
            this.removeBtn = new SimpleButton();
            this.okBtn = new SimpleButton();
            this.cancelBtn = new SimpleButton();
            this.SuspendLayout();
            this.infoLbl.Location = new Point(12, 12);
            this.infoLbl.Name = "infoLbl";
            this.infoLbl.Text = "Single-plex files, one analyte each, imported as one plate:";
            this.fileGrid.AllowUserToAddRows = false;
            this.fileGrid.AllowUserToDeleteRows = false;
            this.fileGrid.RowHeadersVisible = false;
            this.fileGrid.Columns.Add("file", "File");
            this.fileGrid.Columns.Add("analyte", "Analyte");
            this.fileGrid.Columns[0].ReadOnly = true;
            this.fileGrid.Columns[0].Width = 330;
            this.fileGrid.Columns[1].Width = 130;
            this.fileGrid.Location = new Point(12, 32);
            this.fileGrid.Name = "fileGrid";
            this.fileGrid.Size = new Size(480, 180);
            this.addBtn.Location = new Point(12, 222);
            this.addBtn.Name = "addBtn";
            this.addBtn.Size = new Size(100, 25);
            this.addBtn.Text = "Add Files...";
            this.addBtn.Click += new EventHandler(this.addBtn_Click);
            this.removeBtn.Location = new Point(122, 222);
            this.removeBtn.Name = "removeBtn";
            this.removeBtn.Size = new Size(100, 25);
            this.removeBtn.Text = "Remove";
            this.removeBtn.Click += new EventHandler(this.removeBtn_Click);
            this.okBtn.Location = new Point(302, 222);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new Size(90, 25);
            this.okBtn.Text = "Import";
            this.okBtn.Click += new EventHandler(this.okBtn_Click);
            this.cancelBtn.DialogResult = DialogResult.Cancel;
            this.cancelBtn.Location = new Point(402, 222);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new Size(90, 25);
            this.cancelBtn.Text = "Cancel";
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new Size(504, 259);
            this.Controls.Add(this.infoLbl);
            this.Controls.Add(this.fileGrid);
            this.Controls.Add(this.addBtn);
            this.Controls.Add(this.removeBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.cancelBtn);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CSMLxSinglePlexWizard";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Single-plex Import";
            this.ResumeLayout(false);
        }
    }
}
