/*
 * Extends the FenleLin plate builder with the assay-specific parts of the plate tree. An empty
 * plate gets five well-type groups and chart fields, each bead gets a local standard-curve array
 * and a colour, each bead set gets six value fields, and each well gets a single-bead id. Build
 * and BuildComponent map AQKeyID keys either to container objects or to typed double, int or
 * string leaves, and pass every other key to the base builder. BuildStdData and BuildASeries add
 * standard-curve entries. Each entry is an attribute set, a data series whose elements gather a
 * well's existing components, and an optional copy of a default equation.
 */
using System.Collections;
using System.Drawing;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using MasterPlexPlus_AQ.AQData;

namespace MasterPlexPlus_AQ
{
    internal class AQPlateBuilder : FenleLinPlateBuilder
    {
        /// <summary>
        /// PlateGroupsKey is looked up under the root and WellAttrKey under each well. GroupAttrKey
        /// keys each group's attribute set, and the next two keys are its well-type and name
        /// leaves.
        /// </summary>
        private const int PlateGroupsKey = 81;
        private const int GroupAttrKey = 82;
        private const int GroupWellTypeKey = 83;
        private const int GroupNameKey = 84;
        private const int WellAttrKey = 27;

        /// <summary>
        /// Curve palette, indexed in GetCurveColor by curve id modulo its 12 entries, so curve 12
        /// reuses the first colour.
        /// </summary>
        public static readonly Color[] StdColors = new Color[]
        {
            Color.DodgerBlue,
            Color.CornflowerBlue, 
            Color.LightSteelBlue, 
            Color.SlateGray, 
            Color.SteelBlue, 
            Color.LightSkyBlue, 
            Color.DeepSkyBlue,
            Color.CadetBlue ,
            Color.PaleTurquoise, 
            Color.SlateBlue , 
            Color.MediumPurple, 
            Color.MediumOrchid	
        };
        public AQPlateBuilder()
        {
        }
        public override bool BuildEmptyPlate()
        {
            // The base plate must exist first, because the groups and header fields below are
            // found under its root. The value returned is the base builder's result, so the
            // additions here do not change it.
            bool success = base.BuildEmptyPlate();
            Component group;

            Component root = GetRoot();
            if (root == null)
            {
                return false;
            }

            // The five groups below repeat one pattern: a group set keyed by its AQ group key, a
            // bead-id array, and an attribute set holding the group's well type and short name.
            // These calls pass a PlateBuilderConst kind as the first key and the AQ key as the
            // second, so Build's switch is matched on the kind.
            Component eqgroup = root.GetChildByKey(PlateGroupsKey);
            group = Build (PlateBuilderConst.PC_OBJLIST, (int)AQKeyID.AQ_BKGGRP, eqgroup, null);
            Build (PlateBuilderConst.PC_OBJECTARRAY, (int)PlateBuilderConst.PS_BEADID, group, null);
            Component groupAttr = Build (PlateBuilderConst.PC_OBJLIST, GroupAttrKey, group, null);
            AttachComponent(groupAttr, BuildComponent(GroupWellTypeKey, MLxWellType.wtBackground));
            AttachComponent(groupAttr, BuildComponent(GroupNameKey, "Bkg"));
            
            group = Build (PlateBuilderConst.PC_OBJLIST, (int)AQKeyID.AQ_STDGRP, eqgroup, null);
            Build(PlateBuilderConst.PC_OBJECTARRAY, (int)PlateBuilderConst.PS_BEADID, group, null);
            groupAttr = Build (PlateBuilderConst.PC_OBJLIST, GroupAttrKey, group, null);
            AttachComponent(groupAttr, BuildComponent(GroupWellTypeKey, MLxWellType.wtStandard));
            AttachComponent(groupAttr, BuildComponent(GroupNameKey, "Std"));
            
            group = Build (PlateBuilderConst.PC_OBJLIST, (int)AQKeyID.AQ_CTLGRP, eqgroup, null);
            Build (PlateBuilderConst.PC_OBJECTARRAY, (int)PlateBuilderConst.PS_BEADID, group, null);
            groupAttr = Build (PlateBuilderConst.PC_OBJLIST, GroupAttrKey, group, null);
            AttachComponent(groupAttr, BuildComponent(GroupWellTypeKey, MLxWellType.wtControl));
            AttachComponent(groupAttr, BuildComponent(GroupNameKey, "Ctl"));
            
            group = Build (PlateBuilderConst.PC_OBJLIST, (int)AQKeyID.AQ_UNKGRP, eqgroup, null);
            Build (PlateBuilderConst.PC_OBJECTARRAY, (int)PlateBuilderConst.PS_BEADID, group, null);
            groupAttr = Build (PlateBuilderConst.PC_OBJLIST, GroupAttrKey, group, null);
            AttachComponent(groupAttr, BuildComponent(GroupWellTypeKey, MLxWellType.wtUnknown));
            AttachComponent(groupAttr, BuildComponent(GroupNameKey, "Unk"));

            group = Build (PlateBuilderConst.PC_OBJLIST, (int)AQKeyID.AQ_REGGRP, eqgroup, null);
            Build (PlateBuilderConst.PC_OBJECTARRAY, (int)PlateBuilderConst.PS_BEADID, group, null);
            groupAttr = Build (PlateBuilderConst.PC_OBJLIST, GroupAttrKey, group, null);
            AttachComponent(groupAttr, BuildComponent(GroupWellTypeKey, MLxWellType.wtRegression));
            AttachComponent(groupAttr, BuildComponent(GroupNameKey, "Reg"));

            // Chart title and axis labels start as empty strings and ISBB0 as int 0, matching the
            // string and int branches of BuildComponent.
            Component header = root.GetChildByKey((int)PlateBuilderConst.PC_HEADER);
            AttachComponent(header, BuildComponent((int)AQKeyID.AQ_CHARTTITLE, string.Empty));
            AttachComponent(header, BuildComponent((int)AQKeyID.AQ_CHARTX, string.Empty));
            AttachComponent(header, BuildComponent((int)AQKeyID.AQ_CHARTY, string.Empty));
            AttachComponent(header, BuildComponent((int)AQKeyID.AQ_ISBB0, 0));

            return success;
        }
        public override Component BuildBeadinfo(Component parent)
        {
            Component beadinfo = base.BuildBeadinfo(parent);
            // Each bead info gets its own standard-curve array, which GetNextCurveID reads and
            // BuildStdData and BuildASeries fill, plus a colour starting at 0.
            Build(PlateBuilderConst.PC_OBJECTARRAY, (int)AQKeyID.AQ_LOCALSTDARRAY, beadinfo, null);
            AttachComponent(beadinfo, BuildComponent((int)AQKeyID.AQ_BEADCOLOR, (int)0));

            return beadinfo;
        }
        public override Component BuildBeadset(Component parent)
        {
            Component beadset = base.BuildBeadset (parent);

            // Values are boxed as double 0.0, not int 0, because BuildComponent unboxes these keys
            // with a double cast and a boxed int would throw InvalidCastException; AQ_CONSTR takes
            // a string instead.
            AttachComponent(beadset, BuildComponent((int)AQKeyID.AQ_STD, 0.0));
            AttachComponent(beadset, BuildComponent((int)AQKeyID.AQ_CON, 0.0));
            AttachComponent(beadset, BuildComponent((int)AQKeyID.AQ_CONSTR, ""));
            AttachComponent(beadset, BuildComponent((int)AQKeyID.AQ_CONAVG, 0.0));
            AttachComponent(beadset, BuildComponent((int)AQKeyID.AQ_CONSTDEV, 0.0));
            AttachComponent(beadset, BuildComponent((int)AQKeyID.AQ_RAW, 0.0));

            return beadset;
        }
        public override Component BuildWell(Component parent)
        {
            Component well = base.BuildWell(parent);
            // Relies on the base well having an attribute child under WellAttrKey; the single-bead
            // id is added there as int 0.
            Component attr = well.GetChildByKey(WellAttrKey);
            AttachComponent(attr, BuildComponent((int)AQKeyID.AQ_SINGLEBID, (int)0));

            return well;
        }
        public override Component Build(int pkey, int skey, Component parent, object value)
        {
            Component newObj = null;

            // Only pkey selects the case; skey is used only in the fallback to the base builder.
            switch (pkey)
            {
                // Leaf keys go to BuildComponent with the caller's value, so value must be null or
                // the exact boxed type that BuildComponent casts to for that key.
                case (int)AQKeyID.AQ_STD:
                case (int)AQKeyID.AQ_CON:
                case (int)AQKeyID.AQ_CONSTR:
                case (int)AQKeyID.AQ_CONAVG:
                case (int)AQKeyID.AQ_CONSTDEV:
                case (int)AQKeyID.AQ_RAW:
                    newObj = BuildComponent(pkey, value);
                    break;
                // Container keys ignore value. Group, standard-data and attribute keys become
                // FenleLinObjectSet, array keys become FenleLinObjectArray, and the series,
                // element and equation keys become their own FenleLin types.
                case (int)AQKeyID.AQ_STDGRP:
                    newObj = new FenleLinObjectSet(pkey);
                    break;
                case (int)AQKeyID.AQ_CTLGRP:
                    newObj = new FenleLinObjectSet(pkey);
                    break;
                case (int)AQKeyID.AQ_BKGGRP:
                    newObj = new FenleLinObjectSet(pkey);
                    break;
                case (int)AQKeyID.AQ_REGGRP:
                    newObj = new FenleLinObjectSet(pkey);
                    break;
                case (int)AQKeyID.AQ_UNKGRP:
                    newObj = new FenleLinObjectSet(pkey);
                    break;
                case (int)AQKeyID.AQ_LOCALSTDARRAY:
                    newObj = new FenleLinObjectArray(pkey);
                    break;
                case (int)AQKeyID.AQ_STDDATA:
                    newObj = new FenleLinObjectSet(pkey);
                    break;
                case (int)AQKeyID.AQ_STDDATAATTR:
                    newObj = new FenleLinObjectSet(pkey);
                    break;
                case (int)AQKeyID.AQ_DATASERIES:
                    newObj = new FenleLinDataSeries(pkey);
                    break;
                case (int)AQKeyID.AQ_SERIESELEMENT:
                    newObj = new FenleLinSeriesElement(pkey);
                    break;
                // Every key in this list has a typed branch in BuildComponent, so none of them
                // reaches its base fallback.
                case (int)AQKeyID.AQ_CHARTX: 
                case (int)AQKeyID.AQ_CHARTY:
                case (int)AQKeyID.AQ_CHARTTITLE: 
                case (int)AQKeyID.AQ_ISBB0:
                case (int)AQKeyID.AQ_FITFLAG:
                case (int)AQKeyID.AQ_RSQUARE:
                case (int)AQKeyID.AQ_STDUNIT:
                case (int)AQKeyID.AQ_RMSE:
                case (int)AQKeyID.AQ_CURVEID:
                case (int)AQKeyID.AQ_CURVECOLOR:
                case (int)AQKeyID.AQ_CURVENAME:
                case (int)AQKeyID.AQ_SINGLEBID:
                case (int)AQKeyID.AQ_BEADCOLOR:
                case (int)AQKeyID.AQ_EQPARAMID:
                case (int)AQKeyID.AQ_EQPARAMNAME:
                case (int)AQKeyID.AQ_EQFIXEDPARAM:
                case (int)AQKeyID.AQ_EQVARID:
                case (int)AQKeyID.AQ_EQVARNAME:
                case (int)AQKeyID.AQ_EQVARVAL:
                case (int)AQKeyID.AQ_EQPARAMVAL:
                case (int)AQKeyID.AQ_EQEXPRESSION: 
                case (int)AQKeyID.AQ_EQNAME:
                case (int)AQKeyID.AQ_EQEXPRHANDLE:
                case (int)AQKeyID.AQ_EQINFOID:
                case (int)AQKeyID.AQ_EQGUID:
                case (int)AQKeyID.AQ_EQINVEXPRESSION:
                case (int)AQKeyID.AQ_EQINVEXPRHANDLE:
                case (int)AQKeyID.AQ_EQPARAMDFEXPR:
                case (int)AQKeyID.AQ_EQPDFEXPRHANDLE:
                case (int)AQKeyID.AQ_MINRANGEEXPR:
                case (int)AQKeyID.AQ_MAXRANGEEXPR:
                case (int)AQKeyID.AQ_USEWEIGHT:
                case (int)AQKeyID.AQ_WEIGHTMETHOD:
                case (int)AQKeyID.AQ_COMPETITIVECURVE: 
                    newObj = BuildComponent(pkey, value);
                    break;
                case (int)AQKeyID.AQ_EQINFOARRAY:
                    newObj = new FenleLinObjectArray(pkey);
                    break;
                case (int)AQKeyID.AQ_EQINFO:
                    newObj = new FenleLinObjectSet(pkey);
                    break;
                case (int)AQKeyID.AQ_EQATTR:
                    newObj = new FenleLinObjectSet(pkey);
                    break;
                case (int)AQKeyID.AQ_PARAMARRAY:
                    newObj = new FenleLinObjectArray(pkey);
                    break;
                case (int)AQKeyID.AQ_VARIABLEARRAY:
                    newObj = new FenleLinObjectArray(pkey);
                    break;
                case (int)AQKeyID.AQ_EQPARAMETER:
                    newObj = new FenleLinObjectSet(pkey);
                    break;
                case (int)AQKeyID.AQ_EQVARIABLE:
                    newObj = new FenleLinObjectSet(pkey);
                    break;
                case (int)AQKeyID.AQ_EQUATION:
                    newObj = new FenleLinEquation(pkey);
                    break;
                case (int)AQKeyID.AQ_REGRESSIONARRAY:
                    newObj = new FenleLinObjectArray(pkey);
                    break;
                default:
                    // Returns at once, skipping the parent attachment below.
                    return base.Build(pkey, skey, parent, value);

            }
            // With a null parent the new component is returned unattached.
            if ((parent != null) && (newObj != null))
                AttachComponent(parent, newObj);
            return newObj;
        }
        public override Component BuildComponent(int key, object value)
        {
            // Chooses the leaf type by key. A null value gives the default 0.0, 0 or empty string;
            // otherwise value is unboxed or cast directly, so e.g. an int passed for AQ_RSQUARE
            // throws InvalidCastException.
            switch (key)
            {
                case (int)AQKeyID.AQ_STD:
                case (int)AQKeyID.AQ_CON:
                case (int)AQKeyID.AQ_CONAVG:
                case (int)AQKeyID.AQ_CONSTDEV:
                case (int)AQKeyID.AQ_RAW:
                case (int)AQKeyID.AQ_RSQUARE:
                case (int)AQKeyID.AQ_RMSE:
                case (int)AQKeyID.AQ_EQPARAMVAL:
                case (int)AQKeyID.AQ_EQVARVAL:
                    {
                        double dvalue = 0.0;
                        if (value != null)
                            dvalue = (double)value;
                        return new FenleLinDouble(dvalue, key);
                    }
                case (int)AQKeyID.AQ_SINGLEBID:
                case (int)AQKeyID.AQ_BEADCOLOR:
                case (int)AQKeyID.AQ_CURVEID:
                case (int)AQKeyID.AQ_CURVECOLOR:
                case (int)AQKeyID.AQ_FITFLAG:
                case (int)AQKeyID.AQ_ISBB0:
                case (int)AQKeyID.AQ_EQPARAMID:
                case (int)AQKeyID.AQ_EQFIXEDPARAM:
                case (int)AQKeyID.AQ_EQVARID:
                case (int)AQKeyID.AQ_EQINFOID:
                case (int)AQKeyID.AQ_EQEXPRHANDLE:
                case (int)AQKeyID.AQ_USEWEIGHT:
                case (int)AQKeyID.AQ_WEIGHTMETHOD:
                case (int)AQKeyID.AQ_COMPETITIVECURVE:
                case (int)AQKeyID.AQ_EQINVEXPRHANDLE:
                case (int)AQKeyID.AQ_EQPDFEXPRHANDLE:
                {
                    int ivalue = 0;
                    if (value != null)
                        ivalue = (int)value;
                    return new FenleLinInt(ivalue, key);
                }
                case (int)AQKeyID.AQ_CONSTR:
                case (int)AQKeyID.AQ_CHARTX:
                case (int)AQKeyID.AQ_CHARTY:
                case (int)AQKeyID.AQ_CHARTTITLE:
                case (int)AQKeyID.AQ_STDUNIT:
                case (int)AQKeyID.AQ_CURVENAME:
                case (int)AQKeyID.AQ_EQPARAMNAME:
                case (int)AQKeyID.AQ_EQVARNAME:
                case (int)AQKeyID.AQ_EQNAME:
                case (int)AQKeyID.AQ_EQEXPRESSION:
                case (int)AQKeyID.AQ_EQGUID: 
                case (int)AQKeyID.AQ_EQINVEXPRESSION:
                case (int)AQKeyID.AQ_EQPARAMDFEXPR:
                case (int)AQKeyID.AQ_MINRANGEEXPR:
                case (int)AQKeyID.AQ_MAXRANGEEXPR:
                {
                    string str = string.Empty;
                    if (value != null)
                        str = (string)value;
                    return new FenleLinString(str, key);
                }
                default:
                    return base.BuildComponent(key, value);
            }
        }

