/*
 * Builds a tutorial wizard whose middle pages play videos listed for each product in an XML file
 * under the application's Data\Helps folder. On load, when AppModule is set, ParseConfig reads the
 * entries for the product name AppModule returns into m_pages. BuildPages then inserts one page
 * per entry before the completion page and stores the video path in that page's Tag. One
 * ElementHost holding the shared player moves between pages: leaving a tagged page removes it and
 * pauses playback, and showing a tagged page adds it and plays that page's path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using Microsoft.Win32;

using DevExpress.XtraEditors;
using DevExpress.XtraWizard;
using System.Xml;
using System.IO;
using System.Windows.Forms.Integration;
using FactoryProduct;

namespace MasterPlexPlus
{
    /// <summary>
    /// One tutorial step read from an XML child node; FileName holds the full path with m_fileDir
    /// prefixed, not just the name from the file.
    /// </summary>
    internal struct HelpPage
    {
        public string Title
        {
            get;
            set;
        }

        public string Description
        {
            get;
            set;
        }

        public string FileName
        {
            get;
            set;
        }
    }

    public partial class MLxHelpWizard : DevExpress.XtraEditors.XtraForm
    {
        #region Fields

        private const string C_FILENAME = "Helps.xml";

        private const string C_REGKEY = @"SOFTWARE\Microsoft\MediaPlayer\PlayerUpgrade";

        private const string C_REGVAL = "PlayerVersion";

        /// <summary>
        /// The constructor prefixes the startup path, so after construction this is absolute and
        /// ends with a backslash, which the string concatenations in ParseConfig rely on.
        /// </summary>
        private readonly string m_fileDir = @"\Data\Helps\";

        private List<HelpPage> m_pages = new List<HelpPage>();
        
        /// <summary>
        /// All video pages share one host and one player, and the page-change handlers keep the
        /// host on at most one page at a time.
        /// </summary>
        private ElementHost m_eHost = new ElementHost();

        private MLxMediaPlayer m_mPlayer = new MLxMediaPlayer();

        #endregion

        #region Properties

        /// <summary>
        /// Must be set before the form loads; if it is null, Load returns after reading the
        /// checkbox setting, so no pages are built and the welcome text stays unchanged.
        /// </summary>
        public IFactoryProduct AppModule
        {
            get;
            set;
        }

        #endregion

        #region Ctors

        public MLxHelpWizard()
        {
            this.InitializeComponent();

            m_fileDir = Application.StartupPath + m_fileDir;
        }

        #endregion

        #region Private event handlers

        private void MLxHelpWizard_Load(object sender, EventArgs e)
        {
            autoChkEdit.Checked = MasterPlexPlus.Properties.Settings.Default.AutoWizard;

            if (AppModule == null)
                return;

            // Pages are built only when parsing did not throw; an XML file with no matching
            // product still returns true but leaves the list empty, giving only welcome and
            // completion pages.
            if (this.ParseConfig())
                this.BuildPages();

            m_eHost.Dock = DockStyle.Fill;
            m_eHost.Child = m_mPlayer;

            this.welcomeWizardPage1.IntroductionText = "This wizard will demonstrate the steps required to do analysis in " + AppModule.GetProName();

            if (!this.CheckMediaPlayer())
            {
                this.WarningLbl.Text = "WARNING: In order to play the tutorial videos, Windows Media Player 10 (or later) is required to be installed in the local system.";
                // Blocks Next on the page selected at load, so the video pages cannot be reached
                // without a usable player.
                this.wizardControl1.SelectedPage.AllowNext = false;
            }
            else
            {
                this.WarningLbl.Text = string.Empty;
            }
        }

        private void wizardControl1_FinishClick(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Finish and Cancel both simply close the form.
            this.Close();
        }        

        private void wizardControl1_CancelClick(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.Close();
        }

        private void wizardControl1_SelectedPageChanging(object sender, WizardPageChangingEventArgs e)
        {
            BaseWizardPage cur = wizardControl1.SelectedPage;

            // Only pages inserted by BuildPages carry a Tag, so the welcome and completion pages
            // are skipped.
            if (cur.Tag != null)
            {
                cur.Controls.Remove(m_eHost);
                m_mPlayer.Pause();
            }
        }

        private void wizardControl1_SelectedPageChanged(object sender, WizardPageChangedEventArgs e)
        {
            if (e.Page.Tag != null)
            {
                e.Page.Controls.Add(m_eHost);
                m_mPlayer.FileName = e.Page.Tag as string;
                m_mPlayer.Play();
            }
        }
        
        private void autoChkEdit_CheckedChanged(object sender, EventArgs e)
        {
            // Saved on each change, so the assignment in Load can also save the value it just
            // read.
            MasterPlexPlus.Properties.Settings.Default.AutoWizard = autoChkEdit.Checked;
            MasterPlexPlus.Properties.Settings.Default.Save();
        }
        #endregion

        #region Private method

        /// <summary>
        /// Takes the first comma-separated field of the registry value as the major version, so
        /// "12,0,1" gives 12 and passes the test of at least 10. A missing key or value, or a
        /// non-numeric field, throws and is reported as false.
        /// </summary>
        private bool CheckMediaPlayer()
        {
            bool ret = false;

            try
            {
                RegistryKey regkey = Registry.LocalMachine.OpenSubKey(C_REGKEY, false);        
 
                string val = regkey.GetValue(C_REGVAL).ToString();

                int cur_version = Convert.ToInt32(val.Split(',')[0]);

                ret = (cur_version >= 10) ? true : false;

                regkey.Close();
            }
            catch
            {
                ret = false;
            }

            return ret;
        }

        private bool ParseConfig()
        {
            bool ret = true;

            string filepath = m_fileDir + C_FILENAME;
            XmlDocument xmldoc = new XmlDocument();

            try
            {
                xmldoc.Load(filepath);

                XmlNode pronode = null;
                
                string product = AppModule.GetProName();

                foreach (XmlNode node in xmldoc.DocumentElement.ChildNodes)
                {
                    // Matches the name attribute exactly, including case; a child without that
                    // attribute throws, and the catch below reports it as a parse error.
                    if (node.Attributes["name"].InnerText.Equals(product))
                    {
                        pronode = node; break;
                    }
                }

                if (pronode != null)
                {
                    // Each child of the product node becomes a page in document order and must
                    // have title, description and filename attributes.
                    foreach (XmlNode node in pronode.ChildNodes)
                    {
                        string title = node.Attributes["title"].InnerText;
                        string desc = node.Attributes["description"].InnerText;
                        string flname = node.Attributes["filename"].InnerText;
                        HelpPage page = new HelpPage() { Title = title, Description = desc, FileName = m_fileDir + flname };
                        m_pages.Add(page);
                    }
                }
            }
            catch (Exception exp)
            {
                ret = false;
                string message = "There is an error on parsing the Helps.xml file. \n\n"  + exp.Message;
                DevExpress.XtraEditors.XtraMessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return ret;
        }

        private void BuildPages()
        {
            // If the help folder is missing, no video pages are added even when entries were
            // parsed.
            if (!Directory.Exists(m_fileDir))
                return;

            foreach (HelpPage page in m_pages)
            {
                WizardPage pg = new WizardPage();

                pg.Text = page.Title;
                pg.DescriptionText = page.Description;
                pg.Tag = page.FileName;
                // Inserting before the completion page keeps it last and keeps the new pages in
                // XML order.
                wizardControl1.Pages.Insert(this.completionWizardPage1, pg);
            }
        }        

        #endregion
    }
}
