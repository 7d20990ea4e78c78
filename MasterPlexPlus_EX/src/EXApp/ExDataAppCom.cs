/*
 * Collects one EXDataTableRecord per bead and well from the plate held by the sibling
 * ExPlateAppCom, which it finds through the shared manager. Records are ordered bead by bead, with
 * every well under each bead, so 3 beads on 96 wells give 288 records. Each bead's threshold QC
 * results go into its records, or null when the threshold data has no entry for its bead ID.
 */
using System.Collections.Generic;
using MasterPlexPlus_EX.EXData;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using MasterPlexPlus_UIControls.Threshold;

namespace MasterPlexPlus_EX.EXApp
{
    /// <summary>
    /// Handles the DataTables for the EX Dashboard
    /// Note: This doesn't update the Data, this just gets the data together.
    /// </summary>
    internal sealed class ExDataAppCom : EXAppComBase
    {
        #region Methods

        #region Public
        public ExDataAppCom() :
            base("ExDataComponent")
        {
            
        }

        /// <summary>
        /// Creates all EXDataTableRecords for assayinfogrid
        /// </summary>
        public List<EXDataTableRecord> getDataRecords()
        {
            List<EXDataTableRecord> records = new List<EXDataTableRecord>();
            ExPlateAppCom plateapp = (ExPlateAppCom)this.mParentManager[typeof(ExPlateAppCom)];
            plateapp.getNumberofAnalytes();
            FenleLinPlate plate = (FenleLinPlate)plateapp.Plate;
            // The bead index i, not the bead ID, is handed to each record; the ID is used only for
            // the threshold look-up.
            Component beadinfocomponent = plateapp.Plate.GetChildByKey((int)MLxCMLBase.FenleLinKeyID.BEADINFO);
            for (int i = 0; i < beadinfocomponent.GetSize(); i++)
            {
                FenleLinBeadInfo beadinfo = (beadinfocomponent.GetChild(i) as FenleLinBeadInfo);
                int bid = beadinfo.BeadId;
                Component wells = plate.WellArray;
                System.Collections.Generic.Dictionary<int, CSMLxThresholdController.ThresholdMethods> dict = null;
                if (plateapp.ThresholdController.ThresholdData.ThresholdValue.ContainsKey(bid))
                {
                    dict = plateapp.ThresholdController.ThresholdData.ThresholdValue[bid].QCResults;
                }

                for (int j = 0; j < wells.GetSize(); j++)
                {
                    Component currentwell = wells.GetChild(j);
                    Component results = currentwell.GetChildByKey((int)MLxCMLBase.FenleLinKeyID.RESULTS).GetChild(bid);
                    EXDataTableRecord record = new EXDataTableRecord(plate, currentwell,i,dict);
                    records.Add(record);

                }

            }
            // Callers get null, not an empty list, when the plate has no beads or no wells.
            if (records.Count == 0)
            {
                return null;
            }
            else
            {
                return records;
            }
        }
        #endregion
        #endregion
    }

}