        public int BuildStdData(FenleLinPlate _plate, int _bid, FenleLinEquation _defaultEq)
        {
            // GetNextCurveID must run before the new entry is added below, since it reads the last
            // entry of the same array.
            int curveid = GetNextCurveID(_plate, _bid);
            int colorid = GetCurveColor(curveid);
            Component stda = _plate.BeadInfoArray.GetChild(_bid).GetChildByKey((int)AQKeyID.AQ_LOCALSTDARRAY);
            // Names are one-based, e.g. curve id 0 gives "Std1" and id 2 gives "Std3".
            string curvename = string.Format("Std{0}", (curveid + 1));
            Component std = Build(PlateBuilderConst.PC_OBJLIST, (int)AQKeyID.AQ_STDDATA, stda, null);
            Component cxo = Build(PlateBuilderConst.PC_OBJLIST, (int)AQKeyID.AQ_STDDATAATTR, std, null);
            // AQ_DATASERIES is matched as pkey, so the -1 skey is not used; the new series is
            // attached under std.
            Build((int)AQKeyID.AQ_DATASERIES, -1, std, null);
            AttachComponent(cxo, BuildComponent((int)AQKeyID.AQ_CURVEID, curveid));
            AttachComponent(cxo, BuildComponent((int)AQKeyID.AQ_CURVECOLOR, colorid));
            AttachComponent(cxo, BuildComponent((int)AQKeyID.AQ_CURVENAME, curvename));
            AttachComponent(cxo, BuildComponent((int)AQKeyID.AQ_FITFLAG, (int)0));
            AttachComponent(cxo, BuildComponent((int)AQKeyID.AQ_RSQUARE, (double)0.0));
            AttachComponent(cxo, BuildComponent((int)AQKeyID.AQ_RMSE, (double)0.0));
            // Fit results start at zero and the unit defaults to "pg/ml"; the numbers are passed
            // as exact int and double so BuildComponent's casts succeed.
            AttachComponent(cxo, BuildComponent((int)AQKeyID.AQ_STDUNIT, "pg/ml"));
            if (_defaultEq != null)
            {
                // The default equation is cloned through this builder and the clone attached under
                // std; with no default the curve has no equation.
                Component eq = _defaultEq.Clone(this);
                AttachComponent(std, eq);
            }
            return curveid;
        }
        protected virtual int GetNextCurveID(FenleLinPlate _plate, int _bid)
        {
            int returnVal = -1;
            Component bi = _plate.BeadInfoArray.GetChild(_bid);
            Component stdd = bi.GetChildByKey((int)AQKeyID.AQ_LOCALSTDARRAY);
            int size = stdd.GetSize();
            // An empty array starts at 0. Otherwise the id is one more than the last entry's id,
            // not the largest, so e.g. ids 0, 5, 2 give 3.
            if (size == 0)
            {
                returnVal = 0;
            }
            else
            {
                Component std = stdd.GetChild(size - 1);
                Component xvalues = std.GetChildByKey((int)AQKeyID.AQ_STDDATAATTR);
                // The last entry's attribute set must hold an AQ_CURVEID leaf; Convert.ToInt32
                // accepts whatever numeric type that leaf's Value holds.
                int curveid = System.Convert.ToInt32(((Leaf)xvalues.GetChildByKey((int)AQKeyID.AQ_CURVEID)).Value);
                returnVal = curveid + 1;
            }
            return returnVal;
        }
        public int GetCurveColor(int _curveid)
        {
            Color curveColor = StdColors[0];
            // Ids 0 and below take the first colour, and larger ids wrap, e.g. id 13 gives index
            // 1, CornflowerBlue. The colour is returned as a packed ARGB int for the AQ_CURVECOLOR
            // leaf.
            if (_curveid > 0)
            {
                curveColor = StdColors[_curveid % StdColors.Length];
            }
            return curveColor.ToArgb();
        }

