/*
 * Turns a plate's well tree into chart inputs: a long-format DataTable, per-well points, per-group
 * correlation points and sample-amount points. Every method walks the plate's well array and reads
 * values from each well's target array at the child position given by the bead id, so that id must
 * be a valid index there. The correlation methods also walk the plate's group type array, where
 * control groups have type 1 and treatment groups type 4. A treatment group's link id names its
 * control group, and getGroupNameFromGrpID resolves that id to a title. The class keeps no state
 * of its own; only getSampleVsMFi uses the inherited mParentManager.
 */
using System;
using System.Collections.Generic;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using System.Data;
using MasterPlexPlus_EX.EXData;

namespace MasterPlexPlus_EX.EXApp {
    /// <summary>
    /// Do data conversion for chart renders.
    /// Captured by ExChartAppCom, this object will transfer plate data to chart objects.
    /// </summary>
    class ExChartAppCom : EXAppComBase {
        /// <summary>
        /// Key of the well's position component holding its group id and position type
        /// </summary>
        private const int WellPositionKey = 27;

        /// <summary>
        /// Registers this component with the base under the name "ExChartComponent".
        /// </summary>
        public ExChartAppCom() :
            base("ExChartComponent") {
        }

        /// <summary>
        /// For chart render
        /// </summary>
        public DataTable getAnalyzeChartDataTable(Component plate, int bID) {
            // Each well adds two rows, one per series, and each row supplies values for only the
            // first three columns; Series Type tells whether Well MFI holds the raw MFI or the
            // normalized value.
            DataTable dataTable = new DataTable("Well Data");
            dataTable.Columns.Add("Series Type", typeof(string));
            dataTable.Columns.Add("Well Name", typeof(string));
            dataTable.Columns.Add("Well MFI", typeof(double));
            dataTable.Columns.Add("Normalization Ratio", typeof(double));
            // Wells are taken in array order, and bID selects the target with GetChild by
            // position, not by key, so it must be below the size of every well's target array.
            Component well = plate.GetChildByKey(FenleLinKeyID.CML_WELLARRAY);
            for (int i = 0; i < well.GetSize(); i++) {
                // The well name joins the row and column values as plain text, so row 1 and column
                // 3 give "13" with no separator.
                dataTable.Rows.Add("MFI",
                    ((Leaf)well.GetChild(i).GetChildByKey(
                    FenleLinKeyID.CML_ROW)).Value.ToString() + ((Leaf)well.GetChild(i).GetChildByKey(
                    FenleLinKeyID.CML_COL)).Value.ToString(),
                    (double)((Leaf)well.GetChild(i).GetChildByKey(
                    FenleLinKeyID.CML_TARGETARRAY).GetChild(bID).GetChildByKey(
                    FenleLinKeyID.CML_MFI)).Value);
                dataTable.Rows.Add("Normalization Ratio",
                    ((Leaf)well.GetChild(i).GetChildByKey(
                    FenleLinKeyID.CML_ROW)).Value.ToString() + ((Leaf)well.GetChild(i).GetChildByKey(
                    FenleLinKeyID.CML_COL)).Value.ToString(),
                    (double)((Leaf)well.GetChild(i).GetChildByKey(
                    FenleLinKeyID.CML_TARGETARRAY).GetChild(bID).GetChildByKey(
                    FenleLinKeyID.EX_NORMALIZED)).Value);
            }
            return dataTable;
        }

