/*
 * Exposes a plugin's fixed identity to a host through FactoryProduct.IPlugin. That identity is a
 * name, a GUID, a data path and an image, plus a version read from the running assembly at each
 * call. The enabled flag is kept in a static field, so every instance reports and changes the same
 * value.
 */
using System;
using System.Reflection;
using System.Resources;

namespace Part11
{
    public class Part11Plugin : FactoryProduct.IPlugin
    {
        const string PLUGIN_NAME = "21 CFR Part 11";
        const string PLUGIN_GUID = "{8E164C51-0EDD-48a4-8346-244CB671CDD4}";

        const string PLUGIN_DATAPATH = "\\Data\\Part11\\";                 // data
        const string PLUGIN_RESOURCEMGR = "Part11.Properties.Resources";   // resource manager
        const string PLUGIN_IMAGENAME = "part11";                          // image (in resource mgr)

        #region IPlugin Members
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
        public object PluginImage
        {
            get {
                // A new ResourceManager is built on each read. The image is looked up by name
                // among this assembly's embedded resources, and GetObject gives null when no entry
                // has that name.
                Assembly ass = Assembly.GetExecutingAssembly();  
                ResourceManager rm = new ResourceManager(PLUGIN_RESOURCEMGR, ass);
                return rm.GetObject(PLUGIN_IMAGENAME);
            }
        }

        #endregion

        #region Plugin Members

        public void Launch(params object[] list)
        {
        }
        #endregion
    }
}
