using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using FactoryProduct;
using MasterPlexPlus_Report;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;
using Part11;
using Part11.Log;

namespace MasterPlexPlus
{
    /// <summary>
    /// The main MDI window. It loads every product (IFactoryProduct) and plugin (IPlugin) found in
    /// the part assemblies of its own folder, opens the products' plate windows as MDI children and
    /// shows the status text the windows send through CMGlobals.OnStatusUpdate. With the Part 11
    /// plug-in enabled (its licence) it keeps the audit log, asks for a login at start and offers
    /// the Part 11 tools.
    /// </summary>
    public class MLxMainForm : Form, IFactoryHost
    {
        #region Fields

        private List<IFactoryProduct> m_products = new List<IFactoryProduct>();
        private List<IPlugin> m_plugins = new List<IPlugin>();
        private Part11Plugin m_part11;

        private MenuStrip m_menu = new MenuStrip();
        private ToolStripMenuItem m_fileMenu = new ToolStripMenuItem("&File");
        private ToolStripMenuItem m_newMenu = new ToolStripMenuItem("&New");
        private ToolStripMenuItem m_toolsMenu = new ToolStripMenuItem("&Tools");
        private ToolStripMenuItem m_windowMenu = new ToolStripMenuItem("&Window");
        private ToolStripMenuItem m_helpMenu = new ToolStripMenuItem("&Help");
        private ToolStripMenuItem m_loginMenu = new ToolStripMenuItem("Log &In...");
        private ToolStripMenuItem m_logoffMenu = new ToolStripMenuItem("Log &Off");
        private List<ToolStripItem> m_part11Menus = new List<ToolStripItem>();
        private StatusStrip m_status = new StatusStrip();
        private ToolStripStatusLabel m_statusLabel = new ToolStripStatusLabel("Ready");

        #endregion

        #region Properties

        public List<IFactoryProduct> ProductList
        {
            get { return m_products; }
        }

        public List<IPlugin> PluginList
        {
            get { return m_plugins; }
        }

        /// <summary>
        /// The folder the program and the part assemblies are in.
        /// </summary>
        public static string AppFolder
        {
            get { return Path.GetDirectoryName(typeof(MLxMainForm).Assembly.Location); }
        }

        #endregion

        #region Ctors

        public MLxMainForm()
        {
            this.Text = "MasterPlex";
            this.IsMdiContainer = true;
            this.Size = new Size(1024, 768);

            LoadParts();
            Directory.CreateDirectory(ReportTemplatePath);
            m_part11 = m_plugins.OfType<Part11Plugin>().FirstOrDefault();
            InitializeMenus();

            m_status.Items.Add(m_statusLabel);
            this.Controls.Add(m_status);
            this.Controls.Add(m_menu);
            this.MainMenuStrip = m_menu;

            CMGlobals.OnStatusUpdate += OnStatusUpdate;
        }

        #endregion

        #region Parts

        /// <summary>
        /// Creates every product and plugin type of the assemblies in the program's folder that
        /// build on FactoryProduct. The factories are internal, so they are made by reflection.
        /// </summary>
        private void LoadParts()
        {
            foreach (string file in Directory.GetFiles(AppFolder, "*.dll").OrderBy(f => f))
            {
                Type[] types;
                try
                {
                    Assembly asm = Assembly.LoadFrom(file);
                    if (!asm.GetReferencedAssemblies().Any(a => a.Name == typeof(IFactoryProduct).Assembly.GetName().Name))
                        continue;
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    types = ex.Types.Where(t => t != null).ToArray();
                }
                catch (Exception)
                {
                    continue;
                }

                foreach (Type type in types)
                {
                    if (type.IsAbstract || type.IsInterface || type.GetConstructor(Type.EmptyTypes) == null)
                        continue;

                    if (typeof(IFactoryProduct).IsAssignableFrom(type))
                    {
                        IFactoryProduct product = (IFactoryProduct)Activator.CreateInstance(type);
                        product.Host = this;
                        m_products.Add(product);
                    }
                    else if (typeof(IPlugin).IsAssignableFrom(type))
                    {
                        m_plugins.Add((IPlugin)Activator.CreateInstance(type));
                    }
                }
            }
        }

