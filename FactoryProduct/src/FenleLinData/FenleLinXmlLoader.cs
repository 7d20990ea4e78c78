/*
 * Creates, loads and summarises an in-memory plate model made of Component nodes.
 * FenleLinPlateBuilder turns integer keys into nodes: Build either picks a container type or hands
 * the key to BuildComponent for a typed leaf, then attaches the result to a parent. Its
 * convenience methods assemble the default subtrees for a plate, well, bead, bead set or group.
 * FenleLinXmlLoader asks the same builder for a root node and passes the matching XML element and
 * the builder to that root's Load, so the loader and the builder must agree on keys.
 * FenleLinBeadInfo gives typed access to a bead's leaves, and FenleLinAvgCVCalc computes the mean,
 * sample standard deviation and CV of the values it collects.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace FactoryProduct.FenleLinData
{
    /// <summary>
    /// Builder for the plate model. Each key decides both the node type created and the key stored
    /// on it, so the two switches below must stay in step with FenleLinKeyID.
    /// </summary>
    public class FenleLinPlateBuilder : CMDBuilder
    {
        public FenleLinPlateBuilder() : base()
        { 
        }

        #region implementation of CMDOBuilder abstracts
        /// <summary>
        /// Creates one typed leaf whose stored key is the requested key; the goto chains only route
        /// several keys to the leaf type they share. Doubles: MFI, WELLDILUTION, BKGVALUE,
        /// THRESHOLDVAL, MFISTDEV, MFIAVG. Ints: COUNT, BEADIDX, WELLTYPE, WELLID, PLATEROWS,
        /// PLATECOLS, PLATETYPE, GRPTYPEID, GRPID, LINKGRPID, BKGTYPE, SHOWTHRESHOLD, IGNOREBEAD,
        /// WELLROW, WELLCOL, OUTLIERBS. The remaining keys in the switch give strings.
        /// </summary>
        public override Component BuildComponent(int key, object value)
        {
            Component c = null;
            FenleLinKeyID id = (FenleLinKeyID)key;

            switch (id)
            {
                // Example: MFI jumps to WELLDILUTION and becomes a FenleLinDouble keyed MFI.
                // BEADNAME jumps through WELLNAME and WELLADDR to OPERATOR and becomes a
                // FenleLinString keyed BEADNAME.
                case FenleLinKeyID.MFI: goto case FenleLinKeyID.WELLDILUTION;
                case FenleLinKeyID.COUNT: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.BEADNAME: goto case FenleLinKeyID.WELLNAME;
                case FenleLinKeyID.BEADIDX: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.WELLNAME: goto case FenleLinKeyID.WELLADDR;
                case FenleLinKeyID.WELLTYPE: goto case FenleLinKeyID.WELLID;
                case FenleLinKeyID.WELLID: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.WELLADDR: goto case FenleLinKeyID.OPERATOR;
                case FenleLinKeyID.WELLDILUTION:
                    // The cast below unboxes, so value must be a boxed double. Passing an int such
                    // as 1 for WELLDILUTION throws InvalidCastException, which is why callers pass
                    // literals like 1.0 and 0.0; null gives 0.0.
                    double dVal = 0;
                    if (value != null)
                        dVal = (double)value;
                    c = (Component)new FenleLinDouble(dVal, key);
                    break;
                case FenleLinKeyID.PRONAME:
                    // A value that is not a string throws on the cast; null gives an empty string.
                    // The same holds for every string case below.
                    string prname = string.Empty;
                    if (value != null)
                        prname = (string)value;
                    c = (Component)new FenleLinString(prname, key);
                    break;
                case FenleLinKeyID.PLATEROWS: goto case FenleLinKeyID.LINKGRPID;
                case FenleLinKeyID.PLATECOLS: goto case FenleLinKeyID.LINKGRPID;
                case FenleLinKeyID.PLATENAME:
                    string ptname = string.Empty;
                    if (value != null)
                        ptname = (string)value;
                    c = (Component)new FenleLinString(ptname, key);
                    break;
                case FenleLinKeyID.PLATETYPE: goto case FenleLinKeyID.LINKGRPID;
                case FenleLinKeyID.RUNDATE: goto case FenleLinKeyID.OPERATOR;
                case FenleLinKeyID.RUNTIME: goto case FenleLinKeyID.OPERATOR;
                case FenleLinKeyID.ANLYDATE: goto case FenleLinKeyID.OPERATOR;
                case FenleLinKeyID.ANLYTIME: goto case FenleLinKeyID.OPERATOR;
                case FenleLinKeyID.OPERATOR:
                    string sVal = string.Empty;
                    if (value != null)
                        sVal = (string)value;
                    c = (Component)new FenleLinString(sVal, key);
                    break;
                case FenleLinKeyID.LXVERSION: goto case FenleLinKeyID.LXHWSN;
                case FenleLinKeyID.LXHWSN:
                    string vVal = string.Empty;
                    if (value != null)
                        vVal = (string)value;
                    c = (Component)new FenleLinString(vVal, key);
                    break;
                case FenleLinKeyID.BKGVALUE: goto case FenleLinKeyID.WELLDILUTION;
                case FenleLinKeyID.GRPTYPEID: goto case FenleLinKeyID.LINKGRPID;
                case FenleLinKeyID.GRPTYPENAME: goto case FenleLinKeyID.GRPNAME;
                case FenleLinKeyID.GRPNAME:
                    string gVal = string.Empty;
                    if (value != null)
                        gVal = (string)value;
                    c = (Component)new FenleLinString(gVal, key);
                    break;
                case FenleLinKeyID.GRPID: goto case FenleLinKeyID.LINKGRPID;
                case FenleLinKeyID.LINKGRPID: goto case FenleLinKeyID.IGNOREBEAD;
                case FenleLinKeyID.BKGTYPE: goto case FenleLinKeyID.IGNOREBEAD;
                case FenleLinKeyID.SHOWTHRESHOLD: goto case FenleLinKeyID.IGNOREBEAD;
                case FenleLinKeyID.THRESHOLDTYPE: goto case FenleLinKeyID.THRESHOLDOP;
                case FenleLinKeyID.THRESHOLDOP:
                    string subVal = string.Empty;
                    if (value != null)
                        subVal = (string)value;
                    c = (Component)new FenleLinString(subVal, key);
                    break;
                case FenleLinKeyID.THRESHOLDVAL: goto case FenleLinKeyID.WELLDILUTION;
                case FenleLinKeyID.IGNOREBEAD: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.IMPORTFILE:
                    string fVal = string.Empty;
                    if (value != null)
                        fVal = (string)value;
                    c = (Component)new FenleLinString(fVal, key);
                    break;
                case FenleLinKeyID.MFISTDEV: goto case FenleLinKeyID.WELLDILUTION;
                case FenleLinKeyID.WELLROW: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.WELLCOL: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.MFIAVG: goto case FenleLinKeyID.WELLDILUTION;
                case FenleLinKeyID.OUTLIERBS:
                    // Same unboxing rule as the double case: value must be a boxed int, and null
                    // gives 0.
                    int ival = 0;
                    if (value != null)
                        ival = (int)value;
                    c = (Component)new FenleLinInt(ival, key);
                    break;
                // Keys with no case give a null result, which Build then leaves unattached.
                default:
                    break;
            }
            return c;
        }
        /// <summary>
        /// Creates the node for pkey and attaches it when both parent and the new node are
        /// non-null. OBJECTSET and OBJECTARRAY are generic: the new node takes skey as its key.
        /// Every other container key is stored as pkey itself and skey is ignored. So
        /// Build(WELLATTR, OBJECTSET, well, null) and Build(OBJECTSET, WELLATTR, well, null) both
        /// give an object set keyed WELLATTR. Leaf keys go to BuildComponent together with value.
        /// </summary>
        public override Component Build(int pkey, int skey, Component parent, object value)
        {
            Component c = null;
            FenleLinKeyID id = (FenleLinKeyID)pkey;

            switch (id)
            {
                case FenleLinKeyID.OBJECTSET: 
                    c = new FenleLinObjectSet(skey);
                    break;
                case FenleLinKeyID.PLATE:
                    c = (Component)new FenleLinPlate(pkey);
                    break;
                case FenleLinKeyID.WELL: 
                    c = (Component)new FenleLinWell(pkey);
                    break;
                case FenleLinKeyID.BEADSET: 
                    c = (Component)new FenleLinBeadSet(pkey);
                    break;
                case FenleLinKeyID.BEADINFO: 
                    c = (Component)new FenleLinBeadInfo(pkey);
                    break;
                // WELLARRAY, BEADINFOARRAY, GRPTYPEARRAY, BEADSETARRAY, GRPARRAY and WELLIDARRAY
                // all become object arrays keyed by pkey.
                case FenleLinKeyID.WELLARRAY: goto case FenleLinKeyID.BEADINFOARRAY;
                case FenleLinKeyID.BEADINFOARRAY: goto case FenleLinKeyID.GRPTYPEARRAY;
                case FenleLinKeyID.GRPTYPEARRAY: 
                    c = (Component)new FenleLinObjectArray(pkey);
                    break;
                // PLATEATTR, PLATEPREFERENCE, WELLATTR, GRPTYPEATTR, GRP and GRPATTR all become
                // object sets keyed by pkey.
                case FenleLinKeyID.PLATEATTR:goto case FenleLinKeyID.WELLATTR;
                case FenleLinKeyID.PLATEPREFERENCE: goto case FenleLinKeyID.WELLATTR;
                case FenleLinKeyID.WELLATTR: goto case FenleLinKeyID.GRPTYPEATTR;
                case FenleLinKeyID.BEADSETARRAY: 
                    c = (Component)new FenleLinObjectArray(pkey);
                    break;
                case FenleLinKeyID.GRPTYPEATTR: goto case FenleLinKeyID.GRPATTR;
                case FenleLinKeyID.GRPARRAY: goto case FenleLinKeyID.WELLIDARRAY;
                case FenleLinKeyID.GRP: goto case FenleLinKeyID.GRPATTR;
                case FenleLinKeyID.GRPATTR:
                    c = (Component)new FenleLinObjectSet(pkey);
                    break;
                case FenleLinKeyID.WELLIDARRAY:
                    c = (Component)new FenleLinObjectArray(pkey);
                    break;
                // Every leaf key ends at OUTLIERBS and is delegated to BuildComponent with value;
                // skey plays no part for leaves.
                case FenleLinKeyID.PLATENAME: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.PLATETYPE: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.RUNDATE: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.RUNTIME: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.ANLYDATE: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.ANLYTIME: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.OPERATOR: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.LXVERSION: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.LXHWSN: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.BKGVALUE: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.GRPTYPEID: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.GRPTYPENAME: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.GRPNAME: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.GRPID: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.LINKGRPID: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.BKGTYPE: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.SHOWTHRESHOLD: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.THRESHOLDTYPE: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.THRESHOLDOP: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.THRESHOLDVAL: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.IGNOREBEAD: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.IMPORTFILE: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.MFI: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.COUNT: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.BEADNAME: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.BEADIDX: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.WELLNAME: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.WELLTYPE: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.WELLID: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.WELLADDR: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.WELLDILUTION: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.PRONAME: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.PLATEROWS: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.PLATECOLS: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.MFISTDEV: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.WELLROW: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.WELLCOL: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.MFIAVG: goto case FenleLinKeyID.OUTLIERBS;
                case FenleLinKeyID.OUTLIERBS: 
                    c = BuildComponent(pkey, value);
                    break;
                case FenleLinKeyID.OBJECTARRAY:
                    c = new FenleLinObjectArray(skey);
                    break;

                default:
                    break;
            }
            // Callers that pass a parent get the node already linked. With a null parent, as from
            // BuildRoot, the node stays free-standing.
            if (parent != null && c != null)
                AttachComponent(parent, c);
            return c;
        }
        /// <summary>
        /// Replaces m_root with a fresh unattached node, so any tree built earlier is no longer
        /// reachable through GetRoot.
        /// </summary>
        public override void BuildRoot(int pkey, int skey)
        {
            m_root = Build(pkey, skey, null, null);
        }
        #endregion
        #region Plate builder convenience methods
        /// <summary>
        /// build an empty 96-well plate.
        /// </summary>
        public virtual bool BuildEmptyPlate()
        {
            // Starts a new tree, which discards the previous root. The plate gets three empty
            // arrays keyed via skey (wells, bead info, group types) and an attribute set keyed
            // PLATEATTR.
            BuildRoot((int)FenleLinKeyID.PLATE, -1);
            Component parent = GetRoot();

            Component wells = Build((int)FenleLinKeyID.OBJECTARRAY, (int)FenleLinKeyID.WELLARRAY, parent, null);
            Component beads = Build((int)FenleLinKeyID.OBJECTARRAY, (int)FenleLinKeyID.BEADINFOARRAY, parent, null);
            Component groups = Build((int)FenleLinKeyID.OBJECTARRAY, (int)FenleLinKeyID.GRPTYPEARRAY, parent, null);
            Component objset = Build((int)FenleLinKeyID.OBJECTSET, (int)FenleLinKeyID.PLATEATTR, parent, null);

            // Build returns null only for keys it does not handle. If that happens here, the
            // method stops with the nodes built so far still hanging under m_root.
            if (beads == null || wells == null || objset == null || groups == null)
                return false;

            Component uc = null;
            string empty = "";
            // 8 × 12 = 96 is recorded only in the PLATEROWS and PLATECOLS leaves; no well nodes
            // are created here, so the well array stays empty.
            int rows = 8;
            int cols = 12;

            AttachComponent(objset, BuildComponent((int)FenleLinKeyID.PLATENAME, empty));
            AttachComponent(objset, BuildComponent((int)FenleLinKeyID.PRONAME, empty));
            // PLATETYPE, PLATEROWS and PLATECOLS are int leaves, so these values must stay ints; a
            // double would fail the unboxing cast.
            AttachComponent(objset, BuildComponent((int)FenleLinKeyID.PLATETYPE, 0));
            AttachComponent(objset, BuildComponent((int)FenleLinKeyID.PLATEROWS, rows));
            AttachComponent(objset, BuildComponent((int)FenleLinKeyID.PLATECOLS, cols));
            AttachComponent(objset, BuildComponent((int)FenleLinKeyID.LXVERSION, empty));
            AttachComponent(objset, BuildComponent((int)FenleLinKeyID.LXHWSN, empty));
            AttachComponent(objset, BuildComponent((int)FenleLinKeyID.RUNDATE, empty));
            AttachComponent(objset, BuildComponent((int)FenleLinKeyID.RUNTIME, empty));
            AttachComponent(objset, BuildComponent((int)FenleLinKeyID.ANLYDATE, empty));
            AttachComponent(objset, BuildComponent((int)FenleLinKeyID.ANLYTIME, empty));
            AttachComponent(objset, BuildComponent((int)FenleLinKeyID.OPERATOR, empty));
            AttachComponent(objset, BuildComponent((int)FenleLinKeyID.IMPORTFILE, empty));

            // The preference set is nested inside the attribute set, not placed directly under the
            // plate root, because Build attaches it to objset.
            uc = Build((int)FenleLinKeyID.OBJECTSET, (int)FenleLinKeyID.PLATEPREFERENCE, objset, null);
            AttachComponent(uc, BuildComponent((int)FenleLinKeyID.BKGTYPE, 0));
            AttachComponent(uc, BuildComponent((int)FenleLinKeyID.SHOWTHRESHOLD, 0));
            // Defaults: threshold type string MFI, operator string <, and value 0.0, a double as
            // THRESHOLDVAL requires; BKGTYPE and SHOWTHRESHOLD start at int 0.
            AttachComponent(uc, BuildComponent((int)FenleLinKeyID.THRESHOLDTYPE, "MFI"));
            AttachComponent(uc, BuildComponent((int)FenleLinKeyID.THRESHOLDOP, "<"));
            AttachComponent(uc, BuildComponent((int)FenleLinKeyID.THRESHOLDVAL, 0.0));

            return true;
        }
        /// <summary>
        /// build a new bead.
        /// </summary>
        public virtual Component BuildBeadinfo(Component parent)
        {
            // Bead index starts at -1 and the ignore flag is stored as int 0 or 1, matching how
            // FenleLinBeadInfo reads it.
            Component bead = Build((int)FenleLinKeyID.BEADINFO, -1, parent, null);

            // BKGVALUE must be given as 0.0 because it unboxes to double. These four leaves are
            // exactly the ones the FenleLinBeadInfo properties look up.
            AttachComponent(bead, BuildComponent((int)FenleLinKeyID.BEADNAME, ""));
            AttachComponent(bead, BuildComponent((int)FenleLinKeyID.BEADIDX, -1));
            AttachComponent(bead, BuildComponent((int)FenleLinKeyID.BKGVALUE, 0.0));
            AttachComponent(bead, BuildComponent((int)FenleLinKeyID.IGNOREBEAD, 0));

            return bead;
        }
        /// <summary>
        /// build a new well.
        /// </summary>
        public virtual Component BuildWell(Component parent)
        {
            // The well node is keyed WELL, and skey -1 is ignored. Its attributes go in a WELLATTR
            // object set and its bead sets in a BEADSETARRAY array, both attached to the well.
            Component well = Build((int)FenleLinKeyID.WELL, -1, parent, null);
            Component attr = Build((int)FenleLinKeyID.WELLATTR, (int)FenleLinKeyID.OBJECTSET, well, null);
            Component files = Build((int)FenleLinKeyID.OBJECTARRAY, (int)FenleLinKeyID.BEADSETARRAY, well, null);
            string empty = "";

            AttachComponent(attr, BuildComponent((int)FenleLinKeyID.WELLID, 0));
            AttachComponent(attr, BuildComponent((int)FenleLinKeyID.WELLNAME, empty));
            AttachComponent(attr, BuildComponent((int)FenleLinKeyID.WELLADDR, empty));
            AttachComponent(attr, BuildComponent((int)FenleLinKeyID.WELLTYPE, 0));
            // Dilution defaults to 1.0 and must be a double. GRPID starts at -1, below the ids
            // BuildAGroup assigns, which count up from 0.
            AttachComponent(attr, BuildComponent((int)FenleLinKeyID.WELLDILUTION, 1.0));
            AttachComponent(attr, BuildComponent((int)FenleLinKeyID.WELLROW, 0));
            AttachComponent(attr, BuildComponent((int)FenleLinKeyID.WELLCOL, 0));
            AttachComponent(attr, BuildComponent((int)FenleLinKeyID.GRPID, -1));

            return well;
        }
        /// <summary>
        /// build a new bead set.
        /// </summary>
        public virtual Component BuildBeadset(Component parent)
        {
            Component s = Build((int)FenleLinKeyID.BEADSET, -1, parent, null);

            // MFI, MFIAVG and MFISTDEV are double leaves and COUNT and OUTLIERBS are int leaves,
            // hence the mix of 0.0 and 0 literals.
            AttachComponent(s, BuildComponent((int)FenleLinKeyID.MFI, 0.0));
            AttachComponent(s, BuildComponent((int)FenleLinKeyID.COUNT, 0));
            AttachComponent(s, BuildComponent((int)FenleLinKeyID.OUTLIERBS, 0));
            AttachComponent(s, BuildComponent((int)FenleLinKeyID.MFIAVG, 0.0));
            AttachComponent(s, BuildComponent((int)FenleLinKeyID.MFISTDEV, 0.0));

            return s;
        }
        /// <summary>
        /// Appends a new group to the GRPARRAY of the group type keyed grpTypeKey. Its id is one
        /// more than the GRPID of the last group in that array, or 0 when the array is empty, so
        /// ids follow the last entry, not the largest. Its name is the type's GRPTYPENAME plus id +
        /// 1 as three digits: an empty array gives id 0 and stem001, and a last id of 4 gives id 5
        /// and stem006. The group type and its GRPARRAY must exist, because their lookups are used
        /// without a null check.
        /// </summary>
        public virtual Component BuildAGroup(FenleLinPlate plate, int grpTypeKey)
        {
            Component gpType = plate.GroupTypeArray.GetChildByKey(grpTypeKey);
            Component gpArray = gpType.GetChildByKey((int)FenleLinKeyID.GRPARRAY);
            int nSize = gpArray.GetSize();
            int lastId = -1;

            if (nSize == 0)
                lastId = 0;
            else
            {
                Component lastGrp = gpArray.GetChild(nSize - 1).GetChildByKey((int)FenleLinKeyID.GRPID);
                // The GRPID leaf is read back through ToString and int.Parse; a value that is not
                // numeric throws FormatException.
                lastId = int.Parse(((Leaf)lastGrp).Value.ToString()) + 1;
            }
            string nameStem = ((Leaf)gpType.GetChildByKey((int)FenleLinKeyID.GRPTYPENAME)).Value.ToString();
            int append = lastId + 1;
            string grpname = nameStem + append.ToString("000");
            //guarantee group name is unique.
            while (FenleLinUtilsStatic.IsGrpNameUnique(plate, grpname) == false)
                grpname += "-d";

            // The group is an object set keyed GRP inside gpArray. It holds a GRPATTR set with the
            // id, name and LINKGRPID 0, plus an empty WELLIDARRAY.
            Component grp = Build((int)FenleLinKeyID.GRP, (int)FenleLinKeyID.GRPATTR, gpArray, null);
            Component objset = Build((int)FenleLinKeyID.GRPATTR, (int)FenleLinKeyID.OBJECTSET, grp, null);
            Component wellObjset = Build((int)FenleLinKeyID.WELLIDARRAY, (int)FenleLinKeyID.OBJECTARRAY, grp, null);

            AttachComponent(objset, BuildComponent((int)FenleLinKeyID.GRPID, lastId));
            AttachComponent(objset, BuildComponent((int)FenleLinKeyID.GRPNAME, grpname));
            AttachComponent(objset, BuildComponent((int)FenleLinKeyID.LINKGRPID, 0));

            return grp;
        }
        #endregion
    }
    /// <summary>
    /// Wrapper for the BeadInfo object set. I know it's ugly but they are use alot
    /// and it would get messy to create separate classes for all of them 
    /// particularly in evaluations.
    /// </summary>
    public class FenleLinBeadInfo : FenleLinObjectSet
    {
        protected FenleLinBeadInfo() : base() { }
        public FenleLinBeadInfo(int key)
            : base(key)
        { 
        }

        #region methods
        /// <summary>
        /// Returns the bead name, or an empty string when the BEADNAME leaf cannot be read.
        /// </summary>
        public override string ToString()
        {
            return this.BeadName;
        }
        #endregion

        #region properties
        /// <summary>
        /// Bead name
        /// </summary>
        public string BeadName
        {
            get
            {
                // Each accessor looks up its leaf by key. Any exception, such as a missing child
                // or a failed cast, is written to debug output, and the getter returns a fallback:
                // an empty string here, -1 for BeadId, 0.0 for BkgValue and false for IgnoreBead.
                try
                {
                    Component c = GetChildByKey((int)FenleLinKeyID.BEADNAME);
                    return ((Leaf)c).Value.ToString();
                }
                catch (System.Exception ex) { System.Diagnostics.Debug.WriteLine(ex.Message); }
                return "";
            }
            set
            {
                try
                {
                    // Setters swallow failures the same way, so writing to a bead that lacks the
                    // leaf silently does nothing. The value is stored exactly as given.
                    Component c = GetChildByKey((int)FenleLinKeyID.BEADNAME);
                    ((Leaf)c).Value = value;
                }
                catch (System.Exception ex) { System.Diagnostics.Debug.WriteLine(ex.Message); }
            }
        }
        /// <summary>
        /// Bead id
        /// </summary>
        public int BeadId
        {
            get
            {
                try
                {
                    Component c = GetChildByKey((int)FenleLinKeyID.BEADIDX);
                    return System.Convert.ToInt32(((Leaf)c).Value);
                }
                catch (System.Exception ex) { System.Diagnostics.Debug.WriteLine(ex.Message); }
                return -1;
            }
            set
            {
                try
                {
                    // Stores a boxed int, the same type BuildComponent uses for BEADIDX.
                    Component c = GetChildByKey((int)FenleLinKeyID.BEADIDX);
                    ((Leaf)c).Value = value;
                }
                catch (System.Exception ex) { System.Diagnostics.Debug.WriteLine(ex.Message); }
            }
        }
        /// <summary>
        /// Background value
        /// </summary>
        public double BkgValue
        {
            get
            {
                try
                {
                    Component c = GetChildByKey((int)FenleLinKeyID.BKGVALUE);
                    return System.Convert.ToDouble(((Leaf)c).Value);
                }
                catch (System.Exception ex) { System.Diagnostics.Debug.WriteLine(ex.Message); }
                return 0.0;
            }
            set
            {
                try
                {
                    // Stores a boxed double, matching the FenleLinDouble leaf that BuildComponent
                    // makes for BKGVALUE.
                    Component c = GetChildByKey((int)FenleLinKeyID.BKGVALUE);
                    ((Leaf)c).Value = value;
                }
                catch (System.Exception ex) { System.Diagnostics.Debug.WriteLine(ex.Message); }
            }
        }
        /// <summary>
        /// Ignore bead boolean property
        /// </summary>
        public bool IgnoreBead
        {
            get
            {
                try
                {
                    Component c = GetChildByKey((int)FenleLinKeyID.IGNOREBEAD);
                    // Convert.ToInt32 accepts any numeric leaf value, and every non-zero value
                    // reads as true.
                    int val = System.Convert.ToInt32(((Leaf)c).Value);
                    return (val != 0) ? true : false;
                }
                catch (System.Exception ex) { System.Diagnostics.Debug.WriteLine(ex.Message); }
                return false;
            }
            set
            {
                try
                {
                    Component c = GetChildByKey((int)FenleLinKeyID.IGNOREBEAD);
                    ((Leaf)c).Value = (value == false) ? 0 : 1;
                }
                catch (System.Exception ex) { System.Diagnostics.Debug.WriteLine(ex.Message); }
            }
        }
        #endregion
    }
    /// <summary>
    /// Reads a tree whose root key is given from XML. The builder creates the root, and the
    /// matching element plus the builder are then handed to the root's Load.
    /// </summary>
    public class FenleLinXmlLoader : CMDLoader
    {
        #region attributes
        /// <summary>
        /// Key of the root node; it is also mapped to the XML tag name searched for.
        /// </summary>
        private int m_rootkey;
        /// <summary>
        /// Either supplied by the constructor or loaded from m_fname on the first BuildObject call,
        /// then reused on later calls.
        /// </summary>
        XmlDocument m_xmldoc;
        #endregion

        #region methods
        private FenleLinXmlLoader()
            : base()
        { 
            
        }
        public FenleLinXmlLoader(string name, CMDBuilder builder, int rootKey)
            : base(name, builder)
        {
            m_rootkey = rootKey;
        }
        /// <summary>
        /// Takes an already parsed document, so BuildObject skips file loading; the name given to
        /// the base is empty.
        /// </summary>
        public FenleLinXmlLoader(XmlDocument xmldoc, CMDBuilder builder, int rootKey)
            : base(string.Empty, builder)
        {
            m_rootkey = rootKey;
            m_xmldoc = xmldoc;
        }

        /// <summary>
        /// Returns false only when an exception is thrown while loading or building, and the
        /// exception text goes to debug output. If no element has the root tag, the XmlNodeList
        /// indexer gives null, nothing is built, and the result is still true.
        /// </summary>
        public override bool BuildObject()
        {
            try
            {
                if(m_xmldoc == null)
                {
                    m_xmldoc = new XmlDocument();
                    // With no resolver, external resources that the file references, such as DTDs
                    // or external entities, are not fetched during Load.
                    m_xmldoc.XmlResolver = null;
                    m_xmldoc.Load(m_fname);
                }
                FenleLinUtils utils = new FenleLinUtils();
                string rootNode = utils.KeyToNode(m_rootkey);
                // Only the first element with this tag name, in document order, is used.
                XmlNode rootElem = m_xmldoc.GetElementsByTagName(rootNode)[0];
                if (rootElem != null)
                {
                    // BuildRoot replaces any previous root in the builder, so the loaded tree
                    // becomes what GetRoot returns.
                    m_builder.BuildRoot(m_rootkey, -1);
                    Component root = m_builder.GetRoot();
                    root.Load(rootElem, root, m_builder);
                }   
            }
            catch(System.Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
                return false;
            }
            return true;
        }
        #endregion

        #region properties

        #endregion
    }

    /// <summary>
    /// For average/cv calculations.
    /// </summary>
    public class FenleLinAvgCVCalc
    {
        bool m_calcType;
        /// <summary>
        /// Values accumulate across AddValues calls and nothing here clears them, so each Calculate
        /// covers every value added so far.
        /// </summary>
        List<double> m_values = new List<double>();
        /// <summary>
        /// When true, the default, AddValues drops values that fail IsValidDouble.
        /// </summary>
        bool m_excludeNaN = true;
        double m_avg;
        double m_std;
        double m_cv;

        public FenleLinAvgCVCalc()
        {
        }

        /// <summary>
        /// Passing false keeps every value, including ones that IsValidDouble would reject.
        /// </summary>
        public FenleLinAvgCVCalc(bool excludeNaN)      
        {
            m_excludeNaN = excludeNaN;
        }
        /// <summary>
        /// When m_calcType is false, runs CalculateValues; the results are then read from Avg, Stdv
        /// and CV.
        /// </summary>
        public bool Calculate()
        {
            bool retVal = false;
            if (m_calcType == false)
                retVal = CalculateValues();
            return retVal;
        }
        public int AddValues(double val)
        {
            // Returns how many values are held after the call, so an excluded value leaves the
            // count unchanged.
            if (m_excludeNaN == false || FenleLinUtilsStatic.IsValidDouble(val) == true)
                m_values.Add(val);
            return m_values.Count;
        }

        public double Avg
        {
            get { return m_avg; }
        }
        public double Stdv
        {
            get { return m_std; }
        }
        public double CV
        {
            get { return m_cv; }
        }
        /// <summary>
        /// Computes the mean of all values (0 when there are none), then the sample standard
        /// deviation using n - 1, then the CV as a percentage of the mean.
        /// </summary>
        protected bool CalculateValues()
        {
            bool retVal = false;
            double avg = 0;
            double stdv = 0;
            double cv = 0;

            double nsum = 0;
            double nsqsum = 0;
            double val;

            int nCount = m_values.Count;
            foreach (double v in m_values)
            {
                val = System.Convert.ToDouble(v);
                nsum += val;
            }
            if (nCount > 0)
                avg = nsum / (double)nCount;

            foreach (double v in m_values)
            {
                val = System.Convert.ToDouble(v);
                val = System.Math.Abs(val - avg);
                val = System.Math.Pow(val, 2);
                nsqsum += val;
            }
            // With fewer than two values the standard deviation stays 0. When the sum of squares
            // is below 1, the variance is scaled by 100 and its root divided by 10, which equals
            // the plain root. Example: 1.0 and 1.2 give mean 1.1, squared deviations of 0.01 each,
            // sum 0.02, scaled 2, root 1.414, and standard deviation 0.1414, the same as √0.02.
            if (nCount - 1 > 0)
            {
                double temp = System.Math.Abs(0);
                if (nsqsum < 1.0)
                    temp = System.Math.Abs((100d * nsqsum) / (nCount - 1));
                else
                    temp = System.Math.Abs(nsqsum / (nCount - 1));
                double ssq = System.Math.Pow(temp, 0.5);
                if (nsqsum < 1.0)
                    stdv = ssq / 10;
                else
                    stdv = ssq;
            }
            // A mean near zero gives CV 0 instead of a division by it. Otherwise CV = 100 × stdv /
            // mean, for example 100 × 0.1414 / 1.1 ≈ 12.86, and a negative mean gives a negative
            // CV.
            if (FenleLinUtilsStatic.IsAlmostEqual(avg, 0.0) == true)
                cv = 0;
            else
                cv = (100.0d * stdv) / avg;

            m_avg = avg;
            m_std = stdv;
            m_cv = cv;

            return retVal;
        }
    }
}
