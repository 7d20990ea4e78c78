using System;

namespace FactoryProduct
{
    /// <summary>
    /// Abstract class of data loader. 
    /// </summary>
    public abstract class CMDLoader
    {
        /// <summary>
        /// Holds the plate file path and the builder that owns the tree; BuildObject fills that
        /// builder's root.
        /// </summary>
        protected String                        m_fname = "";
        protected CMDBuilder m_builder;
        
        protected CMDLoader() { }
        public              CMDLoader(string name, CMDBuilder builder) 
        {
            m_fname = name;
            m_builder = builder;
        }

        /// <summary>
        /// Return the file name of the plate data.
        /// </summary>
        public String FileName
        { get { return m_fname; } set { m_fname = value; } }

        /// <summary>
        /// Returns false when the file cannot be read or the tree cannot be built.
        /// </summary>
        abstract public bool BuildObject();
    }
}