        /// <summary>
        /// For chart render 
        /// </summary>
        public ExChartPoint[] getAnalyzeChartPointList(Component plate, int beadID, bool useBkg) {
            // An empty well array returns null rather than an empty array, so callers must check
            // for null.
            Component wellArray = plate.GetChildByKey(FenleLinKeyID.CML_WELLARRAY);
            if (wellArray.GetSize() < 1) {
                return null;
            }
            FenleLinUtils fenlelinUtil = new FenleLinUtils();
            ExChartPoint[] pointList = new ExChartPoint[wellArray.GetSize()];
            for (int i = 0; i < wellArray.GetSize(); i++) {
                pointList[i] = new ExChartPoint();
                // The label is the sample id followed, in parentheses, by the row number converted
                // with DecimalToAlpha and then the column number.
                pointList[i].name = ((Leaf)wellArray.GetChild(i).GetChildByKey(
                    FenleLinKeyID.CML_SAMPLEID)).Value.ToString() + " (" +
                    fenlelinUtil.DecimalToAlpha((int)((Leaf)wellArray.GetChild(i).GetChildByKey(
                    FenleLinKeyID.CML_ROW)).Value) + ((Leaf)wellArray.GetChild(i).GetChildByKey(
                    FenleLinKeyID.CML_COL)).Value.ToString() + ")";
                pointList[i].mfi = (double)((Leaf)wellArray.GetChild(i).GetChildByKey(
                    FenleLinKeyID.CML_TARGETARRAY).GetChild(beadID).GetChildByKey(
                    FenleLinKeyID.CML_MFI)).Value;
                // Background subtraction casts plate to FenleLinPlate and takes the background MFI
                // of the bead at the same index in BeadInfoArray; for example MFI 1200 with
                // background 200 gives 1000. The normalized value read next is never adjusted.
                if (useBkg) {
                    pointList[i].mfi -= (double)((Leaf)((FenleLinPlate)plate).BeadInfoArray.GetChild(beadID).GetChildByKey(
                        FenleLinKeyID.CML_BKGMFI)).Value;
                }
                pointList[i].normal = (double)((Leaf)wellArray.GetChild(i).GetChildByKey(
                    FenleLinKeyID.CML_TARGETARRAY).GetChild(beadID).GetChildByKey(
                    FenleLinKeyID.EX_NORMALIZED)).Value;
                pointList[i].wellID = (int)((Leaf)wellArray.GetChild(i).GetChildByKey(
                    FenleLinKeyID.CML_WELLID)).Value;
            }
            return pointList;
        }

        /// <summary>
        /// Shorthand that plots raw MFI with no background subtraction.
        /// </summary>
        public ExChartPoint[] getAnalyzeChartPointList(Component plate, int beadID) {
            return this.getAnalyzeChartPointList(plate, beadID, false);
        }

        /// <summary>
        /// Builds one point per control group, in group type order and then group list order. A
        /// group's average is copied from the first well whose position component (WellPositionKey)
        /// has the same group id and position type 1. A group with no such well is still added, and
        /// its groupMFIAvg keeps the value a new EXCorCalcChartPoint starts with.
        /// </summary>
        public List<EXCorCalcChartPoint> getCorrelationControlChartPointList(Component plate, int beadID, bool useNormalizedAvg) {
            List<EXCorCalcChartPoint> pointList = new List<EXCorCalcChartPoint>();

            // The as-cast gives null for a plate that is not a FenleLinPlate, and the next line
            // then throws NullReferenceException.
            FenleLinPlate cmlaPlate = plate as FenleLinPlate;
            Component groupTypeArray = cmlaPlate.GroupTypeArray;
            Component wellArray = plate.GetChildByKey(FenleLinKeyID.CML_WELLARRAY);
            for (int i = 0; i < groupTypeArray.GetSize(); i++) {
                int type = (int)((Leaf)groupTypeArray.GetChild(i).GetChildByKey(FenleLinKeyID.CML_TYPE_TYPE)).Value;
                if (type == 1) { //control
                    Component groupList = groupTypeArray.GetChild(i).GetChildByKey(FenleLinKeyID.CML_GROUPLIST);
                    for (int j = 0; j < groupList.GetSize(); j++) {
                        EXCorCalcChartPoint point = new EXCorCalcChartPoint();
                        point.GroupName = ((Leaf)groupList.GetChild(j).GetChildByKey(FenleLinKeyID.CML_TITLE)).Value.ToString();
                        int groupID = (int)((Leaf)groupList.GetChild(j).GetChildByKey(FenleLinKeyID.CML_GROUP_ID)).Value;
                        
                    //search for valid group avg for plotting
                        for (int k=0; k<wellArray.GetSize(); k++) {
                                int wellGrpID = (int)((Leaf)wellArray.GetChild(k).GetChildByKey(WellPositionKey).GetChildByKey(FenleLinKeyID.CML_GROUP_ID)).Value;
                                int validGrpID = (int)((Leaf)wellArray.GetChild(k).GetChildByKey(WellPositionKey).GetChildByKey(FenleLinKeyID.CML_POSITIONTYPE)).Value;
                                if (wellGrpID == groupID && validGrpID == 1) { //control
                                    // useNormalizedAvg reads the stored normalized group average
                                    // instead of the raw group MFI average; both are read from the
                                    // matching well's target for this bead.
                                    if (useNormalizedAvg) {
                                        point.groupMFIAvg = (double)((Leaf)wellArray.GetChild(k).GetChildByKey(
                                            FenleLinKeyID.CML_TARGETARRAY).GetChild(beadID).GetChildByKey(FenleLinKeyID.EX_NORMALAVG)).
                                            Value;
                                    } else {
                                        point.groupMFIAvg = (double)((Leaf)wellArray.GetChild(k).GetChildByKey(
                                            FenleLinKeyID.CML_TARGETARRAY).GetChild(beadID).GetChildByKey(
                                            FenleLinKeyID.CML_GROUP_MFIAVG)).Value;
                                    }
                                    // The scan stops at the first matching well, so later wells of
                                    // the same group are not read.
                                    break;
                                }
                        }
                        pointList.Add(point);
                    }
                }
            }
            return pointList;
        }

