using System;
using System.Collections.Generic;
using FactoryProduct;
using System.Reflection;
using System.Resources;

namespace MasterPlexPlus_AQS
{
    /// <summary>
    /// Registers the single-plex assay product with the host: name, id, version, file type, data
    /// folder, icon and the plate windows it opens, creates and saves. The name is stamped into
    /// every plate the window opens and must match when a project file is opened again; the file
    /// type is the one the window's Save dialog offers ("ReaderFit files").
    /// </summary>
    class AQSFactory : IFactoryProduct
    {
        private const string PRO_NAME = "MasterPlex ReaderFit";
        private const string PRO_GUID = "{297DDACB-63DC-4417-9A28-E0A19CEEC897}";
        private const string PRO_FILEEXT = ".mlxr";
        private const string PRO_DATAPATH = "\\Data\\ReaderFit\\";
        private const string PRO_RESOURCEMGR = "MasterPlexPlus_AQS.Properties.Resources";
        private const string PRO_IMAGENAME = "pro_image";

        /// <summary>
        /// Static, so every instance of this factory shares one host and one enabled flag.
        /// </summary>
        private static IFactoryHost m_host = null;
        private static bool m_enabled = false;

        #region IFactoryProduct Members

        public IFactoryHost Host
        {
            get { return m_host; }
            set { m_host = value; }
        }

        public bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        public string GetProName()
        {
            return PRO_NAME;
        }

        public string GetProGUID()
        {
            return PRO_GUID;
        }

        public string GetVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        /// <summary>
        /// Lower case with the dot: the window compares it with the lower-cased extension of the
        /// file it opens or saves.
        /// </summary>
        public string GetFileExtension()
        {
            return PRO_FILEEXT;
        }

        /// <summary>
        /// Loads the image from this assembly's resources each call; the name must match a resource
        /// entry or the result is null.
        /// </summary>
        public object GetProImage()
        {
            Assembly _myAssembly = Assembly.GetExecutingAssembly();
            ResourceManager _resourceManager = new ResourceManager(PRO_RESOURCEMGR, _myAssembly);
            return _resourceManager.GetObject(PRO_IMAGENAME);
        }

        public object CreateForm(string name)
        {
            return new MLxAQSChildForm(name);
        }

        public object CreateVirtualForm(int row, int col)
        {
            return new MLxAQSChildForm(row, col);
        }

        /// <summary>
        /// Anything that is not a plate window is ignored without error.
        /// </summary>
        public void Save(object childform, bool asNew)
        {
            MLxAQSChildForm frm = childform as MLxAQSChildForm;
            if (frm != null)
                frm.SavePlate(asNew);
        }

        /// <summary>
        /// Returns null when the object is not a plate window.
        /// </summary>
        public Component GetPlate(object childform)
        {
            MLxAQSChildForm frm = childform as MLxAQSChildForm;
            if (frm != null)
                return frm.GetPlate();
            return null;
        }

        /// <summary>
        /// Relative, with a backslash on both ends: the window prefixes the program's folder (for
        /// equations, pattern files and styles) or the common data folder (for preferences and
        /// templates).
        /// </summary>
        public string GetDataPath()
        {
            return PRO_DATAPATH;
        }

        /// <summary>
        /// Always reports that merging is unsupported; the list is never read.
        /// </summary>
        public bool Merge(List<object> frmlist)
        {
            return false;
        }

        #endregion
    }
}
