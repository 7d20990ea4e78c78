/*
 * A single pipette copies well data from a source plate to a destination plate. Callers set
 * SourcePlate and then DestinationPlate, whose setter reads the source plate. Draw takes the
 * source wells and their backgrounds, SetDefaultBidx maps each source bead info to a destination
 * bead id by name, and Dispense pairs destination wells with source wells. Dispense then adds the
 * missing bead infos and wells and clones each beadset with its background subtracted. The steps
 * share state in fields; ClearPipette resets them, and Dispense calls it on any failed check.
 */
using System;
using System.Collections.Generic;

namespace FactoryProduct.FenleLinData
{
    // Pipette is a singletonic class
    public class FenleLinPipette
    {
        #region Private fields

        // The sole instance of FenleLinPipette.
        private static volatile FenleLinPipette m_instance;
        // The object for locking.
        private static object m_syncRoot = new Object();

        /// <summary>
        /// These four are set only by the SourcePlate and DestinationPlate setters, which cache
        /// each plate's bead-info array in m_sbia and m_dbia.
        /// </summary>
        private FenleLinPlate m_splate;
        private FenleLinPlate m_dplate;
        private Component m_sbia;
        private Component m_dbia;
        /// <summary>
        /// A sorted copy of the ids given to Draw; later steps never change it.
        /// </summary>
        private List<int> m_selwells;
        private List<int> m_dstwells; // User selected wells on the destination plate
        private List<int> m_srcwells = new List<int>(); // Source wells paired with m_dstwells
        /// <summary>
        /// One background per source bead info, by position, all 0 when BkgSubtract was off at Draw
        /// time; CloneWell subtracts m_bkg[i] from beadset i.
        /// </summary>
        private List<double> m_bkg;
        /// <summary>
        /// When on, Dispense fails unless m_sbslist has at least one non-null entry.
        /// </summary>
        private bool m_filteron;
        /// <summary>
        /// True when AddNewBeadInfo had to add "-d" to a name to keep destination names apart.
        /// </summary>
        private bool m_beadnamechanged;
        /// <summary>
        /// Cleared by Draw and set again by ClearPipette; PrepareForDispense refuses to run while
        /// it is true.
        /// </summary>
        private bool m_ppempty = true;
        private bool m_fsubkg = true;
        private FenleLinPlateBuilder m_builder;
        /// <summary>
        /// Source bead infos by position, filled by SetDefaultBidx. BeadInfoList returns this list
        /// itself, and CloneWell skips positions whose entry is null.
        /// </summary>
        private List<FenleLinBeadInfo> m_sbslist;
        /// <summary>
        /// One point per source bead info: X 0 means the name exists on the destination and Y is
        /// that bead's id; X 1 means a new bead info, and AddNewBeadInfo replaces Y with the id it
        /// builds. CloneWell uses Y as a position in the destination arrays.
        /// </summary>
        private List<CMPoint<int>> m_nhashlist;
        #endregion

        #region Constructor and destructor

        /// <summary>
        /// Constructor
        /// </summary>
        private FenleLinPipette()
        {
            // The constructor is private, so Instance is the only way to obtain the object.
            m_selwells = new List<int>();
            m_dstwells = new List<int>();
            m_bkg = new List<double>();
            m_sbslist = new List<FenleLinBeadInfo>();
            m_nhashlist = new List<CMPoint<int>>();
        }
        #endregion

        #region Properties

        /// <summary>
        ///  Returns the singleton 
        /// </summary>
        public static FenleLinPipette Instance
        {
            get
            {

                // Double-checked locking: the outer test avoids the lock once the instance exists,
                // and the inner test stops two threads that both passed the outer one from
                // creating two instances.
                if (m_instance == null)
                {
                    lock (m_syncRoot)
                    {
                        if (m_instance == null)
                        {
                            m_instance = new FenleLinPipette();
                        }
                    }
                }
                return m_instance;
            }
        }

        /// <summary>
        /// Set and get destination plate
        /// </summary>
        public FenleLinPlate DestinationPlate
        {
            get
            {
                return m_dplate;
            }
            // SourcePlate must be set first because its header is read here. The string under
            // child key 2, then 28 of each plate must match; on a mismatch this throws and the
            // previous destination stays.
            set
            {
                // Check the plate-types for the destination and the source
                String sname = (m_splate.GetChildByKey(2).GetChildByKey(28) as Leaf).Value.ToString();
                String dname = (value.GetChildByKey(2).GetChildByKey(28) as Leaf).Value.ToString();
                if (!sname.Equals(dname))
                {
                    throw new Exception("The source plate and the destination plate are not the same type.");
                }

                m_dplate = value;
                if (m_dplate != null)
                {
                    m_dbia = m_dplate.BeadInfoArray;
                }
            }
        }