        /// <summary>
        /// Resolves a control group's title from its id by scanning type 1 groups only. The two
        /// non-matching results differ: a link of -1 gives an empty string, while an id that
        /// matches no control group gives a single space. Callers that filter on "" therefore drop
        /// unlinked groups but keep unmatched ones.
        /// </summary>
        private string getGroupNameFromGrpID(Component plate, int linkID) {if (linkID == -1) return "";
            Component groupTypeArray = ((FenleLinPlate)plate).GroupTypeArray;
            for (int i = 0; i < groupTypeArray.GetSize(); i++) {
                int test = (int)((Leaf)groupTypeArray.GetChild(i).GetChildByKey(FenleLinKeyID.CML_TYPE_TYPE)).Value;
                if (test == 1) { //control
                    Component grplist = groupTypeArray.GetChild(i).GetChildByKey(FenleLinKeyID.CML_GROUPLIST);
                    for (int j = 0; j < grplist.GetSize(); j++) {
                        int test2 = (int)((Leaf)grplist.GetChild(j).GetChildByKey(FenleLinKeyID.CML_GROUP_ID)).Value;
                        if (test2 == linkID) {
                            return ((Leaf)grplist.GetChild(j).GetChildByKey(FenleLinKeyID.CML_TITLE)).Value.ToString();
                        }
                    }
                }
            }
            return " ";
        }

