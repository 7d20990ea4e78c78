/*
 * Small lookups over a FenleLinPlate's component tree: reading a group's link id and finding the
 * group collection registered for a given type.
 */
using FactoryProduct;
using FactoryProduct.FenleLinData;

namespace MasterPlexPlus_EX.EXApp
{
    static class EXPlateHelper
    {
        public static int getLinkIDfromGroup(Component grp)
        {
            // The leaf under key 91 must hold a value that casts to int, or the cast throws.
            Leaf l = (Leaf)grp.GetChildByKey(91);
            return (int)l.Value;
        }

        /// <summary>
        /// Scans every entry of GroupTypeArray. When several entries match groupType the last one
        /// wins, and null comes back when none does. plate must be a FenleLinPlate.
        /// </summary>
        public static Component getGroupsByType(Component plate, int groupType)
        {
            FenleLinPlate cplate = plate as FenleLinPlate;

            Component result = null;

            for (int i = 0; i < cplate.GroupTypeArray.GetSize(); i++)
            {
                Leaf type = (Leaf)cplate.GroupTypeArray.GetChild(i).GetChildByKey(83);
                if ((int)type.Value == groupType)
                    result = cplate.GroupTypeArray.GetChild(i).GetChildByKey(85);
            }

            return result;
        }
    }
}
