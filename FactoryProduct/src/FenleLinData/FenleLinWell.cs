namespace FactoryProduct.FenleLinData
{
    /// <summary>
    /// class FenleLinWell
    /// Well composed of strategy
    /// </summary>
    class FenleLinWell : FenleLinObjectSet
    {
        protected FenleLinWell() { }
        /// <summary>
        /// The key comes from the builder that creates the well.
        /// </summary>
        public FenleLinWell(int key) : base(key) { }
    }
}