        #endregion

        #region Menus

        private void InitializeMenus()
        {
            foreach (IFactoryProduct product in m_products)
            {
                IFactoryProduct p = product;
                m_newMenu.DropDownItems.Add(p.GetProName() + "...", null, (s, e) => NewPlate(p));
            }

            m_fileMenu.DropDownItems.Add(m_newMenu);
            m_fileMenu.DropDownItems.Add("&Open...", null, (s, e) => OpenPlate());
            m_fileMenu.DropDownItems.Add(new ToolStripSeparator());
            m_fileMenu.DropDownItems.Add("&Save", null, (s, e) => SavePlate(false));
            m_fileMenu.DropDownItems.Add("Save &As...", null, (s, e) => SavePlate(true));
            m_fileMenu.DropDownItems.Add("&Merge", null, (s, e) => MergePlates());
            m_fileMenu.DropDownItems.Add("&Close", null, (s, e) => { if (ActiveMdiChild != null) ActiveMdiChild.Close(); });
            m_fileMenu.DropDownItems.Add(new ToolStripSeparator());
            m_fileMenu.DropDownItems.Add("E&xit", null, (s, e) => Close());

            m_toolsMenu.DropDownItems.Add("&Report Designer...", null, (s, e) => OpenReportDesigner(null));
            m_toolsMenu.DropDownItems.Add("&Edit Report Template...", null, (s, e) => EditReportTemplate());

            if (m_part11 != null)
            {
                m_toolsMenu.DropDownItems.Add(new ToolStripSeparator());
                m_loginMenu.Click += (s, e) => UserLogin.Instance.Login();
                m_logoffMenu.Click += (s, e) => UserLogin.Instance.Logoff();
                m_part11Menus.Add(m_loginMenu);
                m_part11Menus.Add(m_logoffMenu);
                m_part11Menus.Add(new ToolStripMenuItem("&User Manager...", null, (s, e) => UserLogin.Instance.StartUserManager()));
                m_part11Menus.Add(new ToolStripMenuItem("&Audit Trail...", null, (s, e) => ShowPart11Dialog(new AuditViewer())));
                m_part11Menus.Add(new ToolStripMenuItem("&Validity Checker...", null, (s, e) => ShowPart11Dialog(new ValidityChecker())));
                m_toolsMenu.DropDownItems.AddRange(m_part11Menus.ToArray());
                m_toolsMenu.DropDownOpening += (s, e) => UpdatePart11Menu();
                UpdatePart11Menu();
            }

            m_windowMenu.DropDownItems.Add("&Cascade", null, (s, e) => LayoutMdi(MdiLayout.Cascade));
            m_windowMenu.DropDownItems.Add("Tile &Horizontal", null, (s, e) => LayoutMdi(MdiLayout.TileHorizontal));
            m_windowMenu.DropDownItems.Add("Tile &Vertical", null, (s, e) => LayoutMdi(MdiLayout.TileVertical));
            m_menu.MdiWindowListItem = m_windowMenu;

            m_helpMenu.DropDownItems.Add("&Tutorial...", null, (s, e) => ShowHelpWizard(ActiveProduct));

            m_menu.Items.Add(m_fileMenu);
            if (m_toolsMenu.DropDownItems.Count > 0)
                m_menu.Items.Add(m_toolsMenu);
            m_menu.Items.Add(m_windowMenu);
            m_menu.Items.Add(m_helpMenu);
        }

        /// <summary>
        /// The Open dialog's filter: one entry per product, its own extension and the instrument
        /// files it reads.
        /// </summary>
        public string OpenFilter
        {
            get
            {
                return string.Join("|", m_products.Select(p =>
                {
                    string exts = "*" + p.GetFileExtension() + ";*.csv;*.xls;*.xlsx;*.lxd;*.mlx";
                    return p.GetProName() + " (" + exts + ")|" + exts;
                }));
            }
        }

