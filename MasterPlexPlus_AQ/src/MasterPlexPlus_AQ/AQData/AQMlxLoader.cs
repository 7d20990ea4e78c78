/*
 * Loads a saved plate into the builder's component tree through the base XML loader, then reworks
 * it in a fixed order. First, each standard series element is relinked with its well's per-bead
 * leaves. Next, any missing settings get defaults. Last, standard attributes without a standard
 * type are converted and the identifier groups are rebuilt from the standards' Y levels. The
 * instance steps read the plate from the builder's root, so they depend on the base load having
 * set it. Rebuilt groups write the well type, group id and concentration-number leaf back into
 * each standard well.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using FactoryProduct;
using FactoryProduct.FenleLinData;

namespace MasterPlexPlus_AQ.AQData
{
    /// <summary>
    /// Loads a saved plate file, links standards to well data, and fills in settings that older
    /// files may lack.
    /// </summary>
    class AQMlxLoader : FenleLinXmlLoader
    {
        /// <summary>
        /// Both constructors only forward to the base loader: one takes a name, the other an
        /// already parsed XmlDocument, and the builder and rootKey are passed on unchanged.
        /// </summary>
        public AQMlxLoader(String name, CMDBuilder builder, int rootKey)
            : base(name, builder, rootKey) { }

        public AQMlxLoader(XmlDocument xmldoc, CMDBuilder builder, int rootKey)
            : base(xmldoc, builder, rootKey) { }

        /// <summary>
        /// ShareComponents runs only when the base load succeeded; defaults and standard conversion
        /// always run.
        /// </summary>
        public override bool BuildObject()
        {
            bool valid = base.BuildObject();
            valid = valid && ShareComponents();
            // This and the next step run even when valid is false, so they act on whatever root
            // the base load left behind.
            BuildNewComs();
            // Unlike the other steps, this call casts the root and the builder directly, so it
            // expects a FenleLinPlate and an AQPlateBuilder rather than returning early on another
            // type.
            UpdateNewStandards((FenleLinPlate)m_builder.GetRoot(), (AQPlateBuilder)m_builder);

            // Only the base load and the sharing step decide the result; default filling and
            // standard conversion never change it.
            return valid;
        }

        /// <summary>
        /// Same linking as in the template loader: the element's X, concentration, mean, deviation
        /// and count leaves come from the well, and the well takes the element's Y leaf.
        /// </summary>
        protected bool ShareComponents()
        {
            // The as-cast gives null for a root of another type, which is reported as a failed
            // load.
            FenleLinPlate plate = m_builder.GetRoot() as FenleLinPlate;
            if (plate == null)
            {
                return false;
            }
            // Loops run bead, then standard attribute, then series element; each element names its
            // well by WellID, and that well's regular-well info is indexed by the same numBead, so
            // bead order must match the per-bead order inside every well.
            int beads = plate.BeadInfoArray.GetSize();
            for (int numBead = 0; numBead < beads; numBead++)
            {
                Component stdgrpAttrArray = plate.BeadInfoArray.GetChild(numBead).GetChildByKey(MLxKeys.MLX_STD_ATTRIBUTE_ARRAY);
                for (int Gid = 0; Gid < stdgrpAttrArray.GetSize(); Gid++)
                {
                    Component stdattr = stdgrpAttrArray.GetChild(Gid).GetChildByKey(MLxKeys.MLX_STD_GROUP_ARRAY);
                    for (int elemId = 0; elemId < stdattr.GetSize(); elemId++)
                    {
                        // A child that is not a FenleLinSeriesElement becomes null here, and
                        // reading WellID on it throws NullReferenceException.
                        FenleLinSeriesElement elem = stdattr.GetChild(elemId) as FenleLinSeriesElement;
                        int wellId = elem.WellID;
                        // bcom is the entry for this bead inside the referenced well; every leaf
                        // read below comes from it.
                        Component bcom = plate.GetWell(wellId).GetChildByKey(MLxKeys.MLX_REGULARWELL_INFO).GetChild(numBead);
                        Component ncom = bcom.GetChildByKey(MLxKeys.MLX_TREATEDCNCTRN);
                        Component tcom = bcom.GetChildByKey(MLxKeys.MLX_YVALUE);
                        Component cvcom = bcom.GetChildByKey(MLxKeys.MLX_GATECOUNT);
                        Component ccom = bcom.GetChildByKey(MLxKeys.MLX_XVALUE);
                        Component eldcom = bcom.GetChildByKey(MLxKeys.MLX_PLATEMEAN);
                        Component vcom = bcom.GetChildByKey(MLxKeys.MLX_STDDEVIATION);
                        Component ptncom = bcom.GetChildByKey(MLxKeys.MLX_LOWCONC_COUNT);
                        Component mfgcom = bcom.GetChildByKey(MLxKeys.MLX_MARKERCOUNT);

                        // Each of the next seven blocks has the same shape: the element's existing
                        // leaf for a key is removed first so the element does not hold two
                        // children with that key, then the well's leaf is added in its place.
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

                        // The direction reverses for Y: the element's Y leaf stays on the element
                        // and is also added to the well, and the well's old Y leaf is removed only
                        // if one existed.
                        lcom = elem.GetChildByKey(MLxKeys.MLX_YVALUE);
                        if (tcom != null)
                        {
                            bcom.RemoveChild(tcom);
                        }
                        bcom.AddChild(lcom);
                    }
                }
            }

            // Returns true whenever the root is a plate; a missing array or well along the way
            // throws rather than returning false.
            return true;
        }

        /// <summary>
        /// Adds defaults for each missing setting: assay low/high 0, units "MFI", operator "&lt;",
        /// value 0.0; empty correction factor and plate groups, pass/fail ratio 0, and per-well
        /// concentration 0. Existing values are kept.
        /// </summary>
        protected void BuildNewComs()
        {
            FenleLinPlate plate = m_builder.GetRoot() as FenleLinPlate;
            if (plate == null)
            {
                return;
            }

            // MLX_SETUPPARAMETERS must exist, since it is used here without a null check.
            Component vtAttr = plate.GetChildByKey(MLxKeys.MLX_SETUPPARAMETERS).GetChildByKey(MLxKeys.MLX_VT);
            // Without an MLX_VT node, none of the five assay defaults are added; the rest of the
            // method still runs.
            if (vtAttr != null)
            {
                Component com = vtAttr.GetChildByKey(MLxKeys.MLX_ASSAY_LOW);
                if (com == null)
                {
                    // Each default is built and attached only when its key is absent, so loading
                    // an already complete file adds nothing and repeated loads do not duplicate
                    // leaves.
                    m_builder.AttachComponent(vtAttr, m_builder.BuildComponent(MLxKeys.MLX_ASSAY_LOW, (int)(0)));
                }
                com = vtAttr.GetChildByKey(MLxKeys.MLX_ASSAY_HIGH);
                if (com == null)
                {
                    m_builder.AttachComponent(vtAttr, m_builder.BuildComponent(MLxKeys.MLX_ASSAY_HIGH, (int)(0)));
                }
                com = vtAttr.GetChildByKey(MLxKeys.MLX_ASSAY_UNITS);
                if (com == null)
                {
                    m_builder.AttachComponent(vtAttr, m_builder.BuildComponent(MLxKeys.MLX_ASSAY_UNITS, "MFI"));
                }
                com = vtAttr.GetChildByKey(MLxKeys.MLX_ASSAY_OPERATOR);
                if (com == null)
                {
                    m_builder.AttachComponent(vtAttr, m_builder.BuildComponent(MLxKeys.MLX_ASSAY_OPERATOR, "<"));
                }
                com = vtAttr.GetChildByKey(MLxKeys.MLX_ASSAY_VALUE);
                if (com == null)
                {
                    m_builder.AttachComponent(vtAttr, m_builder.BuildComponent(MLxKeys.MLX_ASSAY_VALUE, 0.0));
                }
            }

            // Besides the defaults listed above, every standard data attribute of every bead gets
            // a dilution of 0 when it has none.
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
                        m_builder.AttachComponent(attr, m_builder.BuildComponent(MLxKeys.MLX_STAND_DILUTION, (double)(0)));
                    }
                }
            }

            // Same setup-parameters node read at the start of the method, here looked up again for
            // the plate-level defaults.
            Component plateMatchers = plate.GetChildByKey(MLxKeys.MLX_SETUPPARAMETERS);
            Component com1 = plateMatchers.GetChildByKey(MLxKeys.MLX_CORR_FACTOR);
            if (com1 == null)
            {
                com1 = m_builder.AttachComponent(plateMatchers, m_builder.BuildComponent(MLxKeys.MLX_CORR_FACTOR, (string)(""))); 
            }
            com1 = plateMatchers.GetChildByKey(MLxKeys.MLX_PLATE_GROUP1);
            if (com1 == null)
            {
                com1 = m_builder.AttachComponent(plateMatchers, m_builder.BuildComponent(MLxKeys.MLX_PLATE_GROUP1, (string)(""))); 
            }
            com1 = plateMatchers.GetChildByKey(MLxKeys.MLX_PLATE_GROUP2);
            if (com1 == null)
            {
                com1 = m_builder.AttachComponent(plateMatchers, m_builder.BuildComponent(MLxKeys.MLX_PLATE_GROUP2, (string)(""))); 
            }
            com1 = plateMatchers.GetChildByKey(MLxKeys.MLX_PASSFAIL_RATIO);
            if (com1 == null)
            {
                com1 = m_builder.AttachComponent(plateMatchers, m_builder.BuildComponent(MLxKeys.MLX_PASSFAIL_RATIO, (int)(0)));
            }

            // The concentration default is applied per entry under each well's regular-well info
            // (one entry per bead, as indexed in ShareComponents), not on the well node itself.
            Component grptArray = plate.WellArray;
            for (int k = 0; k < grptArray.GetSize(); k++)
            {
                Component concArray = grptArray.GetChild(k).GetChildByKey(MLxKeys.MLX_REGULARWELL_INFO);
                for (int c = 0; c < concArray.GetSize(); c++)
                {
                    Component tmp = concArray.GetChild(c);
                    com1 = tmp.GetChildByKey(MLxKeys.MLX_CONCENTRAION);
                    if (com1 == null)
                    {
                        com1 = m_builder.AttachComponent(tmp, m_builder.BuildComponent(MLxKeys.MLX_CONCENTRAION, (double)(0)));
                    }
                }
            }
        }

        /// <summary>
        /// Converts standard attributes that have no MLX_STANDARD_TYPE; group rebuilding runs only
        /// when at least one attribute was converted, so already converted plates keep their
        /// groups.
        /// </summary>
        public static void UpdateNewStandards(FenleLinPlate _plate, AQPlateBuilder _builder)
        {
            // Set once any attribute is converted; a plate whose attributes all carry a standard
            // type leaves its groups untouched.
            bool needsUpdate = false;
            Component _conArray = _plate.BeadInfoArray;
            for (int i = 0; i < _conArray.GetSize(); i++)
            {
                Component sgrp = _conArray.GetChild(i).GetChildByKey(MLxKeys.MLX_STD_ATTRIBUTE_ARRAY);
                for (int j = 0; j < sgrp.GetSize(); j++)
                {
                    Component _stddataAttr = sgrp.GetChild(j).GetChildByKey(MLxKeys.MLX_STD_DATA_ATTRIBUTE);

                    // Absence of MLX_STANDARD_TYPE is the only test for the old format, so an
                    // attribute converted on an earlier load is skipped.
                    if (_stddataAttr.GetChildByKey(MLxKeys.MLX_STANDARD_TYPE) == null)
                    {
                        // Even one unconverted attribute on any bead triggers a rebuild of the
                        // groups for all beads, because UpdateStandardGrps clears the whole group
                        // list.
                        UpdateStandardAttr(_stddataAttr, _builder);
                        needsUpdate = true;
                    }
                }
            }
            if (needsUpdate)
            {
                UpdateStandardGrps(_plate, _builder);
            }
        }

        /// <summary>
        /// The old MLX_GROUP_SELECTION value becomes the curve id, e.g. 0 gives type 0, label
        /// "Std1" and that curve's color; the old leaf is then removed.
        /// </summary>
        private static void UpdateStandardAttr(Component _stddataAttr, AQPlateBuilder _builder)
        {
            Component dilCom = _stddataAttr.GetChildByKey(MLxKeys.MLX_GROUP_SELECTION);
            // The cast and Convert.ToInt32 need the old group-selection leaf to exist and hold an
            // integer-convertible value; otherwise this throws.
            int _curveid = Convert.ToInt32(((Leaf)dilCom).Value);

            // Labels are 1-based while curve ids are 0-based, e.g. curve id 2 gives "Std3".
            string label = String.Format("Std{0}", _curveid+1);
            int colorVal = _builder.GetCurveColor(_curveid);

            _builder.AttachComponent(_stddataAttr, _builder.BuildComponent(MLxKeys.MLX_STANDARD_TYPE, _curveid));
            _builder.AttachComponent(_stddataAttr, _builder.BuildComponent(MLxKeys.MLX_STAND_LABEL, label));
            _builder.AttachComponent(_stddataAttr, _builder.BuildComponent(MLxKeys.MLX_STAND_COLOR, colorVal));
            // Removing the old leaf after the three new ones are attached leaves the attribute in
            // the new format, so the check in UpdateNewStandards skips it next time.
            _stddataAttr.RemoveChild(dilCom);
        }

        /// <summary>
        /// Clears all identifier groups and makes one group per distinct Y level of each curve. A
        /// curve id already handled on an earlier bead is skipped, so the first bead's layout
        /// defines the groups.
        /// </summary>
        private static void UpdateStandardGrps(FenleLinPlate _plate, AQPlateBuilder _builder)
        {
            // Clear removes every group in the identifier list, not only standard ones, before the
            // standard groups are recreated.
            Component grpAttrArray = _plate.GetChildByKey(MLxKeys.MLX_IDENTIFIERGROUP).GetChildByKey(MLxKeys.MLX_GRP_LIST_ARRAY);
            grpAttrArray.Clear();

            // Curve ids already turned into groups; this makes each curve's groups come from the
            // first bead that uses it.
            List<int> curves = new List<int>();

            //Standard group
            Component _conArray = _plate.BeadInfoArray;
            for (int i = 0; i < _conArray.GetSize(); i++)
            {
                Component sgrp = _conArray.GetChild(i).GetChildByKey(MLxKeys.MLX_STD_ATTRIBUTE_ARRAY);
                for (int j = 0; j < sgrp.GetSize(); j++)
                {
                    Component _stddataAttr = sgrp.GetChild(j);
                    // The curve id is read from this child's standard-type leaf; a missing leaf
                    // throws here.
                    int _curveid = Convert.ToInt32(((Leaf)_stddataAttr.GetChildByKey(MLxKeys.MLX_STANDARD_TYPE)).Value);
                    if (curves.Contains(_curveid))
                    {
                        continue;
                    }
                    curves.Add(_curveid);
                    Component _stdAttr = _stddataAttr.GetChildByKey(MLxKeys.MLX_STD_GROUP_ARRAY);
                    List<FenleLinSeriesElement> slist = new List<FenleLinSeriesElement>();
                    // The group array's children are copied into a list so they can be sorted
                    // without reordering the plate tree.
                    for (int k = 0; k < _stdAttr.GetSize(); k++)
                    {
                        slist.Add(_stdAttr.GetChild(k) as FenleLinSeriesElement);
                    }
                    slist.Sort(new SeriesElemComparer());
                    // Reversed so levels come highest Y first and groups are created in descending
                    // order.
                    slist.Reverse();
                    List<Component> _wlist = new List<Component>();
                    // The starting value of -1 never matters, because the count check below skips
                    // the first element.
                    double prev_values = -1;
                    for (int k = 0; k < slist.Count; k++)
                    {
                        FenleLinSeriesElement child = slist[k];
                        // Trace: Y values 100, 100, 50, 10 after reversing give groups {w1, w2},
                        // {w3}, {w4}. The comparison is exact, so Y values that differ only
                        // slightly still form separate levels.
                        double yValue = Convert.ToDouble(((Leaf)child.GetChildByKey(MLxKeys.MLX_YVALUE)).Value);
                        // A change of Y closes the wells gathered so far into one group; the count
                        // check stops an empty group for the first element.
                        if (yValue != prev_values && _wlist.Count > 0)
                        {
                            //make standard group for a concentration
                            CreateAStdGroup(_wlist, _curveid, _plate, _builder);
                            _wlist.Clear();
                        }
                        // Wells are gathered as well components, not series elements, because the
                        // group records well data.
                        Component _wellComponent = _plate.GetWell(child.WellID);
                        _wlist.Add(_wellComponent);
                        prev_values = yValue;
                    }
                    // The last run of equal Y values has no following change to close it, so it is
                    // flushed here.
                    if (_wlist.Count > 0)
                    {
                        CreateAStdGroup(_wlist, _curveid, _plate, _builder);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one group for these wells. The name keeps the last three characters of the
        /// generated name, e.g. "...012" for curve 0 gives "Std1_012"; a name shorter than three
        /// characters makes Substring throw.
        /// </summary>
        private static Component CreateAStdGroup(List<Component> _wlist, int _curveid, FenleLinPlate _plate, AQPlateBuilder _builder)
        {
            // The builder makes a new identifier group on the plate with a generated name and
            // selection id, which are read back below.
            Component gtype = _builder.BuildAGroup(_plate, MLxKeys.MLX_IDENTIFIERGROUP);
            Component groupCom = gtype.GetChildByKey(MLxKeys.MLX_GRP_NAME);
            Leaf groupAttr = (Leaf)groupCom;
            string str = groupAttr.Value.ToString();
            groupAttr.Value = String.Format("Std{0}_{1}", _curveid + 1, str.Substring(str.Length - 3));
            // gid is this new group's own selection id, parsed from its string form, and is
            // written into each well so the well points at this group.
            int gid = int.Parse(((Leaf)gtype.GetChildByKey(MLxKeys.MLX_GROUP_SELECTION)).Value.ToString());
            ((Leaf)gtype.GetChildByKey(MLxKeys.MLX_STD_LEVEL)).Value = _curveid;
            Component grpidArray = gtype.GetChildByKey(MLxKeys.MLX_GRP_ID_ARRAY);
            foreach (Component _well in _wlist)
            {
                ((Leaf)_well.GetChildByKey(MLxKeys.MLX_WELL_TYPE)).Value = MLxWellType.wtStandard;
                ((Leaf)_well.GetChildByKey(MLxKeys.MLX_GROUP_SELECTION)).Value = gid;
                Component wid_ = _well.GetChildByKey(MLxKeys.MLX_CONCENTRATION_NO);
                // The well's own concentration-number leaf is attached, not a copy, so the group
                // id array shares it with the well.
                _builder.AttachComponent(grpidArray, wid_);
            }
            return gtype;
        }
    }
}
