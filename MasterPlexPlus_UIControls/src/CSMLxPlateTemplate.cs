/*
 * Acts as a front end over a template manager. FillList reloads the manager's templates into the
 * list view on open and after every save or delete. Apply, from the button or a double-click,
 * hands the chosen file name back through the manager. Close only dismisses the dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FactoryProduct.FenleLinData;

namespace MasterPlexPlus_UIControls
{
    /// <summary>
    /// Template manager dialog. It lists the templates of one manager (name, description, author,
    /// date), saves the current settings as a new template, deletes one, and on Apply leaves the
    /// chosen file in the manager's LoadFileName and closes with OK; the caller then loads it.
    /// </summary>
    public class CSMLxPlateTemplate : XtraForm
    {
        /// <summary>
        /// Supplies the template list and performs the save and delete; this form only calls it and
        /// shows the result.
        /// </summary>
        private CSMLxTemplateMgrBase m_mgr;
        private FenleLinPlate m_plate;
        private List<CSMLxTemplate> m_templates = new List<CSMLxTemplate>();

        private ListView templateList;
        private LabelControl nameLbl;
        private TextEdit nameEdit;
        private LabelControl descLbl;
        private TextEdit descEdit;
        private SimpleButton saveBtn;
        private SimpleButton deleteBtn;
        private SimpleButton applyBtn;
        private SimpleButton closeBtn;

        public CSMLxPlateTemplate(CSMLxTemplateMgrBase mgr, FenleLinPlate plate)
        {
            InitializeComponent();
            m_mgr = mgr;
            m_plate = plate;
            FillList();
        }

        private void FillList()
        {
            // Reloaded from the manager each time, so the list shows what the manager holds after
            // a save or delete.
            m_templates = m_mgr.GetTemplates();
            templateList.Items.Clear();
            foreach (CSMLxTemplate t in m_templates)
            {
                // The row's Tag carries its template, which SelectedTemplate reads back; the date
                // uses the short general pattern of the current culture.
                ListViewItem item = new ListViewItem(new string[] { t.Name, t.Description, t.Author, t.TimeCreated.ToString("g") });
                item.Tag = t;
                templateList.Items.Add(item);
            }
            // Selecting the last row gives Apply and Delete a target at once; with an empty list
            // nothing is selected, so Delete does nothing and Apply warns.
            if (templateList.Items.Count > 0)
                templateList.Items[templateList.Items.Count - 1].Selected = true;
        }

        private CSMLxTemplate SelectedTemplate
        {
            get
            {
                // MultiSelect is off, so at most one item can be selected.
                if (templateList.SelectedItems.Count == 0)
                    return null;
                return templateList.SelectedItems[0].Tag as CSMLxTemplate;
            }
        }

        private void saveBtn_Click(object sender, EventArgs e)
        {
            // Trimmed so a name of only spaces counts as empty; the description is passed on as
            // typed.
            string name = nameEdit.Text.Trim();
            if (name.Length == 0)
            {
                XtraMessageBox.Show("Please type a name for the template.", "Template", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            m_mgr.Save(name, descEdit.Text);
            FillList();
        }

        private void deleteBtn_Click(object sender, EventArgs e)
        {
            CSMLxTemplate t = SelectedTemplate;
            if (t == null)
                return;
            if (XtraMessageBox.Show("Delete the template '" + t.Name + "'?", "Template", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                m_mgr.Delete(t);
                FillList();
            }
        }

        /// <summary>
        /// Also wired to the list's DoubleClick, so double-clicking a row applies it.
        /// </summary>
        private void applyBtn_Click(object sender, EventArgs e)
        {
            CSMLxTemplate t = SelectedTemplate;
            if (t == null)
            {
                XtraMessageBox.Show("Please choose a template.", "Template", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The dialog does not load the template itself; the caller reads LoadFileName after an
            // OK result.
            m_mgr.LoadFileName = t.FileName;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.templateList = new ListView();
            this.nameLbl = new LabelControl();
            this.nameEdit = new TextEdit();
            this.descLbl = new LabelControl();
            this.descEdit = new TextEdit();
            this.saveBtn = new SimpleButton();
            this.deleteBtn = new SimpleButton();
            this.applyBtn = new SimpleButton();
            this.closeBtn = new SimpleButton();
            this.SuspendLayout();
            // 
            // templateList
            // 
            this.templateList.View = View.Details;
            this.templateList.FullRowSelect = true;
            this.templateList.HideSelection = false;
            this.templateList.MultiSelect = false;
            this.templateList.Columns.Add("Name", 120);
            this.templateList.Columns.Add("Description", 170);
            this.templateList.Columns.Add("Author", 80);
            this.templateList.Columns.Add("Created", 110);
            this.templateList.Location = new Point(12, 12);
            this.templateList.Name = "templateList";
            this.templateList.Size = new Size(500, 200);
            this.templateList.DoubleClick += new EventHandler(this.applyBtn_Click);
            // 
            // nameLbl, nameEdit
            // 
            this.nameLbl.Location = new Point(12, 225);
            this.nameLbl.Name = "nameLbl";
            this.nameLbl.Text = "Name:";
            this.nameEdit.Location = new Point(90, 222);
            this.nameEdit.Name = "nameEdit";
            this.nameEdit.Size = new Size(422, 20);
            // 
            // descLbl, descEdit
            // 
            this.descLbl.Location = new Point(12, 251);
            this.descLbl.Name = "descLbl";
            this.descLbl.Text = "Description:";
            this.descEdit.Location = new Point(90, 248);
            this.descEdit.Name = "descEdit";
            this.descEdit.Size = new Size(422, 20);
            // 
            // buttons
            // 
            this.saveBtn.Location = new Point(12, 282);
            this.saveBtn.Name = "saveBtn";
            this.saveBtn.Size = new Size(110, 25);
            this.saveBtn.Text = "Save Current";
            this.saveBtn.Click += new EventHandler(this.saveBtn_Click);
            this.deleteBtn.Location = new Point(132, 282);
            this.deleteBtn.Name = "deleteBtn";
            this.deleteBtn.Size = new Size(110, 25);
            this.deleteBtn.Text = "Delete";
            this.deleteBtn.Click += new EventHandler(this.deleteBtn_Click);
            this.applyBtn.Location = new Point(282, 282);
            this.applyBtn.Name = "applyBtn";
            this.applyBtn.Size = new Size(110, 25);
            this.applyBtn.Text = "Apply";
            this.applyBtn.Click += new EventHandler(this.applyBtn_Click);
            this.closeBtn.DialogResult = DialogResult.Cancel;
            this.closeBtn.Location = new Point(402, 282);
            this.closeBtn.Name = "closeBtn";
            this.closeBtn.Size = new Size(110, 25);
            this.closeBtn.Text = "Close";
            // 
            // CSMLxPlateTemplate
            // 
            this.CancelButton = this.closeBtn;
            this.ClientSize = new Size(524, 319);
            this.Controls.Add(this.templateList);
            this.Controls.Add(this.nameLbl);
            this.Controls.Add(this.nameEdit);
            this.Controls.Add(this.descLbl);
            this.Controls.Add(this.descEdit);
            this.Controls.Add(this.saveBtn);
            this.Controls.Add(this.deleteBtn);
            this.Controls.Add(this.applyBtn);
            this.Controls.Add(this.closeBtn);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CSMLxPlateTemplate";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Template Manager";
            this.ResumeLayout(false);
        }
    }
}
