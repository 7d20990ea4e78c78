/*
 * Computes per-group statistics, per-bead backgrounds, standard-curve bookkeeping and EC values by
 * walking a plate's keyed component tree and changing it in place. FenleLinSeriesElement gives
 * typed access to the keyed leaves of one series point, and returns defaults when a child is
 * absent. AQGroupCalc keeps one plate and walks group types, then groups, then wells, then the
 * per-bead element of each well. CalculateBkg stores each bead's BkgValue, and CalculateGroup
 * subtracts that value when asked, so the backgrounds must be computed first to be current. The
 * standard-table methods create groups and series and track CurrentCurveID; whenever standard data
 * is created or removed, they relink background, unknown and control groups to bead 0's standard
 * data.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using FactoryProduct;
using FactoryProduct.FenleLinData;

namespace MasterPlexPlus_AQ.AQData
{
    #region DATA_CLASSES

    /// <summary>
    /// Typed view over one series point. Each accessor looks up its keyed Leaf child on every call,
    /// so nothing is cached. A missing child gives a default (false, -1 or 0) or a skipped write
    /// rather than an exception.
    /// </summary>
    public class FenleLinSeriesElement : FenleLinObjectSet
    {
        protected FenleLinSeriesElement() { }
        public FenleLinSeriesElement(int gid)
            : base(gid)
        {
        }
        public bool GetY(ref double dbl)
        {
            Component comp = GetChildByKey(14);
            if (comp == null)
                return false;
            dbl = Convert.ToDouble(((Leaf)comp).Value);
            return true;
        }

        /// <summary>
        /// Same pattern as GetY, for the KEY_AQ_CON leaf.
        /// </summary>
        public bool GetYCon(ref double dbl)
        {
            Component comp = GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_CON);
            if (comp == null)
                return false;
            dbl = Convert.ToDouble(((Leaf)comp).Value);
            return true;
        }
        /// <summary>
        /// Same pattern as GetY, for the KEY_AQ_CONCENTRATION leaf.
        /// </summary>
        public bool GetX(ref double dbl)
        {
            Component comp = GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_CONCENTRATION);
            if (comp == null)
                return false;
            dbl = Convert.ToDouble(((Leaf)comp).Value);
            return true;
        }
        #region properties
        /// <summary>
        /// Stored in the KEY_EXCLUDED leaf as 1 or 0. Reading treats any value whose text is not
        /// "0" as true, so 2 or an empty string also read as excluded.
        /// </summary>
        public bool StdOutlier
        {
            set
            {
                Component comp = GetChildByKey((int)FenleLinBuilderKey.KEY_EXCLUDED);
                if (comp != null)
                    ((Leaf)comp).Value = value ? 1 : 0;
            }
            get
            {
                Component comp = GetChildByKey((int)FenleLinBuilderKey.KEY_EXCLUDED);
                if (comp != null)
                    return (((Leaf)comp).Value.ToString() != "0");
                return false;
            }
        }
        /// <summary>
        /// Returns -1 when the KEY_WELLID child is missing. RemoveSeriesElement matches series
        /// points to wells by this value.
        /// </summary>
        public int WellID
        {
            get
            {
                Component comp = GetChildByKey((int)FenleLinBuilderKey.KEY_WELLID);
                if (comp != null)
                    return Convert.ToInt32(((Leaf)comp).Value);
                return -1;
            }
        }
        /// <summary>
        /// The four statistics properties share one rule: set is dropped and get returns 0 when the
        /// keyed child is missing. So a read of 0 cannot tell an absent leaf from a stored zero.
        /// </summary>
        public double MfiAvg
        {
            set
            {
                Component comp = GetChildByKey((int)FenleLinBuilderKey.KEY_AVERAGE);
                if (comp != null)
                    ((Leaf)comp).Value = value;
            }
            get
            {
                Component comp = GetChildByKey((int)FenleLinBuilderKey.KEY_AVERAGE);
                if (comp != null)
                    return Convert.ToDouble(((Leaf)comp).Value);
                return 0;
            }
        }
        public double MfiStdev
        {
            set
            {
                Component comp = GetChildByKey((int)FenleLinBuilderKey.KEY_STDEV);
                if (comp != null)
                    ((Leaf)comp).Value = value;
            }
            get
            {
                Component comp = GetChildByKey((int)FenleLinBuilderKey.KEY_STDEV);
                if (comp != null)
                    return Convert.ToDouble(((Leaf)comp).Value);
                return 0;
            }
        }
        public double ConAvg
        {
            set
            {
                Component comp = GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_CONAVG);
                if (comp != null)
                    ((Leaf)comp).Value = value;
            }
            get
            {
                Component comp = GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_CONAVG);
                if (comp != null)
                    return Convert.ToDouble(((Leaf)comp).Value);
                return 0;
            }
        }
        public double ConStdev
        {
            set
            {
                Component comp = GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_CONSTDEV);
                if (comp != null)
                    ((Leaf)comp).Value = value;
            }
            get
            {
                Component comp = GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_CONSTDEV);
                if (comp != null)
                    return Convert.ToDouble(((Leaf)comp).Value);
                return 0;
            }
        }
        #endregion
    }

    #endregion

    #region GROUP_CALC

    /// <summary>
    /// Calculator bound to one plate; every method reads and writes that plate's tree in place.
    /// CurrentCurveID carries the curve chosen by AddSeriesElements into later CreateAGroup calls
    /// for standard groups.
    /// </summary>
    class AQGroupCalc
    {
        #region Construction

        protected FenleLinPlate m_plate = null;
        public AQGroupCalc(FenleLinPlate plate)
        {
            m_plate = plate;
            // -1 means there is no current curve, which makes the first AddSeriesElements call
            // build new standard data.
            CurrentCurveID = -1;
        }

        #endregion

        #region GROUP

        /// <summary>
        /// For every group of every group type, and for every bead, pools the group's non-excluded
        /// well elements. It writes the pooled MFI mean/stdev and AQ_CON mean/stdev back into each
        /// of those elements. With subbkg, each MFI is first reduced by the bead's BkgValue: MFI
        /// 500 and 520 with background 20 become 480 and 500, giving a mean of 490.
        /// </summary>
        public virtual void CalculateGroup(bool subbkg)
        {
            Component grpType = null;
            Component grp = null;
            Component wells = null;
            Component well = null;

            // The bead count sets how many per-bead children each well is expected to have.
            int nBead = m_plate.BeadInfoArray.GetSize();
            Component grptypearray = m_plate.GroupTypeArray;
            for (int gty = 0; gty < grptypearray.GetSize(); gty++)
            {
                Component grptype = grptypearray.GetChild(gty);
                int gt = Convert.ToInt32(((Leaf)grptype.GetChildByKey((int)FenleLinBuilderKey.KEY_GROUPTYPE).GetChildByKey((int)FenleLinBuilderKey.KEY_TYPE)).Value);

                grpType = grptype.GetChildByKey((int)FenleLinBuilderKey.KEY_GROUPARRAY);
                for (int r = 0; r < grpType.GetSize(); r++)		// r = row (0 ~ 7)
                {
                    grp = grpType.GetChild(r);
                    wells = grp.GetChildByKey((int)FenleLinBuilderKey.KEY_WELLARRAY);
                    for (int bindex = 0; bindex < nBead; bindex++)
                    {
                        // BkgValue is whatever CalculateBkg last stored for this bead.
                        double bkg = ((FenleLinBeadInfo)m_plate.BeadInfoArray.GetChild(bindex)).BkgValue;

                        // Fresh accumulators for each group-and-bead pair, so values never mix
                        // across beads or groups.
                        FactoryProduct.FenleLinData.FenleLinAvgCVCalc cal = new FactoryProduct.FenleLinData.FenleLinAvgCVCalc();	// mfi
                        FactoryProduct.FenleLinData.FenleLinAvgCVCalc aqcons = new FactoryProduct.FenleLinData.FenleLinAvgCVCalc();// aqcon
                        List<Component> welllist = new List<Component>();
                        for (int c = 0; c < wells.GetSize(); c++)		// c = col (0 ~ 11)	
                        {
                            // Each Leaf in the group's well array holds a well id, which the plate
                            // resolves to the well.
                            well = m_plate.GetWell(Convert.ToInt32(((Leaf)wells.GetChild(c)).Value));

                            // Child key 10 of a well holds one element per bead, indexed by bead
                            // position, which matches bindex.
                            Component childwell = well.GetChildByKey(10).GetChild(bindex);
                            int nexcl = Convert.ToInt32(((Leaf)childwell.GetChildByKey((int)FenleLinBuilderKey.KEY_EXCLUDED)).Value);
                            // Only non-excluded elements join welllist and the pools. An element
                            // with no MFI child still joins welllist and still receives the group
                            // statistics.
                            if (nexcl == 0)
                            {
                                welllist.Add(childwell);

                                Component comp1 = childwell.GetChildByKey((int)FenleLinBuilderKey.KEY_MFI);
                                if (comp1 != null)
                                {
                                    double mfi = Convert.ToDouble(((Leaf)comp1).Value);
                                    if (subbkg == true)
                                        mfi -= bkg;
                                    cal.AddValues(mfi);
                                }

                                #region AQ_CON
                                // The AQ_CON pool is stricter: an element must also have empty
                                // outlier text. Outliers still get the pooled values written back
                                // below.
                                string outlier = ((Leaf)childwell.GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_OUTLIER)).Value.ToString();
                                if (outlier == "")
                                {
                                    Component comp2 = childwell.GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_CON);
                                    if (comp2 != null)
                                    {
                                        double aqcon = Convert.ToDouble(((Leaf)comp2).Value);
                                        aqcons.AddValues(aqcon);
                                    }
                                }
                                #endregion
                            }
                            else //#excluded...be sure to reset 
                            {
                                ((Leaf)childwell.GetChildByKey((int)FenleLinBuilderKey.KEY_AVERAGE)).Value = 0d;
                                ((Leaf)childwell.GetChildByKey((int)FenleLinBuilderKey.KEY_STDEV)).Value = 0d;

                                ((Leaf)childwell.GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_CONAVG)).Value = 0d;
                                ((Leaf)childwell.GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_CONSTDEV)).Value = 0d;
                            }
                        }
                        // Both accumulators are finalized even if nothing was added to them.
                        cal.Calculate();
                        aqcons.Calculate();

                        double avg = cal.Avg;
                        double std = cal.Stdv;

                        double aqconavg = aqcons.Avg;
                        double aqconstd = aqcons.Stdv;

                        // Every included element gets the same four numbers. Excluded elements
                        // were zeroed above, so stale values from an earlier run do not remain on
                        // them.
                        foreach (Component item in welllist)
                        {
                            ((Leaf)item.GetChildByKey((int)FenleLinBuilderKey.KEY_AVERAGE)).Value = avg;
                            ((Leaf)item.GetChildByKey((int)FenleLinBuilderKey.KEY_STDEV)).Value = std;

                            ((Leaf)item.GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_CONAVG)).Value = aqconavg;
                            ((Leaf)item.GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_CONSTDEV)).Value = aqconstd;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets each bead's BkgValue from the MFI of the non-excluded elements in the first
        /// background group's wells. For MFI 100, 120 and 90 the sorted list is 90, 100, 120, so
        /// btAverage gives 103.33, btMaximum gives 120 and btMinimum gives 90. With no usable wells
        /// the value is 0.
        /// </summary>
        public virtual void CalculateBkg(BackgroundType bkgtype)
        {
            int nBead = 0;
            int nExcar = 0;

            Component bis = m_plate.BeadInfoArray;
            nBead = bis.GetSize();

            // Only group 0 of the background type is read. CreateAGroup reuses that same first
            // background group whenever one exists.
            Component exgrpset = m_plate.GroupTypeArray.GetChildByKey((int)AQKeyID.AQ_BKGGRP).GetChildByKey((int)FenleLinBuilderKey.KEY_GROUPARRAY).GetChild(0);
            Component exAry = null;
            // When exgrpset is null, nExcar stays 0, so every bead ends with BkgValue 0.
            if (exgrpset != null)
            {
                exAry = exgrpset.GetChildByKey((int)FenleLinBuilderKey.KEY_WELLARRAY);
                nExcar = exAry.GetSize();
            }

            for (int bindex = 0; bindex < nBead; bindex++)
            {
                FenleLinBeadInfo bind = bis.GetChild(bindex) as FenleLinBeadInfo;

                // bkg holds the running sum for the average, and bkgA holds the same values for
                // min and max.
                List<double> bkgA = new List<double>();
                double bkg = 0;
                for (int ci = 0; ci < nExcar; ci++)		// column index (0 ~ 11)	
                {
                    int id = Convert.ToInt32(((Leaf)exAry.GetChild(ci)).Value);
                    Component well = m_plate.GetWell(id);
                    // Ids that resolve to no well are skipped rather than failing.
                    if (well != null)
                    {
                        Component element = well.GetChildByKey(10).GetChild(bindex);
                        int nexcl = Convert.ToInt32(((Leaf)element.GetChildByKey((int)FenleLinBuilderKey.KEY_EXCLUDED)).Value);
                        if (nexcl == 0)
                        {
                            double tmp = Convert.ToDouble(((Leaf)element.GetChildByKey((int)FenleLinBuilderKey.KEY_MFI)).Value);
                            bkg += tmp;
                            bkgA.Add(tmp);
                        }
                    }
                }
                if (bkgA.Count > 0)
                {
                    // The ascending sort puts the minimum at index 0 and the maximum at the end.
                    bkgA.Sort();
                    // Any other BackgroundType leaves the existing BkgValue unchanged when values
                    // were found.
                    if (bkgtype == BackgroundType.btAverage)
                        bind.BkgValue = bkg / bkgA.Count;
                    else if (bkgtype == BackgroundType.btMaximum)
                        bind.BkgValue = bkgA[bkgA.Count - 1];
                    else if (bkgtype == BackgroundType.btMinimum)
                        bind.BkgValue = bkgA[0];
                }
                else
                    bind.BkgValue = 0;
            }
        }

        /// <summary>
        /// Returns the first group under the plate child keyed grpTypeKey whose KEY_GROUPID equals
        /// gid. Returns null when that group type is absent or no group has that id.
        /// </summary>
        public virtual Component GetGrpById(int grpTypeKey, int gid)
        {
            Component gtype = m_plate.GetChildByKey(grpTypeKey);
            if (gtype == null)
                return null;
            Component grp = null;
            Component ga = gtype.GetChildByKey((int)FenleLinBuilderKey.KEY_GROUPARRAY);
            for (int i = 0, count = ga.GetSize(); i < count; i++)
            {
                Component g = ga.GetChild(i);
                System.Diagnostics.Debug.Assert(g != null);
                int id = Convert.ToInt32(((Leaf)g.GetChildByKey((int)FenleLinBuilderKey.KEY_GROUPID)).Value);
                if (id == gid)
                {
                    grp = g;
                    break;
                }
            }
            return grp;
        }
        /// <summary>
        /// Maps a well's type to its group type and returns the group carrying the well's group id.
        /// wtUnknownStd wells, and ids with no matching group, give null. Types outside the switch
        /// fall back to AQ_ATTRIBUTES. int.Parse throws if either stored value is not integer text.
        /// </summary>
        public virtual Component GetWellGroup(Component well)
        {
            int gt = int.Parse(((Leaf)well.GetChildByKey((int)FenleLinBuilderKey.KEY_WELLTYPE)).Value.ToString());
            int gid = int.Parse(((Leaf)well.GetChildByKey((int)FenleLinBuilderKey.KEY_GROUPID)).Value.ToString());
            if (gt == (int)MLxWellType.wtUnknownStd)
                return null;
            AQKeyID grpKey = AQKeyID.AQ_ATTRIBUTES;
            switch ((MLxWellType)gt)
            {
                case MLxWellType.wtBackground:
                    grpKey = AQKeyID.AQ_BKGGRP; break;
                case MLxWellType.wtControl:
                    grpKey = AQKeyID.AQ_CTLGRP; break;
                case MLxWellType.wtRegression:
                    grpKey = AQKeyID.AQ_REGGRP; break;
                case MLxWellType.wtStandard:
                    grpKey = AQKeyID.AQ_STDGRP; break;
                case MLxWellType.wtUnknown:
                    grpKey = AQKeyID.AQ_UNKGRP; break;
            }
            // Assumes the chosen group type exists under GroupTypeArray.
            Component grpA = m_plate.GroupTypeArray.GetChildByKey((int)grpKey).GetChildByKey((int)FenleLinBuilderKey.KEY_GROUPARRAY);
            for (int i = 0; i < grpA.GetSize(); i++)
            {
                Component grp = grpA.GetChild(i);
                int tmpgid = int.Parse(((Leaf)grp.GetChildByKey((int)FenleLinBuilderKey.KEY_GROUPID)).Value.ToString());
                if (tmpgid == gid)
                    return grp;
            }
            return null;
        }

        #endregion

        #region AQ
        #region NEW STD TABLE

        //#1
        public virtual void CreateAStdSeries(ArrayList welllist, Component stdgid, FenleLinEquation defaultEq, AQPlateBuilder builder)
        {
            // Series construction is handed entirely to the builder.
            builder.BuildSeries(m_plate, welllist, stdgid, defaultEq);
            builder = null;
        }
        //#2
        public int CurrentCurveID
        {
            // Curve id that new series elements and standard groups attach to. A value of -1, or
            // an id no longer found at bead 0, forces new standard data.
            get;
            set;
        }
        /// <summary>
        /// Adds one series element per well to each bead's standard data for CurrentCurveID. If
        /// there is no valid current curve, it first builds new standard data for every bead.
        /// Returns true only when that new data was built.
        /// </summary>
        public virtual bool AddSeriesElements(ArrayList welllist, FenleLinEquation defaultEq, AQPlateBuilder builder)
        {
            //#0 local veriables
            Component beadList = ((Component)m_plate).GetChildByKey((int)FenleLinBuilderKey.KEY_BEAD_INFO_ARRAY);
            int nBead = beadList.GetSize();
            
            bool spawn = false;
            // Validity is checked at bead position 0 only.
            if (CurrentCurveID < 0 || GetStdDataById(0, CurrentCurveID) == null)
            {
                spawn = true;
                // CurrentCurveID keeps the id returned for the last bead.
                for (int i = 0; i < nBead; i++)
                    CurrentCurveID = builder.BuildStdData(m_plate, i, defaultEq);
                // New standard data can change what bead 0 lists, so background, unknown and
                // control groups are rechecked and relinked if their curve is gone.
                CheckGrpLinked((int)AQKeyID.AQ_BKGGRP);
                CheckGrpLinked((int)AQKeyID.AQ_UNKGRP);
                CheckGrpLinked((int)AQKeyID.AQ_CTLGRP);
            }
            for (int i = 0; i < nBead; i++)
            {
                FenleLinBeadInfo bind = beadList.GetChild(i) as FenleLinBeadInfo;
                int bid = bind.BeadId;
                Component stddata = GetStdDataById(i, CurrentCurveID);
                // Beads with no standard data for the current curve get no elements.
                if (stddata != null)
                {
                    Component serarray = stddata.GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_SERIESARRAY);
                    foreach (Component well in welllist)
                    {
                        builder.BuildASeriesElement(serarray, bid, well);
                    }
                }
            }
            return spawn;
        }

        /// <summary>
        /// Scans the standard data of the bead at position _bid (a child index, not a BeadId).
        /// Returns the first entry whose pointer's curve id equals _curveid, or null.
        /// </summary>
        public Component GetStdDataById(int _bid, int _curveid)
        {
            Component stddataarray = m_plate.BeadInfoArray.GetChild(_bid).GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_STDDATA_ARRAY);
            for (int i = 0, count = stddataarray.GetSize(); i < count; i++)
            {
                Component stddata = stddataarray.GetChild(i);
                int cid = Convert.ToInt32(((Leaf)stddata.GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_POINTER).GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_CURVEID)).Value);
                if (cid == _curveid)
                    return stddata;
            }
            return null;
        }

        #endregion

        //#1	#a
        public virtual Component CreateAGroup(ArrayList welllist, MLxWellType wtype, AQPlateBuilder builder)
        {
            // Creates a group of the type matching wtype, or reuses the background group, then
            // links it to a curve and moves the wells into it. Types outside the switch leave
            // grpTypeKey at -1.
            int grpTypeKey = -1;

            switch (wtype)
            {
                case MLxWellType.wtStandard:
                    grpTypeKey = (int)AQKeyID.AQ_STDGRP; break;
                case MLxWellType.wtUnknown:
                    grpTypeKey = (int)AQKeyID.AQ_UNKGRP; break;
                case MLxWellType.wtBackground:
                    grpTypeKey = (int)AQKeyID.AQ_BKGGRP; break;
                case MLxWellType.wtControl:
                    grpTypeKey = (int)AQKeyID.AQ_CTLGRP; break;
                case MLxWellType.wtRegression:
                    grpTypeKey = (int)AQKeyID.AQ_REGGRP; break;
            }

            //#0
            Component gtype = ((Component)m_plate).GetChildByKey(grpTypeKey);
            Component grp_array = gtype.GetChildByKey((int)FenleLinBuilderKey.KEY_GROUPARRAY);

            //#1
            Component grp = null;
            int gid = -1;
            // Background is the one type with a single shared group: when one exists it is reused
            // with gid 0 instead of building another.
            if (grpTypeKey == (int)AQKeyID.AQ_BKGGRP && grp_array.GetSize() > 0)                 //exception
            {
                grp = grp_array.GetChild(0);
                gid = 0;
            }
            else
            {
                // The builder assigns the group id, which is read back so each well can record it.
                grp = builder.BuildAGroup(m_plate, grpTypeKey);
                gid = int.Parse(((Leaf)grp.GetChildByKey((int)FenleLinBuilderKey.KEY_GROUPID)).Value.ToString());
            }
            //#1-1 new: STD          
            if (grpTypeKey != (int)AQKeyID.AQ_STDGRP)
                LinkGrp(grp, 0);
            else
            {
                //	#b
                Component stddata = GetStdDataById(0, CurrentCurveID);
                // Standard groups take CurrentCurveID directly. When bead 0 has no standard data
                // for that curve, the name and curve are left as the builder set them.
                if (stddata != null)
                {
                    string tmp = ((Leaf)stddata.GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_TYPE)).Value.ToString();
                    Leaf groupname = (Leaf)grp.GetChildByKey((int)FenleLinBuilderKey.KEY_GROUPNAME);
                    // The new name is the standard type, an underscore, and the old name from its
                    // fourth character on: type "A" with name "STD2" gives "A_2". A name shorter
                    // than three characters makes Substring throw.
                    groupname.Value = string.Format("{0}_{1}", tmp, groupname.Value.ToString().Substring(3));
                    ((Leaf)grp.GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_GC)).Value = CurrentCurveID;
                }
            }

            //#2	#c
            Component welllist_in_grp = grp.GetChildByKey((int)FenleLinBuilderKey.KEY_WELLARRAY);
            // Each well gets the new type and group id, and standard wells also get target
            // concentration 1. The well's own id leaf is then attached to the group's well array.
            foreach (Component well in welllist)
            {
                //Set the well type and group ID
                ((Leaf)well.GetChildByKey((int)FenleLinBuilderKey.KEY_WELLTYPE)).Value = wtype;
                ((Leaf)well.GetChildByKey((int)FenleLinBuilderKey.KEY_GROUPID)).Value = gid;
                //	#b
                if (grpTypeKey == (int)AQKeyID.AQ_STDGRP)
                    ((Leaf)well.GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_TARGETCON)).Value = 1d;

                Component wellId = well.GetChildByKey((int)FenleLinBuilderKey.KEY_WELLID);
                builder.AttachComponent(welllist_in_grp, wellId);
            }
            builder = null;
            return grp;
        }
        /// <summary>
        /// Detaches grp from grpA and returns false.
        /// </summary>
        public bool RemoveGrp(Component grpA, Component grp, MLxWellType wt, bool fromTemplate)
        {
            grpA.RemoveChild(grp);
            return false;
        }

        //#1	#b
        public bool RemoveSeriesElement(Component well, bool fromTemplate)
        {
            //#b-a
            Component grp = GetWellGroup(well);
            // Wells with no group, including wtUnknownStd wells, have no series element to remove.
            if (grp == null)// sample
                return false;
            // The curve id is read from the group's KEY_AQ_GC leaf; a value below 0 means there is
            // nothing to remove.
            int curve = Convert.ToInt32(((Leaf)grp.GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_GC)).Value);
            if (curve < 0)// not well calc
                return false;
            bool emptySeries = false;

            //#b-b
            int wId = Convert.ToInt32(((Leaf)well.GetChildByKey((int)FenleLinBuilderKey.KEY_WELLID)).Value);
            Component std = m_plate.BeadInfoArray;
            // For each bead, removes the first series element whose WellID matches. Its
            // concentration is zeroed before it is detached.
            for (int i = 0; i < std.GetSize(); i++)
            {
                FenleLinBeadInfo bead = std.GetChild(i) as FenleLinBeadInfo;
                int bid = bead.BeadId;

                Component stddata = GetStdDataById(i, curve);
                // Beads lacking standard data for this curve are skipped.
                if (stddata == null)
                    continue;
                bool find = false;
                Component serarray = stddata.GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_SERIESARRAY);
                // The !find test stops after the first match, so if a well appears twice, only its
                // first element is removed.
                for (int k = 0, n = serarray.GetSize(); k < n && !find; k++)
                {
                    FenleLinSeriesElement aseries = serarray.GetChild(k) as FenleLinSeriesElement;
                    if (aseries.WellID == wId)
                    {
                        ((Leaf)((Component)aseries).GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_CONCENTRATION)).Value = 0d;
                        serarray.RemoveChild((Component)aseries);
                        find = true;
                    }
                }
                //#b-c
                if (serarray.GetSize() <= 0) {
                    // An emptied series removes its whole standard data entry from the bead, so
                    // that curve id no longer resolves for this bead.
                    stddata.RemoveChild(serarray);
                    bead.GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_STDDATA_ARRAY).RemoveChild((Component)stddata);
                    //#b-d
                    emptySeries = true;
                }
            }
            // When a standard data entry was removed and the call is not from a template,
            // dependent groups are relinked and true is returned. Otherwise the result is false.
            if (emptySeries && !fromTemplate)
            {
                CheckGrpLinked((int)AQKeyID.AQ_BKGGRP);
                CheckGrpLinked((int)AQKeyID.AQ_UNKGRP);
                CheckGrpLinked((int)AQKeyID.AQ_CTLGRP);
                return true;
            }
            return false;
        }

        /// <summary>
        /// For each group of the given type, keeps its curve link when bead 0 still has standard
        /// data with that id. Otherwise it relinks the group through LinkGrp.
        /// </summary>
        protected virtual void CheckGrpLinked(int grpTypeKey)
        {
            Component gtype = ((Component)m_plate).GetChildByKey(grpTypeKey);
            Component ga = gtype.GetChildByKey((int)FenleLinBuilderKey.KEY_GROUPARRAY);

            Component grp = null;
            int i = -1;
            //#0 
            bool linked = false;
            for (int gi = 0; gi < ga.GetSize(); gi++)
            {
                linked = false;
                grp = ga.GetChild(gi);
                if (grp != null)
                {
                    // The curve id is read through the KEY_AQ_GC_POINTER child, the same place
                    // LinkGrp writes it.
                    i = int.Parse(((Leaf)grp.GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_GC_POINTER).GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_GC)).Value.ToString());
                    if (i != -1)
                    {
                        Component stddata = GetStdDataById(0, i);
                        linked = (stddata != null);
                    }
                    else
                        linked = false;
                }
                if (!linked)
                {
                    LinkGrp(grp, 0);
                }
            }
        }

        /// <summary>
        /// Writes the curve id of the first standard data entry of the bead at position bid into
        /// grp's curve pointer. Writes -1 when that first entry is null.
        /// </summary>
        protected void LinkGrp(Component grp, int bid)
        {
            //	#b
            int cid = -1;
            Component stddata = m_plate.BeadInfoArray.GetChild(bid).GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_STDDATA_ARRAY).GetChild(0);
            if (stddata != null)
            {
                cid = Convert.ToInt32(((Leaf)stddata.GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_CURVEID)).Value);
            }
            ((Leaf)grp.GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_GC_POINTER).GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_GC)).Value = cid;
        }
        #endregion

        #region CALC
        /// <summary>
        /// Resolves the curve for a well and returns its EC value, or NaN. Only wtBackground wells
        /// read a curve id, from their group's KEY_AQ_GC; every other type gives -1 and so NaN.
        /// </summary>
        public double GetECAnything(int bid, Component well, double percentage)
        {
            Component grp = GetWellGroup(well);
            int nType = int.Parse(((Leaf)well.GetChildByKey((int)FenleLinBuilderKey.KEY_WELLTYPE)).Value.ToString());
            //Get std Data from GC...Id pointer to std 
            int curveid = -1;
            if (nType == (int)MLxWellType.wtUnknownStd)
                curveid = -1;
            else if (nType == (int)MLxWellType.wtBackground)
                curveid = Convert.ToInt32(((Leaf)grp.GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_GC)).Value);
            else
                curveid = -1;
            if (curveid < 0)
                return Double.NaN;
            return GetECAnything_ByGid(bid, curveid, percentage);
        }

        /// <summary>
        /// EC value at the given percentage for a bead's curve. Returns NaN when the curve is
        /// missing, not fitted, or the equation is not a recognized form.
        /// </summary>
        public double GetECAnything_ByGid(int bid, int curveid, double percentage)
        {
            FenleLinEquation eq = null;
            Component stddataarray = m_plate.BeadInfoArray.GetChild(bid).GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_STDDATA_ARRAY);
            int cntstd = stddataarray.GetSize();
            // The first standard data entry with a matching curve id decides the result. If that
            // entry is not fitted, the search stops and NaN is returned without checking later
            // entries.
            for (int i = 0; i < cntstd; i++)
            {
                Component stddata = stddataarray.GetChild(i);
                int cid = Convert.ToInt32(((Leaf)stddata.GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_POINTER).GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_CURVEID)).Value);
                if (cid == curveid)
                {
                    if (stddata == null) break;
                    int nfit = Convert.ToInt32(((Leaf)stddata.GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_FITFLAG)).Value);
                    if (nfit != (int)FenleLinFitStatus.stsFitted)
                        break;
                    eq = stddata.GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_EQUATION) as FenleLinEquation;
                    break;
                }
            }
            if (eq == null)
                return Double.NaN;

            // Competitive curves invert the percentage, so 20 becomes 80.
            if (eq.CompetitiveBinding)
                percentage = 100.00 - percentage;
            string param = "";
            double b = 0, c = 0, e = 0, Amin = 0, Amax = 0;
            // Parameters are picked by symbol; any symbol that is missing leaves its variable at
            // 0.
            for (int i = 0, count = eq.ParameterCount; i < count; i++)
            {
                eq.GetParamSymbol(i, ref param);
                if (param == "b") eq.GetParameter(i, ref b);
                else if (param == "c") eq.GetParameter(i, ref c);
                else if (param == "e") eq.GetParameter(i, ref e);
                else if (param == "a") eq.GetParameter(i, ref Amin);
                else if (param == "d") eq.GetParameter(i, ref Amax);
            }

            double ec = Double.NaN;
            //#1 4 param logistic
            if (eq.EquationGUID == "{09EC7C33-7BC1-4F23-8611-52F4BEE3D721}")
            {
                // ec = c * (p / (100 - p))^(1/b). With c = 100, b = 1 and p = 50 the ratio is 1,
                // so ec is 100.
                ec = c;
                ec = Math.Pow(percentage / (100.00 - percentage), 1.0 / b) * ec;
            }
            //#2 5 param logistic
            else if (eq.EquationGUID == "{EEDDEEFE-2001-4156-BF57-ABA15A361AC0}")
                if (!FenleLinUtilsStatic.IsAlmostEqual(e, 0) && !FenleLinUtilsStatic.IsAlmostEqual(b, 0) && !FenleLinUtilsStatic.IsAlmostEqual(Amin, Amax))
                {
                    // tmp = 100·Amax / ((Amax − Amin)·p), then ec = c·(tmp^(1/e) − 1)^(1/b). With
                    // Amax 1000, Amin 0, p 50, e 1, b 1 and c 10: tmp is 2, and ec is 10.
                    double tmp = 100 * Amax / ((Amax - Amin) * percentage);
                    ec = c * Math.Pow(Math.Pow(tmp, 1.0 / e) - 1, 1.0 / b);
                }

            // An unrecognized equation GUID or a failed guard returns the initial NaN.
            return ec;
        }
        /// <summary>
        /// Mean recovery percent for one bead over the well's group. Each usable element adds
        /// AQ_CON * 100 / concentration, so 45 against 50 adds 90. The well must belong to a group,
        /// because a null result from GetWellGroup would throw here.
        /// </summary>
        public double GetRecAvg(Component well, int bid) //recovery avg by bead instead of GroupId
        {
            FenleLinAvgCVCalc avgCv = new FenleLinAvgCVCalc(true);
            Component groupArray = GetWellGroup(well).GetChildByKey((int)FenleLinBuilderKey.KEY_WELLARRAY);
            for (int j = 0; j < groupArray.GetSize(); j++)
            {
                Component well2 = m_plate.GetWell(Convert.ToInt32(((Leaf)groupArray.GetChild(j)).Value));
                // bid is used as a bead position index into the well's per-bead children.
                Component childwell2 = well2.GetChildByKey(10).GetChild(bid);

                // Uses the same inclusion rule as the AQ_CON pool in CalculateGroup: not excluded
                // and with empty outlier text.
                if (Convert.ToInt32(((Leaf)childwell2.GetChildByKey((int)FenleLinBuilderKey.KEY_EXCLUDED)).Value) == 0 &&
                    ((Leaf)childwell2.GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_OUTLIER)).Value.ToString() == "")
                {
                    double mfimvol = Convert.ToDouble(((Leaf)childwell2.GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_CON)).Value);
                    double tv = Convert.ToDouble(((Leaf)childwell2.GetChildByKey((int)FenleLinBuilderKey.KEY_AQ_CONCENTRATION)).Value);
                    // Elements with concentration 0 are skipped rather than dividing by zero.
                    if (tv != 0)
                        avgCv.AddValues(mfimvol * 100 / tv);

                }
            }
            avgCv.Calculate();
            return avgCv.Avg;
        }
        #endregion
    }

    #endregion
}
