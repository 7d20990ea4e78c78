/*
 * Fits standard curves and calculates concentrations for the plate in the form, and handles
 * outlier marking on the well grid and pipette copying between plates. StartCalculate logs the
 * command and runs Calculate. Calculate gives the selected model equation to the chosen standards,
 * fits each standard's data series per bead through Fit, then computes concentrations with
 * FenleLinConCalc. Afterward, group statistics, the curve tab and the calc and dirty flags are
 * refreshed. Outlier and preference edits write the leaf under key 343 of raw series elements,
 * then recompute background and groups. The pipette handlers share the FenleLinPipette singleton:
 * aspirate fills it, dispense writes it into this plate, and clear empties it.
 */
namespace MasterPlexPlus_AQ
{
    public partial class MLxAQChildForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Entry point for a calculation run. When template is true, equations already attached to
        /// the standards are kept; otherwise the equation chosen in eqComBx is assigned first.
        /// </summary>
        private void StartCalculate(bool template)
        {
            // The calculation goes ahead only if the Part11 command log accepts it. If it returns
            // false, nothing is changed and no cursor or message appears.
            if (Part11.LogCommand.Log(Part11.FenleLinCmd.cmdCalculate, (FactoryProduct.Component)m_plate) == false)
                return;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            var result = false;
            var markString = string.Empty;
            // Any exception from Calculate, including the equation-assignment failure, is shown at
            // once and counted as a failed run. The refresh steps below still run either way.
            try
            {
                result = Calculate(template);
            }
            catch (System.Exception ex)
            {
                result = false;
                markString = ex.Message;
                DevExpress.XtraEditors.XtraMessageBox.Show(markString, "Error!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
            // These steps run whether or not the calculation succeeded, so group results and
            // curves always reflect whatever fitting was stored. The handlers in this file that
            // change outliers or preferences pass true to SetCalcFlag; this passes false once a
            // run has finished.
            CalcAfterFitting();
            UpdateCurveTab();
            SetCalcFlag(false);
            m_dirty = true;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            // After an exception, the user sees the error box first and then this failure summary.
            markString = result ? "All calculations were completed successfully. " : "Some of the calculations failed. ";
            DevExpress.XtraEditors.XtraMessageBox.Show(markString, "Information", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
        }
        /// <summary>
        /// Builds the list of standards to fit, fits them, then runs the concentration calculation.
        /// Returns true only if both the fitting and the concentration step succeed.
        /// </summary>
        private bool Calculate(bool template)
        {
            System.Collections.Generic.List<FactoryProduct.Component> stdlist = null;
            // In template mode, or with "all beads" checked, every level-1 node of the standard
            // tree is used. UpdateStdTreeList puts standard components in those nodes' Tags.
            // Otherwise only the standards in m_selStdNodes are used.
            if (allBeadChkEdit.Checked || template)
            {
                stdlist = new System.Collections.Generic.List<FactoryProduct.Component>();
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in treeList1.Nodes)
                    foreach (DevExpress.XtraTreeList.Nodes.TreeListNode child in node.Nodes)
                        if (child.Level == 1) //only for leaf
                            stdlist.Add((FactoryProduct.Component)child.Tag);
            }
            else
                stdlist = new System.Collections.Generic.List<FactoryProduct.Component>(m_selStdNodes.Keys);
            var calcResult = false;
            // Template runs skip SetEquation, so each standard keeps the equation it already
            // holds. If it has none, Fit returns false.
            if (!template)
                if (!SetEquation(stdlist))
                {
                    var markString = "The calculation failed.\n There were errors in assigning the model equation. ";
                    throw new System.Exception(markString);
                }
            var calType = MasterPlexPlus_AQ.AQData.FenleLinRegCalType.rctStandard;
            // The same parameter list and background flag are passed to both Fit and
            // FenleLinConCalc, so both steps use identical settings.
            var regres = BuildRegresParameters();
            var subbkg = subBkgBarBtn.Down;
            try
            {
                calcResult = Fit(stdlist, calType, regres, subbkg);
            }
            catch (System.Exception e)
            {
                throw e;
            }
            var concalc = new MasterPlexPlus_AQ.AQData.FenleLinConCalc(calType, regres, m_plate, subbkg);
            // Calculate() is written first so it always runs, even after a failed fit. If the
            // order were reversed, the && would skip the concentration step whenever calcResult
            // was false.
            calcResult = concalc.Calculate() && calcResult;
            return calcResult;
        }
        /// <summary>
        /// Called after every calculation run. Threshold values are recomputed only when
        /// ThresholdData.ExtraSelected is set. Group calculation uses the current
        /// background-subtraction toggle.
        /// </summary>
        private void CalcAfterFitting()
        {
            if (m_thresholdController != null && m_thresholdController.ThresholdData.ExtraSelected)
                m_thresholdController.Calculate();
            m_grpCalc.CalculateGroup(subBkgBarBtn.Down);
        }
        /// <summary>
        /// Returns a new list of ten fixed values on each call. Fit hands it to every
        /// FenleLinRegressionCalc as RegresParams, and Calculate passes it to FenleLinConCalc.
        /// </summary>
        public System.Collections.Generic.List<double> BuildRegresParameters()
        {
            var param = new System.Collections.Generic.List<double>();
            param.Add(1000);
            param.Add(1e-4);
            param.Add(100);
            param.Add(0.01);
            param.Add(120);
            param.Add(1);
            param.Add(1000);
            param.Add(0.001);
            param.Add(1);
            param.Add(1);
            return param;
        }
        /// <summary>
        /// Fits every standard in stdlist, bead by bead, and returns false if any fit fails. A
        /// standard that has no equation stops the whole loop and returns false. A bead whose
        /// standard group is empty throws an exception.
        /// </summary>
        public bool Fit(System.Collections.Generic.List<FactoryProduct.Component> stdlist, MasterPlexPlus_AQ.AQData.FenleLinRegCalType rctype, System.Collections.Generic.List<double> param, bool subbkg)
        {
            // Radio index 0 means discrete standards and any other index means averaged.
            // BuildCurves reads the same control with index 1 as averaged.
            var stdoption = this.stdRGrp.SelectedIndex == 0 ? MasterPlexPlus_AQ.AQData.FenleLinStdAvg.stdDiscrete : MasterPlexPlus_AQ.AQData.FenleLinStdAvg.stdAverage;
            var succ = true;
            FactoryProduct.Component beadArray = m_plate.BeadInfoArray;
            var beadCount = beadArray.GetSize();
            for (int b = 0; b < beadCount; b++)
            {
                var bead = beadArray.GetChild(b) as FactoryProduct.FenleLinData.FenleLinBeadInfo;
                var bkg = 0.0;
                // With background subtraction off, bkg stays 0.0. The estimator and the fitter
                // then work on unadjusted values.
                if (subbkg)
                    bkg = bead.BkgValue;
                FactoryProduct.Component stdgrp;
                // The calculation type chooses which child group holds the standards. rctStandard
                // uses key 1048608 and any other type uses key 1048832.
                if (rctype == MasterPlexPlus_AQ.AQData.FenleLinRegCalType.rctStandard)
                    stdgrp = bead.GetChildByKey(1048608);
                else
                    stdgrp = bead.GetChildByKey(1048832);
                var numstds = stdgrp.GetSize();
                // A single bead with no standards aborts the entire fit. Beads fitted before it
                // keep their new results.
                if (numstds == 0)
                    throw new System.Exception("Some analytes do not have a Standard group. ");
                for (int i = 0; i < numstds; i++)
                {
                    var std = stdgrp.GetChild(i);
                    // Standards that are not in the requested list are left untouched. This keeps
                    // their previous fit.
                    if (stdlist.Contains(std) == false)
                        continue;
                    var model = std.GetChildByKey(1048888) as MasterPlexPlus_AQ.AQData.FenleLinEquation;
                    if (model == null)
                        return false;
                    // A new solver is created for each standard and disposed in the finally block
                    // after its fit. Solvers are never shared between standards.
                    var rm = ChooseStrategy(model.EquationGUID);
                    // When logging is on, each solver writes to its own file under
                    // m_datapath\logs. The file is named by bead loop index and standard index,
                    // for example Bead_2_Standard_0.txt, and the directory is created on first
                    // use.
                    if (m_log)
                    {
                        string title1 = string.Format("[Standard-{0}]", i);
                        var path = m_datapath + @"logs\";
                        if (!System.IO.Directory.Exists(path))
                            System.IO.Directory.CreateDirectory(path);
                        path += string.Format("Bead_{0}_Standard_{1}.txt", b, i);
                        rm.Log(path, title1);
                    }
                    var dataseries = std.GetChildByKey(1048611) as MasterPlexPlus_AQ.AQData.FenleLinDataSeries;
                    if (dataseries != null)
                    {
                        var xlist = new System.Collections.Generic.List<double>();
                        var ylist = new System.Collections.Generic.List<double>();
                        // Builds paired x and y lists in series order. For rctStandard, y comes
                        // from GetY; for rctRegression, it comes from GetYCon. For any other type,
                        // y stays 0.0.
                        for (int j = 0; j < dataseries.GetSize(); j++)
                        {
                            var element = dataseries.GetChild(j) as MasterPlexPlus_AQ.AQData.FenleLinSeriesElement;
                            double x = 0.0, y = 0.0;
                            element.GetX(ref x);
                            if (rctype == MasterPlexPlus_AQ.AQData.FenleLinRegCalType.rctStandard)
                                element.GetY(ref y);
                            else if (rctype == MasterPlexPlus_AQ.AQData.FenleLinRegCalType.rctRegression)
                                element.GetYCon(ref y);
                            xlist.Add(x);
                            ylist.Add(y);
                        }
                        // The estimator computes starting values for the model from the raw points
                        // and the background. It must run before the fitter, which uses the same
                        // model object.
                        var estimator = new MasterPlexPlus_AQ.AQData.FenleLinIniEstimator(xlist, ylist, model);
                        estimator.BkgValue = bkg;
                        estimator.Estimate();
                        var fitter = new MasterPlexPlus_AQ.AQData.FenleLinRegressionCalc(rctype);
                        fitter.StdData = std;
                        fitter.Model = model;
                        fitter.RegresParams = param;
                        fitter.Strategy = rm;
                        fitter.BkgValue = bkg;
                        fitter.StdOption = stdoption;
                        var curveFitSucc = false;
                        try
                        {
                            // A fitting exception marks the standard as failed through its flag
                            // leaf and moves on to the next standard. The message text built here
                            // is never shown, and the exception is counted as a failure in succ.
                            curveFitSucc = fitter.Fit();
                        }
                        catch (System.Exception e)
                        {
                            curveFitSucc = false;
                            var markString = "Curve fitting failed. \n\n";
                            markString += e.Message;
                            ((FactoryProduct.Leaf)std.GetChildByKey(1048624)).Value = 1;
                            succ = false;
                            continue;
                        }
                        finally
                        {
                            // Runs after a successful fit and after the catch's continue, so the
                            // solver is released in both cases.
                            if (rm != null)
                            {
                                rm.Dispose();
                            }
                        }
                        // succ stays false once any standard has failed. A later success cannot
                        // reset it.
                        succ = succ && curveFitSucc;
                    }
                }
            }
            return succ;
        }
        /// <summary>
        /// Maps an equation GUID to a solver. Five models use Levenberg–Marquardt style FenleLinLM and
        /// two use CMLeastSquare.
        /// </summary>
        private CMMath.CMRegression ChooseStrategy(string eqid)
        {
            if (eqid == "{09EC7C33-7BC1-4F23-8611-52F4BEE3D721}" || eqid == "{EEDDEEFE-2001-4156-BF57-ABA15A361AC0}"
                || eqid == "{90318DF6-A642-4886-8869-72D186DC3D00}" || eqid == "{39487069-0333-42D0-B76B-036A06F0DFBE}" || eqid == "{EA36BEA1-5FA3-4B55-97CF-A9C836AA7E1F}")
                return new CMMath.FenleLinLM();
            else if (eqid == "{C8A09BF6-CFEB-4EE0-8CA9-F5B3CB6F2FD7}" || eqid == "{BFFF5CCB-E182-4FB0-90EC-C12BDFE7E89E}")
                return new CMMath.CMLeastSquare();
            // Equations with any other GUID get no solver.
            return null;
        }
        /// <summary>
        /// Gives each standard in stdlist its own clone of the equation selected in eqComBx, using
        /// the weight settings and the fixed-low-end option. Returns false only when no equation is
        /// selected, and in that case no standard is changed.
        /// </summary>
        public bool SetEquation(System.Collections.Generic.List<FactoryProduct.Component> stdlist)
        {
            var fixlowend = fixChkEdit.Checked;
            var weighttype = weightComBx.SelectedIndex;
            var useweight = weightChkEdit.Checked;
            var factory = new AQPlateBuilder();
            var equation = eqComBx.SelectedItem as MasterPlexPlus_AQ.AQData.FenleLinEquation;
            if (equation == null)
                return false;
            foreach (FactoryProduct.Component s in stdlist)
            {
                // Each standard is given a separate clone, so later fitting of one standard cannot
                // change another standard's parameters.
                var eq = equation.Clone(factory) as MasterPlexPlus_AQ.AQData.FenleLinEquation;
                // With the fixed-low-end option on, two leaves of parameter "a" are set: key
                // 1048895 to 1 and key 1048899 to 0.0. If the equation has no "a" parameter,
                // nothing is changed.
                if (fixlowend)
                {
                    FactoryProduct.Component p = null;
                    eq.GetParameterPtr("a", ref p);
                    if (p != null)
                    {
                        ((FactoryProduct.Leaf)p.GetChildByKey(1048895)).Value = 1;
                        ((FactoryProduct.Leaf)p.GetChildByKey(1048899)).Value = 0.0;
                    }
                }
                eq.UseWeight = useweight;
                eq.WeightMethod = weighttype;
                // Any equation already stored under key 1048888 is removed before the new one is
                // added, so each standard holds one equation.
                var oldeq = s.GetChildByKey(1048888);
                if (oldeq != null)
                    s.RemoveChild(oldeq);
                s.AddChild(eq);
            }
            return true;
        }
        /// <summary>
        /// Writes value into the leaf under key 343 of raw series elements for each selected well.
        /// A bID of -1 updates every element. Any other bID updates only the first element whose
        /// key-19 leaf equals bID.
        /// </summary>
        private void ModifyOutlierSelection(int value, int bID)
        {
            foreach (System.Windows.Forms.DataGridViewCell cell in csmLxWellGrid1.WellGrid.SelectedCells)
            {
                var dataObj = cell.Value as MasterPlexPlus_UIControls.MLxWellData;
                var wellComp = dataObj.Object as FactoryProduct.Component;
                if (wellComp != null)
                {
                    var rawSeries = wellComp.GetChildByKey(10);
                    // For example, if three wells are selected and bID is -1, every element in all
                    // three raw series is set.
                    if (bID == -1) //all beads
                    {
                        for (int j = 0; j < rawSeries.GetSize(); j++)
                        {
                            var element = rawSeries.GetChild(j);
                            ((FactoryProduct.Leaf)element.GetChildByKey(343)).Value = value;
                        }
                    }
                    else
                    {
                        for (int j = 0; j < rawSeries.GetSize(); j++)
                        {
                            var element = rawSeries.GetChild(j);
                            if (System.Convert.ToInt32(((FactoryProduct.Leaf)element.GetChildByKey(19)).Value) == bID)
                            {
                                ((FactoryProduct.Leaf)element.GetChildByKey(343)).Value = value;
                                break;
                            }
                        }
                    }
                }
            }
            // Background must be recalculated before the groups, because CalculateGroup uses it
            // when subtraction is on. Changing this order would compute groups from the old
            // background.
            m_grpCalc.CalculateBkg(m_Prefs.BkgType);
            m_grpCalc.CalculateGroup(subBkgBarBtn.Down);
            UpdateGrid();
            SetCalcFlag(true);
            m_dirty = true;
        }
        /// <summary>
        /// Fills the curve-tab grid with one row per data series element of each standard. Nothing
        /// is done unless the curve tab is the active page.
        /// </summary>
        private void BuildStdTable(System.Collections.Generic.Dictionary<FactoryProduct.Component, FactoryProduct.FenleLinData.FenleLinBeadInfo> stddic)
        {
            if (mainTabCtl.SelectedTabPage != curveTabPage)
                return;
            // An open column-customization form is destroyed before the data source is replaced.
            if (gridView1.CustomizationForm != null)
                gridView1.DestroyCustomization();
            System.Collections.Generic.List<AQGridRecord> arlist = new System.Collections.Generic.List<AQGridRecord>();
            foreach (FactoryProduct.Component stdgrp in stddic.Keys)
            {
                var bead = stddic[stdgrp];
                var std = ((FactoryProduct.Leaf)stdgrp.GetChildByKey(1048630)).Value.ToString();
                var bname = bead.BeadName;
                var bid = bead.BeadId;
                var dataseries = stdgrp.GetChildByKey(1048611) as MasterPlexPlus_AQ.AQData.FenleLinDataSeries;
                var count = dataseries.GetSize();
                for (int i = 0; i < count; i++)
                {
                    var element = dataseries.GetChild(i) as MasterPlexPlus_AQ.AQData.FenleLinSeriesElement;
                    var wellcomp = m_plate.GetWell(element.WellID);
                    var status = MasterPlexPlus_UIControls.WellEditType.weNone;
                    var well = ((FactoryProduct.Leaf)wellcomp.GetChildByKey(25)).Value.ToString();
                    var tube = ((FactoryProduct.Leaf)wellcomp.GetChildByKey(20)).Value.ToString();
                    var meanfi = System.Convert.ToDouble(this.RetrieveDataString(wellcomp, bid, "MFIn", ref status));
                    var meanfibkg = System.Convert.ToDouble(this.RetrieveDataString(wellcomp, bid, "MFI-Bkg", ref status));
                    var bkg = 0.0;
                    if (subBkgBarBtn.Down)
                        bkg = bead.BkgValue;
                    var outlier = element.StdOutlier;
                    var con = RetrieveDataString(wellcomp, bid, "Concentration", ref status);
                    var std1 = RetrieveDataString(wellcomp, bid, "Standards", ref status);
                    var delta = "";
                    var recuracy = "";
                    var num = 0.0;
                    var num2 = 0.0;
                    // Delta and recovery are filled only when both the calculated concentration
                    // and the expected standard value parse as numbers. For example, 45 and 50
                    // give a delta of -5 and a recovery of 90. A standard of 0 leaves recovery
                    // empty, which avoids dividing by zero.
                    var result = double.TryParse(con, out num);
                    result = double.TryParse(std1, out num2) && result;
                    if (result)
                    {
                        delta = string.Format("{0:" + m_Prefs.FormatStr + "}", num - num2);
                        if (num2 != 0.0)
                            recuracy = string.Format("{0:" + m_Prefs.FormatStr + "}", 100 * num / num2);
                    }
                    else
                        delta = recuracy = string.Empty;
                    var sigma = string.Format("{0:" + m_Prefs.FormatStr + "}", m_grpCalc.GetRecAvg(wellcomp, bid));
                    // The values are added in a fixed sequence and passed to AQGridRecord as one
                    // list.
                    var al = new System.Collections.ArrayList();
                    al.Add(element);
                    al.Add(bname);
                    al.Add(std);
                    al.Add(well);
                    al.Add(tube);
                    al.Add(outlier);
                    al.Add(meanfi);
                    al.Add(meanfibkg);
                    al.Add(con);
                    al.Add(num2);
                    al.Add(delta);
                    al.Add(recuracy);
                    al.Add(bkg);
                    al.Add(sigma);
                    var record = new AQGridRecord(al);
                    arlist.Add(record);
                }
            }
            curveGridCtl.DataSource = arlist;
            // Rows are grouped by bead name and standards are sorted in descending order.
            gridView1.Columns["BeadName"].GroupIndex = 0;
            gridView1.Columns["Std"].SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
            // Only numeric columns that already have a format string get the preference format.
            // Columns without one keep their default display.
            foreach (DevExpress.XtraGrid.Columns.GridColumn col in gridView1.Columns)
                if (col.DisplayFormat.FormatType == DevExpress.Utils.FormatType.Numeric && col.DisplayFormat.FormatString.Length > 0)
                    col.DisplayFormat.FormatString = m_Prefs.FormatStr;
            gridView1.ExpandAllGroups();
        }
        /// <summary>
        /// Sends the standards and the current display options to m_plotter and redraws the curves.
        /// </summary>
        private void BuildCurves(System.Collections.Generic.Dictionary<FactoryProduct.Component, FactoryProduct.FenleLinData.FenleLinBeadInfo> stddic)
        {
            // Turns automatic axis ranges back on, so a range set in an earlier view does not
            // carry over to the new curves.
            if (chartControl1.Diagram != null)
            {
                ((DevExpress.XtraCharts.XYDiagram)chartControl1.Diagram).AxisX.Range.Auto = true;
                ((DevExpress.XtraCharts.XYDiagram)chartControl1.Diagram).AxisY.Range.Auto = true;
            }
            var stdoption = MasterPlexPlus_AQ.AQData.FenleLinStdAvg.stdDiscrete;
            if (stdRGrp.SelectedIndex == 1)
                stdoption = MasterPlexPlus_AQ.AQData.FenleLinStdAvg.stdAverage;
            else
                stdoption = MasterPlexPlus_AQ.AQData.FenleLinStdAvg.stdDiscrete;
            m_plotter.StdList = stddic;
            m_plotter.CalcType = MasterPlexPlus_AQ.AQData.FenleLinRegCalType.rctStandard;
            m_plotter.StdOption = stdoption;
            // Log scaling and the unknowns option must be set before PlotCurves, because plotting
            // reads the plotter's current settings.
            m_plotter.SetXYLog(xLogChkEdit.Checked, yLogChkEdit.Checked, UnkChkEdit.Checked);
            m_plotter.PlotCurves(subBkgBarBtn.Down);
        }
        /// <summary>
        /// Rebuilds the standard tree. Each bead becomes a root node with the bead as its Tag. Each
        /// of its standards becomes a level-1 child with the standard component as its Tag.
        /// Calculate collects those Tags as its full standard list.
        /// </summary>
        private void UpdateStdTreeList()
        {
            // Begin/EndUnboundLoad wrap the rebuild so the tree treats all node changes as one
            // batch.
            treeList1.BeginUnboundLoad();
            treeList1.ClearNodes();
            int beadCount = m_plate.BeadInfoArray.GetSize();
            for (int i = 0; i < beadCount; i++)
            {
                var bead = m_plate.BeadInfoArray.GetChild(i) as FactoryProduct.FenleLinData.FenleLinBeadInfo;
                if (bead != null)
                {
                    var rootNode = treeList1.AppendNode(new object[] { bead.BeadName }, null);
                    rootNode.Tag = bead;
                    rootNode.StateImageIndex = 0;
                    var group = bead.GetChildByKey(1048608);
                    var childCount = group.GetSize();
                    if (childCount > 0)
                        rootNode.HasChildren = true;
                    for (int j = 0; j < childCount; j++)
                    {
                        var child = group.GetChild(j);
                        var name = ((FactoryProduct.Leaf)child.GetChildByKey(1048630)).Value.ToString();
                        var node = treeList1.AppendNode(new object[] { name }, rootNode);
                        node.Tag = child;
                        node.StateImageIndex = 1;
                    }
                }
            }
            // Selects the first standard of the first bead, when that bead has any standards.
            if (treeList1.Nodes.Count > 0 && treeList1.Nodes.FirstNode.HasChildren)
                treeList1.Nodes.FirstNode.FirstNode.Selected = true;
            treeList1.ExpandAll();
            treeList1.EndUnboundLoad();
        }
        /// <summary>
        /// Enables menu items from the pipette state and the plate type. An empty pipette allows
        /// only aspirate. A loaded pipette allows clear, and it allows dispense only when this
        /// plate is a target plate. Delete depends only on the plate being a target plate.
        /// </summary>
        private void pptPopupMenu_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var pip = FactoryProduct.FenleLinData.FenleLinPipette.Instance;
            if (pip.Empty)
            {
                this.iAspirate.Enabled = true;
                iDispense.Enabled = false;
                iClear.Enabled = false;
            }
            else
            {
                if (m_plate.PlateType == FactoryProduct.FenleLinData.FenleLinPlateType.bpTarget)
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
            iDelete.Enabled = false;
            if (m_plate.PlateType == FactoryProduct.FenleLinData.FenleLinPlateType.bpTarget)
                iDelete.Enabled = true;
        }
        /// <summary>
        /// Puts the selected wells' IDs, read from each well's key-24 leaf, into the shared
        /// pipette. If the draw fails or throws, the pipette is cleared so no partial selection is
        /// left behind.
        /// </summary>
        private void iAspirate_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var well_ids = new System.Collections.Generic.List<int>();
            foreach (System.Windows.Forms.DataGridViewCell cell in this.csmLxWellGrid1.WellGrid.SelectedCells)
            {
                var data = cell.Value as MasterPlexPlus_UIControls.MLxWellData;
                var well = data.Object as FactoryProduct.Component;
                if (well != null)
                {
                    var wellid = System.Convert.ToInt32(((FactoryProduct.Leaf)well.GetChildByKey(24)).Value);
                    well_ids.Add(wellid);
                }
            }
            var pip = FactoryProduct.FenleLinData.FenleLinPipette.Instance;
            try
            {
                // The source plate and background flag are set before Draw, so the drawn samples
                // come from this plate with the current subtraction setting.
                pip.SourcePlate = m_plate;
                pip.BkgSubtract = subBkgBarBtn.Down;
                if (pip.Draw(well_ids) == false)
                {
                    var sMsg = "Cannot aspirate samples from the target plate.";
                    sMsg += " There are one or more selected wells with no samples. ";
                    DevExpress.XtraEditors.XtraMessageBox.Show(sMsg, "Error!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    pip.ClearPipette();
                }
            }
            catch (System.Exception)
            {
                var errMsg = "Unknown error during aspiation";
                DevExpress.XtraEditors.XtraMessageBox.Show(errMsg, "Error!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                pip.ClearPipette();
            }
        }
        /// <summary>
        /// Copies the pipette contents into the selected wells of this plate, then rebuilds the
        /// grid and views.
        /// </summary>
        private void iDispense_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var well_ids = new System.Collections.Generic.List<int>();
            var util = new FactoryProduct.FenleLinData.FenleLinUtils(m_plate);
            int row = 0, col = 0;
            foreach (System.Windows.Forms.DataGridViewCell cell in this.csmLxWellGrid1.WellGrid.SelectedCells)
            {
                // Grid indexes start at 0, but ComponentsToID is given positions starting at 1.
                // For example, cell (0, 0) becomes row 1, column 1.
                row = cell.RowIndex + 1;
                col = cell.ColumnIndex + 1;
                var id = util.ComponentsToID(row, col);
                well_ids.Add(id);
            }
            // ret starts as OK, so dispensing goes ahead when no filter dialog is needed.
            System.Windows.Forms.DialogResult ret = System.Windows.Forms.DialogResult.OK;
            var pip = FactoryProduct.FenleLinData.FenleLinPipette.Instance;
            try
            {
                // Returning here skips marking the form dirty. The finally block still runs.
                if (pip == null || pip.Empty)
                    return;
                pip.DestinationPlate = m_plate;
                var beadCount = m_plate.BeadInfoArray.GetSize();
                var idempty = pip.SetDefaultBidx();
                // The analyte filter dialog appears when filtering is on, or when this plate
                // already has beads and SetDefaultBidx returns true.
                if (pip.FilterOn || (beadCount != 0 && idempty != false))
                {
                    var filterDlg = new MasterPlexPlus_UIControls.CSMLxAnalyteFilterDlg();
                    ret = filterDlg.ShowDialog();
                    filterDlg.Dispose();
                }
                // If the user cancels the filter dialog, nothing is dispensed, and the pipette is
                // not cleared, so the same contents can be dispensed again.
                if (ret == System.Windows.Forms.DialogResult.OK)
                {
                    var plateBuilder = new AQPlateBuilder();
                    // The grid is rebuilt from the plate's row and column counts only when
                    // Dispense reports success.
                    if (pip.Dispense(well_ids, plateBuilder))
                    {
                        InitGrid(m_plate.RowsCount, m_plate.ColsCount);
                        UpdateInspectorBar();
                        UpdateGrid();
                        UpdateDataTab();
                        if (m_ChartController != null)
                            m_ChartController.ResetPlate();
                    }
                    if (pip.BeadNameChanged)
                    {
                        var markString = "There are one or more analyte names being changed, ";
                        markString += "with an appendix \"-d\", due to duplicated names from different plates.";
                        DevExpress.XtraEditors.XtraMessageBox.Show(markString, "Analyte Name", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    }
                }
            }
            catch (System.Exception exc)
            {
                var markString = "Some error has occurred during dispensing samples. " + System.Environment.NewLine + exc.Message;
                DevExpress.XtraEditors.XtraMessageBox.Show(markString, "Error!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
            finally
            {
                // The pipette is cleared after an OK result even if Dispense threw, so a failed
                // dispense cannot be repeated with the same contents.
                if (ret == System.Windows.Forms.DialogResult.OK)
                    pip.ClearPipette();
            }
            m_dirty = true;
        }
        private void iClear_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var pip = FactoryProduct.FenleLinData.FenleLinPipette.Instance;
            pip.ClearPipette();
        }
        /// <summary>
        /// Opens the preferences dialog modally with Auto set to false. OnSet is raised from inside
        /// the dialog and updates outliers before the dialog closes.
        /// </summary>
        private void prefsBarBtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var Auto = false;
            var prefDlg = new AQPreferencesDlg(m_Prefs, Auto);
            prefDlg.OnSet += new Set(prefDlg_OnSet);
            prefDlg.ShowDialog();
            prefDlg.Dispose();
            prefDlg = null;
        }
        /// <summary>
        /// Reloads preferences, then recalculates background before refreshing the grid and data
        /// tab.
        /// </summary>
        private void prefDlg_OnApply()
        {
            m_Prefs.LoadPreferences();
            m_grpCalc.CalculateBkg(m_Prefs.BkgType);
            UpdateGrid();
            UpdateDataTab();
            SetCalcFlag(true);
        }
        /// <summary>
        /// set true adds threshold outliers and keeps any outliers already marked; set false clears
        /// every mark. After either branch, background and then groups are recalculated.
        /// </summary>
        private void prefDlg_OnSet(object sender, bool set)
        {
            if (set == true)
                SetOutliersByThreshold();
            else
                ClearOutliers();
            m_grpCalc.CalculateBkg(m_Prefs.BkgType);
            m_grpCalc.CalculateGroup(subBkgBarBtn.Down);
            UpdateGrid();
            SetCalcFlag(true);
        }
        /// <summary>
        /// Walks every grid cell and sets the key-343 leaf to 1 for each raw series element that
        /// CheckWellThreshold flags. Elements that are not flagged keep their current value, so
        /// existing marks are never removed here.
        /// </summary>
        private void SetOutliersByThreshold()
        {
            for (int i = 0; i < csmLxWellGrid1.Rows; i++)
                for (int j = 0; j < csmLxWellGrid1.Cols; j++)
                {
                    var data = (MasterPlexPlus_UIControls.MLxWellData)csmLxWellGrid1.WellGrid.Rows[i].Cells[j].Value;
                    var wellComp = (FactoryProduct.Component)data.Object;
                    if (wellComp != null)
                    {
                        var rawSeries = wellComp.GetChildByKey(10);
                        for (int k = 0; k < rawSeries.GetSize(); k++)
                            if (CheckWellThreshold(wellComp, k))
                                ((FactoryProduct.Leaf)rawSeries.GetChild(k).GetChildByKey(343)).Value = 1;
                    }
                }
        }
        /// <summary>
        /// Resets the key-343 leaf to 0 for every raw series element of every well in the grid. It
        /// does not check thresholds.
        /// </summary>
        private void ClearOutliers()
        {
            for (int i = 0; i < csmLxWellGrid1.Rows; i++)
                for (int j = 0; j < csmLxWellGrid1.Cols; j++)
                {
                    var data = (MasterPlexPlus_UIControls.MLxWellData)csmLxWellGrid1.WellGrid.Rows[i].Cells[j].Value;
                    var wellComp = (FactoryProduct.Component)data.Object;
                    if (wellComp != null)
                    {
                        var rawSeries = wellComp.GetChildByKey(10);
                        for (int k = 0; k < rawSeries.GetSize(); k++)
                        {
                            var element = rawSeries.GetChild(k);
                            ((FactoryProduct.Leaf)element.GetChildByKey(343)).Value = 0;
                        }
                    }
                }
        }
    }
}
