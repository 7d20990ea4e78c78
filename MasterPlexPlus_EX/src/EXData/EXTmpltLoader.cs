using System;
using System.Collections.Generic;
using System.Xml;
using FactoryProduct;
using FactoryProduct.FenleLinData;


namespace MasterPlexPlus_EX.EXData
{
    /// <summary>
    /// EXTmpltLoader : template loader for ex analysis
    /// -- for microarray / mat,n,e version 2.0
    /// </summary>
    class EXTmpltLoader : FenleLinXmlLoader
    {
        private Component m_plate;

        /// <summary>
        /// consutrctor 
        /// </summary>
        /// <param name="name">template file name</param>
        /// <param name="builder">builder instance</param>
        /// <param name="rootKey">root data key</param>
        /// <param name="plate">plate obj in the template</param>
        public EXTmpltLoader(string name, CMDBuilder builder, int rootKey, Component plate)
            : base(name, builder, rootKey)
        {
            m_plate = plate;
        }

        /// <summary>
        /// consutrctor 
        /// </summary>
        /// <param name="xmldoc">input XML doc</param>
        /// <param name="builder">builder instance</param>
        /// <param name="rootKey">root data key</param>
        /// <param name="plate">plate obj in the template</param>
        public EXTmpltLoader(XmlDocument xmldoc, CMDBuilder builder, int rootKey, Component plate)
            : base(xmldoc, builder, rootKey)
        {
            m_plate = plate;
        }


        /// <summary>
        /// override from the base class
        /// - reset the background grp 
        /// </summary>
        public override bool BuildObject()
        {
            bool flag = true;
            // A failed base load throws, while a partial group or bead load only makes the method
            // return false.
            if (base.BuildObject())
            {
                // clean up the well array
                CleanWellArray();

                // add grp type array
                flag = AddGrpTypeArray();

                // re-load bead list
                flag = (ReloadBeadInfoArray()) ? flag : false;

            }
            else
            {
                throw new System.Exception("Failed to load the template! ");
            }

            return flag;
        }


        /// <summary>
        /// clean up the well array before loading new grp struct
        /// </summary>
        protected void CleanWellArray()
        {
            FenleLinPlate plate = m_plate as FenleLinPlate;
            Component wellArray = plate.WellArray;
            int length = wellArray.GetSize();
            // Every well is reset to type 0 and group -1 first, so wells the template does not
            // list end up unassigned instead of keeping stale values.
            for (int i = 0; i < length; ++i)
            {
                Component well = wellArray.GetChild(i);
                (well.GetChildByKey(21) as Leaf).Value = 0;
                (well.GetChildByKey(89) as Leaf).Value = -1;
            }
        }

        /// <summary>
        /// re-load the active flag of the bead in plate's BeadInfoArray
        /// with the data set in the template Root obj
        /// </summary>
        /// <returns></returns>
        protected bool ReloadBeadInfoArray()
        {
            FenleLinPlate plate = m_plate as FenleLinPlate;
            Component root = m_builder.GetRoot();

            // get the 2 BeadInfoArray, and build a dic from root's BeadInfoArray
            // with BEAD_NAME as its key
            Component targetArray = plate.BeadInfoArray;
            Component sourceArray = ((FenleLinPlate)root).BeadInfoArray;
            Dictionary<string, bool> name2Active = new Dictionary<string, bool>();
            for (int i = 0; i < sourceArray.GetSize(); ++i)
            {
                // if active, add it in 
                if ((int)(sourceArray.GetChild(i).GetChildByKey(2097185) as Leaf).Value == 1)
                {
                    // Add throws if two active template beads share a name, which aborts the load.
                    name2Active.Add(
                        (string)(sourceArray.GetChild(i).GetChildByKey(18) as Leaf).Value,
                        true
                    );
                }
            }

            // go over the target array, if the bead name in the name2Active
            // set ACTIVE to 1
            for (int i = 0; i < targetArray.GetSize(); ++i)
            {
                // Every target entry is checked by name; when the template has no active bead
                // there is nothing to match, so the loop stops.
                if (name2Active.Count == 0)
                    break;
                // Matching is by bead name (key 18), not by position. Beads missing from the
                // template keep their current active flag, because this loop only ever sets it to
                // 1.
                if (name2Active.ContainsKey((string)(targetArray.GetChild(i).GetChildByKey(18) as Leaf).Value))
                {
                    (targetArray.GetChild(i).GetChildByKey(2097185) as Leaf).Value = 1;
                }
            }

            return true;
        }



        /// <summary>
        /// Add Grp Type array to plate and taget grp well array
        /// </summary>
        /// <returns></returns>
        protected bool AddGrpTypeArray()
        {
            FenleLinPlate plate = m_plate as FenleLinPlate;
            Component root = m_builder.GetRoot();

            // get grp type setting from the setting Array
            Component newGrpTypeComp = root.GetChildByKey(81);
            if (newGrpTypeComp == null)
            {
                // A template without a group-type array leaves the plate's wells as CleanWellArray
                // left them and reports failure; ReloadBeadInfoArray still runs afterwards.
                return false;
            }

            // get plate's GRPTYPE array
            Component targetGrpTypeComp = plate.GetChildByKey(81);
            // The plate's existing group-type array is replaced outright, not merged, and the
            // template's component object itself is moved into the plate rather than a copy.
            plate.RemoveChild(targetGrpTypeComp);

            // insert new comp  into plate -- insert before BeadInfoArray
            plate.InsertChild(2, newGrpTypeComp);

            // loop and assign Type and Bkgrp to target wells
            bool flag = true;
            for (int i = 0; i < newGrpTypeComp.GetSize(); ++i)
            {
                Component grpTypeGrp = newGrpTypeComp.GetChild(i);
                int grpType = Convert.ToInt32((grpTypeGrp.GetChildByKey(83) as Leaf).Value);
                Component grpIdGrp = grpTypeGrp.GetChildByKey(85);
                for (int j = 0; j < grpIdGrp.GetSize(); ++j)
                {
                    Component idComp = grpIdGrp.GetChild(j);
                    int grpID = Convert.ToInt32((idComp.GetChildByKey(89) as Leaf).Value);
                    Component wellArrayComp = idComp.GetChildByKey(90);
                    for (int k = 0; k < wellArrayComp.GetSize(); ++k)
                    {
                        Component wellComp = wellArrayComp.GetChild(k);
                        int wellIdx = Convert.ToInt32((wellComp as Leaf).Value);

                        Component well = plate.GetWell(wellIdx);
                        if (well == null)
                        {
                            // A well index the plate cannot resolve makes the load partial: it is
                            // pruned from the inserted template layout and the method returns
                            // false, but loading continues.
                            flag = false;
                            wellArrayComp.RemoveChild(wellComp);
                            // Removing the current child shifts later ones down by one, so k is
                            // stepped back to visit the element that now sits at this index.
                            --k;
                            // A group id left with no wells is dropped from the template, and j is
                            // stepped back the same way so the next id is not skipped.
                            if (wellArrayComp.GetSize() == 0)
                            {
                                grpIdGrp.RemoveChild(idComp);
                                --j;
                            }
                            continue;
                        }
                        (well.GetChildByKey(21) as Leaf).Value = grpType;
                        (well.GetChildByKey(89) as Leaf).Value = grpID;
                    }
                }
            }
            return flag;
        }

    }
}
