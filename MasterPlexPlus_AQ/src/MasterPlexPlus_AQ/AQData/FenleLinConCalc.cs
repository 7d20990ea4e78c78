/*
 * Turns each well's bead MFI into a concentration by inverting each bead's fitted standard curve,
 * and writes the number and a range mark into the well's bead set. Calculate walks every group
 * type under key 81 and every group in its key 85 array, while CalculateStdConc walks only the
 * standard groups; both hand each group and its linked curve id to CalculateGroup, then run
 * AdjustConStr. A failed inversion stores NaN with a '<' or '>' mark, and AdjustConStr then
 * narrows those marks to the lowest and highest concentrations solved for the same bead.
 */
using System;
using System.Collections.Generic;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using CMMath;

namespace MasterPlexPlus_AQ.AQData
{
    public class FenleLinConCalc
    {
        /// <summary>
        /// Plate tree read and written in place; CalculateGroup and AdjustConStr cast it to
        /// FenleLinPlate, so it must be one.
        /// </summary>
        private Component m_plate;
        /// <summary>
        /// Only index 9 is read, as the dilution switch, so the list needs at least ten entries.
        /// </summary>
        private List<double>  m_rparams;

        /// <summary>
        /// Standard range of the bead being solved, overwritten per bead; ChooseInvStrategy and the
        /// out-of-range marks read it.
        /// </summary>
        private double m_conmax;
        private double m_conmin;
        private bool m_subbkg;

        private FenleLinRegCalType m_calcType;

        /// <summary>
        /// Private, so every instance gets its settings through the public constructor.
        /// </summary>
        private FenleLinConCalc()
        {
        }

        public FenleLinConCalc(FenleLinRegCalType type, List<double> rparam, Component plate, bool subbkg)
        {
            m_calcType = type;

            m_rparams = rparam;

            m_plate = plate;

            m_subbkg = subbkg;
        }

        public bool Calculate()
        {
            // A regression calculation type ends here with false and leaves all wells untouched.
            if (m_calcType == FenleLinRegCalType.rctRegression)
                return CalculateRegSeries();

            Boolean res = true;
            // Each child of key 81 is one group type, holding its groups under key 85.
            Component aqres = m_plate.GetChildByKey(81);

            for (int i = 0; i < aqres.GetSize(); i++)
            {
                Component regx = aqres.GetChild(i);
                Convert.ToInt32(((Leaf)regx.GetChildByKey(83)).Value);
                Component stdArray = regx.GetChildByKey(85);
                for (int j = 0; j < stdArray.GetSize(); j++)
                {
                    Component grp = stdArray.GetChild(j);
                    int linkid = 0;

                    // Key 91 is the curve id the group is linked to; negative ids fall back to
                    // curve 0.
                    linkid = Convert.ToInt32(((Leaf)grp.GetChildByKey(91)).Value);

                    if (linkid < 0)
                        linkid = 0;

                    // Because && short-circuits, once res is false the remaining groups are not
                    // calculated.
                    res = res && CalculateGroup(grp, linkid);
                }
            }

            // Runs once after all groups, so the mark adjustment sees every well's result.
            AdjustConStr();

            return res;
        }

