namespace FactoryProduct
{
    /// <summary>
    /// CMDBuilder class
    /// This class is an element of the Factory design pattern. It is more
    /// like an observer that listening on the data loading procedure. It
    /// is also used to construct a whole tree which could be added to 
    /// the root and return it. This scheme is belongs to the Observer,
    /// Factory and Composite design pattern.
    /// </summary>
    abstract public class CMDBuilder
    {   
        /// <summary>
        /// The root is null until BuildRoot is called, so GetRoot may return null.
        /// </summary>
        protected Component m_root;

        /// <summary>
        /// Constructor
        /// m_root is always null at initialization.
        /// </summary>
        protected              CMDBuilder()                                 { m_root = null; }

        /// <summary>
        /// <comment>
        /// Get the root of the whole component tree.
        /// </comment>
        /// </summary>
        /// <returns>The root of the whole component.</returns>
        public        Component            GetRoot()                           { return m_root; }
        /// <summary>
        /// Returns null for a key the builder does not know; Load and Clone rely on that to skip
        /// such nodes.
        /// </summary>
        abstract public Component          Build(int pkey, int skey, Component parent, object value);
        /// <summary>
        /// <comment>
        /// Build a composite or leaf by pkey and skey as well as some
        /// optional value.
        /// </comment>
        /// <param name="key">key of the composite or leaf</param>
        /// <param name="value">Optional value to feed the composite or leaf</param>
        /// <returns></returns>
        /// </summary>
        abstract public Component          BuildComponent(int key, object value);
        /// <summary>
        /// <comment>
        /// Build a component and set it as root of the whole tree.
        /// </comment>
        /// <param name="pkey">primary key</param>
        /// <param name="skey">secondary key</param>
        /// </summary>
        abstract public void               BuildRoot(int pkey, int skey);
        /// <summary>
        /// <comment>
        /// Attach a child component to the parent component.
        /// In this dll, we allow any child component to attach to the any
        /// correct parent component. The correct parent component is composed
        /// of strategy.
        /// </comment>
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="child"></param>
        /// <returns>
        /// The child if successfully attached to the parent component or null
        /// if there is failure.
        /// </returns>
        public virtual Component   AttachComponent(Component parent, Component child)
        {
            // Returns null when AddChild fails. A null parent throws here.
            if (parent.AddChild(child)) return child; return null;
        }
    }
}
