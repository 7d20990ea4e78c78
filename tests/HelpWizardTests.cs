using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Xml;
using DevExpress.XtraEditors;
using DevExpress.XtraWizard;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using MasterPlexPlus.Properties;
using Xunit;

namespace MasterPlexPlus.Tests
{
    /// <summary>
    /// The tutorial wizard as the program opens it: Help, Tutorial on the active window, whose Tag
    /// is its product, or after a file is opened. No product part is in the build yet, so the
    /// product is a small one of the test's own under a name Helps.xml lists. The wizard is
    /// modal; it is driven from Application.Idle once it is up.
    /// </summary>
    public class HelpWizardTests
    {
        const string ProName = "MasterPlex QT";

        [Fact]
        public void HelpMenuOpensOnePagePerEntryWithTheProductName()
        {
            ShowTutorial(wizard =>
            {
                WizardControl control = Find<WizardControl>(wizard, "wizardControl1");
                Assert.Equal(HelpEntries("title"), control.Pages.OfType<WizardPage>().Select(p => p.Text));
                Assert.Contains(ProName, control.Pages.OfType<WelcomeWizardPage>().Single().IntroductionText);
            });
        }

        [Fact]
        public void NextAndBackMoveThroughThePages()
        {
            ShowTutorial(wizard =>
            {
                WizardControl control = Find<WizardControl>(wizard, "wizardControl1");
                // As on a machine with the player: without it the code keeps Next off here.
                control.SelectedPage.AllowNext = true;
                List<string> seen = new List<string>();
                foreach (string title in HelpEntries("title"))
                {
                    Click(control, "Next >");
                    seen.Add(control.SelectedPage.Text);
                }
                Click(control, "Next >");
                Assert.Equal(HelpEntries("title"), seen);
                Assert.IsType<CompletionWizardPage>(control.SelectedPage);

                // Back to the last page: the player moves onto it, with its video.
                Click(control, "< Back");
                Assert.Equal(HelpEntries("title").Last(), control.SelectedPage.Text);
                ElementHost host = control.SelectedPage.Controls.OfType<ElementHost>().Single();
                Assert.EndsWith(HelpEntries("filename").Last(), ((MLxMediaPlayer)host.Child).FileName);
            });
        }

        [Fact]
        public void WithoutMediaPlayerItWarnsAndKeepsNextOff()
        {
            ShowTutorial(wizard =>
            {
                WizardControl control = Find<WizardControl>(wizard, "wizardControl1");
                Assert.Contains("Windows Media Player 10", Find<LabelControl>(wizard, "WarningLbl").Text);
                Click(control, "Next >");
                Assert.IsType<WelcomeWizardPage>(control.SelectedPage);
            });
        }

        [Fact]
        public void AutoLaunchBoxIsKeptForTheNextStart()
        {
            try
            {
                ShowTutorial(wizard => Find<CheckEdit>(wizard, "autoChkEdit").Checked = true);
                Settings.Default.Reload();
                Assert.True(Settings.Default.AutoWizard);

                // Now opening a file brings the tutorial up.
                bool shown = false;
                using (MLxMainForm main = new MLxMainForm())
                {
                    main.Show();
                    OnWizard(wizard => shown = true);
                    Assert.NotNull(main.OpenPlate(new TutorialProduct(ProName), "plate.csv"));
                    Done();
                }
                Assert.True(shown);
            }
            finally
            {
                Settings.Default.AutoWizard = false;
                Settings.Default.Save();
            }
        }

        #region helpers

        /// <summary>
        /// A product of the test's own: its windows are empty forms. Its constructor takes an
        /// argument, so the main form does not load it from the test assembly.
        /// </summary>
        private class TutorialProduct : IFactoryProduct
        {
            private readonly string name;
            public TutorialProduct(string name) { this.name = name; }
            public IFactoryHost Host { get; set; }
            public bool Enabled { get; set; }
            public string GetProName() { return name; }
            public string GetProGUID() { return "{00000000-0000-0000-0000-000000000000}"; }
            public string GetVersion() { return "1.0"; }
            public string GetFileExtension() { return ".tut"; }
            public string GetDataPath() { return "\\Data\\QT\\"; }
            public object GetProImage() { return null; }
            public object CreateForm(string name) { return new Form(); }
            public object CreateVirtualForm(int row, int col) { return new Form(); }
            public void Save(object childform, bool asNew) { }
            public Component GetPlate(object childform) { return null; }
            public bool Merge(List<object> frmlist) { return false; }
        }

        /// <summary>
        /// A product window in the main form, then Help, Tutorial; the action runs on the wizard.
        /// </summary>
        private static void ShowTutorial(Action<MLxHelpWizard> action)
        {
            using (MLxMainForm main = new MLxMainForm())
            {
                main.Show();
                main.NewPlate(new TutorialProduct(ProName), 8, 12);
                ToolStripMenuItem help = main.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "&Help");
                bool ran = false;
                OnWizard(wizard => { ran = true; action(wizard); });
                help.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "&Tutorial...").PerformClick();
                Done();
                Assert.True(ran, "the wizard came up");
            }
        }

        /// <summary>The entries of Helps.xml for the product, as the program ships it.</summary>
        private static List<string> HelpEntries(string attribute)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(MLxMainForm.AppFolder, "Data", "Helps", "Helps.xml"));
            return doc.SelectNodes("/*/*[@name='" + ProName + "']/*").Cast<XmlNode>()
                .Select(n => n.Attributes[attribute].Value).ToList();
        }

        private static EventHandler Pending;
        private static Exception Failure;

        /// <summary>
        /// Runs the action once on the wizard as soon as it is up, then closes it. What goes
        /// wrong is kept for Done.
        /// </summary>
        private static void OnWizard(Action<MLxHelpWizard> action)
        {
            Pending = (s, e) =>
            {
                MLxHelpWizard wizard = Application.OpenForms.OfType<MLxHelpWizard>().FirstOrDefault(f => f.Visible);
                if (wizard == null)
                    return;
                Application.Idle -= Pending;
                try
                {
                    action(wizard);
                }
                catch (Exception ex)
                {
                    Failure = ex;
                }
                wizard.Close();
            };
            Application.Idle += Pending;
        }

        private static void Done()
        {
            Application.Idle -= Pending;
            Exception ex = Failure;
            Failure = null;
            if (ex != null)
                throw new InvalidOperationException("In the wizard: " + ex.Message, ex);
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        private static void Click(Control parent, string text)
        {
            parent.Controls.OfType<Button>().Single(b => b.Text == text).PerformClick();
        }

        #endregion
    }
}