        private Boolean CalculateGroup(Component grptr, int linkid)
        {
            Boolean res = true;

            // A nonzero m_rparams[9] turns on multiplying each concentration by the well's
            // dilution.
            Boolean stg = m_rparams[9] != 0;

            FenleLinPlate cmlxplate = m_plate as FenleLinPlate;
            Component beadinfo = m_plate.GetChildByKey(6);
            int binfocount = beadinfo.GetSize();

            // Bead index i is also used to pick the well's own bead set, so the plate's bead info
            // and each well's bead set array must share the same order.
            for (int i = 0; i < binfocount; i++)
            {
                FenleLinBeadInfo bptr = beadinfo.GetChild(i) as FenleLinBeadInfo;
                if (bptr == null || bptr.IgnoreBead)
                    continue;

                // Beads with no standard data for this curve id, no fitted flag or no equation are
                // skipped, leaving their wells' values as they were.
                Component sdata = RetrieveStdData(bptr, linkid);
                if (sdata == null)  // no fitted curve on that bead color
                    continue;

                int fitack = Convert.ToInt32(((Leaf)sdata.GetChildByKey((int)AQKeyID.AQ_FITFLAG)).Value);

                if (fitack != (int)FenleLinFitStatus.stsFitted)
                    continue;


                FenleLinEquation sptr = sdata.GetChildByKey((int)AQKeyID.AQ_EQUATION) as FenleLinEquation;
                if (sptr == null)
                    continue;
                
                // concentration limits
                FenleLinDataSeries dptr = sdata.GetChildByKey((int)AQKeyID.AQ_DATASERIES) as FenleLinDataSeries;
                // Must be set before ChooseInvStrategy, which passes these limits to the finder.
                m_conmax = dptr.GetMaxValue((int)AQKeyID.AQ_STD);
                m_conmin = dptr.GetMinValue((int)AQKeyID.AQ_STD);

                // A finder is built only for one equation id; otherwise it is null and the parsed
                // inverse expression is used directly.
                CMMath.CMBSRFinder ifsr = ChooseInvStrategy(sptr.EquationGUID);

                double bkgvalue = 0;

                if (m_subbkg == true)
                {
                    bkgvalue = bptr.BkgValue;     // background value
                }

                // One evaluator per bead; the finally block releases its handles even when an
                // exception escapes.
                CMEqInvEvaluator inv = new CMEqInvEvaluator();
                
                try
                {
                    // Parsing fills the evaluator before symbol values are set, and both happen
                    // before any well is solved.
                    sptr.ParseExpression(inv);
                    sptr.SetSymbolsValues();

                    Component wellarray = grptr.GetChildByKey(90);
                    int wellcount = wellarray.GetSize();

                    for (int refc = 0; refc < wellcount; refc++)
                    {
                        // get the well ticked by FDA/BASE Group
                        int wellid = Convert.ToInt32(((Leaf)wellarray.GetChild(refc)).Value);
                        Component well = cmlxplate.GetWell(wellid);

                        // get current bead information
                        Component wbinfo = well.GetChildByKey(10).GetChild(i);

                        // check whether it was marked invalid by fitting process
                        int check = Convert.ToInt32(((Leaf)wbinfo.GetChildByKey(343)).Value);
                        // Wells flagged as outliers get concentration 0 and an empty mark and are
                        // not solved.
                        if (check != 0)
                        {
                            Component concptr = wbinfo.GetChildByKey((int)AQKeyID.AQ_CON);
                            ((Leaf)concptr).Value = 0.0;
                            concptr = wbinfo.GetChildByKey((int)AQKeyID.AQ_CONSTR);
                            ((Leaf)concptr).Value = "";

                            continue;
                        }

                        // real run
                        CMMResult cr = new CMMResult();
                        double finalconc = 0;

                        double mfi = Convert.ToDouble(((Leaf)(wbinfo.GetChildByKey(14))).Value);
                        // With m_subbkg false bkgvalue stays 0; for example MFI 1500 with
                        // background 100 is solved as 1400.
                        mfi -= bkgvalue;    // subtract background
                        Boolean done = true;
                        if (ifsr != null)
                        {
                            ifsr.Equation = sptr;
                            ifsr.Evaluator = inv;
                            done = ifsr.Find(mfi, ref finalconc);
                        }
                        else {
                            // A failed first attempt is repeated once with the same input.
                            done = inv.EvaluateInverse(mfi, ref finalconc, ref cr);

                            if (done == false)
                            {
                                done = inv.EvaluateInverse(mfi, ref finalconc, ref cr);
                            }
                        }

                        String mark = "";
                        // On failure the concentration becomes NaN and the range expressions
                        // decide the mark; both flags start true, so with neither failing the mark
                        // stays empty.
                        if (done == false)
                        {
                            finalconc = Double.NaN;
                            Boolean min = true;
                            Boolean max = true;

                            inv.EvaluateMin(mfi, ref min, ref cr);
                            inv.EvaluateMax(mfi, ref max, ref cr);

                            if (sptr.CompetitiveBinding == false)
                            {
                                // Non-competitive curve: a minimum failure with m_conmin 0.5 gives
                                // "<0.50", a maximum failure gives ">" with m_conmax.
                                if (min == false)
                                    mark = "<" + string.Format("{0:F2}", m_conmin);
                                else if (max == false)
                                    mark = ">" + string.Format("{0:F2}", m_conmax);
                            }
                            else {
                                if (min == false)
                                    mark = ">" + string.Format("{0:F2}", m_conmax);
                                else if (max == false)
                                    mark = "<" + string.Format("{0:F2}", m_conmin);
                            }
                        }
                        else {
                            mark = "";
                        }


                        if (stg == true)    // dilution factor is not null
                        {
                            double df = Convert.ToDouble(((Leaf)well.GetChildByKey(26)).Value);
                            // For example 2.5 with a dilution of 4 stores 10; NaN stays NaN.
                            finalconc *= df;
                        }

                        Component concptr_1 = wbinfo.GetChildByKey((int)AQKeyID.AQ_CON);
                        ((Leaf)concptr_1).Value = finalconc;
                        Component concstrptr = wbinfo.GetChildByKey((int)AQKeyID.AQ_CONSTR);
                        ((Leaf)concstrptr).Value = mark;

                        // Since res starts true, this keeps it true; a failed well shows only
                        // through NaN and its mark.
                        res = res ? true : done;
                    }
                }
                catch (Exception ex)
                {
                    // The exception is replaced by a new one carrying only this prefix and the
                    // original message.
                    string errstr = "Error occurs when calculating concentration. " + Environment.NewLine + ex.Message;
                    throw new Exception(errstr);
                }
                finally
                {
                    inv.ReleaseHandles();
                }
                
            }

            return res;

        }

