using System;
using FactoryProduct;

namespace MasterPlexPlus_EX.Dashboard
{
    /// <summary>
    /// A housekeeper analyte that can be selected in the UI
    /// </summary>
    public class HKSelectionItem
    {
        public int Index;
        public string Name;

        public HKSelectionItem(int index, string name)
        {
            Index = index;
            Name = name;
        }

        /// <summary>
        /// Combo boxes show items through ToString, so this returns the display name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// A control group that can be selected in the UI
    /// </summary>
    public class INFControlGroupItem
    {
        public Component Group;
        public string Name;

        public INFControlGroupItem(string name, Component grp)
        {
            Group = grp;
            Name = name;
        }

        /// <summary>
        /// Shown in selection controls by name; Group keeps the matching plate component.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