        public virtual Component BuildASeriesElement(Component _dataseries, int _bid, Component _well)
        {
            // The element is created under the given series. It then gets the well info plus eight
            // children of the bead set at position _bid in the well's bead-set array.
            Component atomic = Build((int)AQKeyID.AQ_SERIESELEMENT, -1, _dataseries, null);
            Component wattr = _well.GetChildByKey((int)AQKeyID.AQ_WELLINFO);
            Component be = _well.GetChildByKey((int)AQKeyID.AQ_BEADSETARRAY).GetChild(_bid);
            Component bframe = be.GetChildByKey((int)AQKeyID.AQ_BEADFRAME);
            Component con = be.GetChildByKey((int)AQKeyID.AQ_CON);
            Component std = be.GetChildByKey((int)AQKeyID.AQ_STD);
            Component fl = be.GetChildByKey((int)AQKeyID.AQ_FL);
            Component eu = be.GetChildByKey((int)AQKeyID.AQ_EU);
            Component outlier = be.GetChildByKey((int)AQKeyID.AQ_OUTLIER);
            Component conAvg = be.GetChildByKey((int)AQKeyID.AQ_CONAVG);
            Component conStdDev = be.GetChildByKey((int)AQKeyID.AQ_CONSTDEV);
            AttachComponent(atomic, wattr);
            AttachComponent(atomic, bframe);
            AttachComponent(atomic, con);
            AttachComponent(atomic, std);
            AttachComponent(atomic, fl);
            AttachComponent(atomic, eu);
            AttachComponent(atomic, outlier);
            AttachComponent(atomic, conAvg);
            AttachComponent(atomic, conStdDev);
            return atomic;
        }

