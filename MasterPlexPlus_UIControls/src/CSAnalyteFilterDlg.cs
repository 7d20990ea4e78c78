/*
 * Shows each source-plate analyte in a grid with a check box and an alias chosen from "None", "Add
 * as new" or a destination bead name, and writes the choices back to the shared pipette on OK.
 * BuildBeadInfoGrid fills the combo and builds one record per source bead, taking the starting
 * alias from the pipette's NewHashList. The two check boxes rewrite every record, and okBtn_Click
 * clears and refills NewHashList and BeadInfoList in source-plate order. Cancel writes nothing
 * back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace MasterPlexPlus_UIControls {
 public partial class CSMLxAnalyteFilterDlg : DevExpress.XtraEditors.XtraForm {

  private FactoryProduct.FenleLinData.FenleLinPipette m_ppt;
  /// <summary>
  /// Alias each row showed when the dialog opened, kept at the same index as m_records so unticking
  /// "Add all as new" can restore it.
  /// </summary>
  private List<string> m_defaultAlias = new List<string>();
  private List<CSMLxAnalyteFilterRecord> m_records = new List<CSMLxAnalyteFilterRecord>();

  public CSMLxAnalyteFilterDlg() {
   InitializeComponent();
   m_ppt = FactoryProduct.FenleLinData.FenleLinPipette.Instance;
   BuildBeadInfoGrid();
  }

  private void BuildBeadInfoGrid() {
   // okBtn_Click treats "None" as unchecked, and any alias that is not a destination bead name,
   // such as "Add as new", as a new analyte.
   rptCmbBx.Items.Add("None");
   rptCmbBx.Items.Add("Add as new");
   FactoryProduct.Component destinationBeadInfo = m_ppt.DestinationPlate.BeadInfoArray;
   int numberOfDestinationBeadInfo = destinationBeadInfo.GetSize();
   for (int i = 0; i < numberOfDestinationBeadInfo; i++) {
    FactoryProduct.FenleLinData.FenleLinBeadInfo beadInfo = (destinationBeadInfo.GetChild(i)) as FactoryProduct.FenleLinData.FenleLinBeadInfo;
    rptCmbBx.Items.Add(beadInfo.BeadName);
   }

   m_records.Clear();
   FactoryProduct.Component sourceBeadInfo = m_ppt.SourcePlate.BeadInfoArray;
   for (int numberOfSourceBeadInfo = sourceBeadInfo.GetSize(), i = 0; i < numberOfSourceBeadInfo; i++) {
    var sbi = sourceBeadInfo.GetChild(i) as FactoryProduct.FenleLinData.FenleLinBeadInfo;
    var sbiBeadName = sbi.BeadName;

    // NewHashList is indexed by source analyte, so it must hold at least as many entries as the
    // source plate; X == 0 means Y is a destination bead id.
    var pptBeadInfo = m_ppt.NewHashList[i];
    // Stays when X is not 0 or no destination bead id equals Y; okBtn_Click then treats the row as
    // unchecked.
    var pptBeadInfoAlias = "Click here to assign";
    if (pptBeadInfo.X == 0) {
     for (int j = 0; j < numberOfDestinationBeadInfo; j++) {
      var dbi = destinationBeadInfo.GetChild(j) as FactoryProduct.FenleLinData.FenleLinBeadInfo;
      if (dbi != null && dbi.BeadId == pptBeadInfo.Y) {
       pptBeadInfoAlias = dbi.BeadName;
       break;
      }
     }
    }
    m_defaultAlias.Add(pptBeadInfoAlias);
    m_records.Add(new CSMLxAnalyteFilterRecord(false, sbiBeadName, pptBeadInfoAlias));
   }
   beadInfoGrid.DataSource = m_records;
  }

  private void checkAllChkEdit_CheckedChanged(object sender, EventArgs e) {
   bool cb = checkAllChkEdit.Checked;
   foreach (CSMLxAnalyteFilterRecord record in m_records) {
    record.Check = cb;
   }
   // List<T> raises no change notifications, so the grid must be told to reload after records
   // change in code.
   beadInfoGrid.RefreshDataSource();
  }

  private void addAllNewChkEdit_CheckedChanged(object sender, EventArgs e) {
   bool cb = addAllNewChkEdit.Checked;
   for (int i = 0; i < m_records.Count; i++) {
    if (cb) {
     m_records[i].Alias = "Add as new";
    }
    else {
     // Restores the opening aliases, which also drops any alias picked by hand since then.
     m_records[i].Alias = m_defaultAlias[i];
    }
   }
   beadInfoGrid.RefreshDataSource();
  }

  private void okBtn_Click(object sender, EventArgs e) {
   FactoryProduct.Component destinationBeadInfo = m_ppt.DestinationPlate.BeadInfoArray;
   Dictionary<string, FactoryProduct.FenleLinData.FenleLinBeadInfo> dicDestBeadInfo = new Dictionary<string, FactoryProduct.FenleLinData.FenleLinBeadInfo>();
   for (int i = 0; i < destinationBeadInfo.GetSize(); i++) {
    var beadInfo = destinationBeadInfo.GetChild(i) as FactoryProduct.FenleLinData.FenleLinBeadInfo;
    // Destination bead names must be distinct, as Dictionary.Add throws ArgumentException on a
    // repeated name.
    dicDestBeadInfo.Add(beadInfo.BeadName, beadInfo);
   }

   m_ppt.BeadInfoList.Clear();
   m_ppt.NewHashList.Clear();
   FactoryProduct.Component originalBeadInfo = m_ppt.SourcePlate.BeadInfoArray;
   for (int i = 0; i < m_records.Count; i++) {
    // Record i was built from source child i, so the same index finds its bead.
    var sbi = originalBeadInfo.GetChild(i) as FactoryProduct.FenleLinData.FenleLinBeadInfo;
    var cb = m_records[i].Check;
    var alias = m_records[i].Alias;
    if ((alias == "None")||(alias == "Click here to assign")) {
     cb = false;
    }
    var point = new FactoryProduct.CMPoint<int>();
    // Example: a checked row aliased to destination bead id 7 gives (0, 7); a checked "Add as new"
    // row gives (1, source id); an unchecked row gives (0, source id) and a null BeadInfoList
    // entry.
    if (cb) {
     if (dicDestBeadInfo.ContainsKey(alias)) {
      point.X = 0;
      point.Y = dicDestBeadInfo[alias].BeadId;
     }
     else {
      point.X = 1;
      point.Y = sbi.BeadId;
     }
     m_ppt.NewHashList.Add(point);
     m_ppt.BeadInfoList.Add(sbi);
    }
    else {
     point.X = 0;
     point.Y = sbi.BeadId;
     m_ppt.NewHashList.Add(point);
     m_ppt.BeadInfoList.Add(null);
    }
   }
  }
 }

 class CSMLxAnalyteFilterRecord {
  private bool m_checkEdit;
  private string m_beadname = "";
  private string m_alias = "";

  public CSMLxAnalyteFilterRecord(bool check, string beadname, string alias) {
   m_checkEdit = check;
   m_beadname = beadname;
   m_alias = alias;
  }

  public bool Check {
   get { return m_checkEdit; }
   set { m_checkEdit = value; }
  }

  public string BeadName {
   get { return m_beadname; }
  }

  public string Alias {
   get { return m_alias; }
   set { m_alias = value; }
  }
 }
}
