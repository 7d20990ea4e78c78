/*
 * Fits calibration curves for the standards of each bead on the current plate and fills the
 * standard-curve grid, chart and tree; it also handles the form's pipette, preference, outlier,
 * background and print commands. Fit walks m_plate's bead info and picks each bead's standard
 * group. For each standard in stdlist it gathers X/Y points, seeds an initial estimate, and hands
 * the points and equation to a regression calculator whose strategy is chosen from the equation's
 * GUID. SetEquation must place an equation on a standard first, because Fit returns false when one
 * is absent. The pipette handlers share the FenleLinPipette singleton: aspirate loads it from the
 * selected wells, and dispense writes its contents into m_plate and then clears it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using DevExpress.XtraGrid.Views.Grid;

using MasterPlexPlus_UIControls;
using DevExpress.XtraEditors.Controls;
using MasterPlexPlus_Report;
using MasterPlexPlus_AQ;
using DevExpress.XtraCharts;
using CMMath;
using AQData = MasterPlexPlus_AQ.AQData;

namespace MasterPlexPlus_AQS
{
  public partial class MLxAQSChildForm : DevExpress.XtraEditors.XtraForm
  {
    /// <summary>
    /// Fits each selected standard of every bead and returns true only if every attempted fit
    /// succeeded. Standards not in stdlist are skipped, and so are standards with no data series;
    /// neither affects the result. Returns false at once when a selected standard has no equation,
    /// and fits already done stay in place. A bead with an empty standard group throws instead of
    /// returning.
    /// </summary>
    public bool Fit(List<Component> stdlist, AQData.FenleLinRegCalType rctype,
                    List<double> param, bool subbkg)
    {
      // Radio index 0 selects discrete standards and any other index averages them; the choice
      // reaches every fit through StdOption.
      AQData.FenleLinStdAvg stdavg = AQData.FenleLinStdAvg.stdDiscrete;
      if (stdRGrp.SelectedIndex == 0)
      {
        stdavg = AQData.FenleLinStdAvg.stdDiscrete;
      }
      else
      {
        stdavg = AQData.FenleLinStdAvg.stdAverage;
      }
      bool curveResult = true;
      //Get beads
      Component beadlist = m_plate.BeadInfoArray;
      for (int i = 0, size = (int)beadlist.GetSize(); i < size; i++)
      {
        FenleLinBeadInfo mlxbead = beadlist.GetChild(i) as FenleLinBeadInfo;

        /* Get background. */
        double bg = 0.0;
        /* Check if subtract bg is checked. */
         if (subbkg)
          bg = mlxbead.BkgValue;

        //Find the standards
        int sz = rctype == AQData.FenleLinRegCalType.rctStandard ?
                 1048608 : 1048832;

        // The calibration type picks the group key: rctStandard reads 1048608 and every other type
        // reads 1048832.
        Component stdgrp = mlxbead.GetChildByKey(sz);
        int stdnum = stdgrp.GetSize();
        if (stdnum == 0)
          throw new Exception("Some analytes do not have a Standard group. ");

        /* Loop standards to calculate RC for each. */
        for (int j = 0; j < stdnum; j++)
        {
          Component std = stdgrp.GetChild(j);
          /* Check whether this standard is in the list. */
          if (stdlist.Contains(std))
          {
            // This is the key SetEquation replaces; without an equation the method stops and
            // returns false.
            AQData.FenleLinEquation eq = std.GetChildByKey(1048888) as AQData.FenleLinEquation;
            if (eq == null)
            {
              return false;
            }
            // A new strategy is created for each standard and disposed in the finally block below,
            // so no instance is shared across standards.
            CMRegression strategy = this.ChooseStrategy(eq.EquationGUID);

            string str;
            string tempdatapath;
            // When logging is on, the strategy writes to a logs folder under m_datapath, which is
            // created on first use; for example, bead 2 and standard 0 give Bead_2_Standard_0.txt.
            if (m_log)
            {
              str = string.Format("[Standard-{0}]", j);
              tempdatapath = m_datapath + "logs\\";
              if (!System.IO.Directory.Exists(tempdatapath))
              {
                System.IO.Directory.CreateDirectory(tempdatapath);
              }
              
              tempdatapath += string.Format("Bead_{0}_Standard_{1}.txt", i,j);
              strategy.Log(tempdatapath, str);
            }

            AQData.FenleLinDataSeries datalist = std.GetChildByKey(1048611) as AQData.FenleLinDataSeries;
            if (datalist != null)
            {
              /* To initialize estimator. */
              List<double> xlist = new List<double>();
              List<double> ylist = new List<double>();
              // Y comes from GetY for rctStandard and from GetYCon for rctRegression; for any
              // other type Y stays 0.0. Points keep series order, so xlist[k] and ylist[k] stay
              // paired.
              for (int k = 0; k < (int)datalist.GetSize(); k++)
              {
                AQData.FenleLinSeriesElement elem =
                datalist.GetChild(k) as AQData.FenleLinSeriesElement;
                double xvalue = 0.0, yvalue = 0.0;
                elem.GetX(ref xvalue);
                if (rctype == AQData.FenleLinRegCalType.rctStandard)
                {
                  elem.GetY(ref yvalue);
                }
                else if (rctype == AQData.FenleLinRegCalType.rctRegression)
                {
                  elem.GetYCon(ref yvalue);
                }
                xlist.Add(xvalue);
                ylist.Add(yvalue);
              }
              // The estimator and the calculator receive the same eq object, and Estimate runs
              // before the calculator is configured and fitted.
              AQData.FenleLinIniEstimator ini = new AQData.FenleLinIniEstimator(xlist, ylist, eq);
              ini.BkgValue = bg;
              ini.Estimate();

              // Standard, equation, user params, strategy, background and averaging option are all
              // set before Fit is called.
              AQData.FenleLinRegressionCalc regcalc = new AQData.FenleLinRegressionCalc(rctype);

              regcalc.StdData = std;
              regcalc.Model = eq;
              /* Curve fitting. */
              regcalc.RegresParams = param;
              regcalc.Strategy = strategy;
              regcalc.BkgValue = bg;
              regcalc.StdOption = stdavg;
              bool regresult;
              try
              {
                regresult = regcalc.Fit();
              }
              catch (Exception e)
              {
                // A thrown fit counts as a failure and the standard's leaf under 1048624 is set to
                // 1. The continue below still runs the finally block, so the strategy is disposed
                // on this path too.
                regresult = false;
                string str1 = "Curve fitting failed. \n\n";
                str1 += e.Message;
                Leaf stdoutlier = std.GetChildByKey(1048624)
                as Leaf;
                stdoutlier.Value = 1;
                curveResult = false;
                continue;
              }
              finally
              {
                // Runs after every fit attempt, whether it succeeded or failed.
                if (strategy != null)
                {
                  strategy.Dispose();
                }
              }
              // Logical AND across standards: once any fit fails, later successes can't restore
              // true. For example, true, false, true gives false.
              curveResult = curveResult ? regresult : false;
            }

          }
        }
      }
      return curveResult;
    }

    /**
     * @brief Dynamically choose regression strategy base on guid.
     * @param eqid EquationID.
     * @return Regression strategy.
     */
    private CMRegression ChooseStrategy(string eqid)
    {
      // Every equation id listed here is fitted by the iterative FenleLinLM strategy.
      if ((eqid == "{09EC7C33-7BC1-4F23-8611-52F4BEE3D721}") || //4-PL.
        (eqid == "{EEDDEEFE-2001-4156-BF57-ABA15A361AC0}") ||   //5-PL
        (eqid == "{90318DF6-A642-4886-8869-72D186DC3D00}") ||   //Exponential
        (eqid == "{39487069-0333-42D0-B76B-036A06F0DFBE}") ||   //Linear
        (eqid == "{EA36BEA1-5FA3-4B55-97CF-A9C836AA7E1F}"))     //Cubic
      {
        // A fresh instance is returned on every call.
        return new FenleLinLM();
      }
      /* Linear regression. */
      if ((eqid == "{C8A09BF6-CFEB-4EE0-8CA9-F5B3CB6F2FD7}") || //---4-USE.
        (eqid == "{BFFF5CCB-E182-4FB0-90EC-C12BDFE7E89E}"))     //---5-USE.
      {
        // These two GUIDs get a least-squares strategy instead of FenleLinLM.
        return new CMLeastSquare();
      }
      // Unlisted GUIDs return null, so the caller receives no strategy object.
      return null;
    }

    /**
     * @brief Set custom equation to a list of standard.
     * @param stdlist Standard list.
     * @return True if no errors.
     */
    public bool SetEquation(List<Component> stdlist)
    {
      // UI settings are read once before the loop, so every standard gets the same fix, weight and
      // weight-method values.
      bool fixboolean = fixChkEdit.Checked;
      int weightindex = weightComBx.SelectedIndex;
      bool usewgt = weightChkEdit.Checked;


      AQPlateBuilder bder = new AQPlateBuilder();
      // Returns false without touching any standard when the equation combo has no
      // FenleLinEquation selected.
      AQData.FenleLinEquation paraEq = eqComBx.SelectedItem as AQData.FenleLinEquation;
      if (paraEq == null)
        return false;
      foreach (Component std in stdlist)
      {
        // Each standard receives its own Clone of the selected equation rather than the combo's
        // item itself.
        AQData.FenleLinEquation eq = paraEq.Clone(bder) as AQData.FenleLinEquation;

        // With the fix box checked, parameter "a", if the equation has one, gets its leaf under
        // 1048895 set to 1 and its leaf under 1048899 set to 0.0. Equations without "a" are left
        // as cloned.
        if (fixboolean)
        {
          Component comp = null;
          eq.GetParameterPtr("a", ref comp);
          if (comp != null)
          {
            (comp.GetChildByKey(1048895) as Leaf).Value = 1;
            (comp.GetChildByKey(1048899) as Leaf).Value = 0.0;
          }
        }
        eq.UseWeight = usewgt;
        eq.WeightMethod = weightindex;
        // Whatever sits under 1048888, the key Fit reads the equation from, is removed before the
        // clone is added.
        Component oldeq = std.GetChildByKey(1048888);
        if (oldeq != null)
        {
          std.RemoveChild(oldeq);
        }
        std.AddChild(eq);
      }
      // Also returns true for an empty list.
      return true;
    }

    /*
     * STANDARD CURVES.
     */
    private void BuildStdTable(Dictionary<Component, FenleLinBeadInfo> stddic)
    {
      // Skipped unless the curve tab is the selected page.
      if (mainTabCtl.SelectedTabPage != curveTabPage)
        return;
      // An open column customization form is closed before the data source is replaced.
      if (gridView1.CustomizationForm != null)
      {
        gridView1.DestroyCustomization();
      }
      List<AQGridRecord> datalist = new List<AQGridRecord>();
      foreach (Component std in stddic.Keys)
      {
        FenleLinBeadInfo bead = stddic[std];
        // The plane name comes from the standard, while the bead name and id come from the bead
        // that stddic maps it to.
        string planename = ((std.GetChildByKey(1048630) as Leaf).Value).ToString();
        string beadname = bead.BeadName;
        int beadid = bead.BeadId;

        AQData.FenleLinDataSeries list = std.GetChildByKey(1048611) as AQData.FenleLinDataSeries;
        Int32 listsize = list.GetSize();
        // Builds one grid row per series element, each tied to the well named by its WellID;
        // column and row text come from that well's keys 25 and 20.
        for (Int32 i = 0; i < listsize; i++)
        {
          AQData.FenleLinSeriesElement elem =
          list.GetChild(i) as AQData.FenleLinSeriesElement;
          Component well = m_plate.GetWell(elem.WellID);
          WellEditType pptType = WellEditType.pePPT_None;
          string col = ((well.GetChildByKey(25) as Leaf).Value).ToString();
          string row = ((well.GetChildByKey(20) as Leaf).Value).ToString();

          double mfivalue = Convert.ToDouble(RetrieveDataString(well, beadid,
          "MFIn", ref pptType));
          double mfiobkg = Convert.ToDouble(RetrieveDataString(well, beadid,
          "MFI-Bkg", ref pptType));

          /* Get background. */
          double bg = 0.0;
          /* Check if subtract bg is checked. */
          if (subBkgBarBtn.Down)
            bg = bead.BkgValue;

          bool outlier = elem.StdOutlier;

          string csv = RetrieveDataString(well, beadid, AQSStrings.Concentration, 
            ref pptType);
          string xval = RetrieveDataString(well, beadid, AQSStrings.StandardsXaxis,
            ref pptType);

          string delta = "";
          string bfb = "";
          Double fCsv = 0.0;
          Double fXval = 0.0;
          bool convertSuccess;
          // &= evaluates both TryParse calls. A failed parse leaves its value at 0.0 and sets both
          // delta and percent to "NA". For example, concentration 12 and expected 10 give delta 2
          // and percent 120 in the preference format, and an expected value of 0 leaves the
          // percent empty.
          convertSuccess = Double.TryParse(csv, out fCsv);
          convertSuccess &= Double.TryParse(xval, out fXval);
          if (convertSuccess)
          {
            delta = String.Format("{0:" + m_Prefs.FormatStr + "}", fCsv - fXval);
            if (fXval != 0.0)
              bfb = String.Format("{0:" + m_Prefs.FormatStr + "}", 100.0 * fCsv / fXval);
          }
          else
          {
            delta = bfb = "NA";
          }

          // Values go in a fixed order and the whole list becomes one AQGridRecord. The expected X
          // is added as the parsed double, so a failed parse shows 0.
          ArrayList data = new ArrayList();
          data.Add(elem);
          data.Add(beadname);
          data.Add(planename);
          data.Add(col);
          data.Add(row);
          data.Add(outlier);
          data.Add(mfivalue);
          data.Add(mfiobkg);
          data.Add(csv);
          data.Add(fXval);
          data.Add(delta);
          data.Add(bfb);
          data.Add(bg);

          AQGridRecord record = new AQGridRecord(data);
          datalist.Add(record);

        }
      }
      // Grouping by bead name and the descending Std sort are reapplied after every rebuild.
      this.curveGridCtl.DataSource = datalist;
      ///default group by bead name
      this.gridView1.Columns["BeadName"].GroupIndex = 0;
      ///default sort by standard
      this.gridView1.Columns["Std"].SortOrder = DevExpress.Data.ColumnSortOrder.Descending;

      // Only numeric columns that already have a format string switch to the preference format;
      // all others keep theirs.
      foreach (DevExpress.XtraGrid.Columns.GridColumn col in this.gridView1.Columns)
      {
        if (col.DisplayFormat.FormatType == DevExpress.Utils.FormatType.Numeric &&
        col.DisplayFormat.FormatString.Length > 0)
        {
          col.DisplayFormat.FormatString = m_Prefs.FormatStr;
        }
      }
      this.gridView1.ExpandAllGroups();
    }

    private void BuildCurves(Dictionary<Component, FenleLinBeadInfo> stddic)
    {
      // Axis ranges return to automatic so the new curves are not held to an earlier fixed range.
      if (chartControl1.Diagram != null)
      {
        ((XYDiagram)chartControl1.Diagram).AxisX.Range.Auto = true;
        ((XYDiagram)chartControl1.Diagram).AxisY.Range.Auto = true;
      }
      AQData.FenleLinStdAvg stdavg = AQData.FenleLinStdAvg.stdDiscrete;
      // Index 1 averages standards; every other index uses discrete points.
      if (stdRGrp.SelectedIndex == 1)
      {
        stdavg = AQData.FenleLinStdAvg.stdAverage;
      }
      else
      {
        stdavg = AQData.FenleLinStdAvg.stdDiscrete;
      }
      // The plotter always draws the standard calibration type here. The log-axis and unknown
      // checkboxes and the background toggle are read at call time.
      m_plotter.StdList = stddic;
      m_plotter.CalcType = AQData.FenleLinRegCalType.rctStandard;
      m_plotter.StdOption = stdavg;
      m_plotter.SetXYLog(this.xLogChkEdit.Checked, this.yLogChkEdit.Checked, 
        this.unkChkEdit.Checked);
      m_plotter.PlotCurves(this.subBkgBarBtn.Down);
    }

    private void UpdateStdTreeList()
    {
      // Clearing and refilling happen between BeginUnboundLoad and EndUnboundLoad, so the tree is
      // rebuilt in one batch.
      treeList1.BeginUnboundLoad();
      treeList1.ClearNodes();
      for (int iB = 0; iB < beadListBx.Items.Count; iB++)
      {
        // Items whose value is not a FenleLinBeadInfo add no node.
        FenleLinBeadInfo info = beadListBx.Items[iB].Value as FenleLinBeadInfo;
        //Add beads
        if (info != null)
        {
          DevExpress.XtraTreeList.Nodes.TreeListNode beadNode =
          treeList1.AppendNode(new object[] { info.BeadName }, null);
          // Bead nodes carry the bead info in Tag with state image 0; standard nodes carry the
          // standard Component with image 1.
          beadNode.Tag = info;
          beadNode.StateImageIndex = 0;
          //Add standards
          Component stdgrp = info.GetChildByKey(1048608);
          int stdSize = (int)stdgrp.GetSize();

          if (stdSize > 0)
            beadNode.HasChildren = true;
          for (int j = 0; j < stdSize; j++)
          {
            Component std = stdgrp.GetChild(j);
            string pltname = ((std.GetChildByKey(1048630) as Leaf).Value).ToString();
            DevExpress.XtraTreeList.Nodes.TreeListNode stdNode =
            treeList1.AppendNode(new object[] { pltname }, beadNode);
            stdNode.Tag = std;

            stdNode.StateImageIndex = 1;
          }
        }
      }
      // Selects the first standard of the first bead, and only when that bead has standards.
      if ((treeList1.Nodes.Count > 0) && (treeList1.Nodes.FirstNode.HasChildren))
      {
        treeList1.Nodes.FirstNode.FirstNode.Selected = true;
      }
      treeList1.ExpandAll();
      treeList1.EndUnboundLoad();
    }

    /* Pipette events. */

    private void pptPopupMenu_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // An empty pipette allows only Aspirate. A loaded pipette allows Dispense and Clear when
      // this plate is a Source plate, and only Clear otherwise.
      FenleLinPipette ppt = FenleLinPipette.Instance;

      if (ppt.Empty)
      {
        iAspirate.Enabled = true;
        iDispense.Enabled = false;
        iClear.Enabled = false;
      }
      else
      {
        if (m_plate.PlateType == FenleLinPlateType.Source)
        {
          iAspirate.Enabled = false;
          iDispense.Enabled = true;
          iClear.Enabled = true;
        }
        else
        {
          iAspirate.Enabled = false;
          iDispense.Enabled = false;
          iClear.Enabled = true;
        }
      }
    }

    /**
     * @brief Aspirate samples.
     */
    private void iAspirate_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      List<int> srclist = new List<int>();

      // Well numbers come from each selected cell's well object under key 24; cells without a well
      // Component add nothing.
      foreach (DataGridViewCell cell in csmLxWellGrid1.WellGrid.SelectedCells)
      {
        MLxWellData data = cell.Value as MLxWellData;
        Component w = data.Object as Component;

        if (w != null)
        {
          int srcwellno = Convert.ToInt32((w.GetChildByKey(24) as
          Leaf).Value);
          srclist.Add(srcwellno);
        }
      }
      FenleLinPipette ppt = FenleLinPipette.Instance;

      string str;
      try
      {
        // Source plate and background flag are set before Draw. When Draw returns false or throws,
        // the pipette is cleared so no partial load remains.
        ppt.SourcePlate = m_plate;
        ppt.BkgSubtract = this.subBkgBarBtn.Down;
        if (ppt.Draw(srclist) == false)
        {
          str = "Cannot aspirate samples from the target plate.";
          str += " There are one or more selected wells with no samples. ";
          XtraMessageBox.Show(str, "Error!",
            MessageBoxButtons.OK, MessageBoxIcon.Error);
          ppt.ClearPipette();
        }
      }
      catch (Exception)
      {
        str = "Unknown error during aspiation";
        XtraMessageBox.Show(str, "Error!",
        MessageBoxButtons.OK, MessageBoxIcon.Error);
        ppt.ClearPipette();
      }
    }

    /**
     * @brief Dispense samples.
     */
    private void iDispense_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      List<int> dstlist = new List<int>();
      FenleLinUtils util = new FenleLinUtils(m_plate);

      foreach (DataGridViewCell cell in csmLxWellGrid1.WellGrid.SelectedCells)
      {
        // Grid cells are zero-based while ComponentsToID takes a one-based row and column, hence
        // the +1; cell (0,0) maps to row 1, column 1.
        int dstwellno = (int)util.ComponentsToID(cell.RowIndex + 1, cell.ColumnIndex + 1);
        dstlist.Add(dstwellno);
      }
      /* Declared out of try-catch block for finally clause. */
      DialogResult result = DialogResult.OK;
      FenleLinPipette ppt = FenleLinPipette.Instance;
      try
      {
        // An empty pipette exits right away, and this early return skips the m_dirty update at the
        // end.
        if ((ppt == null) || (ppt.Empty))
          return;
        ppt.DestinationPlate = m_plate;
        int beadsize = m_plate.BeadInfoArray.GetSize();
        // The analyte filter dialog opens when the pipette filter is on, or when the plate already
        // has beads and SetDefaultBidx returned true. Otherwise result stays OK and dispensing
        // goes ahead.
        bool chosen = ppt.SetDefaultBidx();

        // need to filter beads
        if (ppt.FilterOn || ((beadsize != 0) && (chosen == true)))
        {
          CSMLxAnalyteFilterDlg dlg = new CSMLxAnalyteFilterDlg();
          result = dlg.ShowDialog();
          dlg.Dispose();
        }
        if (result == DialogResult.OK)
        {
          AQSBuilder bder = new AQSBuilder();

          // On success, wells are filled from the pipette first, then grid, inspector, data tab
          // and chart are rebuilt from the updated plate. The rename notice below is checked even
          // when Dispense returns false.
          if (ppt.Dispense(dstlist, bder))
          {
            SetPipetteSinglePlex(ppt);
            this.InitGrid(m_plate.RowsCount, m_plate.ColsCount);
            UpdateInspectorBar();
            UpdateDataTab();
            if (m_ChartController != null)
              m_ChartController.ResetPlate();
          }

          // update analyte name for duplicates
          if (ppt.BeadNameChanged)
          {
            string msg = "There are one or more analyte names being changed, ";
            msg += "with an appendix \"-d\", due to duplicated names from different plates.";
            XtraMessageBox.Show(msg, "Analyte Name",
             MessageBoxButtons.OK, MessageBoxIcon.Information);
          }

        }
      }
      catch (Exception exc)
      {
        string msg = "Some error has occurred during dispensing samples. " + Environment.NewLine
        + exc.Message;
        XtraMessageBox.Show(msg, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      finally
      {
        // The pipette is emptied whenever the result is OK, whether or not dispensing succeeded; a
        // cancelled filter dialog keeps its contents for another try.
        if (result == DialogResult.OK)
        {
          ppt.ClearPipette();
        }
      }

      // Reached whenever the try does not return early, including when the filter dialog was
      // cancelled or dispensing threw.
      m_dirty = true;
    }

    /**
     * @brief Clear pipette. This method also clears bead info list.
     */
    private void iClear_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      FenleLinPipette ppt = FenleLinPipette.Instance;
      ppt.ClearPipette();
    }

    /**
    * @brief After dispensing samples. check pipette import bead-info and samples to target
    * plate. Since user may not dispense template-info, this method sets well-info in target
    * plate.
    */
    private void SetPipetteSinglePlex(FenleLinPipette ppt)
    {
      /* Set needed default value to newly imported analytes. */
      int size = ppt.BeadInfoList.Count;
      // Only entries whose NewHashList X is 1 are handled: the pipette bead's value under 1048641
      // is copied to the destination bead at index NewHashList[i].Y.
      for (int i = 0; i < size; i++)
      {
        FenleLinBeadInfo info = ppt.BeadInfoList[i] as FenleLinBeadInfo;
        if (info != null)
        {
          if (ppt.NewHashList[i].X == 1)
          {
            Component dstbead = ppt.DestinationPlate.BeadInfoArray.GetChild(
          ppt.NewHashList[i].Y);
            int excitation = Convert.ToInt32((
              info.GetChildByKey(1048641) as Leaf).Value);
            (dstbead.GetChildByKey(1048641) as Leaf).Value =
            excitation;
          }
        }
      }

      /* Get samples from source plate. */
      int xsize = 0;
      // Wells pair by position up to the shorter list; for example, 5 destination and 3 source
      // wells give 3 pairs, and the extra destination wells are left unchanged.
      if (ppt.DestWellList.Count > ppt.SourceWellList.Count)
      {
        xsize = ppt.SourceWellList.Count;
      }
      else
      {
        xsize = ppt.DestWellList.Count;
      }
      for (int i = 0; i < xsize; i++)
      {
        int dstwellno = ppt.DestWellList[i];
        int srcwellno = ppt.SourceWellList[i];
        Component srcwell = ppt.SourcePlate.GetWell(srcwellno);
        Component dstwell = ppt.DestinationPlate.GetWell(dstwellno);
        if ((srcwell != null) && (dstwell != null))
        {
          // The source well's single bead id indexes NewHashList, and its Y is the destination
          // bead index written into the destination well.
          int bid = m_grpCalc.GetSingleBid(srcwell);
          int newbid = ppt.NewHashList[bid].Y;
          /* Set samples in wells. */
          (dstwell.GetChildByKey(27).GetChildByKey(
          1048640) as Leaf).Value = newbid;
        }
      }
    }
    /* Set Parameters. */
    private void prefsBarBtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      /* Set default tab of standard settings. */
      bool ioSet = false;
      // The dialog is modal and OnSet is wired before ShowDialog, so the handler runs while the
      // dialog is open; the dialog is disposed once it closes.
      AQSPreferencesDlg prefDlg = new AQSPreferencesDlg(m_Prefs, ioSet);
      prefDlg.OnSet += new Set(prefDlg_OnSet);
      prefDlg.ShowDialog();
      prefDlg.Dispose();
      prefDlg = null;
    }

    /**
     * @brief Functional definition Apply button.
     * @param sender Event sender.
     * @param set It keeps aggregated outlier.
     */
    private void prefDlg_OnSet(object sender, bool set)
    {
      // When set is true, samples over the threshold are flagged without clearing earlier flags;
      // when false, the flag is cleared on every sample.
      if (set)
      {
        SetOutliersByThreshold();
      }
      else
      {
        ClearOutliers();
      }
      // Background is recalculated from the preference type, then group values are recomputed with
      // the current subtract-background state before the grid refreshes.
      m_grpCalc.CalculateBkg(m_Prefs.BkgType);
      m_grpCalc.CalculateGroup(subBkgBarBtn.Down);
      UpdateGrid();
      this.SetCalcFlag(true);
    }

    /**
     * @brief Functional definition Preview button.
     */
    private void prefDlg_OnApply()
    {
      /* Apply to some GUI. */
      m_Prefs.LoadPreferences();
      // Unlike OnSet, only the background is recomputed here; group values are not recalculated.
      m_grpCalc.CalculateBkg(m_Prefs.BkgType);
      this.UpdateGrid();
      /* Apply background color. */
      this.gridData2CBx.BackColor = m_Prefs.SplitColor;
      this.txtWellBottom.BackColor = m_Prefs.SplitColor;
      this.UpdateDataTab();
      this.SetCalcFlag(true);
    }

    /* Outlier operation. */
    private void SetOutliersByThreshold()
    {
      // Visits every grid cell and skips cells without a well Component. For each sample k under
      // key 10, its leaf under 343 is set to 1 when CheckWellThreshold returns true, and left as
      // it was otherwise.
      for (int i = 0; i < csmLxWellGrid1.Rows; i++)
      {
        for (int j = 0; j < csmLxWellGrid1.Cols; j++)
        {
          MLxWellData data = csmLxWellGrid1.WellGrid.Rows[i].Cells[j].Value
          as MLxWellData;
          Component well = data.Object as Component;
          if (well != null)
          {
            Component sampleGrp = well.GetChildByKey(10);
            for (int k = 0; k < (int)sampleGrp.GetSize(); k++)
            {
              if (this.CheckWellThreshold(well, k) == true)
              {
                (sampleGrp.GetChild(k).GetChildByKey(343) as Leaf).Value = 1;
              }
            }
          }
        }
      }
    }

    /* Clear all outliers. */
    private void ClearOutliers()
    {
      // Sets the same leaf under 343 to 0 for every sample in every well, reversing whatever
      // SetOutliersByThreshold marked.
      for (int i = 0; i < csmLxWellGrid1.Rows; i++)
      {
        for (int j = 0; j < csmLxWellGrid1.Cols; j++)
        {
          MLxWellData data = csmLxWellGrid1.WellGrid.Rows[i].Cells[j].Value
          as MLxWellData;
          Component well = data.Object as Component;
          if (well != null)
          {
            Component sampleGrp = well.GetChildByKey(10);
            for (int k = 0; k < (int)sampleGrp.GetSize(); k++)
            {
              Component samples = sampleGrp.GetChild(k);
              (samples.GetChildByKey(343) as Leaf).Value = 0;
            }
          }
        }
      }
    }

    private void subBkgBarBtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      // The button's Down state is the subtract-background flag that BuildStdTable, BuildCurves
      // and the pipette also read.
      m_grpCalc.CalculateGroup(subBkgBarBtn.Down);
      UpdateGrid();
      this.SetCalcFlag(true);
    }

    private void barButtonItem8_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      // Acts only on the data tab: m_show is flipped first, then ShowColumnSelector is called.
      if (mainTabCtl.SelectedTabPage == dataTabPage)
      {
        m_show = !m_show;
        ShowColumnSelector();
      }
    }

    /// <summary>
    /// Progress callback for the data preview; it builds printableComponentLink1 into
    /// printingSystem1.
    /// </summary>
    private void DataPrint()
    {
      printableComponentLink1.CreateDocument(printingSystem1);
    }

    private void bnPrintPreview_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      // The command is logged through Part11 first, and no preview is produced if logging fails.
      if (!Part11.LogCommand.Log(Part11.FenleLinCmd.cmdDataPreview, m_plate))
      {
        return;
      }
      if (mainTabCtl.SelectedTabPage == dataTabPage)
      {
        // The progress dialog runs DataPrint, and the preview opens only if the dialog closes with
        // OK.
        CSMLxProgressBar dlg = new CSMLxProgressBar(CSMLxProgressType.ptPrintData);
        dlg.OnProgress += new ProgressDelegate(DataPrint);
        DialogResult res = dlg.ShowDialog();
        dlg.Dispose();
        dlg = null;
        if (res == DialogResult.OK)
        {
          // The document is fitted one page wide, the preview's first bar is hidden, and the
          // preview is shown modelessly.
          printingSystem1.Document.AutoFitToPagesWidth = 1;
          // Open the Preview window.
          DevExpress.XtraPrinting.Preview.PrintPreviewFormEx dlg3 = new DevExpress.XtraPrinting.Preview.PrintPreviewFormEx();
          dlg3.PrintBarManager.Bars[0].Visible = false;
          dlg3.PrintingSystem = printingSystem1;
          dlg3.Show();
        }
      }
    }
    private void printStdBtn_Click(object sender, EventArgs e)
    {
      // Uses the same Part11 gate as the data preview, but logs the curve-preview command.
      if (!Part11.LogCommand.Log(Part11.FenleLinCmd.cmdCurvePreview, m_plate))
      {
        return;
      } 

      MasterPlexPlus_UIControls.CSMLxProgressBar dlg =
        new MasterPlexPlus_UIControls.CSMLxProgressBar(
        MasterPlexPlus_UIControls.CSMLxProgressType.ptPrintData);
      // The progress dialog runs StdPrint, and a preview of printingSystem1 opens only on OK.
      dlg.OnProgress += new MasterPlexPlus_UIControls.ProgressDelegate(StdPrint);
      System.Windows.Forms.DialogResult result = dlg.ShowDialog();
      dlg.Dispose();
      dlg = null;

      if (result == System.Windows.Forms.DialogResult.OK)
      {
        DevExpress.XtraPrinting.Preview.PrintPreviewFormEx dlg1 =
        new DevExpress.XtraPrinting.Preview.PrintPreviewFormEx();
        dlg1.PrintBarManager.Bars[0].Visible = false;
        dlg1.PrintingSystem = printingSystem1;
        // When this preview closes, PrintForm_Closed clears the child controls of printStdBtn.
        dlg1.Closed += new EventHandler(PrintForm_Closed);
        dlg1.Show();
      }
    }

    private void PrintForm_Closed(object sender, EventArgs e)
    {
      this.printStdBtn.Controls.Clear();
    }
  }
}
