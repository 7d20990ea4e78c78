using System;
using System.Collections.Generic;
using System.Linq;
using FactoryProduct;
using System.Reflection;
using System.Resources;
using FactoryProduct.FenleLinData;
using MasterPlexPlus_EX.EXApp;

namespace MasterPlexPlus_EX
{
    /// <summary>
    /// Product entry point the host uses to identify the EX plug-in and to create and save its
    /// forms.
    /// </summary>
    class EXFactory:IFactoryProduct
    {
        #region Members

        const string PRO_NAME       = "MasterPlex EX";
        /// <summary>
        /// Fixed identifier for this product; changing it separates it from anything already stored
        /// under the old value.
        /// </summary>
        const string PRO_GUID       = "{3D1248C4-6E7F-4EBA-8C20-8C544E373054}"; 
        /// <summary>
        /// Extension used for EX plate files.
        /// </summary>
        const string PRO_FILEEXT    = ".mlxe";
        const string PRO_DATAPATH    = "\\Data\\EX\\";

        const string PRO_RESOURCEMGR= "MasterPlexPlus_EX.Properties.Resources";
        const string PRO_IMAGENAME  = "pro_image";

        /// <summary>
        /// Host and enabled state are static, so every EXFactory instance shares them;
        /// EXPlateBuilder creates a new factory and still sees the same values.
        /// </summary>
        static IFactoryHost m_host;
        static bool         m_enabled;




        /// <summary>
        /// a reference to the product host
        /// </summary>
        public IFactoryHost Host
        {
            get { return m_host; }
            set { m_host = value; }
        }

        /// <summary>
        /// whether this product is enabled
        /// </summary>
        public bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        #endregion //Members

        #region Methods

        /// <summary>
        /// get product name
        /// </summary>
        /// <returns></returns>
        public string GetProName()
        {
            return PRO_NAME;
        }

        /// <summary>
        /// get the product guid
        /// </summary>
        /// <returns></returns>
        public string GetProGUID()
        {
            return PRO_GUID;
        }

        /// <summary>
        /// get the product version
        /// </summary>
        /// <returns></returns>
        public string GetVersion()
        {
            // Reports the assembly version, not a constant, so it changes with each build.
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        /// <summary>
        /// get the file extension
        /// </summary>
        /// <returns></returns>
        public string GetFileExtension()
        {
            return PRO_FILEEXT;
        }

        /// <summary>
        /// get picture of the product
        /// </summary>
        /// <returns></returns>
        public object GetProImage()
        {
             // Loads the product image from the embedded resources on every call; returns null if
             // no resource has that name.
             Assembly assb = Assembly.GetExecutingAssembly();
            ResourceManager res = new ResourceManager(PRO_RESOURCEMGR,assb);
            return res.GetObject(PRO_IMAGENAME);
        }

        /// <summary>
        /// creat a child form for this product
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public object CreateForm(string name)
        {
            return new MLxEXChildForm(name);
        }

        public object CreateVirtualForm(int row, int col)
        {
            return new MLxEXChildForm(row, col);
        }

        /// <summary>
        /// save product child form
        /// </summary>
        /// <param name="childform"></param>
        /// <param name="asNew"></param>
        public void Save(object childform, bool asNew)
        {
            // Anything that is not an MLxEXChildForm is silently ignored.
            MLxEXChildForm chform = childform as MLxEXChildForm;
            if (chform != null) chform.SavePlate(asNew);
        }

        /// <summary>
        /// Get the plate from child form
        /// </summary>
        /// <param name="childform"></param>
        /// <returns></returns>
        public Component GetPlate(object childform)
        {
            MLxEXChildForm chform = childform as MLxEXChildForm;
            if (chform != null) 
                return chform.GetPlate();
            return null;

        }

        /// <summary>
        /// get default data path
        /// </summary>
        /// <returns></returns>
        public string GetDataPath()
        {
            return PRO_DATAPATH;
        }

        /// <summary>
        /// merge products
        /// </summary>
        /// <param name="frmlist"></param>
        /// <returns></returns>
        public bool Merge(List<object> frmlist)
        {
            // Merging is not supported; callers always get false.
            return false;
        }
        
        #endregion //Methods

        
        
    }
}
