/*
 * Plug-in entry point that describes the QT product to a host. It reports a fixed name, GUID, file
 * extension and data path, the assembly version and an embedded image, and it creates
 * MLxAQChildForm windows. Host and Enabled are backed by static fields, so every AQFactory
 * instance shares one host and one enabled flag. Save and GetPlate act only on MLxAQChildForm
 * arguments; for any other object Save does nothing and GetPlate returns null.
 */
using System;
using System.Collections.Generic;
using FactoryProduct;
using System.Reflection;
using System.Resources;

namespace MasterPlexPlus_AQ
{
    class AQFactory : IFactoryProduct
    {
        private const string PRO_NAME = "MasterPlex QT";
        private const string PRO_GUID = "{184775A2-FD49-46FA-B4A4-469FB2F67363}";
        private const string PRO_FILEEXT = ".mlxq";
        private const string PRO_DATAPATH = "\\Data\\QT\\";
        private const string PRO_RESOURCEMGR = "MasterPlexPlus_AQ.Properties.Resources";
        private const string PRO_IMAGENAME = "pro_image";

        /// <summary>
        /// This field is static, so setting Host through any instance changes it for all instances.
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
            // Reads the version of this plug-in assembly, not the version of the host application.
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        public string GetFileExtension()
        {
            return PRO_FILEEXT;
        }

        public object GetProImage()
        {
            Assembly _myAssembly = Assembly.GetExecutingAssembly();
            // A new ResourceManager is built on every call, and GetObject returns null if no
            // resource has that name.
            ResourceManager _resourceManager = new ResourceManager(PRO_RESOURCEMGR, _myAssembly);
            return _resourceManager.GetObject(PRO_IMAGENAME);
        }

        public object CreateForm(string name)
        {
            return new  MLxAQChildForm(name);
        }

        public object CreateVirtualForm(int row, int col)
        {
            // Uses the row and column constructor instead of a name, and the form itself decides
            // what those values select.
            return new  MLxAQChildForm(row, col);
        }

        public void Save(object childform, bool asNew)
        {
            MLxAQChildForm frm = childform as MLxAQChildForm;
            if (frm != null)
                frm.SavePlate(asNew);
        }

        public Component GetPlate(object childform)
        {
            MLxAQChildForm frm = childform as MLxAQChildForm;
            if (frm != null)
                return frm.GetPlate();
            return null;
        }

        public string GetDataPath()
        {
            return PRO_DATAPATH;
        }

        public bool Merge(List<object> frmlist)
        {
            // Merging is not supported here: the list is ignored and false is returned for every
            // input.
            return false;
        }

        #endregion
    }
}
