namespace FactoryProduct.FenleLinData
{
    /// <summary>
    /// This class defines FenleLinBeadset
    /// </summary>
    internal class FenleLinBeadSet : FenleLinObjectSet
    {
        /// <summary>
        /// Protected so outside code cannot build a bead set without a key.
        /// </summary>
        protected FenleLinBeadSet()
        {
        }

        public FenleLinBeadSet(int key)
            : base(key)
        {

        }
    }
}