        /// <summary>
        /// Walks the groups the same way as the control list but over type 4 groups. Each point is
        /// labelled with the title of the control group named by the treatment group's link. Its
        /// average comes from the first well with a matching group id and position type 4.
        /// </summary>
        public List<EXCorCalcChartPoint> getCorrelationTreatmentChartPointList(Component plate, int beadID, bool useNormalizedAvg) {
            List<EXCorCalcChartPoint> pointList = new List<EXCorCalcChartPoint>();

            FenleLinPlate cmlaPlate = plate as FenleLinPlate;
            Component groupTypeArray = cmlaPlate.GroupTypeArray;
            
            Component wellArray = plate.GetChildByKey(FenleLinKeyID.CML_WELLARRAY);
            for (int i = 0; i < groupTypeArray.GetSize(); i++) {
                int type = (int)((Leaf)groupTypeArray.GetChild(i).GetChildByKey(FenleLinKeyID.CML_TYPE_TYPE)).Value;
                if (type == 4) { //Treatment
                    Component groupList = groupTypeArray.GetChild(i).GetChildByKey(FenleLinKeyID.CML_GROUPLIST);
                    for (int j = 0; j < groupList.GetSize(); j++) {
                        EXCorCalcChartPoint point = new EXCorCalcChartPoint();

                        //get correlation group name
                        int cgrpID = (int)((Leaf)groupList.GetChild(j).GetChildByKey(FenleLinKeyID.CML_LINK)).Value;
                        point.GroupName = this.getGroupNameFromGrpID(plate, cgrpID);

                        //get group mfi
                        int tgrpID = (int)((Leaf)groupList.GetChild(j).GetChildByKey(FenleLinKeyID.CML_GROUP_ID)).Value;
                        for (int k = 0; k < wellArray.GetSize(); k++) {
                            int wellGrpID = (int)((Leaf)wellArray.GetChild(k).GetChildByKey(WellPositionKey).GetChildByKey(FenleLinKeyID.CML_GROUP_ID)).Value;
                            int validGrpID = (int)((Leaf)wellArray.GetChild(k).GetChildByKey(WellPositionKey).GetChildByKey(FenleLinKeyID.CML_POSITIONTYPE)).Value;
                            if (wellGrpID == tgrpID && validGrpID == 4) {
                                if (useNormalizedAvg) {
                                    point.groupMFIAvg = (double)((Leaf)wellArray.GetChild(k).GetChildByKey(
                                        FenleLinKeyID.CML_TARGETARRAY).GetChild(beadID).GetChildByKey(FenleLinKeyID.EX_NORMALAVG)).
                                        Value;
                                } else {
                                    point.groupMFIAvg = (double)((Leaf)wellArray.GetChild(k).GetChildByKey(
                                        FenleLinKeyID.CML_TARGETARRAY).GetChild(beadID).GetChildByKey(
                                        FenleLinKeyID.CML_GROUP_MFIAVG)).Value;
                                }
                                break;
                            }
                        }
                        // Only unlinked groups, which get an empty name, are skipped; a link to an
                        // unknown control group keeps the point with a single-space name.
                        if (point.GroupName != "") {
                            pointList.Add(point);
                        }
                        
                    }
                }
            }
            return pointList;
        }
        /// <summary>
        /// Emits one point per well rather than one per group. Every type 4 well of a treatment
        /// group whose EX_IGNORE value for this bead is not 1 becomes a point, labelled with the
        /// linked control group's name. Unlinked groups are not filtered out here, so their wells
        /// appear with an empty name.
        /// </summary>
        public List<EXCorCalcChartPoint> getCorrelationTreatmentChartPointList_WellMFI(Component plate, int beadID, bool useBkg, bool useNormalizedAvg) {
            List<EXCorCalcChartPoint> pointList = new List<EXCorCalcChartPoint>();

            FenleLinPlate cmlaPlate = plate as FenleLinPlate;
            Component groupTypeArray = cmlaPlate.GroupTypeArray;
            Component beadInfoArray = cmlaPlate.BeadInfoArray;
            Component wellArray = plate.GetChildByKey(FenleLinKeyID.CML_WELLARRAY);
            for (int i = 0; i < groupTypeArray.GetSize(); i++) {
                int type = (int)((Leaf)groupTypeArray.GetChild(i).GetChildByKey(FenleLinKeyID.CML_TYPE_TYPE)).Value;
                if (type == 4) { //Treatment
                    Component groupList = groupTypeArray.GetChild(i).GetChildByKey(FenleLinKeyID.CML_GROUPLIST);
                    for (int j = 0; j < groupList.GetSize(); j++) {

                        //get correlation group name
                        int cgrpID = (int)((Leaf)groupList.GetChild(j).GetChildByKey(FenleLinKeyID.CML_LINK)).Value;

                        //get group mfi
                        int tgrpID = (int)((Leaf)groupList.GetChild(j).GetChildByKey(FenleLinKeyID.CML_GROUP_ID)).Value;
                        for (int k = 0; k < wellArray.GetSize(); k++) {
                            int wellGrpID = (int)((Leaf)wellArray.GetChild(k).GetChildByKey(WellPositionKey).GetChildByKey(FenleLinKeyID.CML_GROUP_ID)).Value;
                            int validGrpID = (int)((Leaf)wellArray.GetChild(k).GetChildByKey(WellPositionKey).GetChildByKey(FenleLinKeyID.CML_POSITIONTYPE)).Value;
                            if (wellGrpID == tgrpID && validGrpID == 4 &&
                                (int)((Leaf)wellArray.GetChild(k).GetChildByKey(FenleLinKeyID.CML_TARGETARRAY).GetChild(beadID).GetChildByKey(FenleLinKeyID.EX_IGNORE)).Value != 1) {
                            //add point
                                EXCorCalcChartPoint point = new EXCorCalcChartPoint();
                                point.GroupName = this.getGroupNameFromGrpID(plate, cgrpID);

                                // With useNormalizedAvg the well's own normalized value is used;
                                // background subtraction applies only on the raw MFI path.
                                if (useNormalizedAvg) {
                                    point.groupMFIAvg = (double)((Leaf)wellArray.GetChild(k).GetChildByKey(
                                        FenleLinKeyID.CML_TARGETARRAY).GetChild(beadID).GetChildByKey(FenleLinKeyID.EX_NORMALIZED)).
                                        Value;
                                } else {
                                    point.groupMFIAvg = (double)((Leaf)wellArray.GetChild(k).GetChildByKey(
                                        FenleLinKeyID.CML_TARGETARRAY).GetChild(beadID).GetChildByKey(
                                        FenleLinKeyID.CML_MFI)).Value;
                                    if (useBkg) {
                                        point.groupMFIAvg -= (double)((Leaf)beadInfoArray.GetChild(beadID).GetChildByKey(
                                            FenleLinKeyID.CML_BKGMFI)).Value;
                                    }
                                }
                                // NaN and infinite results are left out, so the chart receives
                                // only finite values.
                                if (!Double.IsNaN(point.groupMFIAvg) &&
                                    !Double.IsInfinity(point.groupMFIAvg)) {
                                    pointList.Add(point);
                                }
                            }
                        }
                        
                    }
                }
            }
            return pointList;
        }

