using System;
using System.Xml;
using System.Xml.XPath;

namespace FactoryProduct
{
    /// <summary>
    /// This class is an abstract class presenting a single data unit
    /// </summary>
    public abstract class Leaf : Component
    {
        // The value of a leaf
        public abstract object Value
        {
            // Each concrete leaf ignores assigned values of the wrong type and keeps its old
            // value.
            get;
            set;
        }

        protected Leaf()
            : base(true, -1) { }
                
        public Leaf(int key)
            : base(true, key) { }

        #region Public methods

        /// <summary>
        /// This method is to disable the Add method for a leaf interface.
        /// </summary>
        /// <param name="c">A child component.</param>
        /// <returns>True, if there is no error. False, otherwise</returns>
        public override bool AddChild(Component c)
        {
            // A leaf has no children, so every structural operation throws. Callers should check
            // for Leaf before changing a tree's structure.
            throw (new Exception("The Add method is not implemented for Leaf class."));
        }

        /// <summary>
        /// This method is to disable the Insert for a leaf interface.
        /// </summary>
        /// <param name="index">The index used to insert.</param>
        /// <param name="c">A chile component.</param>
        /// <returns>True, if there is no error. False, otherwise.</returns>
        public override bool InsertChild(int index, Component c)
        {
            throw (new Exception("The InsertChild method is not implemented for Leaf class."));
        }

        /// <summary>
        /// This method is to disable the RemoveAt for a leaf interface.
        /// </summary>
        /// <param name="index">The index of the child to remove.</param>
        /// <returns>True, if there is no error. False, otherwise.</returns>
        public override bool RemoveAt(int index)
        {
            throw (new Exception("The RemoveAt method is not implemented for Leaf class."));
        }

        /// <summary>
        /// This method is to disable the Remove method for a leaf interface.
        /// </summary>
        /// <param name="c">The child to remove.</param>
        /// <returns>True, if there is no error. False, otherwise</returns>
        public override bool RemoveChild(Component c)
        {
            throw (new Exception("The Remove method is not implemented for Leaf class."));
        }

        /// <summary>
        /// This method is to disable the Clear method for a leaf interface.
        /// </summary>
        public override void Clear()
        {
            throw(new Exception("The Clear method or operation is not implemented."));
        }

        /// <summary>
        /// This method is to disable the GetSize method for a leaf interface.
        /// </summary>
        /// <returns>It will raise an exception.</returns>
        public override int GetSize()
        {
            throw (new Exception("The GetSize method or operation is not implemented."));
        }

        /// <summary>
        /// This method is to disable the SearchComponent method for a leaf interface.
        /// </summary>
        /// <param name="component">The component to search.</param>
        /// <returns>Raise an exception.</returns>
        public override int SearchComponent(Component component)
        {
            throw (new Exception("The SearchComponent method or operation is not implemented."));
        }

        /// <summary>
        /// This method is to disable the Sort method for a leaf interface.
        /// </summary>
        public override void Sort()
        {
            throw (new Exception("The Sort method or operation is not implemented."));
        }

        /// <summary>
        /// This method is to disable the Load method for a leaf interface.
        /// But a derived class will implement the function.
        /// </summary>
        public override bool Load(XmlNode pBranch, Component pParent, CMDBuilder builder)
        {
            throw (new Exception("The method or operation is not implemented."));
        }

        /// <summary>
        /// This method is to save a leaf.
        /// </summary>
        /// <param name="xmldom">The document to write into.</param>
        /// <param name="pParent">The parent node of the new element.</param>
        /// <returns>True, if there is no error. False, otherwise.</returns>
        public override bool Save(XmlDocument xmldom, XmlNode pParent)
        {
            try
            {
                // A leaf is saved as an element named "K_" plus its key, for example "K_31", with
                // its value as text.
                string sname = "K_" + this.GetKey().ToString();
                XmlNode newnode = xmldom.CreateElement(sname);
                
                pParent.AppendChild(newnode);
                newnode.InnerText = Value.ToString();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public override Component Clone(CMDBuilder builder)
        {
            Component cptr = null;
            if (builder != null)
            {
                // The clone is built by key through the builder and is given the same Value
                // object.
                cptr = builder.Build(this.GetKey(), -1, null, this.Value);
            }

            return cptr;
        }

        public override Component GetChild(int index)
        {            
            return null;
        }

        public override Component GetChildByKey(int key)
        {
            // A leaf answers a lookup for its own key with itself, which lets callers look up a
            // key without first checking whether the node is a leaf.
            if (key == this.GetKey())
            {
                return this;
            }

            return null;
        }
        #endregion
    }
}
