/*
 * Loads an EX plate from a file name or an XmlDocument through the FenleLin XML loader, building
 * with the supplied builder and root key, and rejects the load when the builder's root is not a
 * FenleLinPlate.
 */
using System.Xml;
using FactoryProduct;
using FactoryProduct.FenleLinData;

namespace MasterPlexPlus_EX.EXData
{
    class EXMlxLoader:FenleLinXmlLoader
    {
        #region Methods
        public EXMlxLoader(string name,CMDBuilder builder,int rootKey)
	        :base(name,builder,rootKey)
        {
	
        }

        public EXMlxLoader(XmlDocument xmldoc,CMDBuilder builder,int rootKey)
            :base(xmldoc,builder,rootKey)
        {

        }

        /// <summary>
        /// Loading succeeds only if the base build succeeds and the built root is a FenleLinPlate.
        /// </summary>
        public override bool BuildObject()
        {
            bool ret = base.BuildObject();
            // The && skips the root check when the base build has already failed.
            ret = (ret && ShareComponents());
            return ret;
        }

        protected bool ShareComponents()
        {
            FenleLinPlate plate=m_builder.GetRoot() as FenleLinPlate;
            if (plate==null)
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
