/*
 * Computes per-group statistics, per-bead backgrounds and EC values on a plate tree, and keeps
 * groups linked to standard curves as wells are grouped or removed. Groups sit under each group
 * type's Childbeads node and hold their wells' ids under AQ_GWELLS, while standard curves sit
 * under each bead info's AQ_STDDATAS. CalculateBkg writes each bead's BkgValue, which
 * CalculateGroup subtracts when asked, so background should be computed first. CurrentCurveID is
 * the shared state: AddSeriesElements sets it and CreateAGroup reads it to tag new standard
 * groups. CheckGrpLinked and LinkGrp repoint groups whose curve has gone to the first curve of
 * bead 0.
 */
using System;
using System.Collections.Generic;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using MasterPlexPlus_AQ.AQData;
using System.Collections;
namespace MasterPlexPlus_AQ.AQData
{
    internal class AQGroupCalc
    {
        #region members
        /// <summary>
        /// Plate whose tree every method reads and edits in place; set once by the constructor.
        /// </summary>
        protected FenleLinPlate m_plate;
        #endregion

        #region constructor
        public AQGroupCalc(FenleLinPlate plate)
        {
            m_plate = plate;
            // -1 means there is no current curve, so the first AddSeriesElements call builds new
            // standard data.
            CurrentCurveID = -1;
        }
        #endregion

