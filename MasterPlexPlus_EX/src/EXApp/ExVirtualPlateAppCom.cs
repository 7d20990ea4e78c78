/*
 * Connects the well grid's Aspirate, Dispense and Clear commands to the shared FenleLinPipette
 * instance. Aspirate collects the ids of the selected wells and draws them from the plate set
 * through Plate. Dispense maps the selected cells to well ids and may ask the user for an analyte
 * filter. It then writes the pipette contents into that plate and refreshes the UI through the
 * InitGrid and UpdateInspectorBar callbacks. These properties are set-only, and the Aspirate and
 * Dispense handlers dereference them without checks, so they must be assigned first.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using MasterPlexPlus_UIControls;
using MasterPlexPlus_EX.EXData;

namespace MasterPlexPlus_EX.EXApp {
    /// <summary>
    /// This class is used to record the aspiration and dispensing when a user
    /// is implementing a normalization procedure.
    /// It'll send messages to FenleLinPipette to record wells data.
    /// </summary>
    public sealed class ExVirtualPlateAppCom : EXAppComBase {
        /// <summary>
        /// Plate that aspiration reads from and dispensing writes into; it must be a FenleLinPlate or
        /// the pipette receives null.
        /// </summary>
        private Component m_plate;
        private CSMLxWellGrid csmLxWellGrid1;
        private UpdateFunction mUpdateInspectorBar;
        private InitGridFunction mInitGrid;

        public ExVirtualPlateAppCom() :
            base("ExVirtualPlateAppCom") {
        }

        #region data reference

        /// <summary>
        /// Get the reference of plate which allows to be written through pipette
        /// </summary>
        public Component Plate {
            set {
                m_plate = value;
            }
        }

        /// <summary>
        /// Get the reference of well-grid UI object
        /// </summary>
        public CSMLxWellGrid WellGrid {
            set {
                csmLxWellGrid1 = value;
            }
        }

        #endregion
        #region UI Update Callback

        public UpdateFunction UpdateInspectorBar {
            set {
                mUpdateInspectorBar = value;
            }
        }

        public InitGridFunction InitGrid {
            set {
                mInitGrid = value;
            }
        }

        #endregion

        #region Event handling

        public void iAspirate_ItemClick(object sender, ItemClickEventArgs e)
        {
            List<int> wellIds = new List<int>();
            MLxWellData wellData;
            Component well;
            int wellId;

            // Well ids come from the component carried in each selected cell's MLxWellData; cells
            // whose object is not a Component are skipped.
            foreach (DataGridViewCell cell in this.csmLxWellGrid1.WellGrid.SelectedCells) {
                wellData = cell.Value as MLxWellData;
                well = wellData.Object as Component;

                if (well == null) {
                    continue;
                }

                wellId = Convert.ToInt32(((Leaf)well.GetChildByKey(FenleLinKeyID.CML_WELLID)).Value);
                wellIds.Add(wellId);
            }

            FenleLinPipette pipette = FenleLinPipette.Instance;

            try {
                pipette.SourcePlate = this.m_plate as FenleLinPlate;
                // The background flag is copied from the parent application before every draw, so
                // the pipette follows the setting current at aspiration time.
                pipette.BkgSubtract = mParentManager.ParentExApp.UseBackground;
                // A false result from Draw means one or more selected wells have no sample; the
                // pipette is cleared so a later Dispense finds it empty.
                if (!pipette.Draw(wellIds)) {
                    String message = "Cannot aspirate samples from the target plate.";
                    message += " There are one or more selected wells with no samples. ";
                    XtraMessageBox.Show(message, "Error!",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    pipette.ClearPipette();
                }
            }
            catch (Exception) { //for any unpredicted exceptions
                String msg = "Unknown error during aspiration";
                XtraMessageBox.Show(msg, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                pipette.ClearPipette();
            }
        }

        public void iDispense_ItemClick(object sender, ItemClickEventArgs e)
        {
            List<int> wells = new List<int>();
            FenleLinUtils utils = new FenleLinUtils(this.m_plate);
            int wellId;

            foreach (DataGridViewCell cell in this.csmLxWellGrid1.WellGrid.SelectedCells) {
                // Grid cell indexes are zero-based, so 1 is added to each; a cell at row index 0
                // and column index 2 is passed as row 1, column 3 to the plate-specific id
                // conversion.
                wellId = utils.ComponentsToID(cell.RowIndex + 1, cell.ColumnIndex + 1);
                wells.Add(wellId);
            }

            DialogResult result = DialogResult.OK;
            FenleLinPipette pipette = FenleLinPipette.Instance;

            try {
                // An empty pipette ends the handler early; the finally block still runs with
                // result OK and clears it.
                if (pipette == null || pipette.Empty) {
                    return;
                }

                pipette.DestinationPlate = this.m_plate as FenleLinPlate;
                //check existed beadInfo
                Boolean hasDefaultBeadInfo = false;
                int beadInfoCount = pipette.DestinationPlate.BeadInfoArray.GetSize();
                // SetDefaultBidx runs before the check whatever FilterOn is. The filter dialog
                // opens when the pipette filter is on, or when the destination already has bead
                // info and SetDefaultBidx returned true.
                hasDefaultBeadInfo = pipette.SetDefaultBidx();
                if ((pipette.FilterOn) || ((beadInfoCount != 0) && (hasDefaultBeadInfo))) {
                    var filterDlg = new CSMLxAnalyteFilterDlg();
                    result = filterDlg.ShowDialog();
                    filterDlg.Dispose();
                }

                // Cancelling the filter dialog skips dispensing.
                if (result == DialogResult.OK) {
                    var builder = new EXPlateBuilder();

                    if (pipette.Dispense(wells, builder)) {
                        // After a successful dispense, the grid is rebuilt with the destination
                        // plate's row and column counts and the inspector bar is then refreshed.
                        // Both callbacks must be set, or calling Invoke on null throws.
                        this.mInitGrid.Invoke(pipette.DestinationPlate.RowsCount,
                            pipette.DestinationPlate.ColsCount);
                        this.mUpdateInspectorBar.Invoke();
                    }

                    // The rename notice depends only on BeadNameChanged, so it can appear even
                    // when Dispense returned false.
                    if (pipette.BeadNameChanged) {
                        string message = "There are one or more analyte names being changed, ";
                        message += "with an appendix \"-d\", due to duplicated names from different plates.";
                        XtraMessageBox.Show(message, "Analyte Name",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex) {
                string message = "Some error has occurred during dispensing samples. ";
                message += Environment.NewLine + ex.Message;
                XtraMessageBox.Show(message, "Error!",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally {
                // The pipette is kept only when the user cancelled the filter dialog, so the same
                // contents can be dispensed again; success and exceptions both clear it.
                if (result == DialogResult.OK) {
                    pipette.ClearPipette();
                }
            }
        }

        public void iClear_ItemClick(object sender, ItemClickEventArgs e)
        {
            FenleLinPipette pipette = FenleLinPipette.Instance;
            pipette.ClearPipette();
        }

        #endregion
    }
}