        #endregion

        #region Part 11

        /// <summary>
        /// The Part 11 entries are there whenever the plug-in is loaded and work only while it is
        /// enabled (its licence, which the program never switches on).
        /// </summary>
        private void UpdatePart11Menu()
        {
            bool enabled = m_part11.Enabled;
            bool login = UserLogin.Instance.CurrentUser.IsLogin;
            foreach (ToolStripItem item in m_part11Menus)
                item.Enabled = enabled;
            m_loginMenu.Enabled = enabled && !login;
            m_logoffMenu.Enabled = enabled && login;
        }

        private void ShowPart11Dialog(Form dlg)
        {
            using (dlg)
            {
                dlg.ShowDialog(this);
            }
        }

        /// <summary>
        /// Sends the log4net records, the Part 11 audit trail, to AuditTrail.log in the folder, one
        /// line each in the layout the audit trail viewer reads.
        /// </summary>
        public static void ConfigureAuditLog(string folder)
        {
            Directory.CreateDirectory(folder);
            FileAppender appender = new FileAppender();
            appender.File = Path.Combine(folder, "AuditTrail.log");
            appender.AppendToFile = true;
            appender.Layout = new PatternLayout(AuditViewer.LinePattern);
            appender.ActivateOptions();

            LogManager.GetRepository().ResetConfiguration();
            BasicConfigurator.Configure(appender);
        }

        /// <summary>
        /// With Part 11 enabled: the audit log goes to the Part 11 data folder, the start is
        /// logged, the accounts are loaded and the user logs in. Returns false when the program
        /// must not go on (the accounts cannot be used or the login was cancelled).
        /// </summary>
        private bool StartPart11()
        {
            if (m_part11 == null || !m_part11.Enabled)
                return true;

            string folder = (CMGlobals.g_CommonPath + m_part11.PluginDataPath).Replace('\\', Path.DirectorySeparatorChar);
            ConfigureAuditLog(folder);
            LogCommand.Log(FenleLinCmd.Start, this.Text, string.Empty, string.Empty);
            if (!UserLogin.Instance.Initialize(folder))
                return false;
            return UserLogin.Instance.Login();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (!StartPart11())
                Close();
        }

        #endregion

        #region Reports

        /// <summary>
        /// The folder the report designer reads its templates from and saves them to.
        /// </summary>
        public static string ReportTemplatePath
        {
            get { return Path.Combine(Application.StartupPath, "Data", "QT", "reporttemplates"); }
        }

        /// <summary>
        /// Opens the report designer on a new template (null) or on a template file, with the
        /// active window's plate. The export managers list the templates again when it closes.
        /// </summary>
        public ReportMainForm OpenReportDesigner(string template)
        {
            Component plate = (ActiveProduct != null) ? ActiveProduct.GetPlate(ActiveMdiChild) : null;
            ReportMainForm designer = (template == null) ? new ReportMainForm() : new ReportMainForm(template, plate);
            designer.SetPlate(plate, ExportMgr.GetReportTypes());
            ExportMgr manager = (ActiveMdiChild != null) ? FindExportMgr(ActiveMdiChild) : null;
            if (manager != null)
                manager.OfferCharts(designer);
            designer.FormClosed += (s, e) => { if (CMGlobals.OnUpdateExpMgr != null) CMGlobals.OnUpdateExpMgr(); };
            designer.Show();
            return designer;
        }

        /// <summary>
        /// The export manager on a window's report tab, or null.
        /// </summary>
        private static ExportMgr FindExportMgr(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                ExportMgr manager = (control as ExportMgr) ?? FindExportMgr(control);
                if (manager != null)
                    return manager;
            }
            return null;
        }

