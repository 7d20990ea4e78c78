/*
 * Acts as the application's central object. The constructor registers seven feature components
 * with an ExAppComManager, and most methods fetch one of them by type, cast it and forward the
 * call, usually passing the current plate from ExPlateAppCom. The class also keeps state shared
 * across calls: the current plate ID and plate count (which BuildPlate passes by reference), the
 * selected beads, the background flag, and the dirty and recalculation flags. Editing methods set
 * the recalculation flag through SetCalcFlag, which refreshes the status bar. calculateFoldChange
 * runs normalization, then fold changes, then DoGroupCalculations, and finally clears that flag.
 */
namespace MasterPlexPlus_EX.EXApp
{/// <summary>
    /// The ExApp is the main application class.
    /// Features are implemented as components and managed by the ExAppComManager instance, which forwards
    /// the work of the application to the registered components.
    /// </summary>
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using FactoryProduct;

    using MasterPlexPlus_EX.EXData;
    using MasterPlexPlus_EX.EXPreferences;
 


    using FactoryProduct.FenleLinData;
    using MasterPlexPlus_UIControls;
    using System.Data;
    using MasterPlexPlus_EX.Dashboard;



    /// <summary>
    /// Each component reached through the manager is cast to its concrete type. A component type
    /// used here therefore has to be one registered in the constructor, or the cast or the call
    /// that follows will fail.
    /// </summary>
    public sealed class ExApp 
    {private ExAppComManager mComMgr = null;
        /// <summary>
        /// Only reached through EXPreference. The methods below that need preferences take them as
        /// a parameter instead of reading this field.
        /// </summary>
        EXPreferencesData mEXPreferences = null; 
        /// <summary>
        /// Starts as an empty list from the constructor. The CurrentSelectedBeads setter replaces
        /// the list itself, so callers can make it null.
        /// </summary>
        List<int> mSelectedBeadIndexes;
        /// <summary>
        /// Starts at 1 and is passed by reference into ExPlateAppCom.BuildPlate, which can change
        /// it.
        /// </summary>
        int m_currentPlateID = 1;
        /// <summary>
        /// Also starts at 1 and is passed by reference into ExPlateAppCom.BuildPlate next to the
        /// current plate ID.
        /// </summary>
        int m_plateCount = 1;
 
        
        /// <summary>
        /// Empty until a caller sets FileName.
        /// </summary>
        string m_filename = System.String.Empty;
        /// <summary>
        /// Read only by GetMFIWithBkg, and so by CalculateCV. DoGroupCalculations takes its own
        /// useBkg argument and ignores this field.
        /// </summary>
        bool mUseBackground;    

        string mDataPath;

        /// <summary>
        /// Created on the first setValue call from the CMLPlate of that moment. After that the same
        /// instance is kept, because it is only built while null.
        /// </summary>
        MasterPlexPlus_EX.EXData.FenleLinGroupCalc m_grpCalc = null;

        /// <summary>
        /// Set to true by the editing and calculation methods below. Nothing in this class sets it
        /// back to false.
        /// </summary>
        bool m_bIsDirty = false;
        /// <summary>
        /// Changing it through SetCalcFlag also refreshes the status bar. The IsRecalc setter
        /// writes the field directly and raises no status update.
        /// </summary>
        bool m_recalc = false;

        /// <summary>
        /// Only stored and exposed here; this class does not act on it.
        /// </summary>
        bool m_bReloadDataGrid = false;

        #region Getters and Setters
        public string DataPath
        {
            get { return mDataPath; }
            set { mDataPath = value; }
        }

