/*
 * Sets the DataGridView's non-public DoubleBuffered property through reflection, as it cannot be
 * reached from outside the control.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace MasterPlexPlus_UIControls {
 public static class ExtensionMethods {
  public static void DoubleBuffered(this DataGridView dgv, bool setting) {
   Type dgvType = dgv.GetType();
   PropertyInfo pi = dgvType.GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);
   pi.SetValue(dgv, setting, null);
  }

 }
}