        private void EditReportTemplate()
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.InitialDirectory = ReportTemplatePath;
                dlg.Filter = "Report templates (*.xml)|*.xml";
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    OpenReportDesigner(dlg.FileName);
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Asks for the plate size and opens a virtual plate of the product.
        /// </summary>
        private void NewPlate(IFactoryProduct product)
        {
            using (Form dlg = new Form())
            {
                NumericUpDown rows = new NumericUpDown { Minimum = 1, Maximum = 64, Value = 8, Location = new Point(90, 12) };
                NumericUpDown cols = new NumericUpDown { Minimum = 1, Maximum = 96, Value = 12, Location = new Point(90, 42) };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(30, 80) };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(120, 80) };
                dlg.Controls.AddRange(new Control[] {
                    new Label { Text = "Rows", AutoSize = true, Location = new Point(12, 14) }, rows,
                    new Label { Text = "Columns", AutoSize = true, Location = new Point(12, 44) }, cols, ok, cancel });
                dlg.Text = "New " + product.GetProName() + " Plate";
                dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
                dlg.ClientSize = new Size(230, 120);
                dlg.AcceptButton = ok;
                dlg.CancelButton = cancel;

                if (dlg.ShowDialog(this) == DialogResult.OK)
                    NewPlate(product, (int)rows.Value, (int)cols.Value);
            }
        }

        public Form NewPlate(IFactoryProduct product, int rows, int cols)
        {
            return ShowChild(product, product.CreateVirtualForm(rows, cols) as Form, "Untitled");
        }

        private void OpenPlate()
        {
            if (m_products.Count == 0)
                return;

            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = OpenFilter;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    OpenPlate(m_products[dlg.FilterIndex - 1], dlg.FileName);
            }
        }

        /// <summary>
        /// Opens a file in a plate window of the product, then the product's tutorial when the
        /// user asked for it. Returns null when the window could not load it (the window closes
        /// itself and shows why).
        /// </summary>
        public Form OpenPlate(IFactoryProduct product, string file)
        {
            Form child = ShowChild(product, product.CreateForm(file) as Form, Path.GetFileName(file));
            if (child != null && Properties.Settings.Default.AutoWizard)
                ShowHelpWizard(product);
            return child;
        }

        /// <summary>
        /// Shows the tutorial of the product (of none: the welcome page only).
        /// </summary>
        private void ShowHelpWizard(IFactoryProduct product)
        {
            using (MLxHelpWizard wizard = new MLxHelpWizard())
            {
                wizard.AppModule = product;
                wizard.ShowDialog(this);
            }
        }

        private Form ShowChild(IFactoryProduct product, Form child, string title)
        {
            if (child == null || child.IsDisposed)
                return null;

            child.Tag = product;
            child.MdiParent = this;
            // The products keep the file name in brackets after their own title and replace the
            // bracketed part when they save under a new name.
            child.Text = (child.Text + " (" + title + ")").TrimStart();
            child.Show();
            return child;
        }

        private IFactoryProduct ActiveProduct
        {
            get { return (ActiveMdiChild != null) ? ActiveMdiChild.Tag as IFactoryProduct : null; }
        }

        public void SavePlate(bool asNew)
        {
            if (ActiveProduct != null)
                ActiveProduct.Save(ActiveMdiChild, asNew);
        }

        /// <summary>
        /// Hands every window of the active window's product to the product to merge.
        /// </summary>
        private void MergePlates()
        {
            IFactoryProduct product = ActiveProduct;
            if (product == null)
                return;

            List<object> forms = this.MdiChildren.Where(f => f.Tag == product).Cast<object>().ToList();
            if (!product.Merge(forms))
                MessageBox.Show(this, product.GetProName() + " does not merge these plates.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void OnStatusUpdate(object sender, MessageEventArgs e)
        {
            m_statusLabel.Text = e.Message;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            CMGlobals.OnStatusUpdate -= OnStatusUpdate;
            if (m_part11 != null && m_part11.Enabled)
            {
                UserLogin.Instance.Logoff();
                LogCommand.Log(FenleLinCmd.Exit, this.Text, string.Empty, string.Empty);
            }
            base.OnFormClosed(e);
        }

        #endregion
    }
}
