/*
 * Plate builder for the AQS assay that turns each well into a single-analyte well and allocates
 * curve ids. BuildSinglePlex rebuilds the plate's bead infos from an analyte-name dictionary. For
 * each well, it keeps the existing first bead set at its analyte's slot and fills every other slot
 * with a new excluded bead set. BuildSeries picks the bead from the first well's analyte id, and
 * GetNextCurveID hands out ids unique across all beads.
 */
using System;
using System.Collections.Generic;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using MasterPlexPlus_AQ;
using MasterPlexPlus_AQ.AQData;
using System.Collections;

namespace MasterPlexPlus_AQS
{
    internal class AQSBuilder : AQPlateBuilder
    {
        public AQSBuilder()
            : base()
        {

        }
        /// <summary>
        /// Returns false if any step throws, e.g. a well id missing from singlebids; beads and
        /// wells already rebuilt stay changed.
        /// </summary>
        public bool BuildSinglePlex(Component plate, Dictionary<string, int> analytes, Dictionary<int, string> singlebids)
        {
            bool ret = true;
            try
            {
                FenleLinPlate p = plate as FenleLinPlate;
                List<string> lstBeads = RebuildBeadInfoArray(p, analytes);

                Component wells = p.WellArray;
                for (int i = 0, size = wells.GetSize(); i < size; i++)
                {
                    Component w = wells.GetChild(i);
                    RebuildBeadSetArray(p, w, lstBeads, singlebids);
                }
            }
            catch (Exception ex)
            {
                ret = false;
            }
            return ret;
        }
        private List<string> RebuildBeadInfoArray(FenleLinPlate _plate, Dictionary<string, int> analytes)
        {
            Component cbis = _plate.BeadInfoArray;
            // Bead infos are rebuilt from scratch in the dictionary's key order; the position
            // becomes Beadid and the dictionary value becomes AQ_ANALYTEIDX.
            cbis.Clear();
            List<string> lstBeads = new List<string>();
            int beadindex = 0;
            foreach (string bname in analytes.Keys)
            {
                lstBeads.Add(bname);
                Component bi = BuildBeadinfo(cbis);
                Leaf l1 = bi.GetChildByKey((int)FenleLinKeyID.Beadname) as Leaf;
                if (l1 != null)
                    l1.Value = bname;
                Leaf l2 = bi.GetChildByKey((int)FenleLinKeyID.Beadid) as Leaf;
                if (l2 != null)
                    l2.Value = beadindex;

                Leaf l3 = bi.GetChildByKey((int)AQKeyID.AQ_ANALYTEIDX) as Leaf;
                if (l3 != null)
                    l3.Value = analytes[bname];
                beadindex++;
            }
            return lstBeads;
        }
        
        /// <summary>
        /// The Wellid leaf is the key into singlebids. With bnames A, B, C and the well mapped to
        /// B, bid is 1: slots 0 and 2 get new excluded bead sets and slot 1 gets the original set.
        /// A name not in bnames gives -1, so every slot gets a new one.
        /// </summary>
        private void RebuildBeadSetArray(FenleLinPlate _plate, Component well, List<string> bnames, Dictionary<int, string> singlebids)
        {
            Component wellInfo = well.GetChildByKey((int)FenleLinKeyID.Wellinfo);
            int analyid = Convert.ToInt32((wellInfo.GetChildByKey((int)FenleLinKeyID.Wellid) as Leaf).Value);
            int bid = bnames.IndexOf(singlebids[analyid]);
            (wellInfo.GetChildByKey((int)AQKeyID.AQ_ANALYTEID) as Leaf).Value = bid;

            Component cbeadsetarray = well.GetChildByKey((int)FenleLinKeyID.Beadsetarray);
            // The first bead set is saved before Clear so it can be reattached.
            Component bset = cbeadsetarray.GetChild(0);
            cbeadsetarray.Clear();

            Component cbeadinfoarray = _plate.BeadInfoArray;
            for (int i = 0; i < bnames.Count; i++)
            {
                Component cbeadset = null;
                if (i == bid)
                {
                    cbeadset = bset;
                    AttachComponent(cbeadsetarray, cbeadset);
                }
                else
                {
                    cbeadset = BuildBeadset(cbeadsetarray);
                    (cbeadset.GetChildByKey((int)AQKeyID.AQ_EXCLUSION) as Leaf).Value = 1;
                }
                // Each bead set takes the Beadid component of the matching bead info in place of
                // its own.
                Component beadinfo = cbeadinfoarray.GetChild(i).GetChildByKey((int)FenleLinKeyID.Beadid);
                Component xaxis = cbeadset.GetChildByKey((int)FenleLinKeyID.Beadid);
                if (xaxis != null)
                    cbeadset.RemoveChild(xaxis);
                cbeadset.AddChild(beadinfo);
            }
        }

        public override void BuildSeries(Component plate, ArrayList wlist, Component stdgrpid, FenleLinEquation defaultEq)
        {
            // wlist must not be empty.
            Component w = wlist[0] as Component;
            int beadid = Convert.ToInt32(((Leaf)w.GetChildByKey((int)FenleLinKeyID.Wellinfo).GetChildByKey((int)AQKeyID.AQ_ANALYTEID)).Value);
            FenleLinBeadInfo bi = plate.GetChildByKey((int)FenleLinKeyID.Beadinfo).GetChild(beadid) as FenleLinBeadInfo;
            BuildASeries(bi, wlist, stdgrpid, defaultEq);
        }
        /// <summary>
        /// Ignores _bid and scans every bead, so ids are unique plate-wide: existing ids 0, 2 and 5
        /// give 6, and a plate with no curves gives 0.
        /// </summary>
        protected override int GetNextCurveID(FenleLinPlate _plate, int _bid)
        {
            int _curveid = -1;
            List<int> ids = new List<int>();
            Component beadinfos = _plate.BeadInfoArray;
            for (int j = 0, sizej = beadinfos.GetSize(); j < sizej; j++)
            {
                Component stddatas = beadinfos.GetChild(j).GetChildByKey((int)AQKeyID.AQ_STDDATAS);
                for (int k = 0; k < stddatas.GetSize(); k++)
                {
                    int id = Convert.ToInt32(((Leaf)stddatas.GetChild(k).GetChildByKey((int)AQKeyID.AQ_CURVEID)).Value);
                    ids.Add(id);
                }
            }
            if (ids.Count == 0)
            {
                _curveid = 0;
            }
            else
            {
                ids.Sort();
                _curveid = 1 + ids[ids.Count - 1];
            }
            return _curveid;
        }
    }
}