        #region public methods
        /// <summary>
        /// For every group of every group type and every bead, averages the MFI of the group's
        /// non-excluded wells. It then writes the same group mean and standard deviation onto each
        /// of those wells' bead entries, and does the same for MFI1. When subbkg is true, each MFI
        /// has the bead's BkgValue subtracted first, e.g. MFIs 120 and 140 with background 20
        /// average to 110.
        /// </summary>
        public virtual void CalculateGroup(bool subbkg)
        {
            Component grpA = null;
            Component grp = null;
            Component wells = null;
            Component well;
            int bnum = m_plate.BeadInfoArray.GetSize();
            Component grpTypes = m_plate.GroupTypeArray;
            for (int gtypeid = 0, gtypesize = grpTypes.GetSize(); gtypeid < gtypesize; gtypeid++)
            {
                Component gType = grpTypes.GetChild(gtypeid);
                int grpsType = Convert.ToInt32(((Leaf)gType.GetChildByKey((int)AQKeyID.AQ_BEGSEL)
                    .GetChildByKey((int)AQKeyID.AQ_MODE)).Value);       
                grpA = gType.GetChildByKey((int)FenleLinKeyID.Childbeads);
                for (int gid = 0, gsize = grpA.GetSize(); gid < gsize; gid++)
                {
                    grp = grpA.GetChild(gid);
                    wells = grp.GetChildByKey((int)AQKeyID.AQ_GWELLS);
                    // Fresh accumulators per bead keep statistics from mixing across beads; _wlist
                    // collects the included well-beads so results can be written back only after
                    // every well has been added.
                    for (int bid = 0; bid < bnum; bid++)
                    {
                        double bkg = ((FenleLinBeadInfo)m_plate.BeadInfoArray.GetChild(bid)).BkgValue;
                        FenleLinAvgCVCalc _avg = new FenleLinAvgCVCalc();
                        FenleLinAvgCVCalc __avg = new FenleLinAvgCVCalc();
                        List<Component> _wlist = new List<Component>();
                        for (int wid = 0, wsize = wells.GetSize(); wid < wsize; wid++)
                        {
                            well = m_plate.GetWell(Convert.ToInt32(((Leaf)wells.GetChild(wid)).Value));
                            Component wellbead = well.GetChildByKey((int)FenleLinKeyID.Childwellbeads).GetChild(bid);
                            // Excluded well-beads contribute nothing and get all four statistics
                            // zeroed in the else branch.
                            bool isexcluded = Convert.ToInt32(((Leaf)wellbead.GetChildByKey((int)AQKeyID.AQ_EXCLUSION)).Value) != 0;
                            if (!isexcluded)
                            {
                                _wlist.Add(wellbead);
                                Component mfic = wellbead.GetChildByKey((int)FenleLinKeyID.Mfi);
                                if (mfic != null)
                                {
                                    double _mfi = Convert.ToDouble(((Leaf)mfic).Value);
                                    if (subbkg)
                                        _mfi -= bkg;
                                    _avg.AddValues(_mfi);
                                }
                                // MFI1 values only enter the second accumulator when the
                                // AQ_HAS_CHANGE1 leaf holds an empty string.
                                string mfi1 = ((Leaf)wellbead.GetChildByKey((int)AQKeyID.AQ_HAS_CHANGE1)).Value.ToString();
                                if (mfi1 == "")
                                {
                                    Component mfi1c = wellbead.GetChildByKey((int)AQKeyID.AQ_MFI1);
                                    if (mfi1c != null)
                                    {
                                        double _mfi1 = Convert.ToDouble(((Leaf)mfi1c).Value);
                                        __avg.AddValues(_mfi1);
                                    }
                                }
                            }
                            else
                            {
                                ((Leaf)wellbead.GetChildByKey((int)FenleLinKeyID.Avgofmfi)).Value = 0.0;
                                ((Leaf)wellbead.GetChildByKey((int)FenleLinKeyID.Stdvofmfi)).Value = 0.0;
                                ((Leaf)wellbead.GetChildByKey((int)AQKeyID.AQ_AVGOFMFI1)).Value = 0.0;
                                ((Leaf)wellbead.GetChildByKey((int)AQKeyID.AQ_STDVOFMFI1)).Value = 0.0;
                            }
                        }
                        // Statistics are taken once per group and bead, after the well loop, so
                        // every included well receives identical values.
                        _avg.Calculate();
                        __avg.Calculate();
                        double _gavg = _avg.Avg;
                        double _gstd = _avg.Stdv;
                        double __gavg = __avg.Avg;
                        double __gstd = __avg.Stdv;
                        foreach (Component W in _wlist)
                        {
                            ((Leaf)W.GetChildByKey((int)FenleLinKeyID.Avgofmfi)).Value = _gavg;
                            ((Leaf)W.GetChildByKey((int)FenleLinKeyID.Stdvofmfi)).Value = _gstd;
                            ((Leaf)W.GetChildByKey((int)AQKeyID.AQ_AVGOFMFI1)).Value = __gavg;
                            ((Leaf)W.GetChildByKey((int)AQKeyID.AQ_STDVOFMFI1)).Value = __gstd;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sets each bead's BkgValue from the non-excluded MFIs of the first background group's
        /// wells, using the chosen rule. With MFIs 30, 10, 20 the sorted list is 10, 20, 30, giving
        /// 20 for btMean, 30 for btIntMax and 10 for btIntMin. A bead with no usable value gets 0,
        /// and any other BackgroundType leaves BkgValue unchanged.
        /// </summary>
        public virtual void CalculateBkg(BackgroundType bkgtype)
        {
            int nbids = 0;
            int nbwells = 0;
            Component bis = m_plate.BeadInfoArray;
            nbids = bis.GetSize();
            // Only the first group under the background group type is used.
            Component bgrp = m_plate.GroupTypeArray.GetChildByKey((int)AQKeyID.AQ_BKGGRP).GetChildByKey((int)FenleLinKeyID.Childbeads).GetChild(0);
            Component bwells = null;
            // Without a background group nbwells stays 0, so every bead ends with BkgValue 0.
            if (bgrp != null)
            {
                bwells = bgrp.GetChildByKey((int)AQKeyID.AQ_GWELLS);
                nbwells = bwells.GetSize();
            }

            for (int bid = 0; bid < nbids; bid++)
            {
                FenleLinBeadInfo bi = bis.GetChild(bid) as FenleLinBeadInfo;
                System.Collections.Generic.List<double> lst = new System.Collections.Generic.List<double>();
                double n = 0;
                for (int nbw = 0; nbw < nbwells; nbw++)
                {
                    int wid = Convert.ToInt32(((Leaf)bwells.GetChild(nbw)).Value);
                    Component well = m_plate.GetWell(wid);
                    // Well ids that resolve to no well are skipped.
                    if (well != null)
                    {
                        Component wellbead = well.GetChildByKey((int)FenleLinKeyID.Childwellbeads).GetChild(bid);
                        bool isexcluded = Convert.ToInt32(((Leaf)wellbead.GetChildByKey((int)AQKeyID.AQ_EXCLUSION)).Value) != 0;
                        if (!isexcluded)
                        {
                            double mfival = Convert.ToDouble(((Leaf)wellbead.GetChildByKey((int)FenleLinKeyID.Mfi)).Value);
                            n += mfival;
                            lst.Add(mfival);
                        }
                    }
                }
                if (lst.Count > 0)
                {
                    // Sorting puts the minimum at index 0 and the maximum at the last index; the
                    // mean uses the running sum n instead.
                    lst.Sort();
                    if (bkgtype == BackgroundType.btMean)
                        bi.BkgValue = n / lst.Count;
                    else if (bkgtype == BackgroundType.btIntMax)
                        bi.BkgValue = lst[lst.Count - 1];
                    else if (bkgtype == BackgroundType.btIntMin)
                        bi.BkgValue = lst[0];
                }
                else
                {
                    bi.BkgValue = 0;
                }
            }
        }
        /// <summary>
        /// Finds the group whose AQ_GID equals gid under the group type stored on the plate at
        /// grpTypeKey, taking the first match; returns null if that type is absent or no group
        /// matches.
        /// </summary>
        public virtual Component GetGrpById(int grpTypeKey, int gid)
        {
            Component grptype = m_plate.GetChildByKey(grpTypeKey);
            if (grptype == null)
                return null;
            Component selgrp = null;
            Component childbeads = grptype.GetChildByKey((int)FenleLinKeyID.Childbeads);
            for (int j = 0, sizej = childbeads.GetSize(); j < sizej; j++)
            {
                Component gr = childbeads.GetChild(j);
                int idtmp = Convert.ToInt32(((Leaf)gr.GetChildByKey((int)AQKeyID.AQ_GID)).Value);
                if (idtmp == gid)
                {
                    selgrp = gr;
                    break;
                }
            }
            return selgrp;
        }
        /// <summary>
        /// Returns a well's group by mapping its AQ_TYPE to a group-type key and matching its
        /// AQ_GID among that type's groups; a wtUnknown well, or an id matching no group, yields
        /// null.
        /// </summary>
        public virtual Component GetWellGroup(Component well)
        {
            int wellType = int.Parse(((Leaf)well.GetChildByKey((int)AQKeyID.AQ_TYPE)).Value.ToString());
            int wgrpid = int.Parse(((Leaf)well.GetChildByKey((int)AQKeyID.AQ_GID)).Value.ToString());
            if (wellType == (int)MLxWellType.wtUnknown)
            {
                return null;
            }
            AQKeyID grpkey = AQKeyID.AQ_ATTRIBUTES;
            switch ((MLxWellType)wellType)
            {
                case MLxWellType.wtBackground:
                    grpkey = AQKeyID.AQ_BKGGRP;
                    break;
                case MLxWellType.wtControl:
                    grpkey = AQKeyID.AQ_CTLGRP;
                    break;
                case MLxWellType.wtRegression:
                    grpkey = AQKeyID.AQ_REGGRP;
                    break;
                case MLxWellType.wtStandard:
                    grpkey = AQKeyID.AQ_STDGRP;
                    break;
                case MLxWellType.wtUnknown:
                    grpkey = AQKeyID.AQ_UNKGRP;
                    break;
            }
            // Groups are matched by their AQ_GID value, not by their position in the list.
            Component cgrps = m_plate.GroupTypeArray.GetChildByKey((int)grpkey).GetChildByKey((int)FenleLinKeyID.Childbeads);
            for (int i = 0; i < cgrps.GetSize(); i++)
            {
                Component g = cgrps.GetChild(i);
                int gid = int.Parse(((Leaf)g.GetChildByKey((int)AQKeyID.AQ_GID)).Value.ToString());
                if (gid == wgrpid)
                {
                    return g;
                }
            }
            return null;
        }
        /// <summary>
        /// Hands the wells, the standard group and the default equation to the builder's
        /// BuildSeries for this plate.
        /// </summary>
        public virtual void CreateAStdSeries(ArrayList welllist, Component stdgid, FenleLinEquation defaultEq, AQPlateBuilder builder)
        {
            builder.BuildSeries(m_plate, welllist, stdgid, defaultEq);
            builder = null;
        }
        /// <summary>
        /// Curve id that AddSeriesElements fills and CreateAGroup stamps onto new standard groups;
        /// -1 when there is none.
        /// </summary>
        public int CurrentCurveID{get; set;}
        /// <summary>
        /// Adds a series element for each well in welllist to every bead's current curve. If there
        /// is no usable current curve, it first creates one curve per bead, and it returns true
        /// only in that creating case.
        /// </summary>
        public virtual bool AddSeriesElements(ArrayList welllist, FenleLinEquation defaultEq, AQPlateBuilder builder)
        {
            Component cbeadinfo = m_plate.GetChildByKey((int)FenleLinKeyID.Beadinfo);
            int nbeads = cbeadinfo.GetSize();
            bool newcurve = false;
            // The current curve counts as missing when its id is negative or bead 0 has no
            // standard data with that id.
            if (CurrentCurveID < 0 || GetStdDataById(0, CurrentCurveID) == null)
            {
                newcurve = true;
                for (int j = 0; j < nbeads; j++)
                {
                    // Builds one standard data per bead; CurrentCurveID ends up as the id the
                    // builder returned for the last bead.
                    CurrentCurveID = builder.BuildStdData(m_plate, j, defaultEq);
                }
                // After a new curve, background, unknown and control groups whose curve is missing
                // are pointed at bead 0's first curve.
                CheckGrpLinked((int)AQKeyID.AQ_BKGGRP);
                CheckGrpLinked((int)AQKeyID.AQ_UNKGRP);
                CheckGrpLinked((int)AQKeyID.AQ_CTLGRP);
            }
            for (int i = 0; i < nbeads; i++)
            {
                FenleLinBeadInfo beadinfo = cbeadinfo.GetChild(i) as FenleLinBeadInfo;
                int beadid = beadinfo.BeadId;
                Component stddata = GetStdDataById(i, CurrentCurveID);
                // Beads without standard data for the current curve get no elements.
                if (stddata != null)
                {
                    Component stddatas = stddata.GetChildByKey((int)AQKeyID.AQ_STDDATA);
                    foreach (Component well in welllist)
                        builder.BuildASeriesElement(stddatas, beadid, well);
                }
            }
            return newcurve;
        }
        /// <summary>
        /// Linear search of bead _bid's standard datas for one whose AQ_PARAMS/AQ_CURVEID equals
        /// _curveid; returns the first match or null.
        /// </summary>
        public Component GetStdDataById(int _bid, int _curveid)
        {
            Component standarddatas = m_plate.BeadInfoArray.GetChild(_bid).GetChildByKey((int)AQKeyID.AQ_STDDATAS);
            for (int j = 0, sizej = standarddatas.GetSize(); j < sizej; j++)
            {
                Component stddata = standarddatas.GetChild(j);
                int idtmp = Convert.ToInt32(((Leaf)stddata.GetChildByKey((int)AQKeyID.AQ_PARAMS).GetChildByKey((int)AQKeyID.AQ_CURVEID)).Value);
                if (idtmp == _curveid)
                {
                    return stddata;
                }
            }
            return null;
        }
        /// <summary>
        /// Creates or reuses a group of the type matching wtype and links it to a curve. It then
        /// moves every well in welllist into the group by setting the well's type and group id and
        /// attaching its Wellid component to the group's AQ_GWELLS.
        /// </summary>
        public virtual Component CreateAGroup(ArrayList welllist, MLxWellType wtype, AQPlateBuilder builder)
        {
            int grptypeKey = -1;
            switch (wtype)
            {
                case MLxWellType.wtStandard:
                    grptypeKey = (int)AQKeyID.AQ_STDGRP;
                    break;
                case MLxWellType.wtUnknown:
                    grptypeKey = (int)AQKeyID.AQ_UNKGRP;
                    break;
                case MLxWellType.wtBackground:
                    grptypeKey = (int)AQKeyID.AQ_BKGGRP;
                    break;
                case MLxWellType.wtControl:
                    grptypeKey = (int)AQKeyID.AQ_CTLGRP;
                    break;
                case MLxWellType.wtRegression:
                    grptypeKey = (int)AQKeyID.AQ_REGGRP;
                    break;
            }

            Component grptype = m_plate.GetChildByKey(grptypeKey);
            Component grps = grptype.GetChildByKey((int)FenleLinKeyID.Childbeads);
            Component grp = null;
            int gid = -1;
            // The background type keeps a single group: if one exists it is reused with gid 0
            // instead of building another.
            if (grptypeKey == (int)AQKeyID.AQ_BKGGRP && grps.GetSize() > 0)
            {
                grp = grps.GetChild(0);
                gid = 0;
            }
            else
            {
                grp = builder.BuildAGroup(m_plate, grptypeKey);
                gid = int.Parse(((Leaf)grp.GetChildByKey((int)AQKeyID.AQ_GID)).Value.ToString());
            }

            // Non-standard groups point at bead 0's first curve; standard groups take the current
            // curve instead.
            if (grptypeKey != (int)AQKeyID.AQ_STDGRP)
            {
                LinkGrp(grp, 0);
            }
            else
            {
                Component stddata = GetStdDataById(0, CurrentCurveID);
                if (stddata != null)
                {
                    string stdname = ((Leaf)stddata.GetChildByKey((int)AQKeyID.AQ_CURVENAME)).Value.ToString();
                    Leaf grpnameLeaf = (Leaf)grp.GetChildByKey((int)FenleLinKeyID.Name);
                    // The name becomes the curve name, an underscore, and the old group name
                    // without its first three characters, so curve "Curve" and name "abc7" give
                    // "Curve_7"; Substring throws if the old name is shorter than three
                    // characters.
                    grpnameLeaf.Value = string.Format("{0}_{1}", stdname, grpnameLeaf.Value.ToString().Substring(3));
                    ((Leaf)grp.GetChildByKey((int)AQKeyID.AQ_GRPCURVEID)).Value = CurrentCurveID;
                }
            }
            Component gwells = grp.GetChildByKey((int)AQKeyID.AQ_GWELLS);
            foreach (Component well in welllist)
            {
                ((Leaf)well.GetChildByKey((int)AQKeyID.AQ_TYPE)).Value = wtype;
                ((Leaf)well.GetChildByKey((int)AQKeyID.AQ_GID)).Value = gid;
                // Standard wells start with concentration 1.0.
                if (grptypeKey == (int)AQKeyID.AQ_STDGRP)
                    ((Leaf)well.GetChildByKey((int)AQKeyID.AQ_CONCENTRATION)).Value = 1.0;
                Component w = well.GetChildByKey((int)FenleLinKeyID.Wellid);
                builder.AttachComponent(gwells, w);
            }
            builder = null;
            return grp;
        }
        public bool RemoveGrp(Component grpA, Component grp, MLxWellType wt, bool fromTemplate)
        {
            grpA.RemoveChild(grp);
            return false;
        }

        /// <summary>
        /// On every bead, removes this well's series element from the curve its group points to,
        /// and drops any curve left empty. Returns true only when some curve was dropped and
        /// fromTemplate is false, after relinking background, unknown and control groups. Returns
        /// false early when the well has no group or the group's curve id is negative.
        /// </summary>
        public bool RemoveSeriesElement(Component well, bool fromTemplate)
        {
            Component grp = GetWellGroup(well);
            if (grp == null)
                return false;
            
            int _curveid = Convert.ToInt32(((Leaf)grp.GetChildByKey((int)AQKeyID.AQ_GRPCURVEID)).Value);
            if (_curveid < 0)
                return false;
            bool unlinked = false;
            int wellid = Convert.ToInt32(((Leaf)well.GetChildByKey((int)FenleLinKeyID.Wellid)).Value);
            Component cbeadinfo = m_plate.BeadInfoArray;
            for (int beadid = 0, size1 = cbeadinfo.GetSize(); beadid < size1; beadid++)
            {
                FenleLinBeadInfo beadinfo = cbeadinfo.GetChild(beadid) as FenleLinBeadInfo;
                int cbeadid = beadinfo.BeadId;
                Component stddata = GetStdDataById(beadid, _curveid);
                if (stddata != null)
                {
                    bool isfound = false;
                    Component stddatas = stddata.GetChildByKey((int)AQKeyID.AQ_STDDATA);
                    // The loop stops at the first element with this well id, so at most one
                    // element per bead is removed.
                    for (int k = 0, size2 = stddatas.GetSize(); k < size2 && !isfound; k++)
                    {
                        FenleLinSeriesElement selem = stddatas.GetChild(k) as FenleLinSeriesElement;
                        if (selem.WellID == wellid)
                        {
                            ((Leaf)selem.GetChildByKey((int)AQKeyID.AQ_CLINEAR)).Value = 0.0;
                            stddatas.RemoveChild(selem);
                            isfound = true;
                        }
                    }
                    // An emptied element list removes the whole standard data from the bead, which
                    // can leave other groups pointing at a curve that no longer exists.
                    if (stddatas.GetSize() == 0)
                    {
                        stddata.RemoveChild(stddatas);
                        beadinfo.GetChildByKey((int)AQKeyID.AQ_STDDATAS).RemoveChild(stddata);
                        unlinked = true;
                    }
                }
            }
            if (unlinked && !fromTemplate)
            {
                CheckGrpLinked((int)AQKeyID.AQ_BKGGRP);
                CheckGrpLinked((int)AQKeyID.AQ_UNKGRP);
                CheckGrpLinked((int)AQKeyID.AQ_CTLGRP);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Relinks every group of the given type whose AQ_STANDARD/AQ_GRPCURVEID is -1 or names a
        /// curve bead 0 no longer has; such groups are pointed at bead 0's first curve.
        /// </summary>
        protected virtual void CheckGrpLinked(int grpTypeKey)
        {
            Component grptype = m_plate.GetChildByKey(grpTypeKey);
            Component grps = grptype.GetChildByKey((int)FenleLinKeyID.Childbeads);
            Component agrp = null;
            int _curveid = -1;
            bool islinked = false;
            for (int i = 0; i < grps.GetSize(); i++)
            {
                islinked = false;
                agrp = grps.GetChild(i);
                if (agrp != null)
                {
                    _curveid = int.Parse(((Leaf)agrp.GetChildByKey((int)AQKeyID.AQ_STANDARD).GetChildByKey((int)AQKeyID.AQ_GRPCURVEID)).Value.ToString());
                    if (_curveid != -1)
                    {
                        Component c = GetStdDataById(0, _curveid);
                        islinked = c == null ? false : true;
                    }
                    else
                    {
                        islinked = false;
                    }
                }
                if (!islinked)
                {
                    LinkGrp(agrp, 0);
                }
            }
        }
        /// <summary>
        /// Writes the curve id of bead bid's first standard data into the group's
        /// AQ_STANDARD/AQ_GRPCURVEID, or -1 when that bead has no standard data.
        /// </summary>
        protected void LinkGrp(Component grp, int bid)
        {
            int cid = -1;
            Component stdata = m_plate.BeadInfoArray.GetChild(bid).GetChildByKey((int)AQKeyID.AQ_STDDATAS).GetChild(0);
            if (stdata != null)
            {
                cid = Convert.ToInt32(((Leaf)stdata.GetChildByKey((int)AQKeyID.AQ_CURVEID)).Value);
            }
            ((Leaf)grp.GetChildByKey((int)AQKeyID.AQ_STANDARD).GetChildByKey((int)AQKeyID.AQ_GRPCURVEID)).Value = cid;
        }
        /// <summary>
        /// Only standard wells have a curve, taken from their group's AQ_GRPCURVEID; every other
        /// well type returns NaN.
        /// </summary>
        public double GetECAnything(int bid, Component well, double percentage)
        { 
            Component grp = GetWellGroup(well);
            int wtype = int.Parse(((Leaf)well.GetChildByKey((int)AQKeyID.AQ_TYPE)).Value.ToString());
            int curveid = -1;
            if (wtype == (int)MLxWellType.wtUnknown)
                curveid = -1;
            else if (wtype == (int)MLxWellType.wtStandard)
                curveid = Convert.ToInt32(((Leaf)grp.GetChildByKey((int)AQKeyID.AQ_GRPCURVEID)).Value);
            else
                curveid = -1;

            if (curveid < 0)
                return double.NaN;

            return GetECAnything_ByGid(bid, curveid, percentage);
        }

        /// <summary>
        /// Returns the concentration at which bead bid's curve reaches the given percentage of its
        /// response range. Returns NaN when the curve is missing, its AQ_CURVETYPE isn't 2, or its
        /// equation GUID matches neither branch below.
        /// </summary>
        public double GetECAnything_ByGid(int bid, int curveid, double percentage)
        {
            FenleLinEquation eq = null;
            Component stddatas = m_plate.BeadInfoArray.GetChild(bid).GetChildByKey((int)AQKeyID.AQ_STDDATAS);
            for (int i = 0; i < stddatas.GetSize(); i++)
            {
                Component s = stddatas.GetChild(i);
                int _curveid = Convert.ToInt32(((Leaf)s.GetChildByKey((int)AQKeyID.AQ_PARAMS).GetChildByKey((int)AQKeyID.AQ_CURVEID)).Value);
                if (_curveid == curveid)
                {
                    if (s == null)
                        break;
                    int curvetype = Convert.ToInt32(((Leaf)s.GetChildByKey((int)AQKeyID.AQ_CURVETYPE)).Value);
                    if (curvetype != 2)
                        break;
                    eq = s.GetChildByKey((int)FenleLinKeyID.Childequation) as FenleLinEquation;
                    break;
                }
            }
            if (eq == null)
                return double.NaN;

            // For competitive binding the percentage is mirrored, so 80 becomes 20.
            if (eq.CompetitiveBinding)
                percentage = 100.0 - percentage;

            string symbol = "";
            double p1 = 0, p2 = 0, p3 = 0, dmax = 0, dmin = 0;
            int ind = eq.ParameterCount;
            // Parameters are matched by symbol, not index: b goes to p1, c to p2, e to p3, a to
            // dmin and d to dmax; a symbol that is not present leaves its variable at 0.
            for (int i = 0; i < ind; i++)
            {
                eq.GetParamSymbol(i, ref symbol);
                if (symbol == "b")
                    eq.GetParameter(i, ref p1);
                else if (symbol == "c")
                    eq.GetParameter(i, ref p2);
                else if (symbol == "e")
                    eq.GetParameter(i, ref p3);
                else if (symbol == "a")
                    eq.GetParameter(i, ref dmin);
                else if (symbol == "d")
                    eq.GetParameter(i, ref dmax);
            }
            double ec = double.NaN;
            if (eq.EquationGUID == "{09EC7C33-7BC1-4F23-8611-52F4BEE3D721}")
            {//4pl
                // With percentage 80 and b = 1, 80/20 = 4, so ec = 4·c; at 50 the ratio is 1 and
                // ec equals c.
                ec = p2;
                ec = Math.Pow(percentage / (100.0 - percentage), (1.0 / p1)) * ec;
            }
            else if (eq.EquationGUID == "{EEDDEEFE-2001-4156-BF57-ABA15A361AC0}")
            {//5pl
                // Skipped when e or b is near zero or the two asymptotes are nearly equal, since
                // each would divide by zero; ec then stays NaN.
                if (!p3.IsAlmostEqual(0.0) && !p1.IsAlmostEqual(0.0) && !dmin.IsAlmostEqual(dmax))
                {
                    // With d = 100, a = 0 and percentage 50, c = 10000/5000 = 2; with e = 1 this
                    // gives 2 - 1 = 1, so ec = p2.
                    double c = 100.0 * dmax / ((dmax - dmin) * percentage);
                    ec = p2 * Math.Pow(Math.Pow(c, (1.0 / p3)) - 1, 1 / p1);
                }
            }
            return ec;
        }
        #endregion

    }
}
