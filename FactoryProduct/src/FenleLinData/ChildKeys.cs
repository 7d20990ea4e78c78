namespace FactoryProduct.FenleLinData
{
    /// <summary>
    /// Child keys of the plate tree by number, as the CSV loader names them: hard keys are
    /// composites, soft keys are leaves.
    /// </summary>
    public static class ChildKeys
    {
        public enum HardKey
        {
            ChildKey_2 = 2,
            ChildKey_6 = 6,
            ChildKey_8 = 8,
            ChildKey_10 = 10,
            ChildKey_27 = 27,
            ChildKey_34 = 34,
            ChildKey_36 = 36,
            ChildKey_37 = 37,
            ChildKey_38 = 38,
            ChildKey_39 = 39,
            ChildKey_40 = 40,
            ChildKey_41 = 41,
            ChildKey_42 = 42,
            ChildKey_134 = 134
        }

        public enum SoftKey
        {
            ChildKey_14 = 14,
            ChildKey_16 = 16,
            ChildKey_18 = 18,
            ChildKey_19 = 19,
            ChildKey_20 = 20,
            ChildKey_24 = 24,
            ChildKey_25 = 25,
            ChildKey_256 = 256,
            ChildKey_257 = 257,
            ChildKey_343 = 343
        }
    }
}