        public virtual void BuildSeries(Component plate, ArrayList wlist, Component stdgrpid, FenleLinEquation defaultEq)
        {
            // Builds one series for each entry of the plate's PC_OBJARRAY child, each over the
            // same well list, standard-group component and default equation.
            Component beadinfoarray = plate.GetChildByKey((int)PlateBuilderConst.PC_OBJARRAY);
            for(int i = 0; i <  beadinfoarray.GetSize(); i++)
            {
                // An entry that is not a FenleLinBeadInfo gives null here and fails inside
                // BuildASeries.
                FenleLinBeadInfo bi =  beadinfoarray.GetChild(i) as FenleLinBeadInfo;
                BuildASeries(bi, wlist, stdgrpid, defaultEq);
            }
        }
        protected void BuildASeries(FenleLinBeadInfo beadinfo, ArrayList wlist, Component stdgrpid, FenleLinEquation defaultEq)
        {
            Component stdd = beadinfo.GetChildByKey((int)AQKeyID.AQ_LOCALSTDARRAY);
            // Same layout as BuildStdData, but without a curve id, colour or name; the passed
            // stdgrpid component is attached to the attribute set instead.
            Component std = Build(PlateBuilderConst.PC_OBJLIST, (int)AQKeyID.AQ_STDDATA, stdd, null);
            Component cx = Build(PlateBuilderConst.PC_OBJLIST, (int)AQKeyID.AQ_STDDATAATTR, std, null);
            Component dataseries = Build((int)AQKeyID.AQ_DATASERIES, -1, std, null);
            AttachComponent(cx, stdgrpid);
            AttachComponent(cx, BuildComponent((int)AQKeyID.AQ_FITFLAG, (int)0));
            AttachComponent(cx, BuildComponent((int)AQKeyID.AQ_RSQUARE, (double)0.0));
            AttachComponent(cx, BuildComponent((int)AQKeyID.AQ_RMSE, (double)0.0));
            AttachComponent(cx, BuildComponent((int)AQKeyID.AQ_STDUNIT, "pg/ml"));
            // One series element per well, in wlist order. Each takes the same nine components as
            // BuildASeriesElement, with the bead set chosen by the bead info's BeadId rather than
            // a passed index.
            foreach (Component w in wlist)
            {
                Component atomic = Build((int)AQKeyID.AQ_SERIESELEMENT, -1, dataseries, null);
                Component wi = w.GetChildByKey((int)AQKeyID.AQ_WELLINFO);
                Component be = w.GetChildByKey((int)AQKeyID.AQ_BEADSETARRAY).GetChild(beadinfo.BeadId);
                Component bframe = be.GetChildByKey((int)AQKeyID.AQ_BEADFRAME);
                Component con = be.GetChildByKey((int)AQKeyID.AQ_CON);
                Component stdValue = be.GetChildByKey((int)AQKeyID.AQ_STD);
                Component fl = be.GetChildByKey((int)AQKeyID.AQ_FL);
                Component eu = be.GetChildByKey((int)AQKeyID.AQ_EU);
                Component outlier = be.GetChildByKey((int)AQKeyID.AQ_OUTLIER);
                Component conAvg = be.GetChildByKey((int)AQKeyID.AQ_CONAVG);
                Component conStdDev = be.GetChildByKey((int)AQKeyID.AQ_CONSTDEV);
                AttachComponent(atomic, wi);
                AttachComponent(atomic, bframe);
                AttachComponent(atomic, con);
                AttachComponent(atomic, stdValue);
                AttachComponent(atomic, fl);
                AttachComponent(atomic, eu);
                AttachComponent(atomic, outlier);
                AttachComponent(atomic, conAvg);
                AttachComponent(atomic, conStdDev);
            }
            // Same optional equation copy as in BuildStdData.
            if (defaultEq != null)
            {
                Component eq = defaultEq.Clone(this);
                AttachComponent(std, eq);
            }
        }

    }
}