        /// <summary>
        /// Set and get source plate
        /// </summary>
        public FenleLinPlate SourcePlate
        {
            get
            {
                return m_splate;
            }
            // Setting null leaves m_sbia as it was.
            set
            {
                m_splate = value;
                if (m_splate != null)
                {
                    m_sbia = m_splate.BeadInfoArray;
                }
            }
        }
        

        // Get the wid list
        public List<int> DestWellList
        {
            // Returns the live list built by PrepareForDispense, sorted ascending.
            get
            {
                return m_dstwells;
            }
        }

        /// <summary>
        /// After a single-well dispense, this holds only the source wells whose shifted position
        /// fit on the destination plate.
        /// </summary>
        public List<int> SourceWellList
        {
            get
            {
                return m_srcwells;
            }
        }

        public bool Empty
        {
            get
            {
                return m_ppempty;
            }
        }

        public bool BeadNameChanged
        {
            get
            {
                return m_beadnamechanged;
            }
        }

        public bool FilterOn
        {
            get
            {
                return m_filteron;
            }
            set
            {
                m_filteron = value;
            }
        }

        public bool BkgSubtract
        {
            get
            {
                return m_fsubkg;
            }
            set
            {
                m_fsubkg = value;
            }
        }

        // Retrieve a list of bead info defined for the source plate.
        public List<FenleLinBeadInfo> BeadInfoList
        {
            get
            {
                return m_sbslist;
            }
        }