        /// <summary>
        /// BuildPlate can overwrite this value through its ref argument, so it may change without
        /// the setter being called.
        /// </summary>
        public int CurrentPlateID
        {
            get { return m_currentPlateID; }
            set { m_currentPlateID = value; }
        }
        public int PlateCount
        {
            get { return m_plateCount; }
            set { m_plateCount = value; }
        }
        public string FileName
        {
            get { return m_filename; }
            set { m_filename = value; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// The App Constructor creates an ExAppComManager and registers all Components.
        /// </summary>
        public ExApp()
        {
            // The manager has to exist before AddComponent is called. Every typed lookup in this
            // class targets one of the components added below.
            mComMgr = new ExAppComManager(this);
            mComMgr.AddComponent(new ExPlateAppCom());
            mComMgr.AddComponent(new ExAnalyzeAppCom());
            mComMgr.AddComponent(new ExDataAppCom());
            mComMgr.AddComponent(new ExChartAppCom());
            mComMgr.AddComponent(new ExExportAppCom());
            mComMgr.AddComponent(new EXIntensityAppCom());
            mComMgr.AddComponent(new ExVirtualPlateAppCom());

            // Keeps CurrentSelectedBeads non-null until a caller replaces the list.
            mSelectedBeadIndexes = new List<int>();
        }

        public EXPreferencesData EXPreference 
        {
            get { return mEXPreferences; }
            set { mEXPreferences = value; }
        }
        
        /// <summary>
        /// Gets the manager of the Components for this app.
        /// </summary>
        public ExAppComManager ComMgr
        {
            get
            {
                return mComMgr;
            }
        }
        /// <summary>
        /// Gets a particular component in this application instance.
        /// </summary>
        /// <param name="name">The type of the component to get.</param>
        /// <returns>The <see cref="EXAppComBase"/> component with the passed in type.</returns>
        public EXAppComBase this[Type name]
        {
            get
            {
                // Forwards to the manager's indexer. Elsewhere the class uses both this indexer
                // and GetCom for the same kind of lookup.
                return mComMgr[name];
            }
        }
        
        public List<int> CurrentSelectedBeads
        {
            get { return mSelectedBeadIndexes; }
            set { mSelectedBeadIndexes = value; }
        }

        public bool UseBackground
        {
            get { return mUseBackground; }
            set { mUseBackground = value; }
        }

        public FenleLinPlate CMLPlate
        {
            // Reads PlateCML with an 'as' cast, so the result is null when that object is not a
            // FenleLinPlate. GetMFIWithBkg and setValue depend on it.
            get { return ((ExPlateAppCom)mComMgr[typeof(ExPlateAppCom)]).PlateCML as FenleLinPlate; }
        }

        #region Getters and Setters
        public bool IsDirty
        {
            get { return m_bIsDirty; }
            set { m_bIsDirty = value; }
        }

        public bool IsRecalc
        {
            get { return m_recalc; }
            set { m_recalc = value; }
        }

        public bool ReloadDataGrid
        {
            get { return m_bReloadDataGrid; }
            set { m_bReloadDataGrid = value; }
        }
        #endregion

        /// <summary>
        /// The component can update the app's plate ID and plate count through the ref arguments.
        /// The return value only repeats the component's result.
        /// </summary>
        public bool BuildPlate(string s, FenleLinPlateType ptype)
        {
            ExPlateAppCom c = (ExPlateAppCom)mComMgr.GetCom(typeof(ExPlateAppCom));
            if (c.BuildPlate(s, ptype, ref m_currentPlateID, ref m_plateCount))
            {
                return true;
            }
            return false;
        }

        public bool BuildPlate(string s)
        {
            // Uses ctNormal when no plate type is given.
            return BuildPlate(s, FenleLinPlateType.ctNormal);
        }
        /// <summary>
        /// Gets the names of the analytes of the plate.
        /// </summary>
        /// <returns>A list of the analyte names.</returns>
        public List<string> getBeadNames()
        {
            // The duplicate flag is required by the overload but is thrown away here.
            bool isDuplicated; 
            return getBeadNames(out isDuplicated);
        }
        /// <summary>
        /// Gets the names of the analytes of the plate.
        /// </summary>
        /// <param name="isDuplicated">Receives the duplicate flag reported by the plate component.</param>
        /// <returns>A list of the analyte names.</returns>
        public List<string> getBeadNames(out bool isDuplicated)
        {
            return ((ExPlateAppCom)mComMgr.GetCom(typeof(ExPlateAppCom))).getNamesofAnalytes(out isDuplicated);
        }
        //---------------------------------------------------------------------------------------------------



        public double GetMFIWithBkg(Component well, int bid)
        {
            if (!mUseBackground)
            {
                // Without background, returns the boxed value at key 14 of bead bid under the
                // well's key 10 child. The (Double) unboxing throws if that value is not a double.
                return (Double)((Leaf)well.GetChildByKey(10).GetChild(bid).GetChildByKey(14)).Value;
            }
            else
            {
                // With background, subtracts the key 43 value of the same bead index in CMLPlate's
                // BeadInfoArray. For example, a well value of 1500 and a bead value of 200 give
                // 1300.
                return (Double)((Leaf)well.GetChildByKey(10).GetChild(bid).GetChildByKey(14)).Value - (Double)((Leaf)CMLPlate.BeadInfoArray.GetChild(bid).GetChildByKey(43)).Value;
            }
        }

        /// <summary>
        /// Removes each marked well from the group that lists it and resets the well to unmarked.
        /// The method returns true and sets the recalculation and dirty flags even if no well was
        /// changed.
        /// </summary>
        public bool UnMarkWells(Component[] wells)
        {
            foreach (Component well in wells)
            {
                // Null entries are skipped, so callers may pass sparse arrays.
                if (well == null) continue;

                Leaf type = (Leaf)well.GetChildByKey(21);
                Leaf groupID = (Leaf)well.GetChildByKey(89);

                // The well's key 24 value is the ID searched for in the group's key 90 well-ID
                // list.
                int index = (int)((Leaf)well.GetChildByKey(24)).Value;

                int wellType = (int)type.Value;
                int gid = (int)groupID.Value;

                // Wells with type 0 are already unmarked and are left alone, including their group
                // ID.
                if (wellType != 0)//0 = EX_UNMARKED
                {
                    // When the well type is none of control, treatment or background, the
                    // EX_ATTRIBUTES entry of the group-type array is searched.
                    EXKeyID k = EXKeyID.EX_ATTRIBUTES;
                    if (wellType == (int)EXWellType.wtControl)
                        k = EXKeyID.EX_CTLGRP;
                    else if (wellType == (int)EXWellType.wtTreatment)
                        k = EXKeyID.EX_TMTGRP;
                    else if (wellType == (int)EXWellType.wtBackground)
                        k = EXKeyID.EX_BKGGRP;

                    FenleLinPlate plate = ((ExPlateAppCom)mComMgr[typeof(ExPlateAppCom)]).Plate as FenleLinPlate;
                    Component groupTypeArray = plate.GroupTypeArray.GetChildByKey((int)k);
                    Component groups = groupTypeArray.GetChildByKey(85);
                    // Only the first group whose key 89 ID equals the well's group ID is handled;
                    // the outer loop breaks after it.
                    for (int i = 0; i < groups.GetSize(); i++)
                    {
                        Component g = groups.GetChild(i);
                        Component wellIDs = g.GetChildByKey(90);
                        int myGroupID = (int)((Leaf)g.GetChildByKey(89)).Value;
                        if (myGroupID == gid)
                        {
                            for (int j = 0; j < wellIDs.GetSize(); j++)
                            {
                                Component wellid = wellIDs.GetChild(j);

                                int id = (int)((Leaf)wellid).Value;
                                if (id == index)
                                {
                                    // The break right after the removal stops the loop from going
                                    // on over the changed list.
                                    wellIDs.RemoveChild(wellid);
                                    break;
                                }
                            }
                            // A group left with no well IDs is removed from the list. The break
                            // that follows means index i is never used on the shortened list.
                            if (wellIDs.GetSize() == 0)//empty group
                            {
                                groups.RemoveChild(g);
                            }
                            break;
                        }
                    }

                    // The reset runs even when no matching group or well ID was found, so the well
                    // always ends up unmarked with group ID -1.
                    type.Value = EXWellType.wtUnmarked;
                    groupID.Value = (int)-1;


                }


            }
            // Grouping has changed, so computed values are stale. The flag is set once for the
            // whole batch, not per well.
            SetCalcFlag(true);
            IsDirty = true;

            return true;
        }

        public List<EXDataTableRecord> getDataTableRecord()
        {
            // Data records come straight from ExDataAppCom.
            return ((ExDataAppCom)mComMgr[typeof(ExDataAppCom)]).getDataRecords();
        }

        /// <summary>
        /// Toggles a housekeeping gene in a plate.
        /// </summary>
        /// <param name="beadinfoArrayIndex">The index of the BeadInfoArray to toggle.</param>
        public void ToggleHouseKeepingGene(int beadinfoArrayIndex)
        {
            ((ExPlateAppCom)mComMgr[typeof(ExPlateAppCom)]).ToggleHouseKeepingGene(beadinfoArrayIndex);
            // Changing housekeeping genes invalidates normalized results, so recalculation is
            // flagged and the data is marked as changed.
            SetCalcFlag(true);
            IsDirty = true;
        }
        /// <summary>
        /// Determine if a bead in a plate is registered as a housekeeping gene.
        /// </summary>
        /// <param name="beadinfoArrayIndex">The index of the BeadInfoArray to check.</param>
        public bool isHouseKeepingGene(int beadinfoArrayIndex)
        {
            return ((ExPlateAppCom)mComMgr[typeof(ExPlateAppCom)]).isHouseKeepingGene(beadinfoArrayIndex);
        }
        /// <summary>
        /// Runs a shared normalization once. Then, for each bead, it normalizes, sets every fold
        /// change (key 2097156) of the group-type-1 wells to 1.0, and recomputes fold changes for
        /// each group-type-4 group against the average of its controls. Afterwards group statistics
        /// are rebuilt, the normalization data is cleared, the recalculation flag is cleared and
        /// the data is marked dirty. The result is always true.
        /// </summary>
        public bool calculateFoldChange(int[] beadIndexs, int normTypeIndex, int HKindex,double normConstantValue, Component INFGroup, bool useBackground)

        {
            ExPlateAppCom pc = (ExPlateAppCom)mComMgr[typeof(ExPlateAppCom)];
            ExAnalyzeAppCom ac = (ExAnalyzeAppCom)mComMgr[typeof(ExAnalyzeAppCom)];

            // normTypeIndex is cast to NormalizationOptions for the shared step and passed
            // unchanged to Normalize per bead. It must therefore be valid in both meanings.
            ac.mAnalyzeNormalizationData.DoSharedNormalizationCalculation((NormalizationOptions)normTypeIndex,pc.Plate);

            Component Groups = EXPlateHelper.getGroupsByType(pc.Plate, 4);
            // The groups and wells are fetched once, before the bead loop, and reused for every
            // bead.
            Component[] tWells = pc.getWellsByGroupType(1);

            foreach (int beadIndex in beadIndexs)
            {
                // Normalization for this bead has to come first, because the loops below read the
                // key 2097155 values it produces.
                ac.Normalize(normTypeIndex, pc.Plate, beadIndex, HKindex, normConstantValue, INFGroup, useBackground);


                //At this point, the plate's treatment group is normalized already.

                //default all  fold change to 1
                foreach (Component w in tWells)
                {
                    ((Leaf)w.GetChildByKey(10).GetChild(beadIndex).GetChildByKey(2097156)).Value = 1.0;
                }
                // Each group supplies two IDs. The key 91 value selects its control wells, and its
                // own key 89 value selects its type-4 wells.
                for (int i = 0; i < Groups.GetSize(); i++)
                {
                    int gid = (int)((Leaf)Groups.GetChild(i).GetChildByKey(91)).Value;

                    Component[] cWell = pc.getAllControlsByGrpID(gid);

                    Component[] tWell = pc.getWellsByGroupAndGroupID(4, (int)((Leaf)Groups.GetChild(i).GetChildByKey(89)).Value);
                    Double[] treatValues = new Double[tWell.Length];
                    for (int t = 0; t < tWell.Length; t++)
                    {
                        treatValues[t] = (Double)((Leaf)tWell[t].GetChildByKey(10).GetChild(beadIndex).GetChildByKey(2097155)).Value;
                    }

                    Double[] ctrl = new double[cWell.Length];
                    for (int cc = 0; cc < cWell.Length; cc++)
                    {
                        ctrl[cc] = (Double)((Leaf)cWell[cc].GetChildByKey(10).GetChild(beadIndex).GetChildByKey(2097155)).Value;                  
                    }
                    // All controls are collapsed into one value, so every treatment well in the
                    // group gets its fold change against that same control average.
                    Double control = ac.getAverage(ctrl);
                    double fc = 0;

                    for (int k = 0; k < tWell.Length; k++)
                    {
                        fc = ac.CalculateFoldChange(treatValues[k], control);

                        //Set this fold change
                        Leaf fcLeaf = ((Leaf)tWell[k].GetChildByKey(10).GetChild(beadIndex).GetChildByKey(2097156));
                        // Overwrites the default of 1.0 set above. Wells not reached by any group
                        // keep 1.0.
                        fcLeaf.Value = fc;

                    }
                }

            }            
            
            // Runs after every bead's fold change is written, so the normalized averages and
            // deviations in the group statistics reflect the new values.
            DoGroupCalculations(useBackground);

            // Clears the shared normalization results so the next call computes them afresh.
            ac.mAnalyzeNormalizationData.Clear();
            
            // Results are now current. If the flag was set, the status bar is refreshed to drop
            // the recalculation notice.
            SetCalcFlag(false);
            this.IsDirty = true;

            return true;

        }

        /// <summary>
        /// Gets the names of all available normalization types.
        /// </summary>
        /// <returns>The names of the normalization types.</returns>
        public String[] getNormalizationTypeNames()
        {
            return ((ExAnalyzeAppCom)mComMgr[typeof(ExAnalyzeAppCom)]).getNormalizationTypeNames();
        }

        public String[] getBckCalculationTypeNames()
        {
            return ((ExAnalyzeAppCom)mComMgr[typeof(ExAnalyzeAppCom)]).getBkgCalcTypeNames();
        }
        #region Background methods
        /// <summary>
        /// The background calculation type is stored on ExAnalyzeAppCom, not in this class.
        /// </summary>
        public int CurrentBackgroundCalculationIndex
        {
            get
            {
                return ((ExAnalyzeAppCom)mComMgr[typeof(ExAnalyzeAppCom)]).BkgCalculationType;
            }
            set
            {
                ((ExAnalyzeAppCom)mComMgr[typeof(ExAnalyzeAppCom)]).BkgCalculationType = value;
            }
        }

        /// <summary>
        /// Only the BkgType of the preferences is used.
        /// </summary>
        public void CalculateBackgroundDelta(EXPreferencesData prefs)
        {
            ((ExAnalyzeAppCom)mComMgr[typeof(ExAnalyzeAppCom)]).CalculateBkg(prefs.BkgType);
        }

        /// <summary>
        /// Reads the BackgroundCalc values of the analysis component.
        /// </summary>
        public void SetBackgroundValues()
        {
            var backgroundValues = ((ExAnalyzeAppCom)mComMgr[typeof(ExAnalyzeAppCom)]).BackgroundCalc;
        }



        #endregion Background

        /// <summary>
        /// Sets group links for wells.
        /// </summary>
        /// <param name="wells">The wells to link.</param>
        /// <returns>True if successful, false otherwiase.</returns>
        public bool SetGroupLinks(Component[] wells)
        {
            // Both flags are set before linking, so they stay set even when SetLinkGrps returns
            // false.
            SetCalcFlag(true);
            IsDirty = true;
            return ((ExPlateAppCom)mComMgr[typeof(ExPlateAppCom)]).SetLinkGrps(wells);
        }

        /// <summary>
        /// This and the chart methods below all pass the current plate from ExPlateAppCom to
        /// ExChartAppCom along with the bead index.
        /// </summary>
        public DataTable getAnalyzeChartDataTable(int beadID)
        {
            return ((ExChartAppCom)mComMgr[typeof(ExChartAppCom)]).getAnalyzeChartDataTable(((ExPlateAppCom)mComMgr[typeof(ExPlateAppCom)]).Plate, beadID);
        }

        public ExChartPoint[] getAnalyzeChartPointList(int beadID)
        {
            return ((ExChartAppCom)mComMgr[typeof(ExChartAppCom)]).getAnalyzeChartPointList(((ExPlateAppCom)mComMgr[typeof(ExPlateAppCom)]).Plate, beadID);
        }

        public List<EXCorCalcChartPoint> getCorreleationChartPointList_Treatment(int beadID, bool useNormalizedAvg)
        {
            return ((ExChartAppCom)mComMgr[typeof(ExChartAppCom)]).getCorrelationTreatmentChartPointList(((ExPlateAppCom)mComMgr[typeof(ExPlateAppCom)]).Plate, beadID, useNormalizedAvg);
        }

        public List<EXCorCalcChartPoint> getCorreleationChartPointList_Control(int beadID, bool useNormalizedAvg)
        {
            return ((ExChartAppCom)mComMgr[typeof(ExChartAppCom)]).getCorrelationControlChartPointList(((ExPlateAppCom)mComMgr[typeof(ExPlateAppCom)]).Plate, beadID,useNormalizedAvg);
        }
        public List<EXCorCalcChartPoint> getCorrelationTreatmentChartPointList_WellMFI(int beadID,bool useBkg, bool useNormalizedAvg)
        {
            return ((ExChartAppCom)mComMgr[typeof(ExChartAppCom)]).getCorrelationTreatmentChartPointList_WellMFI(((ExPlateAppCom)mComMgr[typeof(ExPlateAppCom)]).Plate, beadID,useBkg,useNormalizedAvg);
        }


        /// <summary>
        /// Returns the index of the housekeeping bead whose well values vary least, along with its
        /// name and CV. Wells of the background type are left out. If no bead in the key 6 bead
        /// table has key 2097185 set to 1, it returns -1 with an empty name and a CV of 0.
        /// </summary>
        public int CalculateCV(out string HKName, out double CVvalue)
        {

            List<int> hkid = new List<int>();
            HKName = "";
            CVvalue = 0;
            Component beadTable = ((ExPlateAppCom)mComMgr[typeof(ExPlateAppCom)]).Plate.GetChildByKey(6);
            for (int i = 0; i < beadTable.GetSize(); i++)
            {
                if ((int)((Leaf)beadTable.GetChild(i).GetChildByKey(2097185)).Value == 1)
                {
                    hkid.Add(i);
                }
            }


            if (hkid.Count == 0)
            {

                return -1;
            }
            int tcvindex = 0;
            // Starting from MaxValue lets the first finite CV win. The strict less-than keeps the
            // earliest bead on a tie.
            CVvalue = double.MaxValue;

            Component wArray = ((ExPlateAppCom)mComMgr[typeof(ExPlateAppCom)]).Plate.GetChildByKey(8);

            for (int j = 0; j < hkid.Count; j++)
            {
                FenleLinAvgCVCalc cv = new FenleLinAvgCVCalc();
                for (int i = 0; i < wArray.GetSize(); i++)
                {
                    // Background wells are skipped; all other wells, unmarked ones included,
                    // contribute.
                    if (((EXWellType)((Leaf)wArray.GetChild(i).GetChildByKey(21)).Value) == EXWellType.wtBackground) continue;

                    // Goes through GetMFIWithBkg, so the UseBackground flag decides whether the
                    // bead background is subtracted.
                    cv.AddValues(GetMFIWithBkg(wArray.GetChild(i), hkid[j]));

                }
                cv.Calculate();
                if (cv.CV < (CVvalue))
                {
                    CVvalue = cv.CV;
                    tcvindex = j;
                }
            }
            // The name is taken by position in hkid, which assumes getHouseKeeperNames lists names
            // in bead-table order. For example, housekeepers at beads 2 and 5 with CVs 8.0 and 3.5
            // return 5 and the name at position 1.
            HKName = ((ExPlateAppCom)mComMgr[typeof(ExPlateAppCom)]).getHouseKeeperNames()[tcvindex];
            return hkid[tcvindex];

        }

        public string getChartTitle(int beadID)
        {
            // The title is "Normalized by " followed by the name the analysis component reports
            // for the bead.
            return "Normalized by " + ((ExAnalyzeAppCom)mComMgr[typeof(ExAnalyzeAppCom)]).getNormalizeName(((ExPlateAppCom)mComMgr[typeof(ExPlateAppCom)]).Plate, beadID);
        }

        /// <summary>
        /// Sets the value in the respective array with the specified value.
        /// </summary>
        /// <param name="well">The well to update the data from.</param>
        /// <param name="dataType">The value type to update.</param>
        /// <param name="value">The value to update with.</param>
        /// <param name="bid">The bead index of the analyte to update.</param>
        /// <param name="prefs">The reference to the preferences.</param>
        public void setValue(Component well, int dataType, string value, int bid, EXPreferencesData prefs)
        {
            // The group calculator is created here on first use; later calls reuse it.
            if (m_grpCalc == null)
                m_grpCalc = new FenleLinGroupCalc(CMLPlate);



            // Key 88 renames the well's group. Nothing happens if the well has no group, the name
            // is unchanged, the new name is blank, or the name is already taken.
            if (dataType == 88)
            {
                Component group = ((ExPlateAppCom)mComMgr[typeof(ExPlateAppCom)]).getWellGroup(well);
                if (group != null)
                {
                    string gn = ((Leaf)group.GetChildByKey(88)).Value.ToString() as String;
                    if (gn.Equals(value)) return;
                    // The blank test uses the trimmed text, but an accepted name is stored
                    // untrimmed.
                    if (value.Trim().Length <= 0) return;
                    if(FenleLinUtilsStatic.IsGrpNameUnique(CMLPlate,value))
                    {
                         ((Leaf)group.GetChildByKey(88)).Value = (Object)(value as String);
                    }
                    else
                    {
                        // A duplicate name shows a modal DevExpress message box and leaves the
                        // group name unchanged.
                        DevExpress.XtraEditors.XtraMessageBox.Show("A group with the same name already exists.", "Error!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    }
                }
            }
            else if (dataType == 20)
            {
                ((Leaf)well.GetChildByKey(27).GetChildByKey(dataType)).Value = value;
            }
            else if (dataType == 343)
            {
                Component filterChild = well.GetChildByKey(10).GetChild(bid);
                // Only the exact, case-sensitive string "True" stores 1. Any other text, including
                // "true", stores 0.
                if (value == "True")
                    ((Leaf)filterChild.GetChildByKey(343)).Value = 1;
                else
                    ((Leaf)filterChild.GetChildByKey(343)).Value = 0;

                // Toggling key 343 on a background well recomputes the background delta with the
                // given preferences, since background wells feed that value.
                if ((EXWellType)((Leaf)well.GetChildByKey(21)).Value == EXWellType.wtBackground)
                {
                    CalculateBackgroundDelta(prefs);
                }
            }
            else if (dataType == 2097162)
            {
                Component child = well.GetChildByKey(10).GetChild(bid);
                ((Leaf)child.GetChildByKey(2097162)).Value = System.Convert.ToDouble(value);
            }
            else return;
        }
        /// <summary>
        /// For each non-zero group type under plate key 81 and each of its groups, computes three
        /// statistics series per analyte. They cover background-adjusted MFI, key 2097155 and key
        /// 2097156, over wells whose key 343 value is 0. The same results are then written into
        /// every well of the group.
        /// </summary>
        public void DoGroupCalculations(bool useBkg)
        {
            ExPlateAppCom pCom = ((ExPlateAppCom)mComMgr[typeof(ExPlateAppCom)]);
            Component WellGroup = pCom.Plate;
            Component WellGroupList = WellGroup.GetChildByKey(81);

            for (int i = 0; i < WellGroupList.GetSize(); i++)
            {
                EXWellType type = (EXWellType)((Leaf)WellGroupList.GetChild(i).GetChildByKey(83)).Value;

                if ((int)type == 0) continue;
                Component Groups = WellGroupList.GetChild(i).GetChildByKey(85);

                for (int j = 0; j < Groups.GetSize(); j++)
                {
                    Component WellIDs = Groups.GetChild(j).GetChildByKey(90);
                    int[] wellIDs = new int[WellIDs.GetSize()];
                    for (int w = 0; w < WellIDs.GetSize(); w++)
                    {
                        wellIDs[w] = (int)((Leaf)WellIDs.GetChild(w)).Value;
                    }

                    // Groups for which getWellsByWellID returns null are skipped.
                    Component[] wells = pCom.getWellsByWellID(wellIDs);

                    if (wells != null)
                    {



                        for (int analyteType = 0; analyteType < pCom.getNumberofAnalytes(); analyteType++)
                        {
                            FenleLinAvgCVCalc calc = new FenleLinAvgCVCalc();
                            FenleLinAvgCVCalc calcRaw = new FenleLinAvgCVCalc();
                            FenleLinAvgCVCalc calcNormalized = new FenleLinAvgCVCalc();
                            // The per-analyte background comes from the plate component and is
                            // subtracted only when useBkg is true.
                            double bkg = pCom.getBackgroundValue(analyteType);
                            foreach (Component w in wells)
                            {
                                // Wells whose key 343 value is not 0 are left out of the
                                // statistics, but they still receive the results below.
                                if ((int)((Leaf)w.GetChildByKey(10).GetChild(analyteType).GetChildByKey(343)).Value == 0)
                                {

                                    double subtractedValue = (Double)((Leaf)w.GetChildByKey(10).GetChild(analyteType).GetChildByKey(14)).Value;
                                    
                                    if (useBkg)
                                    {
                                        subtractedValue -= bkg;
                                    }
                                    double RawValue = (Double)((Leaf)w.GetChildByKey(10).GetChild(analyteType).GetChildByKey(2097155)).Value;
                                    double NormalizedValue = (Double)((Leaf)w.GetChildByKey(10).GetChild(analyteType).GetChildByKey(2097156)).Value;
                                    

                                    // Infinite and NaN values are dropped per series, so the three
                                    // calculators can hold different numbers of values.
                                    if (!double.IsInfinity(subtractedValue) && !double.IsNaN(subtractedValue))
                                      calc.AddValues(subtractedValue);

                                    if (!double.IsInfinity(RawValue) && !double.IsNaN(RawValue))
                                      calcRaw.AddValues(RawValue);

                                    if (!double.IsInfinity(NormalizedValue) && !double.IsNaN(NormalizedValue))
                                      calcNormalized.AddValues(NormalizedValue);

                                }

                            }
                            calc.Calculate();
                            calcRaw.Calculate();
                            calcNormalized.Calculate();

                            // Non-finite averages and deviations are stored as 0. The CV and
                            // deviation of the first series are written as the calculator reports
                            // them.
                            double Avg = (Double.IsInfinity(calc.Avg) || Double.IsNaN(calc.Avg)) ? 0 : calc.Avg;
                            double Raw_Avg = (Double.IsInfinity(calcRaw.Avg) || Double.IsNaN(calcRaw.Avg)) ? 0 : calcRaw.Avg;
                            double Normalized_Avg = (Double.IsInfinity(calcNormalized.Avg) || Double.IsNaN(calcNormalized.Avg)) ? 0 : calcNormalized.Avg;
                            double Raw_Std = (Double.IsInfinity(calcRaw.Stdv) || Double.IsNaN(calcRaw.Stdv)) ? 0 : calcRaw.Stdv;
                            double Normalized_Std = (Double.IsInfinity(calcNormalized.Stdv) || Double.IsNaN(calcNormalized.Stdv)) ? 0 : calcNormalized.Stdv;




                            for (int w = 0; w < wells.Length; w++)
                            {
                                // Every well of the group gets the same group values.
                                Component bead = wells[w].GetChildByKey(10).GetChild(analyteType);
                                ((Leaf)bead.GetChildByKey(2097157)).Value = calc.CV;
                                ((Leaf)bead.GetChildByKey(305)).Value = Avg;
                                ((Leaf)bead.GetChildByKey(158)).Value = calc.Stdv;


                                ((Leaf)bead.GetChildByKey(2097158)).Value = Raw_Avg;
                                ((Leaf)bead.GetChildByKey(2097159)).Value = Raw_Std;

                                ((Leaf)bead.GetChildByKey(2097160)).Value = Normalized_Avg;
                                ((Leaf)bead.GetChildByKey(2097161)).Value = Normalized_Std;

                            }
                        }
                    }


                }

            }
        }
        /// <summary>
        /// Zeroes the seven group-statistic keys that DoGroupCalculations writes, for every analyte
        /// of each non-null well.
        /// </summary>
        public void ResetGroupCalculations(Component[] wells)
        {
            int analyteCount = ((ExPlateAppCom)mComMgr[typeof(ExPlateAppCom)]).getNumberofAnalytes();
            for (int i = 0; i < wells.Length; i++)
            {
                if (wells[i] == null) continue;
                for (int analyteType = 0; analyteType < analyteCount; analyteType++)
                {

                    Component bead = wells[i].GetChildByKey(10).GetChild(analyteType);
                    ((Leaf)bead.GetChildByKey(2097157)).Value = 0d;
                    ((Leaf)bead.GetChildByKey(305)).Value = 0d;
                    ((Leaf)bead.GetChildByKey(158)).Value = 0d;
                    ((Leaf)bead.GetChildByKey(2097158)).Value = 0d;
                    ((Leaf)bead.GetChildByKey(2097159)).Value = 0d;

                    ((Leaf)bead.GetChildByKey(2097160)).Value = 0d;
                    ((Leaf)bead.GetChildByKey(2097161)).Value = 0d;
                }
            }
        }

        /// <summary>
        /// Zeroes the same keys as ResetGroupCalculations, plus key 2097156, which
        /// calculateFoldChange fills.
        /// </summary>
        public void ResetWellValues(Component[] wells)
        {
            int analyteCount = ((ExPlateAppCom)mComMgr[typeof(ExPlateAppCom)]).getNumberofAnalytes();
            for (int i = 0; i < wells.Length; i++)
            {

                if (wells[i] == null) continue;
                for (int analyteType = 0; analyteType < analyteCount; analyteType++)
                {

                    Component bead = wells[i].GetChildByKey(10).GetChild(analyteType);
                    ((Leaf)bead.GetChildByKey(2097156)).Value = 0d;
                    ((Leaf)bead.GetChildByKey(2097157)).Value = 0d;
                    ((Leaf)bead.GetChildByKey(305)).Value = 0d;
                    ((Leaf)bead.GetChildByKey(158)).Value = 0d;
                    ((Leaf)bead.GetChildByKey(2097158)).Value = 0d;
                    ((Leaf)bead.GetChildByKey(2097159)).Value = 0d;
                    ((Leaf)bead.GetChildByKey(2097160)).Value = 0d;
                    ((Leaf)bead.GetChildByKey(2097161)).Value = 0d;
                }
            }
        }

        public List<double> getCorrelationLineData(List<double> controls, List<double> treatments)
        {
            // The correlation line is computed entirely by ExAnalyzeAppCom.
            return ((ExAnalyzeAppCom)mComMgr[typeof(ExAnalyzeAppCom)]).CalculateCorrelation(controls, treatments);
        }


        /// <summary>
        /// Attempts to distinguish control and treatment wells based on the adjacent wells.
        /// </summary>
        /// <param name="centerWell">The center well.</param>
        /// <param name="adjacentWells">Orthogonal adjacent wells. Adjacent wells with empty well groups are treated as null reference.</param>
        /// <returns>true, if auto link is possible. false, if auto link is not possible.</returns>
        public bool tryAutoLinkAdjacentWells(Component centerWell, List<Component> adjacentWells)
        {
            // Only a control center well can be auto-linked. The center goes first in the array,
            // followed by its treatment neighbors in list order. For example, neighbor types
            // control, treatment, background, treatment give the array center, neighbor 1,
            // neighbor 3. Unlike SetGroupLinks, this method leaves the recalculation and dirty
            // flags alone.
            if (ExPlateAppCom.getWellGroupTypeID(centerWell) == EXWellType.wtControl)
            {
                List<int> targetIndices = null;
                for (int i = 0; i < adjacentWells.Count; ++i)
                {
                    if (ExPlateAppCom.getWellGroupTypeID(adjacentWells[i]) == EXWellType.wtTreatment)
                    {
                        if (targetIndices == null)
                            targetIndices = new List<int>();
                        targetIndices.Add(i);
                    }
                }

                // The list is created only when a treatment neighbor is found, so once it is
                // non-null its count is at least 1.
                if (targetIndices == null)
                    return false;
                else if (targetIndices.Count > 0)
                {
                    Component[] targetWells = new Component[targetIndices.Count + 1];
                    for (int i = 0; i < targetIndices.Count; ++i)
                        targetWells[i + 1] = adjacentWells[targetIndices[i]];
                    targetWells[0] = centerWell;
                    return ((ExPlateAppCom)mComMgr[typeof(ExPlateAppCom)]).SetLinkGrps(targetWells);
                }
            }
            return false;
        }
        #endregion

        #region VirtualPlate
        /// <summary>
        /// Hands the plate, grid and UI callbacks to the virtual plate component. The button
        /// handlers below forward to that same component.
        /// </summary>
        public void RegisterVirtualPlateDelegates(Component plate, CSMLxWellGrid wellgrid, UpdateFunction updateinspectorbar, InitGridFunction initgrid)
        {
            ExVirtualPlateAppCom vp = (ExVirtualPlateAppCom)mComMgr[typeof(ExVirtualPlateAppCom)];
            vp.Plate = plate;
            vp.WellGrid = wellgrid;
            vp.UpdateInspectorBar = updateinspectorbar;
            vp.InitGrid = initgrid;
        }
        /// <summary>
        /// Forwards the click of the aspirate button to the virtual plate component.
        /// </summary>
        /// <param name="sender">Object that represents the sender</param>
        /// <param name="e">ItemClickEventArgs that represent event arguments</param>
        public void iAspirate_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ((ExVirtualPlateAppCom)mComMgr[typeof(ExVirtualPlateAppCom)]).iAspirate_ItemClick(sender, e);
        }
        /// <summary>
        /// Marks the data as changed and forwards the click of the dispense button to the virtual plate component.
        /// </summary>
        /// <param name="sender">Object that represents the sender</param>
        /// <param name="e">ItemClickEventArgs that represent event arguments</param>
        public void iDispense_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The dirty flag is set before forwarding, so it stays set whatever the dispense does.
            IsDirty = true;
            ((ExVirtualPlateAppCom)mComMgr[typeof(ExVirtualPlateAppCom)]).iDispense_ItemClick(sender, e);
        }
        /// <summary>
        /// Forwards the click of the clear button to the virtual plate component.
        /// </summary>
        /// <param name="sender">Object that represents the sender</param>
        /// <param name="e">ItemClickEventArgs that represent event arguments</param>
        public void iClear_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ((ExVirtualPlateAppCom)mComMgr[typeof(ExVirtualPlateAppCom)]).iClear_ItemClick(sender, e);
        }
        #endregion

        #region SetCalcFlag
        public void SetCalcFlag(bool ReCalc)
        {
            // The status bar is refreshed only when the flag actually changes, so repeated calls
            // raise no repeat events.
            if (m_recalc != ReCalc)
            {
                m_recalc = ReCalc;

                UpdateStatusBar();
            }
        }

        public void UpdateStatusBar()
        {
            // Stays msgNone unless a recalculation is pending.
            StatusBarMsg msg = StatusBarMsg.msgNone;
            if (m_recalc)
                msg = StatusBarMsg.msgReCalculateRequired;

            // OnStatusUpdate is checked for null first, since no handler may be attached; this
            // instance is passed as the sender.
            if (CMGlobals.OnStatusUpdate != null)
                CMGlobals.OnStatusUpdate(this, new MessageEventArgs(msg));
        }
        #endregion

    }
  }
