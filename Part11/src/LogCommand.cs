using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using FactoryProduct;

namespace Part11
{
    /// <summary>
    /// The audit entry point the products call before an action. For an operation (Management
    /// and the commands after it) the signed-in user's level must allow the command, and when the
    /// level table asks for the password the user signs with it and may add a comment. The action
    /// is then recorded through Logger. Returns false when the action must not go on. With Part 11
    /// off it returns true and records nothing.
    /// </summary>
    public static class LogCommand
    {
        /// <summary>
        /// An action on a file of an application (product name, file name, details).
        /// </summary>
        public static bool Log(FenleLinCmd cmd, string app, string file, string detail)
        {
            return Log(cmd, app, file, string.Empty, detail);
        }

        /// <summary>
        /// An action on a plate: the product, plate name and imported file are read from it.
        /// </summary>
        public static bool Log(FenleLinCmd cmd, Component plate)
        {
            return Log(cmd, plate, string.Empty);
        }

        public static bool Log(FenleLinCmd cmd, Component plate, string detail)
        {
            return Log(cmd, PlateText(plate, FenleLinKeyID.PRONAME), PlateText(plate, FenleLinKeyID.PLATENAME),
                       PlateText(plate, FenleLinKeyID.IMPORTFILE), detail);
        }

        private static bool Log(FenleLinCmd cmd, string app, string file, string rawfile, string detail)
        {
            if (!Part11Plugin.m_enabled)
                return true;

            User user = UserLogin.Instance.CurrentUser;
            string name = CommandName(cmd);
            bool signed = false;
            string comment = string.Empty;

            if (cmd >= FenleLinCmd.Management)
            {
                if (!user.IsLogin)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("Please log in first.", "Part 11",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // The level table lists what each level may do and whether it needs the password.
                bool askpwd;
                Dictionary<string, bool>[] levels = UserLogin.Instance.UserAccounts.LevelArray;
                if (levels == null || !levels[(int)user.Level].TryGetValue(name, out askpwd))
                {
                    Logger.LogWarn(Record(user, "WARN", app, file, rawfile, name + " denied", false, string.Empty));
                    DevExpress.XtraEditors.XtraMessageBox.Show("Your user level is not allowed to do this (" + name + ").",
                        "Part 11", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                if (askpwd)
                {
                    using (UserLoginDlg dlg = new UserLoginDlg(user))
                    {
                        if (dlg.ShowDialog() != DialogResult.OK)
                            return false;
                        signed = true;
                        comment = dlg.Comment;
                    }
                }
            }

            // Debug, Warn, Error and Fatal are the record's level: their message is the detail.
            string message = (detail.Length == 0) ? name : (cmd >= FenleLinCmd.Debug && cmd <= FenleLinCmd.Fatal) ? detail : name + " " + detail;
            switch (cmd)
            {
                case FenleLinCmd.Debug:
                    Logger.LogDebug(Record(user, "DEBUG", app, file, rawfile, message, signed, comment));
                    break;
                case FenleLinCmd.Warn:
                    Logger.LogWarn(Record(user, "WARN", app, file, rawfile, message, signed, comment));
                    break;
                case FenleLinCmd.Error:
                    Logger.LogError(Record(user, "ERROR", app, file, rawfile, message, signed, comment));
                    break;
                case FenleLinCmd.Fatal:
                    Logger.LogFatal(Record(user, "FATAL", app, file, rawfile, message, signed, comment));
                    break;
                default:
                    Logger.LogInfo(Record(user, "INFO", app, file, rawfile, message, signed, comment));
                    break;
            }
            return true;
        }

        private static Part11.Log.LogRecord Record(User user, string level, string app, string file, string rawfile,
                                                   string message, bool signed, string comment)
        {
            return new Part11.Log.LogRecord(user.UserID, DateTime.Now.ToString(), app, level, rawfile, file,
                                            message, signed, comment);
        }

        /// <summary>
        /// The command's own name: the first one declared for its value (the names other parts
        /// use are declared after it).
        /// </summary>
        private static string CommandName(FenleLinCmd cmd)
        {
            foreach (FieldInfo fi in typeof(FenleLinCmd).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if ((FenleLinCmd)fi.GetValue(null) == cmd)
                    return fi.Name;
            }
            return cmd.ToString();
        }

        /// <summary>
        /// The text of a leaf of the plate (found anywhere in its tree), or "" if it has none.
        /// </summary>
        private static string PlateText(Component plate, FenleLinKeyID key)
        {
            Leaf leaf = (plate != null) ? plate.GetChildByKey((int)key) as Leaf : null;
            if (leaf == null || leaf.Value == null)
                return string.Empty;
            return leaf.Value.ToString();
        }
    }
}
