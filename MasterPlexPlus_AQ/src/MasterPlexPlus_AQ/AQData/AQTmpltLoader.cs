/*
 * Loads a template document into a component tree with the base XML loader and merges it into the
 * plate passed to the constructor. The plate's wells get their types, group selections and
 * multipliers from the loaded tree, and its group-type array is replaced by the loaded one. Each
 * bead gets a standard attribute array taken from the loaded tree, with points on absent wells
 * pruned. ShareComponents then links each standard point with its well by exchanging leaf
 * components, so later reads of a point see the well's measured values. The loaded tree's standard
 * attributes gain a zero dilution leaf where one is missing.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using FactoryProduct;
using FactoryProduct.FenleLinData;

namespace MasterPlexPlus_AQ.AQData
{
    class AQTmpltLoader : FenleLinXmlLoader
    {
        /// <summary>
        /// The plate that receives the template settings, as opposed to m_builder's root, which is
        /// the tree just loaded from XML.
        /// </summary>
        Component m_plate = null;
        public AQTmpltLoader(String name, CMDBuilder builder, int rootKey, Component plate)
            : base(name, builder, rootKey) 
        {
            m_plate = plate;
        }
        public AQTmpltLoader(XmlDocument xmldoc, CMDBuilder builder, int rootKey, Component plate)
            : base(xmldoc, builder, rootKey)
        {
            m_plate = plate;
        }

        /// <summary>
        /// Returns false when any group ID, bead count or plate check fails, but the remaining
        /// merge steps still run. It throws if the base loader cannot build the tree at all.
        /// </summary>
        public override bool BuildObject()
        {
            bool valid = true;

            if (base.BuildObject())
            {
                UpdateWellArray();
                // The first step sets valid outright, and each later step can only turn it false,
                // never back to true.
                valid = AddGrpTypeArray();
                valid = (AddLocalStdArray()) ? valid : false;
                valid = (ShareComponents()) ? valid : false;
                BuildNewComs();
                // Runs last, after the bead standard arrays and shared components are in place on
                // the plate.
                AQMlxLoader.UpdateNewStandards((FenleLinPlate)m_plate, (AQPlateBuilder)m_builder);
            }
            else
            {
                throw new Exception("Failed to load the template! ");
            }

            return valid;
        }

        /// <summary>
        /// Clears every plate well to type 0 and group selection -1 so that only the group
        /// assignments added later take effect.
        /// </summary>
        protected void UpdateWellArray()
        {
            FenleLinPlate finalPlate = m_builder.GetRoot() as FenleLinPlate;

            bool hasFinalPlate = (finalPlate.WellArray != null);

            FenleLinPlate tmplPlate = m_plate as FenleLinPlate;
            Component wellArray = tmplPlate.WellArray;

            int size = wellArray.GetSize();
            for (int i = 0; i < size; i++)
            {
                Component well = wellArray.GetChild(i);
                ((Leaf)well.GetChildByKey(MLxKeys.MLX_WELL_TYPE)).Value = 0;
                ((Leaf)well.GetChildByKey(MLxKeys.MLX_GROUP_SELECTION)).Value = -1;
                if (hasFinalPlate)
                {
                    // When the loaded tree has wells, each plate well takes the multiplier of the
                    // loaded well with the same concentration number, or 1 if there is no such
                    // well. Without loaded wells the multiplier is left unchanged.
                    double res = 1;
                    int CNCTR_NO = Convert.ToInt32(((Leaf)well.GetChildByKey(MLxKeys.MLX_CONCENTRATION_NO)).Value);
                    Component fwell = finalPlate.GetWell(CNCTR_NO);
                    if (fwell != null)
                    {
                        res = Convert.ToDouble(((Leaf)fwell.GetChildByKey(MLxKeys.MLX_MULTIPLIER)).Value);
                    }
                    ((Leaf)well.GetChildByKey(MLxKeys.MLX_MULTIPLIER)).Value = res;
                }
            }
        }

        /// <summary>
        /// Puts the loaded group-type array into the plate at child position 2 in place of the
        /// plate's own. Every listed well then has its type set to the group-type number and its
        /// group selection set to the list's group number.
        /// </summary>
        protected bool AddGrpTypeArray()
        {
            FenleLinPlate plate = m_plate as FenleLinPlate;
            Component tmpl = m_builder.GetRoot();

            Component tgrpArray = tmpl.GetChildByKey(MLxKeys.MLX_GROUPTYPE_ARRAY);
            if (tgrpArray == null)
            {
                return false;
            }
            Component ngrpArray = plate.GetChildByKey(MLxKeys.MLX_GROUPTYPE_ARRAY);
            plate.RemoveChild(ngrpArray);
            plate.InsertChild(2, tgrpArray);

            bool valid = true;
            for (int j = 0; j < tgrpArray.GetSize(); j++)
            {
                Component tgrpType = tgrpArray.GetChild(j);
                int gtGroupNumber = Convert.ToInt32(((Leaf)tgrpType.GetChildByKey(MLxKeys.MLX_GROUPTYPE_NUMBER)).Value);

                Component tgrpListArray = tgrpType.GetChildByKey(MLxKeys.MLX_GRP_LIST_ARRAY);
                for (int k = 0; k < tgrpListArray.GetSize(); k++)
                {
                    Component tgrpList = tgrpListArray.GetChild(k);
                    int glngrpNo = Convert.ToInt32(((Leaf)tgrpList.GetChildByKey(MLxKeys.MLX_GROUP_SELECTION)).Value);

                    Component tgrpIDArray = tgrpList.GetChildByKey(MLxKeys.MLX_GRP_ID_ARRAY);
                    for (int i = 0; i < tgrpIDArray.GetSize(); i++)
                    {
                        Component tgrpID = tgrpIDArray.GetChild(i);
                        int CNCTR_NO = Convert.ToInt32(((Leaf)tgrpID).Value);
                        Component fwell = plate.GetWell(CNCTR_NO);
                        // An ID naming a well the plate lacks is dropped and makes the result
                        // false. The index steps back so the next ID is not skipped, and a list
                        // left with no IDs is removed as well.
                        if (fwell == null)
                        {
                            valid = false;
                            tgrpIDArray.RemoveChild(tgrpID);
                            i--;
                            if (tgrpIDArray.GetSize() == 0)
                            {
                                tgrpListArray.RemoveChild(tgrpList);
                                k--;
                            }
                            continue;
                        }
                        ((Leaf)fwell.GetChildByKey(MLxKeys.MLX_WELL_TYPE)).Value = gtGroupNumber;
                        ((Leaf)fwell.GetChildByKey(MLxKeys.MLX_GROUP_SELECTION)).Value = glngrpNo;
                    }
                }
            }
            return valid;
        }

        /// <summary>
        /// Replaces each plate bead's standard attribute array with one from the loaded
        /// MLX_LOCAL_STD_ARRAY, keeping only points whose wells exist on the plate. A difference in
        /// bead counts makes the result false but the merge still proceeds.
        /// </summary>
        protected bool AddLocalStdArray()
        {
            bool valid = true;

            FenleLinPlate plate = m_plate as FenleLinPlate;
            Component tmpl = m_builder.GetRoot();

            Component stdArray = tmpl.GetChildByKey(MLxKeys.MLX_LOCAL_STD_ARRAY);
            Component beadlist = plate.BeadInfoArray;

            if (stdArray != null)
            {
                int beadCnt1 = beadlist.GetSize();
                int beadCnt2 = stdArray.GetSize();
                if (beadCnt1 != beadCnt2)
                {
                    valid = false;
                }
                // Maps bead names to BeadId for lookup. Two loaded entries with the same name make
                // Dictionary.Add throw.
                Dictionary<string, int> beadNameIds = new Dictionary<string, int>();
                for (int i = 0; i < beadCnt2; i++)
                {
                    FenleLinBeadInfo beadInfo = stdArray.GetChild(i) as FenleLinBeadInfo;
                    if (beadInfo != null && !String.IsNullOrEmpty(beadInfo.BeadName))
                    {
                        beadNameIds.Add(beadInfo.BeadName, beadInfo.BeadId);
                    }
                }

                Component stdAttrArray = null;
                for (int beadIndex = 0; beadIndex < beadCnt1; beadIndex++)
                {
                    FenleLinBeadInfo beadInfo1 = beadlist.GetChild(beadIndex) as FenleLinBeadInfo;
                    Component oldStdArray = beadInfo1.GetChildByKey(MLxKeys.MLX_STD_ATTRIBUTE_ARRAY);

                    // A bead found by name uses its BeadId as the index into the loaded array, and
                    // otherwise keeps its own position. For plate beads A, B, C, a two-entry
                    // loaded array and A mapped to 1, both A and B use entry 1. C, at index 2,
                    // falls past the end and gets a clone of entry 1's array.
                    int beadIndex2 = beadIndex;
                    if (beadNameIds.ContainsKey(beadInfo1.BeadName))
                    {
                        beadIndex2 = beadNameIds[beadInfo1.BeadName];
                    }

                    // With no template entry for this bead, the attribute array taken for the
                    // previous bead is cloned; before the first entry the bead keeps its own.
                    if (beadIndex2 < beadCnt2)
                    {
                        // Points on absent wells are removed, and an attribute whose group empties
                        // is removed too. Both indices step back so no sibling is skipped.
                        stdAttrArray = stdArray.GetChild(beadIndex2).GetChildByKey(MLxKeys.MLX_STD_ATTRIBUTE_ARRAY);
                        for (int attId = 0; attId < stdAttrArray.GetSize(); attId++)
                        {
                            Component attr = stdAttrArray.GetChild(attId);
                            Component sgroup = attr.GetChildByKey(MLxKeys.MLX_STD_GROUP_ARRAY);
                            for (int gid = 0; gid < sgroup.GetSize(); gid++)
                            {
                                FenleLinSeriesElement elem = sgroup.GetChild(gid) as FenleLinSeriesElement;
                                int wellid = elem.WellID;
                                if (plate.GetWell(wellid) == null)
                                {
                                    sgroup.RemoveChild(elem);
                                    gid--;
                                    if (sgroup.GetSize() == 0)
                                    {
                                        stdAttrArray.RemoveChild(attr);
                                        attId--;
                                    }
                                    continue;
                                }
                            }
                        }
                    }
                    else if (stdAttrArray == null)
                    {
                        continue;
                    }
                    else
                    {
                        stdAttrArray = stdAttrArray.Clone(m_builder);
                    }
                    // The bead's previous array is removed before the new one is added, so the
                    // bead is left with a single MLX_STD_ATTRIBUTE_ARRAY.
                    if (oldStdArray != null)
                    {
                        beadInfo1.RemoveChild(oldStdArray);
                    }
                    beadInfo1.AddChild(stdAttrArray);
                } 
            }

            return valid;
        }

        /// <summary>
        /// For every standard point of every bead, swaps leaf components with the matching per-bead
        /// entry of the point's well. It returns false only when m_plate is not a FenleLinPlate.
        /// </summary>
        protected bool ShareComponents()
        {
            FenleLinPlate plate = m_plate as FenleLinPlate;
            if (plate == null)
            {
                return false;
            }
            int beads = plate.BeadInfoArray.GetSize();
            for (int numBead = 0; numBead < beads; numBead++)
            {
                Component stdgrpAttrArray = plate.BeadInfoArray.GetChild(numBead).GetChildByKey(MLxKeys.MLX_STD_ATTRIBUTE_ARRAY);
                for (int Gid = 0; Gid < stdgrpAttrArray.GetSize(); Gid++)
                {
                    Component stdattr = stdgrpAttrArray.GetChild(Gid).GetChildByKey(MLxKeys.MLX_STD_GROUP_ARRAY);
                    for (int elemId = 0; elemId < stdattr.GetSize(); elemId++)
                    {
                        FenleLinSeriesElement elem = stdattr.GetChild(elemId) as FenleLinSeriesElement;
                        int wellId = elem.WellID;
                        // Relies on AddLocalStdArray having pruned points whose wells are absent,
                        // because GetWell is dereferenced here without a null check. The bead's
                        // entry is taken at the same index as the bead.
                        Component bcom = plate.GetWell(wellId).GetChildByKey(MLxKeys.MLX_REGULARWELL_INFO).GetChild(numBead);
                        Component ncom = bcom.GetChildByKey(MLxKeys.MLX_TREATEDCNCTRN);
                        Component tcom = bcom.GetChildByKey(MLxKeys.MLX_YVALUE);
                        Component cvcom = bcom.GetChildByKey(MLxKeys.MLX_GATECOUNT);
                        Component ccom = bcom.GetChildByKey(MLxKeys.MLX_XVALUE);
                        Component eldcom = bcom.GetChildByKey(MLxKeys.MLX_PLATEMEAN);
                        Component vcom = bcom.GetChildByKey(MLxKeys.MLX_STDDEVIATION);
                        Component ptncom = bcom.GetChildByKey(MLxKeys.MLX_LOWCONC_COUNT);
                        Component mfgcom = bcom.GetChildByKey(MLxKeys.MLX_MARKERCOUNT);

                        // Each of the seven measured leaves on the point is replaced by the well's
                        // own component, so the point and the well refer to one shared object for
                        // that value.
                        Component lcom = elem.GetChildByKey(MLxKeys.MLX_XVALUE);
                        if (lcom != null)
                        {
                            elem.RemoveChild(lcom);
                        }
                        elem.AddChild(ccom);

                        lcom = elem.GetChildByKey(MLxKeys.MLX_TREATEDCNCTRN);
                        if (lcom != null)
                        {
                            elem.RemoveChild(lcom);
                        }
                        elem.AddChild(ncom);

                        lcom = elem.GetChildByKey(MLxKeys.MLX_PLATEMEAN);
                        if (lcom != null)
                        {
                            elem.RemoveChild(lcom);
                        }
                        elem.AddChild(eldcom);

                        lcom = elem.GetChildByKey(MLxKeys.MLX_STDDEVIATION);
                        if (lcom != null)
                        {
                            elem.RemoveChild(lcom);
                        }
                        elem.AddChild(vcom);

                        lcom = elem.GetChildByKey(MLxKeys.MLX_GATECOUNT);
                        if (lcom != null)
                        {
                            elem.RemoveChild(lcom);
                        }
                        elem.AddChild(cvcom);

                        lcom = elem.GetChildByKey(MLxKeys.MLX_LOWCONC_COUNT);
                        if (lcom != null)
                        {
                            elem.RemoveChild(lcom);
                        }
                        elem.AddChild(ptncom);

                        lcom = elem.GetChildByKey(MLxKeys.MLX_MARKERCOUNT);
                        if (lcom != null)
                        {
                            elem.RemoveChild(lcom);
                        }
                        elem.AddChild(mfgcom);

                        // In the opposite direction, the well entry's MLX_YVALUE is replaced by
                        // the point's own MLX_YVALUE component.
                        lcom = elem.GetChildByKey(MLxKeys.MLX_YVALUE);
                        if (tcom != null)
                        {
                            bcom.RemoveChild(tcom);
                        }
                        bcom.AddChild(lcom);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Works on the loaded tree's bead list, not on m_plate's. It gives every standard data
        /// attribute an MLX_STAND_DILUTION leaf.
        /// </summary>
        protected void BuildNewComs()
        {
            FenleLinPlate plate = m_builder.GetRoot() as FenleLinPlate;
            if (plate == null)
            {
                return;
            }

            Component beadlist = plate.BeadInfoArray;
            for (int i = 0; i < beadlist.GetSize(); i++)
            {
                Component stdAttrArray = beadlist.GetChild(i).GetChildByKey(MLxKeys.MLX_STD_ATTRIBUTE_ARRAY);
                for (int j = 0; j < stdAttrArray.GetSize(); j++)
                {
                    Component attr = stdAttrArray.GetChild(j).GetChildByKey(MLxKeys.MLX_STD_DATA_ATTRIBUTE);
                    Component com = attr.GetChildByKey(MLxKeys.MLX_STAND_DILUTION);
                    if (com == null)
                    {
                        // A missing dilution is created with value 0, and an existing one is left
                        // as is.
                        m_builder.AttachComponent(attr, m_builder.BuildComponent(MLxKeys.MLX_STAND_DILUTION, (double)(0)));
                    }
                }
            }
        }
    }
}