        // Retrieve a list of hash information regarding the bead info.
        // The matched bead info whose bid can be found in the destination plate.
        // Otherwise, update this bead's information.
        public List<CMPoint<int>> NewHashList
        {
            get
            {
                return m_nhashlist;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Draw changes nothing and returns false if the source plate is unset or any id has no
        /// well on it.
        /// </summary>
        public Boolean Draw(List<int> swlist)
        {
            if (m_splate == null)
                return false;

            bool hasEmptyWell = false;
            // Every id is looked up, even after the first miss.
            foreach (int id in swlist)
            {
                Component wptr = m_splate.GetWell(id);
                if (wptr == null)
                {
                    hasEmptyWell = true;
                }
            }

            if (hasEmptyWell)
                return false;
            
            // Get background values
            int bim = m_sbia.GetSize();
            
            m_bkg.Clear();
            for (int i = 0; i < bim; i++)
            {
                // m_bkg[i] is kept in step with bead info i, which is the order CloneWell walks
                // the beadsets in.
                FenleLinBeadInfo cinfo = m_sbia.GetChild(i) as FenleLinBeadInfo;
				if (m_fsubkg)
				{
					m_bkg.Add(cinfo.BkgValue);
				}
				else
				{
					m_bkg.Add(0);
				}
            }

            // The list is copied so later changes to the caller's list do not reach the pipette;
            // sorting makes the lowest id the anchor for ExpandDestinationWellList.
            m_selwells = new List<int>(swlist);
            m_selwells.Sort();
            // The pipette counts as filled before the last check, so an empty list returns false
            // while Empty reads false.
            m_ppempty = false;
            
            if (m_sbia == null || m_selwells.Count == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        ///  The method to dispense the selected wells to the destination wells
        /// </summary>
        /// <param name="dwlist">An array of destination well ids.</param>
        /// <param name="builder">A builder which is used to build new objects.</param>
        /// <returns>True, if there is no error. False, otherwise.</returns>
        public Boolean Dispense(List<int> dwlist, FenleLinPlateBuilder builder)
        {
            // The builder is kept for AddWell, BuildABeadInfo and CloneWell during this call.
            m_builder = builder;

            // Any failed check clears the whole pipette, plates included, so a new Draw and both
            // plates are needed before the next try.
            if (!PrepareForDispense(dwlist, m_filteron))
            {
                this.ClearPipette();
                return false;
            }

            // The result is true as soon as one entry is non-null, and stays true.
            bool hasMatchedBeadinfo = false;
            foreach (FenleLinBeadInfo cinfo in m_sbslist)
            {
                bool cnotnull = (cinfo != null);
                hasMatchedBeadinfo = (hasMatchedBeadinfo ? true : cnotnull);
            }

            if (m_dstwells.Count == 0 || m_selwells.Count == 0 || (m_filteron && (!hasMatchedBeadinfo)))
            {
                this.ClearPipette();
                return false;
            }
            
            // Only as many pairs as the shorter list holds are copied: 3 source wells and 5
            // destination wells fill the first 3 destinations.
            List<int> seq = null;
            if (m_dstwells.Count > m_srcwells.Count)
            {
                seq = m_srcwells;
            }
            else
            {
                seq = m_dstwells;
            }

            int siz = seq.Count;

            for (int i = 0; i < siz; i++)
            {
                // Pairs are formed by position in the two sorted lists.
                int dwid = m_dstwells[i];
                int swid = m_srcwells[i];

                Component swptr = m_splate.GetWell(swid);
                Component dwptr = m_dplate.GetWell(dwid);
                // A missing source well is skipped; a missing destination well is created first so
                // it can take the clone.
                if (swptr != null)
                {
                    if (dwptr == null)
                    {						
                        dwptr = AddWell(dwid);
                    }

                    CloneWell(swptr, dwptr);
                }
            }
            // True even if some pairs were skipped.
            return true;
        }

        /// <summary>
        /// m_srcwells, m_filteron and m_builder are not reset here; BkgSubtract goes back to true.
        /// </summary>
        public void ClearPipette()
        {
            m_splate = null;
            m_dplate = null;
            m_sbia = null;
            m_dbia = null;
            m_ppempty = true;
			m_fsubkg = true;
            m_selwells.Clear();
            m_dstwells.Clear();
            m_bkg.Clear();
            m_beadnamechanged = false;
            m_sbslist.Clear();
            m_nhashlist.Clear();
        }

        /// <summary>
        /// A linear search by name that gives the first match, or null; DestinationPlate must be
        /// set so m_dbia exists.
        /// </summary>
        public FenleLinBeadInfo FindADestBeadInfo(string bname)
        {
            int dsiz = m_dbia.GetSize();
            for (int i = 0; i < dsiz; i++)
            {
                FenleLinBeadInfo dcinfo = m_dbia.GetChild(i) as FenleLinBeadInfo;
                string dname = dcinfo.BeadName;
                if (dname == bname)
                {
                    return dcinfo;
                }
            }
            return null;
        }

        /// <summary>
        /// This method is to set the default bead index on the selected source wells for
        /// quickly performing dispensing.
        /// </summary>
        /// <returns>true: new bead info is needed. false: otherwise.</returns>
        public bool SetDefaultBidx()
        {
            // Both lists are rebuilt from scratch, one entry per source bead info in source order.
            m_sbslist.Clear();
            m_nhashlist.Clear();
            Dictionary<string, FenleLinBeadInfo> destBIListMap = new Dictionary<string, FenleLinBeadInfo>();

            int dsiz = m_dbia.GetSize();
            for (int i = 0; i < dsiz ;i++)
            {
                FenleLinBeadInfo dcinfo = m_dbia.GetChild(i) as FenleLinBeadInfo;
                // Dictionary.Add throws ArgumentException if two destination bead infos share a
                // name.
                destBIListMap.Add(dcinfo.BeadName, dcinfo);
            }
            
            int ssiz = m_sbia.GetSize();
            bool bnewstuff = false;
            for (int i = 0; i < ssiz; i++)
            {
                FenleLinBeadInfo scinfo = m_sbia.GetChild(i) as FenleLinBeadInfo;
                m_sbslist.Add(scinfo);
                CMPoint<int> p = new CMPoint<int>();

                string sname = scinfo.BeadName;
                // With source names A and B and a destination holding A with id 4, the points are
                // (0, 4) and (1, B's source id), and the method returns true.
                if (destBIListMap.ContainsKey(sname))
                {
                    p.X = 0;
                    p.Y = destBIListMap[sname].BeadId;
                }
                else
                {
                    p.X = 1;
                    p.Y = scinfo.BeadId;
                    bnewstuff = true;
                }

                m_nhashlist.Add(p);
            }
            return bnewstuff;
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Builds the destination well list and adds the bead info missing on the destination plate.
        /// </summary>
        /// <param name="dwlist">The user selected destination well ids.</param>
        /// <param name="filter_on">Whether the filter is on.</param>
        /// <returns>True, if the pipette is ready to dispense. False, otherwise.</returns>
        private Boolean PrepareForDispense(List<int> dwlist, bool filter_on)
        {
            // A Draw is needed first, as are both plates and a non-empty destination list.
            if (dwlist.Count == 0 || m_ppempty || m_sbia == null || m_dbia == null || m_dplate == null)
            {
                return false;
            }

            // A fresh copy, so removals during expansion leave m_selwells intact.
            m_srcwells = new List<int>(m_selwells);
            // A single destination id is an anchor: the selected source pattern is laid out from
            // it. Several ids are used as given.
            if (dwlist.Count == 1)
            {
                int id = dwlist[0];
                if (m_dstwells != null)
                {
                    m_dstwells.Clear();
                }
                else
                {
                    m_dstwells = new List<int>();
                }
                ExpandDestinationWellList(id, m_dstwells, m_srcwells);
            }
            else
            {
                m_dstwells = new List<int>(dwlist);
            }

            m_dstwells.Sort();

            // Missing bead infos are added to the destination before any cloning, because
            // CloneWell looks them up by id.
            m_beadnamechanged = AddNewBeadInfo();

            return true;
        }

        /// <summary>
        /// The first source well maps to dwid; each later source well keeps its row and column
        /// offset from the previous kept source well, applied to the previous kept destination
        /// well. Source wells at (1,1), (1,2) and (2,1) with the anchor at (3,5) give (3,6), then
        /// an offset of (+1,-1) from (1,2), which gives (4,5). swlist must not be empty.
        /// </summary>
        private void ExpandDestinationWellList(int dwid, List<int> dwlist, List<int> swlist)
        {
            FenleLinUtils destUtil = new FenleLinUtils(m_dplate);
            FenleLinUtils srcUtil = new FenleLinUtils(m_splate);
            
            int dcol = 0;
            int drow = 0;
            int scol = 0;
            int srow = 0;
            int fst_sid = swlist[0];

            dwlist.Add(dwid);

            destUtil.IDToComponents(dwid, ref drow, ref dcol);
            srcUtil.IDToComponents(fst_sid, ref srow, ref scol);
            for (int i = 1; i < swlist.Count; i++)
            {
                int cur_sid = swlist[i];
                int crow = 0;
                int ccol = 0;
                srcUtil.IDToComponents(cur_sid, ref crow, ref ccol);

                int diff_col = ccol - scol;
                int diff_row = crow - srow;
                int ncol = dcol + diff_col;
                int nrow = drow + diff_row;

                // Rows and columns are one-based, so a position counts only within 1..RowsCount
                // and 1..ColsCount of the destination plate.
                if (nrow > 0 && nrow <= m_dplate.RowsCount
                    && ncol > 0 && ncol <= m_dplate.ColsCount)
                {
                    dcol = ncol;
                    drow = nrow;
                    scol = ccol;
                    srow = crow;
                    
                    int cur_did = destUtil.ComponentsToID(nrow, ncol);
                    dwlist.Add(cur_did);    // convert it into a real destination well id
                }
                else
                {
                    // A source well that would land off the plate is removed, and i-- keeps the
                    // index on the next element; the base for later offsets stays the last kept
                    // well.
                    swlist.RemoveAt(i--);
                }
            }
        }

        /// <summary>
        /// Builds one destination bead info per source bead info, with the source name and the
        /// source position as its id.
        /// </summary>
        private void BuildAllNewBeadInfo(Component sbiaptr, Component dbiaptr)
        {
            int ssiz = sbiaptr.GetSize();
            for (int i = 0; i < ssiz; i++)
            {
                FenleLinBeadInfo scinfo = sbiaptr.GetChild(i) as FenleLinBeadInfo;

                BuildABeadInfo(scinfo.BeadName, i);
            }
        }

        /// <summary>
        /// Adds a bead info to the destination array, then gives every existing destination well a
        /// new hidden beadset linked to it, so each well keeps one beadset per bead info.
        /// </summary>
        private void BuildABeadInfo(String bname, int bidx)
        {
            FenleLinBeadInfo info = m_builder.BuildBeadinfo(m_dbia) as FenleLinBeadInfo;
            if (info != null)
            {
                info.BeadName = bname;
                info.BeadId = bidx;
            }

            // The loop uses info, so a null result from the builder would throw here.
            Component dwaptr = m_dplate.WellArray;
            int dwsiz = dwaptr.GetSize();
            // Update each well's beadset plus the new info
            for (int j = 0; j < dwsiz; j++)
            {
                Component dwptr = dwaptr.GetChild(j);
                Component dbaptr = dwptr.GetChildByKey(FenleLinKeys.CML_BEADSET_ARRAY);
                Component dbsptr = m_builder.BuildBeadset(dbaptr);
                (dbsptr.GetChildByKey(FenleLinKeys.CML_HIDDEN) as Leaf).Value = 1;  // this guy is all new.
                Component dbiptr = info.GetChildByKey(FenleLinKeys.CML_BEAD_INFO);
                // The new beadset is linked to the new bead info's child, the same link the loader
                // makes.
                dbsptr.AddChild(dbiptr);
            }
        }

        /// <summary>
        /// Adds a destination bead info for each source bead marked new in m_nhashlist and records
        /// its id there.
        /// </summary>
        private bool AddNewBeadInfo()
        {
            bool bChanged = false;

            // Add new bead information due to the following condition.
            for (int i = 0; i < m_nhashlist.Count; i++)
            {
                FenleLinBeadInfo sbeadinfo = m_sbslist[i];

                bool bNew = (m_nhashlist[i].X != 0);

                if (bNew)
                {
                    string sname = sbeadinfo.BeadName;

                    // Find the next available bid
                    int nsiz = m_dbia.GetSize();
                    // The new id is one more than the id of the last destination bead info, or 0
                    // for an empty array: ids 0 to 4 give 5.
                    int nbid;
					if (nsiz == 0)
					{
						nbid = 0;
					}
					else
					{
						FenleLinBeadInfo tmpinfo = m_dbia.GetChild(nsiz - 1) as FenleLinBeadInfo;

						nbid = tmpinfo.BeadId + 1;
					}


                    // Find the next available name
                    for (int j = 0; j < nsiz; j++)
                    {
                        // Each match adds "-d" and the scan goes on with the new name, so a
                        // destination list holding A, then A-d, turns a new A into A-d-d.
                        FenleLinBeadInfo dbeadinfo = m_dbia.GetChild(j) as FenleLinBeadInfo;
                        string dname = dbeadinfo.BeadName;
                        if (dname == sname)
                        {
                            sname = sname + "-d";
                            bChanged = true;
                        }
                    }

                    // CMPoint must be a reference type for this assignment to compile, so the list
                    // entry itself is updated and CloneWell later reads the new id.
                    m_nhashlist[i].Y = nbid;
                    BuildABeadInfo(sname, nbid);
                }
            }

            return bChanged;
        }

        /// <summary>
        /// Builds an empty destination well for dwid and returns it, ready for CloneWell.
        /// </summary>
        private Component AddWell(int dwid)
        {
            Component dwaptr = m_dplate.WellArray;
            Component dwptr = m_builder.BuildWell(dwaptr);

            FenleLinUtils dutil = new FenleLinUtils(m_dplate);
            string newaddress = dutil.TranslateToAddress(dwid);
            String emptystr = "";
            int ival = 0;
            double dval = 1.0;
            int cval = -1;

            int row = 0;
            int col = 0;
            // Row and column come back from the well id, so the header matches the id and address.
            dutil.IDToComponents(dwid, ref row, ref col);

            Component wptr = dwptr.GetChildByKey(FenleLinKeys.CML_HEADER);
            Component wsptr = null;

            // ID
            wsptr = wptr.GetChildByKey(FenleLinKeys.CML_WID);
            if (wsptr != null)
            { (wsptr as Leaf).Value = dwid; }

            // Name
            wsptr = wptr.GetChildByKey(FenleLinKeys.CML_WELL_NAME);
            if (wsptr != null)
            { (wsptr as Leaf).Value = emptystr; }

            // Address
            wsptr = wptr.GetChildByKey(FenleLinKeys.CML_ADDRR);
            if (wsptr != null)
            { (wsptr as Leaf).Value = newaddress; }

            // MCount
            wsptr = wptr.GetChildByKey(FenleLinKeys.CML_MCOUNT);
            if (wsptr != null)
            { (wsptr as Leaf).Value = ival; }

            // DSPFact
            wsptr = wptr.GetChildByKey(FenleLinKeys.CML_DSPFACT);
            if (wsptr != null)
            { (wsptr as Leaf).Value = dval; }

            // row
            wsptr = wptr.GetChildByKey(FenleLinKeys.CML_ROW);
            if (wsptr != null)
            { (wsptr as Leaf).Value = row; }

            // col
            wsptr = wptr.GetChildByKey(FenleLinKeys.CML_COL);
            if (wsptr != null)
            { (wsptr as Leaf).Value = col; }

            // Priority 
            wsptr = wptr.GetChildByKey(FenleLinKeys.CML_PRIORITY);
            if (wsptr != null)
            { (wsptr as Leaf).Value = cval; }
            
            // Header fields missing from the built well are skipped; 1.0 is a double so the
            // DspFactor leaf accepts it.
            Component dwainptr = dwptr.GetChildByKey(FenleLinKeys.CML_BEADSET_ARRAY);

            int dbiaSiz = m_dbia.GetSize();

            // One hidden beadset per destination bead info, in bead-info order, each linked to
            // that bead info's child, so beadset positions match bead-info positions.
            for (int i = 0; i < dbiaSiz; i++)
            {
                Component dbsptr = m_builder.BuildBeadset(dwainptr);
                (dbsptr.GetChildByKey(FenleLinKeys.CML_HIDDEN) as Leaf).Value = 1;   // force hidden = 1.
                Component dbiptr = m_dbia.GetChild(i).GetChildByKey(FenleLinKeys.CML_BEAD_INFO);
                dbsptr.AddChild(dbiptr);
            }

            return dwptr;
        }

        /// <summary>
        /// Copies each selected beadset of the source well into the destination well at the
        /// position named by the destination bead id, then copies the well's key-20 value.
        /// </summary>
        private void CloneWell(Component swptr, Component dwptr)
        {
            Component swainptr = swptr.GetChildByKey(FenleLinKeys.CML_BEADSET_ARRAY);
            Component dwainptr = dwptr.GetChildByKey(FenleLinKeys.CML_BEADSET_ARRAY);

            int sasiz = swainptr.GetSize();

            for (int i = 0; i < sasiz; i++)
            {
                // Position i lines up the source beadset with m_sbslist, m_bkg and m_nhashlist;
                // positions whose entry in m_sbslist is null are left untouched on the
                // destination.
                if (m_sbslist[i] != null)
                {
                    Component swbsptr = swainptr.GetChild(i);
                    // The deep clone gets its own bead-info child, which is swapped below for the
                    // destination's.
                    Component newbsptr = swbsptr.Clone(m_builder);
                    
                    // Update the bid-based object
                    int bid = m_nhashlist[i].Y;

                    // bid is used as a position both in m_dbia and in the destination beadset
                    // array.
                    Component dbiptr = m_dbia.GetChild(bid).GetChildByKey(FenleLinKeys.CML_BEAD_INFO);

                    // Remove current child and replace the new one.
                    Component dtarget = newbsptr.GetChildByKey(FenleLinKeys.CML_BEAD_INFO);
                    if (dtarget != null)
                    {
                        newbsptr.RemoveChild(dtarget);
                    }
                    newbsptr.AddChild(dbiptr);

                    // Update R=0-bkg
                    double R = Convert.ToDouble((newbsptr.GetChildByKey(14) as Leaf).Value);
                    (newbsptr.GetChildByKey(14) as Leaf).Value = (R - m_bkg[i]);

                    // Remove current beadset and insert the new one
                    dwainptr.RemoveAt(bid);
                    // The clone, already reduced by the background (R 1500 with m_bkg[i] 200
                    // stores 1300; with BkgSubtract off m_bkg holds zeros), takes the place of the
                    // beadset at position bid; RemoveAt then InsertChild keeps the array size
                    // unchanged.
                    dwainptr.InsertChild(bid, newbsptr);
                }
            }

            // Update the user-defined well name
            String str = ((swptr.GetChildByKey(20) as Leaf).Value.ToString());
            (dwptr.GetChildByKey(20) as Leaf).Value = str;
        }

        /// <summary>
        /// Builds a beadset in the given array and marks it hidden.
        /// </summary>
        private Component BuildZeroBeadSet(Component bsa)
        {
            Component bsptr = m_builder.BuildBeadset(bsa);
            (bsptr.GetChildByKey(FenleLinKeys.CML_HIDDEN) as Leaf).Value = 1;   // force hidden = 1.
            return bsptr;
        }
        #endregion
    }
}