        /// <summary>
        /// Returns the first local standard entry whose curve id equals stdgrpID, or null when none
        /// does.
        /// </summary>
        private Component RetrieveStdData(Component biptr, int stdgrpID)
        {
            // beadinfo holds standard data
            Component slist = biptr.GetChildByKey((int)AQKeyID.AQ_LOCALSTDARRAY);
            for (int i = 0; i < slist.GetSize(); i++)
            {
                Component sptr = slist.GetChild(i);

                //this is the correct mapping key if save to xml file
                Component keyptr = sptr.GetChildByKey((int)AQKeyID.AQ_STDDATAATTR).GetChildByKey((int)AQKeyID.AQ_CURVEID);
                // Entries without a curve id leaf are passed over.
                if (keyptr != null)
                {
                    int ptr = Convert.ToInt32(((Leaf)keyptr).Value);
                    if (ptr == stdgrpID)
                        return sptr;
                }
            }

            return null;
        }

        /// <summary>
        /// For each bead index, wells that are unmarked or flagged as outliers are ignored; the
        /// rest are split into solved concentrations (empty mark), '&lt;' marks and '&gt;' marks.
        /// </summary>
        private void AdjustConStr()
        {
            var plt = m_plate as FenleLinPlate;
            Component wellarray = plt.WellArray;
            int wellcount = wellarray.GetSize();
            int bicount = plt.BeadInfoArray.GetSize();
            for (int i = 0; i < bicount; i++)
            {
                List<double> conarray = new List<double>();
                List<Component> leftcs = new List<Component>();
                List<Component> rightcs = new List<Component>();

                for (int j = 0; j < wellcount; j++)
                {
                    Component well = wellarray.GetChild(j);
                    int wtype = Convert.ToInt32(((Leaf)well.GetChildByKey(21)).Value);
                    if (wtype == 0)     // unmarked
                        continue;

                    Component wbinfo = well.GetChildByKey(10).GetChild(i);

                    // check whether it was marked invalid by fitting process
                    int check = Convert.ToInt32(((Leaf)wbinfo.GetChildByKey(343)).Value);
                    if (check != 0)
                    {
                        continue;
                    }

                    Component constr = wbinfo.GetChildByKey((int)AQKeyID.AQ_CONSTR);
                    string conmark = ((Leaf)constr).Value.ToString();

                    if (conmark == "")
                    {
                        double con = Convert.ToDouble(((Leaf)wbinfo.GetChildByKey((int)AQKeyID.AQ_CON)).Value);
                        conarray.Add(con);
                    }
                    else if (conmark.StartsWith("<"))
                    {
                        leftcs.Add(constr);
                    }
                    else if (conmark.StartsWith(">"))
                    {
                        rightcs.Add(constr);
                    }
                }

                // With no solved concentration for the bead, its marks stay as CalculateGroup
                // wrote them.
                if (conarray.Count > 0)
                {
                    conarray.Sort();
                    foreach (Component c in leftcs)
                    {
                        // Drops the leading sign and reads the bound; for example "<0.50" with a
                        // lowest solved value 0.32 becomes "<0.32".
                        double val = Convert.ToDouble(((Leaf)c).Value.ToString().Substring(1));
                        if (conarray[0] < val)
                        {
                            ((Leaf)c).Value = "<" + string.Format("{0:F2}", conarray[0]);
                        }
                    }
                    foreach (Component c in rightcs)
                    {
                        double val = Convert.ToDouble(((Leaf)c).Value.ToString().Substring(1));
                        // A '>' bound below the highest solved value is raised to that value, so
                        // ">10.00" with a top of 12.4 becomes ">12.40".
                        if (conarray[conarray.Count - 1] > val)
                        {
                            ((Leaf)c).Value = ">" + string.Format("{0:F2}", conarray[conarray.Count - 1]);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Returns false without touching any wells; both public entry points send rctRegression
        /// here.
        /// </summary>
        private bool CalculateRegSeries()
        {
            return false;
        }

        private const string EqHO = "{39487069-0333-42D0-B76B-036A06F0DFBE}";

        /// <summary>
        /// Reads m_conmin and m_conmax, so CalculateGroup sets them first.
        /// </summary>
        private CMMath.CMBSRFinder ChooseInvStrategy(string eqid)
        {
            // Has Reverse Series

            if (eqid == EqHO)   // Has Reverse Serie
            {
                return new CMMath.CMBSRFinder(0.001, m_conmin, m_conmax, 200);
            }

            return null;
        }

        /// <summary>
        /// Same flow as Calculate but only over the standard groups, and a negative link id is
        /// passed on unchanged.
        /// </summary>
        public Boolean CalculateStdConc()
        {
            if (m_calcType == FenleLinRegCalType.rctRegression)
                return CalculateRegSeries();

            Boolean res = true;
            Component subject = m_plate.GetChildByKey(81);
            Component regx = subject.GetChildByKey((int)AQKeyID.AQ_STDGRP);
            Component stdgrp = regx.GetChildByKey(85);

            for (int i = 0; i < stdgrp.GetSize(); i++)
            {
                int linkid = 0;
                Component grp = stdgrp.GetChild(i);
                linkid = Convert.ToInt32(((Leaf)grp.GetChildByKey(91)).Value);

                res = res && CalculateGroup(grp, linkid);
            }
            AdjustConStr();

            return res;
        }
    }
}
