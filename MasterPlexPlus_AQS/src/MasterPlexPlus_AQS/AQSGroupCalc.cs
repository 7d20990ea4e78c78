/*
 * Manages well groups on a FenleLin plate one analyte at a time: it builds groups from selected
 * wells, ties unknown, control and background groups to a standard curve, adds wells to curve data
 * series and derives background values. A well stores its group id in its WELLINDEX leaf and its
 * analyte in the AQ_SINGLEBID leaf under WELLFITTING, and a group's analyte is judged from its
 * first well. The shared state is m_plate and CurrentCurveID. AddSeriesElements builds a curve
 * when CurrentCurveID does not resolve for the analyte and then rechecks other groups' links.
 * CreateAGroup names and links a standard group only when that curve exists.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using CMMath;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using MasterPlexPlus_Chart;
using MasterPlexPlus_AQ;
using MasterPlexPlus_AQ.AQData;

namespace MasterPlexPlus_AQS
{
    internal class AQSGroupCalc : AQGroupCalc
    {
        #region construction
        public AQSGroupCalc(FenleLinPlate plate) : base(plate){}

        #endregion
        /// <summary>
        /// Links each unknown, control and background group among the selected wells to the curve
        /// of the selected standard group. All wells must share one analyte, and all standard wells
        /// must belong to groups linked to the same curve; otherwise an Exception is thrown before
        /// anything is changed. An empty list does nothing.
        /// </summary>
        public void LinkStdGroups(List<Component> welllist)
        { 
            // generate stdlinked to hlits
            int bid, bidg, sid;
            int hlits, wid;
            string errinfo = "";
            Component g;
            if (welllist.Count == 0)
                return;
            // first check if these wells are from the same analyte
            bid = GetSingleBid(welllist[0]);
            foreach (Component w in welllist)
            {
                if ((bid != GetSingleBid(w)))
                {
                    errinfo = "You must select wells which belong to the same analyte. ";
                    throw (new Exception(errinfo));
                }
            }
            // hlits holds the curve id of the first standard group seen; -1 means no standard well
            // was found.
            hlits = -1;
            bool allsame = true;
            bool first = true;
            List<int> unks = new List<int>();
            List<int> ctrls = new List<int>();
            List<int> bkgrs = new List<int> ();
            // find the standard spci of bid
            foreach (Component w in welllist)
            {
                if (w == null)
                    continue;
                // For a grouped well WELLINDEX holds its group id, so wid is a group id here.
                wid = Convert.ToInt32(((Leaf)w.GetChildByKey((int)SubComponent.WELLINDEX)).Value); 

                sid = Convert.ToInt32(((Leaf)w.GetChildByKey((int)SubComponent.WELLTYPE)).Value);
                switch ((MLxWellType)sid)
                {
                    case MLxWellType.wtStandard:
                        g = GetGrpById((int)AQKeyID.AQ_STDGRP, wid);
                        bidg = Convert.ToInt32(((Leaf)g.GetChildByKey((int)SubComponent.GROUPLINKED)).Value); 
                        if (first)
                        {
                            hlits = bidg;
                            first = false; continue;
                        }
                        // Standard wells of different groups still pass if both groups are linked
                        // to the same curve.
                        if(bidg==hlits) continue;
                         allsame = false; continue;
                     case MLxWellType.wtBackground:
                        // Each group id is collected once, since many wells share a group.
                        if (bkgrs.Contains(wid))  continue;
                        else bkgrs.Add(wid); continue;
                    case MLxWellType.wtUnknown:
                        if (unks.Contains(wid)) continue;
                         else unks.Add(wid);continue;
                     case MLxWellType.wtControl:
                        if (ctrls.Contains(wid)) continue;
                         else ctrls.Add(wid);continue;
                     default:
                        continue;
                }
            }
            // Example: standard wells in groups linked to curves 2 and 3 clear allsame and throw;
            // a selection with no standard well leaves hlits at -1 and throws too.
            if (!allsame || hlits == -1)
            {
                errinfo = "One and only one Standard group must be selected. ";
                throw (new Exception(errinfo));
            }
            // Any failure while linking is reported with one generic message, and links already
            // made stay set.
            try
            {
                Link(hlits, (int)AQKeyID.AQ_UNKGRP, unks);
                Link(hlits, (int)AQKeyID.AQ_CTLGRP, ctrls);
                Link(hlits, (int)AQKeyID.AQ_BKGGRP, bkgrs);
            }
            catch
            {
                errinfo = "Some errors occurred during linking. ";
                throw (new Exception(errinfo));
            }
        }

        /// <summary>
        /// Sets GROUPLINKED to stdid on each group of type grptype whose WELLINDEX leaf matches an
        /// id in gids. Each id stops at its first matching group; ids with no match are skipped
        /// without error.
        /// </summary>
        private void Link(int stdid, int grptype, List<int> gids)
        {
            Component arrg = m_plate.GroupTypeArray.GetChildByKey(grptype).GetChildByKey((int)SubComponent.GROUPARRAY);
            int nsize = arrg.GetSize();
            int i, wid;
            Component g;
            foreach (int id in gids)
            {
                for (i = 0; i < nsize; i++)
                {
                    g = arrg.GetChild(i);
                    wid = Convert.ToInt32(((Leaf)g.GetChildByKey((int)SubComponent.WELLINDEX)).Value);
                    if (wid == id)
                    {
                        ((Leaf)g.GetChildByKey((int)SubComponent.GROUPLINKED)).Value = stdid;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first group of the given type whose first well belongs to analyte sbid, or
        /// null when the type is absent from the plate or no group matches. Only a group's first
        /// well is checked.
        /// </summary>
        public Component GetAGrpForAnalyte(int grpTypeKey, int sbid)
        {
            Component g = (Component)m_plate.GetChildByKey(grpTypeKey);
            if (g == null)
                return null;
            Component target = null;
            Component arr = g.GetChildByKey((int)SubComponent.GROUPARRAY);
            int ngrp = arr.GetSize();
            for (int i = 0; i < ngrp; i++)
            {
                Component cg = arr.GetChild(i);
                int wid = Convert.ToInt32(((Leaf)cg.GetChildByKey((int)SubComponent.WELLARRAY_FenleLin).GetChild(0)).Value);
                int j = GetSingleBid(m_plate.GetWell(wid));
                if (j == sbid)
                {
                    target = cg;
                    break;
                }
            }
            return target;
        }

        /// <summary>
        /// Reads the analyte id from the AQ_SINGLEBID leaf under the well's WELLFITTING child; the
        /// starting -1 is overwritten before it is returned.
        /// </summary>
        public int GetSingleBid(Component well)
        {
            int bid =-1;
            bid = Convert.ToInt32(((Leaf)well.GetChildByKey((int)SubComponent.WELLFITTING).GetChildByKey((int)AQKeyID. AQ_SINGLEBID)).Value);
            return bid; 
        }
        #region calculate FenleLin group calculation

        /// <summary>
        /// Sets each bead info's BkgValue from the red medians of its analyte's background wells,
        /// skipping outliers and wells not found on the plate. With no background group, or no
        /// usable well, the value is 0. Example: medians 30, 10 and 20 sort to 10, 20, 30, giving
        /// 20 for Average, 30 for Maximum and 10 for Minimum.
        /// </summary>
        public override void CalculateBkg(BackgroundType bkgtype)
        {
            Component bArr = m_plate.BeadInfoArray;
            int nsize = bArr.GetSize();
            for (int i = 0; i < nsize; i++)
            {
                FenleLinBeadInfo bInfo = bArr.GetChild(i) as FenleLinBeadInfo;
                Component bkggrp = GetAGrpForAnalyte((int)AQKeyID.AQ_BKGGRP, bInfo.BeadId);
                if (bkggrp == null)
                {
                    bInfo.BkgValue = 0;
                    continue;
                }

                Component bknArr = bkggrp.GetChildByKey((int)SubComponent.WELLARRAY_FenleLin);
                int nbknWell = bknArr.GetSize();
                List<double> iarr = new List<double>();
                double tsum = 0;
                for (int k = 0; k < nbknWell; k++)
                {
                    int wid = Convert.ToInt32(((Leaf)bknArr.GetChild(k)).Value);
                    Component well = m_plate.GetWell(wid);
                    if (well == null) continue;
                    // The bead entry is taken at index i, so each well's THREEMASKARRAY must be
                    // ordered like BeadInfoArray.
                    Component beadArr = well.GetChildByKey((int)SubComponent.THREEMASKARRAY).GetChild(i);
                    bool isOutlier = Convert.ToInt32(((Leaf)beadArr.GetChildByKey((int)SubComponent.COMPAT_ISOUTLIER)).Value) == 0 ? false : true;
                    if (!isOutlier)
                    {
                        double t = Convert.ToDouble(((Leaf)beadArr.GetChildByKey((int)SubComponent.REDMEDIAN)).Value);
                        tsum = tsum + t;
                        iarr.Add(t);
                    }
                }
                if (iarr.Count > 0)
                {
                    iarr.Sort();
                    // A bkgtype other than these three leaves BkgValue as it was.
                    if (bkgtype == BackgroundType.Average)
                        bInfo.BkgValue = tsum / iarr.Count;
                    else
                        if (bkgtype == BackgroundType.Maximum)
                            bInfo.BkgValue = iarr[iarr.Count - 1];
                        else
                            if (bkgtype == BackgroundType.Minimum)
                                bInfo.BkgValue = iarr[0];
                }
                else bInfo.BkgValue = 0;
            }
        }

        /// <summary>
        /// Adds one series element per well to curve CurrentCurveID of the first well's analyte,
        /// first building that curve when CurrentCurveID is negative or does not resolve for the
        /// analyte. Returns true only when a curve was built. welllist must hold at least one well.
        /// </summary>
        public override bool AddSeriesElements(ArrayList welllist, FenleLinEquation defaultEq, MasterPlexPlus_AQ.AQPlateBuilder builder)
        {
            Component firstWell = welllist[0] as Component;
            int bid = GetSingleBid(firstWell);
            Component testBeadinfo = m_plate.BeadInfoArray.GetChild(bid);
            // to check if this StdData curve exist - bead and band may not match
            Component stdData;

            bool cnstr = false;
            if (CurrentCurveID < 0 || GetStdDataById(bid, CurrentCurveID) == null)
            {
                cnstr = true;
                // The new curve becomes the current one, so the background, unknown and control
                // groups are then checked and relinked where their link no longer resolves.
                CurrentCurveID = builder.BuildStdData(m_plate, bid, defaultEq);

                CheckGrpLinked((int)AQKeyID.AQ_BKGGRP);
                CheckGrpLinked((int)AQKeyID.AQ_UNKGRP);
                CheckGrpLinked((int)AQKeyID.AQ_CTLGRP);
            }

            stdData = GetStdDataById(bid, CurrentCurveID);
            if (stdData != null)
            {
                Component elemArr = stdData.GetChildByKey((int)AQKeyID.AQ_DATASERIES);
                foreach (Component aWell in welllist)
                    builder.BuildASeriesElement(elemArr, bid, aWell);
            }
            return cnstr;
        }

        // create Group when a well has been select by customized interface
        // GrpType includes unkown, standard, control, bkg and regression


        public override Component CreateAGroup(ArrayList welllist, MLxWellType wtype, MasterPlexPlus_AQ.AQPlateBuilder builder)
        {
            // Puts the selected wells into a group of type wtype and returns that group; only the
            // five types below map to a group key. A background group is reused when the first
            // well's analyte already has one; other types get a group from BuildAGroup.
            int grpTypeKey = -1;

            switch (wtype)
            {
                case MLxWellType.wtStandard:
                    grpTypeKey = (int)AQKeyID.AQ_STDGRP;
                    break;
                case MLxWellType.wtUnknown:
                    grpTypeKey = (int)AQKeyID.AQ_UNKGRP;
                    break;
                case MLxWellType.wtBackground:
                    grpTypeKey = (int)AQKeyID.AQ_BKGGRP;
                    break;
                case MLxWellType.wtControl:
                    grpTypeKey = (int)AQKeyID.AQ_CTLGRP;
                    break;
                case MLxWellType.wtRegression:
                    grpTypeKey = (int)AQKeyID.AQ_REGGRP;
                    break;
            }
            Component gArr = ((Component)m_plate).GetChildByKey(grpTypeKey);
            Component garr = gArr.GetChildByKey((int)SubComponent.GROUPARRAY);

            Component newGrp = null;
            int newGroupId = -1;

            int sbid = GetSingleBid((Component)welllist[0]);
            if (grpTypeKey == (int)AQKeyID.AQ_BKGGRP)
            {
                newGrp = GetAGrpForAnalyte(grpTypeKey, sbid);
                if (newGrp == null)
                    newGrp = builder.BuildAGroup(m_plate, grpTypeKey);
            }
            else
                newGrp = builder.BuildAGroup(m_plate, grpTypeKey);

            // The group's id is read from its attributes and later written into each well's
            // WELLINDEX.
            newGroupId = Convert.ToInt32(((Leaf)newGrp.GetChildByKey((int)SubComponent.GROUPATTRIBUTES).GetChildByKey((int)SubComponent.WELLINDEX)).Value);
            // Non-standard groups are linked through LinkGrp; a standard group is named after and
            // linked to the current curve only when that curve exists for the analyte, otherwise
            // it is left as built.
            if (grpTypeKey != (int)AQKeyID.AQ_STDGRP)
                LinkGrp(newGrp,sbid); 
            else
            {
                Component stdData = GetStdDataById(sbid, CurrentCurveID);
                if (stdData != null)
                {
                    string dataname = ((Leaf)stdData.GetChildByKey((int)AQKeyID.AQ_CURVENAME)).Value.ToString();
                    Leaf fname = (Leaf)newGrp.GetChildByKey((int)SubComponent.GROUPNAME);
                    // The curve name replaces the first three characters of the group name, so the
                    // built name must have at least three: curve "Curve1" and group "STD4" give
                    // "Curve1_4".
                    fname.Value = string.Format("{0}_{1}",
                        dataname, fname.Value.ToString().Substring(3));
                    ((Leaf)newGrp.GetChildByKey((int)SubComponent.GROUPLINKED)).Value = CurrentCurveID;
                }
            }

            Component selectedWellArr = newGrp.GetChildByKey((int)SubComponent.WELLARRAY_FenleLin);
            // Each well gets the type and group id, standards get concentration 1.0, and the
            // well's WELLLINK is attached to the group's well array; builder must be a CMDBuilder
            // for the cast.
            foreach (Component wl in welllist)
            {
                ((Leaf)wl.GetChildByKey((int)SubComponent.WELLTYPE)).Value = wtype;
                ((Leaf)wl.GetChildByKey((int)SubComponent.WELLINDEX)).Value = newGroupId;
                if (grpTypeKey == (int)AQKeyID.AQ_STDGRP)
                    ((Leaf)wl.GetChildByKey((int)SubComponent.WELLCONC)).Value = 1.0;
                Component newWell = wl.GetChildByKey((int)SubComponent.WELLLINK);
                ((CMDBuilder)builder).AttachComponent(selectedWellArr, newWell);
            }
            builder = null;
            return newGrp;
        }

        /// <summary>
        /// Relinks through LinkGrp each group of the given type whose GROUPLINKED is -1 or names a
        /// curve that does not exist for the analyte of the well in its WELLLINK leaf. Example: a
        /// group linked to curve 3 after that curve is gone is relinked, while one linked to an
        /// existing curve is left as is.
        /// </summary>
        protected override void CheckGrpLinked(int grpTypeKey)
        {
            Component gArr = ((Component)m_plate).GetChildByKey(grpTypeKey);
            Component garr = gArr.GetChildByKey((int)SubComponent.GROUPARRAY);
            Component wl = null;
            Component grp;
            int wid, bid;
            int stdid = -1;
            bool flag = false;
            for (int i = 0; i < garr.GetSize(); i++)
            {
                flag = false;
                grp = garr.GetChild(i);
                if (grp != null)
                {
                    // check if the grp links to std;
                    wid = (int)((Leaf)((Component)grp.GetChildByKey((int)
                        SubComponent.WELLARRAY_FenleLin)).
                        GetChildByKey((int)SubComponent.WELLLINK)).Value;
                    wl = m_plate.GetWell(wid);
                    bid = (int)((Leaf)wl.GetChildByKey((int)SubComponent.
                        WELLFITTING).GetChildByKey((int)AQKeyID.AQ_SINGLEBID)).Value;
                    stdid = int.Parse(((Leaf)grp.GetChildByKey((int)SubComponent.GROUPATTRIBUTES).
                        GetChildByKey((int)SubComponent.GROUPLINKED)).Value.ToString());
                    if (stdid != -1)
                    {
                        Component stdData = GetStdDataById(bid, stdid);
                        flag = stdData == null ? false : true;
                    }
                    else
                        flag = false;
                    if (!flag)
                    {
                        LinkGrp(grp, bid);
                    }
                }
            }
        }

        #endregion
    }
}