        /// <summary>
        /// Returns one point per entry of wellIDs, in the same order, resolving each id with
        /// GetWell. Raw values come from GetMFIWithBkg on the parent application, reached through
        /// mParentManager; normalized values are read from the bead target directly.
        /// </summary>
        public SampleMFIPoint[] getSampleVsMFi(Component plate, List<int> wellIDs, int bid, bool useNormalizedMFI) {
            FenleLinPlate cmlaplate = plate as FenleLinPlate;
            Component wellGrp = cmlaplate.WellArray;

            int size = wellIDs.Count;
            SampleMFIPoint[] pointList = new SampleMFIPoint[size];
            Component well;
            int i = 0;
            foreach (int id in wellIDs) {
                pointList[i] = new SampleMFIPoint();
                well = cmlaplate.GetWell(id);
                if (useNormalizedMFI) {
                    pointList[i].mfi = (double)((Leaf)well.GetChildByKey(FenleLinKeyID.CML_TARGETARRAY).
                        GetChild(bid).GetChildByKey(FenleLinKeyID.EX_NORMALIZED)).Value;
                } else {
                    pointList[i].mfi = this.mParentManager.ParentExApp.GetMFIWithBkg(well, bid);
                }
                // The sample amount is read from the same bead target whichever MFI source was
                // chosen.
                pointList[i].sampleamount = (double)((Leaf)well.GetChildByKey(FenleLinKeyID.CML_TARGETARRAY).
                    GetChild(bid).GetChildByKey(FenleLinKeyID.EX_SAMPLEAMOUNT)).Value;
                i++;
            }
            return pointList;
        }
        
    }
}
