/*
 * Describes a plugin the host lists: read-only name, GUID, version, data path and image, a
 * settable Enabled flag, and Launch, which takes any number of untyped arguments.
 */
using System.Windows.Forms;

namespace FactoryProduct
{
    public interface IPlugin
    {
        string PluginName 
        {
            get;
        }
        string PluginGUID
        {
            get;
        }
        string PluginVersion
        {
            get;
        }
        string PluginDataPath
        {
            get;
        }
        object PluginImage
        {
            get;
        }

        bool Enabled
        {
            get;
            set;
        }

        void Launch(params object[] list);
    }
}
