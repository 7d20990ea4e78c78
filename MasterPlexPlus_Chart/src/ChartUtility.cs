using System;
using FactoryProduct;
using FactoryProduct.FenleLinData;

namespace MasterPlexPlus_Chart
{
    /// <summary>
    /// Plate look-ups the chart controllers make through ChartView.Utility.
    /// </summary>
    public class ChartUtility
    {
        /// <summary>
        /// Finds the group with the given id among the groups of one group type (the well type,
        /// leaf 21 of a well). Returns null when there is no such group type or group.
        /// </summary>
        /// <param name="plate">plate</param>
        /// <param name="type">group type id</param>
        /// <param name="id">group id (leaf 89 of a well)</param>
        /// <returns>the group (its attributes hold the name 88, id 89 and well id array 90)</returns>
        public Component GetGroup(FenleLinPlate plate, int type, int id)
        {
            if (plate == null || type == -1 || id == -1)
                return null;

            Component grpTypeArray = plate.GroupTypeArray;
            for (int i = 0; i < grpTypeArray.GetSize(); i++)
            {
                Component grpType = grpTypeArray.GetChild(i);
                Component typeId = grpType.GetChildByKey(FenleLinKeys.Tags.kTagGroupTypeID);
                if (typeId == null || Convert.ToInt32(((Leaf)typeId).Value) != type)
                    continue;

                Component grps = grpType.GetChildByKey(FenleLinKeys.Tags.kTagGroupTypeGrp);
                if (grps == null)
                    return null;

                for (int j = 0; j < grps.GetSize(); j++)
                {
                    Component grp = grps.GetChild(j);
                    Component grpId = grp.GetChildByKey(FenleLinKeys.Tags.kTagGrpIDRef);
                    if (grpId != null && Convert.ToInt32(((Leaf)grpId).Value) == id)
                        return grp;
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// The bead id (leaf 19) of the first analyte in the plate's bead info list with this
        /// name, or -1 when none has it.
        /// </summary>
        /// <param name="plate">plate</param>
        /// <param name="name">analyte name</param>
        /// <returns>bead id</returns>
        public int GetBeadID(FenleLinPlate plate, string name)
        {
            if (plate == null || name == null)
                return -1;

            Component beadInfoArray = plate.BeadInfoArray;
            for (int i = 0; i < beadInfoArray.GetSize(); i++)
            {
                Component beadInfo = beadInfoArray.GetChild(i);
                Component beadName = beadInfo.GetChildByKey(FenleLinKeys.CML_REGION_NAME);
                if (beadName == null || !name.Equals(((Leaf)beadName).Value.ToString()))
                    continue;

                // A bead info without an id leaf is known by its place in the list.
                Component beadId = beadInfo.GetChildByKey(FenleLinKeys.CML_BEAD_ID);
                if (beadId == null)
                    return i;
                return Convert.ToInt32(((Leaf)beadId).Value);
            }
            return -1;
        }
    }
}
