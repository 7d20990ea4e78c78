using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;

using Component = FactoryProduct.Component;

namespace QualityControl
{
    /// <summary>
    /// The AssayCheX plugin. The host creates it with the other plugins; the AQ window finds it in
    /// the host's plugin list by its name and launches the QC wizard with it.
    /// </summary>
    public class QCPlugin : FactoryProduct.IPlugin
    {
        const string PLUGIN_NAME = "AssayCheX";
        const string PLUGIN_GUID = "{5B0E7D1A-3C64-4F0B-9A2E-7D41C8E6F293}";

        /// <summary>
        /// Relative folder with leading and trailing backslashes, meant to be appended to a base
        /// directory (QCTemplate keeps PCTemplate.xml there).
        /// </summary>
        const string PLUGIN_DATAPATH = "\\Data\\AssayCheX\\";               // data
        const string PLUGIN_RESOURCEMGR = "QualityControl.QCWizard";        // resource manager
        const string PLUGIN_IMAGENAME = "$this.Icon";                       // image (the wizard's icon)

        #region IPlugin Members
        /// <summary>
        /// Static, so Enabled is shared by every instance of this plugin class. It is the licence:
        /// nothing in the plugin switches it on.
        /// </summary>
        public static bool m_enabled;
        public bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }
        public string PluginName
        {
            get { return PLUGIN_NAME; }
        }
        public string PluginGUID
        {
            get { return PLUGIN_GUID; }
        }
        public string PluginVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }
        public string PluginDataPath
        {
            get { return PLUGIN_DATAPATH; }
        }
        /// <summary>
        /// A new ResourceManager is made on each read; returns null when the resource has no entry
        /// named by PLUGIN_IMAGENAME.
        /// </summary>
        public object PluginImage
        {
            get
            {
                Assembly ass = Assembly.GetExecutingAssembly();
                ResourceManager rm = new ResourceManager(PLUGIN_RESOURCEMGR, ass);
                return rm.GetObject(PLUGIN_IMAGENAME);
            }
        }

        #endregion

        #region Plugin Members

        /// <summary>
        /// list[0] is the plate, list[1] the caller's failed-well list, which the wizard fills on
        /// Finish. The wizard is modal, so the caller can refresh its view right after.
        /// </summary>
        public void Launch(params object[] list)
        {
            using (QCWizard wizard = new QCWizard((Component)list[0], (List<int>)list[1]))
            {
                wizard.ShowDialog();
            }
        }
        #endregion
    }
}
