/*
 * Defines an abstract tree node that carries an integer key and a leaf flag, and a composite node
 * that keeps an ordered list of child nodes. Composite.Load walks the child elements of an XML
 * branch. It turns each element name into a key, asks the builder for a matching component, loads
 * that component recursively and attaches it through the builder. Save writes the tree back as
 * nested "K_<key>" elements. Clone rebuilds the subtree through a builder by key. The list
 * mutators catch exceptions and report failure as false instead of throwing.
 */
using System;
using System.Xml;

namespace FactoryProduct
{
    /// <summary>
    /// Abstract class of Component. This class is part of the
    /// Composite pattern. It is the abstract class of composite 
    /// and leaf.
    /// </summary>
    public abstract class Component
    {
        private bool m_isLeaf;
        private int m_key;

        public abstract bool AddChild(Component c);
        public abstract bool InsertChild(int index, Component c);
        public abstract bool RemoveAt(int index);
        public abstract bool RemoveChild(Component c);
        public abstract Component GetChild(int index);
        public abstract Component GetChildByKey(int key);
        public abstract int SearchComponent(Component component);
        public abstract int GetSize();
        public abstract void Sort();
        public abstract void Clear();

        #region REQUIRED_FUNCTIONS
        public abstract bool Load(XmlNode pBranch, Component pParent, CMDBuilder builder);

        public abstract bool Save(XmlDocument xmldom, XmlNode pParent);
        public abstract Component Clone(CMDBuilder builder);
        #endregion

        /// <summary>
        /// A component made with no arguments is a leaf with key -1.
        /// </summary>
        protected Component() { m_isLeaf = true; m_key = -1; }
        protected Component(bool isLeaf, int key) { m_isLeaf = isLeaf; m_key = key; }
        public int GetKey() { return m_key; }
        public bool IsLeaf() { return m_isLeaf; }

        /// <summary>
        /// Keys of a well's nodes under the names the EX normalization reads them by: the MFI of
        /// a bead set, and the well id that tells one treated sample from another.
        /// </summary>
        public enum ContainerTypes
        {
            PointData = FenleLinKeyID.MFI,
            PlateWellMapTreatmentIdentifier = FenleLinKeyID.WELLID
        }
    }


    public class Composite : Component
    {
        /// <summary>
        /// An untyped list, so any object can be stored; GetChild and GetChildByKey cast each entry
        /// back to Component.
        /// </summary>
        System.Collections.ArrayList children = new System.Collections.ArrayList();

        protected Composite() : base(false, -1) { }
        protected Composite(int key) : base(false, key) { }

        /// <summary>
        /// Returns false only when the list throws, so null and duplicate children are accepted.
        /// </summary>
        public override bool AddChild(Component component)
        {
            try
            {
                children.Add(component);
            }
            catch (System.Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// An index below 0 or above Count makes the list throw, which becomes false; an index
        /// equal to Count appends.
        /// </summary>
        public override bool InsertChild(int index, Component component)
        {
            try
            {
                children.Insert(index, component);
            }
            catch (System.Exception)
            {
                return false;
            }

            return true;
        }

        public override bool RemoveAt(int index)
        {
            try
            {
                children.RemoveAt(index);
            }
            catch (System.Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Removes only the first equal entry; a component not in the list leaves it unchanged and
        /// still returns true.
        /// </summary>
        public override bool RemoveChild(Component component)
        {
            try
            {
                children.Remove(component);
            }
            catch (System.Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// An out-of-range index gives null rather than an exception.
        /// </summary>
        public override Component GetChild(int index)
        {
            if (index >= 0 && index < children.Count)
                return (Component)children[index];
            return null;
        }

        /// <summary>
        /// Depth-first search in child order that checks this node first, so the first match wins
        /// when keys repeat; for example, a composite with key 8 asked for 8 returns itself.
        /// </summary>
        public override Component GetChildByKey(int key)
        {
            if (key == GetKey()) return this;
            for (int i = 0; i < children.Count; ++i)
            {
                Component current = (Component)children[i];
                if (current != null)
                {
                    Component found = current.GetChildByKey(key);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Gives -1 when the component is not a direct child.
        /// </summary>
        public override int SearchComponent(Component component)
        {
            return children.IndexOf(component);
        }

        public override int GetSize()
        {
            return children.Count;
        }

        public override void Sort()
        {
            // No comparer is passed, so the order comes from the children's own IComparable
            // implementation.
            children.Sort();
        }

        public override void Clear()
        {
            children.Clear();
        }

        /// <summary>
        /// pParent is the component that receives the new children; the recursive call passes each
        /// child as its own parent so grandchildren nest under it. An exception stops the loop and
        /// returns false, and children attached before it stay attached.
        /// </summary>
        public override bool Load(XmlNode pBranch, Component pParent, CMDBuilder builder)
        {
            try
            {
                FenleLinData.FenleLinUtils utils = new FenleLinData.FenleLinUtils();
                for (int i = 0; i < pBranch.ChildNodes.Count; ++i)
                {
                    XmlNode node = pBranch.ChildNodes[i];

                    int key = utils.NodeToKey(node.Name);
                    // Created detached, with skey -1 and no parent or value; elements for which
                    // the builder returns null are skipped.
                    Component childcomp = builder.Build(key, -1, null, null);

                    if (childcomp != null)
                    {
                        // The child is filled before it is attached, and the loop goes on even if
                        // this Load returns false.
                        childcomp.Load(node, childcomp, builder);
                        builder.AttachComponent(pParent, childcomp);
                    }
                }
            }
            catch (System.Exception)
            {
                return false;
            }

            return true;
        }

        public override bool Save(XmlDocument xmldom, XmlNode pParent)
        {
            try
            {
                // The element is named from the key, so key 8 gives "K_8". It is appended before
                // the children are saved so that their elements nest inside it.
                string nodename = "K_" + this.GetKey().ToString();
                XmlNode currentnode = xmldom.CreateElement(nodename);
                pParent.AppendChild(currentnode);

                for (int i = 0; i < this.GetSize(); ++i)
                {
                    this.GetChild(i).Save(xmldom, currentnode);
                }
            }
            catch (System.Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A null builder, or a builder that cannot build this key, gives null. The concrete type
        /// of the copy is whatever the builder makes for the key.
        /// </summary>
        public override Component Clone(CMDBuilder builder)
        {
            Component clone = null;

            if (builder != null)
            {
                clone = builder.Build(this.GetKey(), -1, null, null);
                if (clone != null)
                {
                    for (int i = 0; i < this.GetSize(); ++i)
                    {
                        // Each child clones itself with the same builder and is attached in the
                        // original order.
                        Component child = this.GetChild(i).Clone(builder);
                        builder.AttachComponent(clone, child);
                    }
                }
            }

            return clone;
        }
    }
}
