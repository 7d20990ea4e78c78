/*
 * Finds a plate's group components by group id. GetGrpById looks up the type group directly under
 * the plate by key. GetWellGroup reads a well's position type and group id, then searches the
 * group list of the type group stored under typeKey in GroupTypeArray. Both scan linearly and
 * return the first group whose id matches, or null.
 */
using System;
using FactoryProduct;
using FactoryProduct.FenleLinData;

namespace MasterPlexPlus_EX.EXData {
    class FenleLinGroupCalc {
        protected FenleLinPlate m_plate;

        public FenleLinGroupCalc (FenleLinPlate plate) {
            this.m_plate = plate;
        }

        public Component GetGrpById (int grpTypeKey, int gid) {
            Component typeGrp = this.m_plate.GetChildByKey(grpTypeKey);
            // A plate without this type group gives null instead of throwing.
            if (typeGrp == null) {
                return null;
            }
            Component resultGrp = null;

            Component groupListGroup = typeGrp.GetChildByKey(FenleLinKeyID.CML_GROUPLIST);
            int size = groupListGroup.GetSize();
            for (int i = 0; i < size; i++) {
                Component grp = groupListGroup.GetChild(i);
                int id = Convert.ToInt32(((Leaf)grp.GetChildByKey(FenleLinKeyID.CML_GROUP_ID)).Value);
                if (id == gid) {
                    resultGrp = grp;
                    break;
                }
            }
            return resultGrp;
        }

        /// <summary>
        /// Leaf values are turned into text and parsed back, so any value whose text is an integer
        /// works, while other text throws FormatException.
        /// </summary>
        public Component GetWellGroup (Component well, int typeKey) {
            //get PosType from well component
            int type = int.Parse(((Leaf)well.GetChildByKey(FenleLinKeyID.CML_POSITIONTYPE)).Value.ToString());
            //get PosGroupID from well component
            int gid = int.Parse(((Leaf)well.GetChildByKey(FenleLinKeyID.CML_GROUP_ID)).Value.ToString());

            // A position type of 0 returns null without searching. Any other position type leads
            // to a search of the list chosen by typeKey, not by that type.
            if (type == 0) {
                return null;
            }

            //search for the group use PosGroupID
            Component groupList = this.m_plate.GroupTypeArray.GetChildByKey(typeKey)
                .GetChildByKey(FenleLinKeyID.CML_GROUPLIST);
            for (int index = 0; index < groupList.GetSize(); index++) {
                Component group = groupList.GetChild(index);
                int test = int.Parse(((Leaf)group.GetChildByKey(FenleLinKeyID.CML_GROUP_ID)).Value.ToString());
                if (test == gid) {
                    return group;
                }
            }
            return null;
        }
    }
}
