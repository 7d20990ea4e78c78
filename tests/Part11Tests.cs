/*
 * Drives the Part 11 login, user manager, audit trail and file signature through their real
 * dialogs. In every test, the plug-in is taken from a new main form, its Enabled value is saved
 * and switched on, and StartPart11 builds a fresh folder holding the audit log and a signed copy
 * of the test accounts. When the test ends, EndPart11 and the saved Enabled value undo all of
 * this. Modal dialogs are handled by registering an OnDialog action before the call that shows
 * them; the action runs from Application.Idle once the form is visible. Folder and the
 * UserLogin.Instance singleton carry state from StartPart11 through the test to EndPart11.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using Part11;
using Part11.Log;
using Xunit;
using static MasterPlexPlus.Tests.WindowDriver;

namespace MasterPlexPlus.Tests
{
    /// <summary>
    /// Part 11 as the program joins it: the plug-in from the main form's PluginList, switched on
    /// by each test in its own call (the licence) and put back; the audit log configured as the
    /// program does, in a folder of the test's own; the accounts of data/Part11Accounts.xml.
    /// Dialogs the code shows modally are driven from Application.Idle once they are up.
    /// </summary>
    public class Part11Tests
    {
        [Fact]
        public void DefaultAccountLogsIn()
        {
            Part11Plugin plugin = LoadPlugin();
            // The value is kept so the finally block can restore it, however the test ends.
            bool was = plugin.Enabled;
            plugin.Enabled = true;
            try
            {
                StartPart11();
                // LogIn returns "" only when the first password was accepted.
                Assert.Equal("", LogIn("Administrator", "admin123"));
                Assert.True(UserLogin.Instance.CurrentUser.IsLogin);
                Assert.Equal("Administrator", UserLogin.Instance.CurrentUser.UserID);
                Assert.Equal(UserLevel.Administrator, UserLogin.Instance.CurrentUser.Level);
            }
            finally
            {
                EndPart11();
                plugin.Enabled = was;
            }
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            Part11Plugin plugin = LoadPlugin();
            bool was = plugin.Enabled;
            plugin.Enabled = true;
            try
            {
                StartPart11();
                Assert.Contains("Incorrect password", LogIn("Administrator", "wrong99"));
                Assert.False(UserLogin.Instance.CurrentUser.IsLogin);
            }
            finally
            {
                EndPart11();
                plugin.Enabled = was;
            }
        }

        [Fact]
        public void AccountLocksAfterTheAllowedAttempts()
        {
            Part11Plugin plugin = LoadPlugin();
            bool was = plugin.Enabled;
            plugin.Enabled = true;
            try
            {
                StartPart11();
                // Three wrong passwords (attempts="3"), then the right one is refused too.
                Assert.Contains("locked", LogIn("analyst", "wrong01", "wrong02", "wrong03", "analyst1"));
                Assert.False(UserLogin.Instance.CurrentUser.IsLogin);

                // The lock is saved with the accounts.
                Assert.True(UserLogin.Instance.Initialize(Folder));
                Assert.Contains("locked", LogIn("analyst", "analyst1"));
            }
            finally
            {
                EndPart11();
                plugin.Enabled = was;
            }
        }

        [Fact]
        public void UserAddedInTheUserManagerIsFoundAfterReload()
        {
            Part11Plugin plugin = LoadPlugin();
            bool was = plugin.Enabled;
            plugin.Enabled = true;
            try
            {
                StartPart11();
                Assert.Equal("", LogIn("Administrator", "admin123"));

                // The add-dialog action is registered inside the manager's action, before addBtn
                // is clicked, because the click shows UserAddDlg modally and only returns once
                // that dialog has closed.
                OnDialog("UserManagerDlg", manager =>
                {
                    OnDialog("UserAddDlg", add =>
                    {
                        Find(add, "useridEdit").Text = "bob";
                        Find(add, "pwdEdit").Text = "bobpass1";
                        Find(add, "rePwdEdit").Text = "bobpass1";
                        ((ComboBoxEdit)Find(add, "levelCmbBx")).SelectedIndex = (int)UserLevel.Analyst2;
                        Click(add, "okBtn");
                    });
                    Click(manager, "addBtn");
                    Click(manager, "closeBtn");
                });
                // StartUserManager shows the manager modally and returns once closeBtn has closed
                // it; Done then raises anything the dialog actions caught.
                UserLogin.Instance.StartUserManager();
                Done();
                // Logging off before the reload lets the next login start from no current user.
                UserLogin.Instance.Logoff();

                Assert.True(UserLogin.Instance.Initialize(Folder));
                Assert.Equal("", LogIn("bob", "bobpass1"));
                Assert.Equal(UserLevel.Analyst2, UserLogin.Instance.CurrentUser.Level);
            }
            finally
            {
                EndPart11();
                plugin.Enabled = was;
            }
        }

        [Fact]
        public void LoggedActionShowsInTheAuditTrail()
        {
            Part11Plugin plugin = LoadPlugin();
            bool was = plugin.Enabled;
            plugin.Enabled = true;
            try
            {
                StartPart11();
                Assert.Equal("", LogIn("Administrator", "admin123"));
                // EmptyPlate names the plate "Plate1", the value the audit record's FileName is
                // expected to show.
                Component plate = EmptyPlate();
                Assert.True(LogCommand.Log(FenleLinCmd.cmdCalculate, plate, "Tab=Plate1"));

                using (AuditViewer viewer = new AuditViewer())
                {
                    viewer.Show();
                    // The viewer's grid is bound straight to the LogRecords list, so the records
                    // are read back from its DataSource.
                    LogRecords records = (LogRecords)((DevExpress.XtraGrid.GridControl)Find(viewer, "gridControl1")).DataSource;
                    LogRecord record = records.Cast<LogRecord>().Single(r => r.Message == "Calculate Tab=Plate1");
                    Assert.Equal("Administrator", record.UserID);
                    Assert.Equal("Plate1", record.FileName);
                    Assert.Contains(records.Cast<LogRecord>(), r => r.Message == "Logon" && r.UserID == "Administrator");
                    // A new grid row that is abandoned leaves the list again.
                    LogRecord row = (LogRecord)records.AddNew();
                    row.CancelEdit();
                    Assert.DoesNotContain(row, records.Cast<LogRecord>());
                }
            }
            finally
            {
                EndPart11();
                plugin.Enabled = was;
            }
        }

        [Fact]
        public void SignedFilePassesAndEditedFileFailsTheCheck()
        {
            Part11Plugin plugin = LoadPlugin();
            bool was = plugin.Enabled;
            plugin.Enabled = true;
            try
            {
                StartPart11();
                // Folder already ends with a directory separator, so plain concatenation gives a
                // path inside it.
                string file = Folder + "plate.mlxq";
                XmlDocument doc = new XmlDocument();
                doc.AppendChild(doc.CreateXmlDeclaration("1.0", null, null));
                XmlNode root = doc.CreateElement("__MLx_PlateData");
                doc.AppendChild(root);
                // The plate writes itself under the __MLx_PlateData root, after the XML
                // declaration.
                EmptyPlate().Save(doc, root);
                Assert.True(DigitalSignature.SaveXMLFile(file, doc));
                Assert.True(DigitalSignature.CheckFile(file));
                Assert.Equal("File is valid", CheckInValidityChecker(file));

                // Changing one element's value in the saved text, with the signature left
                // untouched, must make both checks report the file invalid.
                File.WriteAllText(file, File.ReadAllText(file).Replace("<K_31>8</K_31>", "<K_31>9</K_31>"));
                Assert.False(DigitalSignature.CheckFile(file));
                Assert.Equal("File is invalid", CheckInValidityChecker(file));
            }
            finally
            {
                EndPart11();
                plugin.Enabled = was;
            }
        }

        #region Helpers

        /// <summary>
        /// Set by StartPart11 to a new folder ending in a separator; it stays null until then,
        /// which EndPart11 checks before deleting.
        /// </summary>
        private string Folder;

        /// <summary>
        /// The Part 11 plug-in the main form loads by reflection from its folder.
        /// </summary>
        private static Part11Plugin LoadPlugin()
        {
            // The main form is only needed to load its plug-ins; the plug-in returned is still
            // used after the form is disposed.
            using (MLxMainForm main = new MLxMainForm())
            {
                // Single throws unless exactly one Part11Plugin was loaded.
                return main.PluginList.OfType<Part11Plugin>().Single();
            }
        }

        /// <summary>
        /// What the program does at start with Part 11 on, in a folder of the test's own: the
        /// audit log, then the accounts (the test accounts, their passwords set today, signed).
        /// </summary>
        private void StartPart11()
        {
            // The GUID in "N" form makes the folder unique to this run; the trailing separator
            // lets later code append file names directly.
            Folder = Path.Combine(Path.GetTempPath(), "part11_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            MLxMainForm.ConfigureAuditLog(Folder);

            XmlDocument accounts = new XmlDocument();
            accounts.Load(Path.Combine(DataFolder, "Part11Accounts.xml"));
            // Every User's time attribute is set to the current time, written in the current
            // culture's format, before the file is signed.
            foreach (XmlAttribute time in accounts.SelectNodes("//User/@time"))
                time.Value = DateTime.Now.ToString();
            // The accounts are signed on save, then Initialize loads them from the same folder.
            Assert.True(DigitalSignature.SaveXMLFile(Folder + "Accounts.xml", accounts));
            Assert.True(UserLogin.Instance.Initialize(Folder));
        }

        /// <summary>
        /// Logs off, closes the audit log and removes the test's folder.
        /// </summary>
        private void EndPart11()
        {
            UserLogin.Instance.Logoff();
            // Resetting log4net closes its appenders, which releases the audit log files before
            // the folder is deleted.
            log4net.LogManager.GetRepository().ResetConfiguration();
            if (Folder != null && Directory.Exists(Folder))
                Directory.Delete(Folder, true);
        }

        private static string DataFolder
        {
            // The test data is read from a data folder next to the test assembly.
            get { return Path.Combine(Path.GetDirectoryName(typeof(Part11Tests).Assembly.Location), "data"); }
        }

        /// <summary>
        /// Logs in through the login dialog, trying the passwords in turn. Returns "" when the
        /// login went through, otherwise the dialog's last message (the dialog is then cancelled).
        /// </summary>
        private static string LogIn(string userID, params string[] passwords)
        {
            // The message stays null until an attempt is refused, and is then overwritten after
            // each later refusal.
            string message = null;
            // The action must be registered first: Login shows the dialog modally and only returns
            // once it has closed.
            OnDialog("UserLoginDlg", dlg =>
            {
                Find(dlg, "useridEdit").Text = userID;
                foreach (string password in passwords)
                {
                    Find(dlg, "pwdEdit").Text = password;
                    Click(dlg, "okBtn");
                    // An OK result means the dialog accepted the login and closes itself, so the
                    // remaining passwords are not tried.
                    if (dlg.DialogResult == DialogResult.OK)
                        return;
                    message = Find(dlg, "loginLbl").Text.Trim();
                }
                // Every password was refused, so the dialog is cancelled to let Login return.
                Click(dlg, "cancelBtn");
            });
            bool ok = UserLogin.Instance.Login();
            Done();
            // Login succeeding after an earlier refusal would fail this check, so callers put
            // wrong passwords only before one that is refused too.
            Assert.Equal(ok, message == null);
            return message ?? "";
        }

        private static string CheckInValidityChecker(string file)
        {
            using (ValidityChecker checker = new ValidityChecker())
            {
                checker.Show();
                // The path goes into the checker's edit box, and the status label's text after
                // bnCheck is the result.
                Find(checker, "buttonEdit1").Text = file;
                Click(checker, "bnCheck");
                return Find(checker, "labelStatus").Text;
            }
        }

        private static Component EmptyPlate()
        {
            FenleLinPlateBuilder builder = new FenleLinPlateBuilder();
            builder.BuildEmptyPlate();
            Component plate = builder.GetRoot();
            ((Leaf)plate.GetChildByKey((int)FenleLinKeyID.PLATENAME)).Value = "Plate1";
            return plate;
        }

        /// <summary>
        /// Runs the action once on the form of that name as soon as it is shown (modally), from
        /// the message loop's idle time. What goes wrong closes the form; Done throws it.
        /// </summary>
        private static void OnDialog(string name, Action<Form> action)
        {
            // The handler is set to null first so the lambda can refer to itself when it
            // unsubscribes.
            EventHandler idle = null;
            idle = (s, e) =>
            {
                // Idle is raised again and again, so the handler keeps returning until a form with
                // that name is actually visible.
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == name && f.Visible);
                if (form == null)
                    return;
                // The handler unsubscribes before the action runs. The action's clicks can open
                // more modal dialogs whose message loops raise Idle, and without this the same
                // form would be handled again.
                Application.Idle -= idle;
                try
                {
                    action(form);
                }
                catch (Exception ex)
                {
                    // Only the first failure is kept, so a later one cannot hide it.
                    DialogFailure = DialogFailure ?? ex;
                    // Setting DialogResult on a modal form closes it, which returns control to the
                    // caller instead of leaving the test waiting.
                    form.DialogResult = DialogResult.Abort;
                }
            };
            Pending.Add(idle);
            Application.Idle += idle;
        }

        private static Control Find(Form form, string name)
        {
            // The search covers nested controls, and Single throws unless exactly one control has
            // that name.
            return form.Controls.Find(name, true).Single();
        }

        private static void Click(Form form, string name)
        {
            ((Button)Find(form, name)).PerformClick();
        }

        #endregion
    }
}
