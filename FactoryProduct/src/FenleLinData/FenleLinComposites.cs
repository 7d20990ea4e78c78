using System;
using System.Xml.XPath;

namespace FactoryProduct.FenleLinData
{
    // The builder uses the fuller copy of this class (FenleLinData.cs, FenleLinXmlLoader.cs or
    // FenleLinWell.cs); this older copy stays out of the build.
#if FENLELIN_OLD_COMPOSITES
    /// <summary>
    /// This class represents a container to store a set of LxObjects.
    /// </summary>
    public class FenleLinObjectSet : Composite 
    {
        #region Constructor

        public FenleLinObjectSet()
            : base()
        { }

        public FenleLinObjectSet(int key)
            : base(key)
        { }
        #endregion

        #region Public methods for composites

        public override Component Clone(CMDBuilder builder)
        {
            // A clone is built deeply through the builder, one child at a time. A failure at any
            // depth throws instead of returning a partial copy.
            if (builder == null)
            {
                throw (new Exception("Null builder error for cloning method."));
            }

            FenleLinObjectSet wset = builder.Build(this.GetKey(), -1, null, null) as FenleLinObjectSet;

            if (wset == null)
            {
                // The builder must return a FenleLinObjectSet for this key; any other type counts as a
                // failure.
                throw (new Exception("Failed to build an object with key = " + this.GetKey().ToString()));
            }

            int chidsiz = this.GetSize();
            for (int i = 0; i < chidsiz; i++)
            {
                Component ptr = this.GetChild(i);
                // Children are cloned too, so a cloned beadset gets its own copy of its bead-info
                // child. CloneWell swaps that copy back for the destination plate's shared one.
                Component cloned = ptr.Clone(builder);
                if (cloned == null)
                {
                    // The message reports the parent's key, not the key of the child that failed.
                    throw (new Exception("Failed to build an object with key = " + this.GetKey().ToString()));
                }

                wset.AddChild(cloned);
            }

            return wset;
        }

        #endregion
    }
#endif

    /// <summary>
    /// This class represents a bead information array
    /// </summary>
    public class FenleLinBeadInfoArray : FenleLinObjectSet
    {
        public FenleLinBeadInfoArray()
            : base()
        { }

        public FenleLinBeadInfoArray(int key)
            : base(key)
        { }
    }

    // The builder uses the fuller copy of this class (FenleLinData.cs, FenleLinXmlLoader.cs or
    // FenleLinWell.cs); this older copy stays out of the build.
#if FENLELIN_OLD_COMPOSITES
    /// <summary>
    /// This class represents a bead information object
    /// </summary>
    public class FenleLinBeadInfo : FenleLinObjectSet
    {
        public FenleLinBeadInfo()
            : base()
        { }

        /// <summary>
        /// Reading the name of a bead info without a header returns an empty string. Setting it
        /// then throws.
        /// </summary>
        public string BeadName
        {
            get 
            {
                try
                {
                    Component ptr = GetChildByKey(FenleLinKeys.CML_BEAD_INFO_HEADER);
                    ptr = ptr.GetChildByKey(FenleLinKeys.CML_REGION_NAME);

                    return (ptr as Leaf).Value.ToString();
                }
                catch
                {
                    return string.Empty;
                }
            }

            set
            {
                Component ptr = GetChildByKey(FenleLinKeys.CML_BEAD_INFO_HEADER);
                ptr = ptr.GetChildByKey(FenleLinKeys.CML_REGION_NAME);

                (ptr as Leaf).Value = value;
            }
        }

        /// <summary>
        /// Reading a missing or unparseable id returns 0, which cannot be told apart from a real id
        /// of 0.
        /// </summary>
        public int BeadId
        {
            get
            {
                try
                {
                    Component ptr = GetChildByKey(FenleLinKeys.CML_BEAD_INFO_HEADER);
                    ptr = ptr.GetChildByKey(FenleLinKeys.CML_BEAD_ID);

                    return Convert.ToInt32((ptr as Leaf).Value);
                }
                catch
                {
                    return 0;
                }
            }

            set
            {
                Component ptr = GetChildByKey(FenleLinKeys.CML_BEAD_INFO_HEADER);
                ptr = ptr.GetChildByKey(FenleLinKeys.CML_BEAD_ID);

                (ptr as Leaf).Value = value;
            }
        }

        public double BkgValue
        {
            get
            {
                double bkg = 0;
                try
                {
                    Component ptr = GetChildByKey(FenleLinKeys.CML_BACKGROUND);
                    // The background value is child 1 of the background node, and any failure
                    // gives 0, so a bead info without a background subtracts nothing.
                    Leaf lptr = ptr.GetChild(1) as Leaf;
                    bkg = Convert.ToDouble(lptr.Value);
                }
                catch (Exception)
                {
                    bkg = 0;
                }

                return bkg;
            }
        }

        public double Median
        {
            get
            {
                double bkg = 0;
                try
                {
                    // Choose the median value to display
                    Component ptr = GetChildByKey(FenleLinKeys.CML_BACKGROUND);
                    // The median is child 2 of the same background node, and also falls back to 0
                    // on failure.
                    Leaf lptr = ptr.GetChild(2) as Leaf;
                    bkg = Convert.ToDouble(lptr.Value);
                }
                catch (Exception)
                {
                    bkg = 0;
                }

                return bkg;
            }
        }
    }
#endif

    /// <summary>
    /// This class represents a group information array
    /// </summary>
    public class FenleLinGroupInfoArray : FenleLinObjectSet
    {
        public FenleLinGroupInfoArray()
            : base()
        { }
    }

    /// <summary>
    /// This class is a well array
    /// </summary>
    public class FenleLinWellArray : FenleLinObjectSet
    {
        public FenleLinWellArray()
            : base()
        { }

        public FenleLinWellArray(int key)
            : base(key)
        { }
    }

    // The builder uses the fuller copy of this class (FenleLinData.cs, FenleLinXmlLoader.cs or
    // FenleLinWell.cs); this older copy stays out of the build.
#if FENLELIN_OLD_COMPOSITES
    /// <summary>
    /// A well is an array of beadsets.  Key 10 is beadset array.
    /// </summary>
    public class FenleLinWell : FenleLinObjectSet
    {
        public FenleLinWell()
        { }

        /// <summary>
        /// The well's getters return -1 when a header field is missing; the setters ignore the
        /// failure silently.
        /// </summary>
        public int WellID
        {
            get
            {
                try
                {
                    Component idptr = GetChildByKey(FenleLinKeys.CML_HEADER).GetChildByKey(FenleLinKeys.CML_WID);
                    return Convert.ToInt32((idptr as Leaf).Value);
                }
                catch
                {
                    return -1;
                }
            }
            set
            {
                try
                {
                    Component idptr = GetChildByKey(FenleLinKeys.CML_HEADER).GetChildByKey(FenleLinKeys.CML_WID);
                    (idptr as Leaf).Value = value;
                }
                catch
                { }
            }
        }

        public int Row
        {
            get
            {
                try
                {
                    Component rowptr = GetChildByKey(FenleLinKeys.CML_HEADER).GetChildByKey(FenleLinKeys.CML_ROW);
                    return Convert.ToInt32((rowptr as Leaf).Value);
                }
                catch
                {
                    return -1;
                }
            }
            set
            {
                try
                {
                    Component rowptr = GetChildByKey(FenleLinKeys.CML_HEADER).GetChildByKey(FenleLinKeys.CML_ROW);
                    (rowptr as Leaf).Value = value;
                }
                catch
                { }
            }
        }

        public int Col
        {
            get
            {
                try
                {
                    Component colptr = GetChildByKey(FenleLinKeys.CML_HEADER).GetChildByKey(FenleLinKeys.CML_COL);
                    return Convert.ToInt32((colptr as Leaf).Value);
                }
                catch
                {
                    return -1;
                }
            }
            set
            {
                try
                {
                    Component colptr = GetChildByKey(FenleLinKeys.CML_HEADER).GetChildByKey(FenleLinKeys.CML_COL);
                    (colptr as Leaf).Value = value;
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Unlike the other accessors, Address and Name throw if the header or the field is
        /// missing.
        /// </summary>
        public string Address
        {
            get
            {
                Component addrptr = GetChildByKey(FenleLinKeys.CML_HEADER).GetChildByKey(FenleLinKeys.CML_ADDRR);
                return (addrptr as Leaf).Value.ToString();
            }

            set
            {
                Component addrptr = GetChildByKey(FenleLinKeys.CML_HEADER).GetChildByKey(FenleLinKeys.CML_ADDRR);
                (addrptr as Leaf).Value = value;
            }
        }

        public string Name
        {
            get
            {
                Component headptr = GetChildByKey(FenleLinKeys.CML_HEADER);
                Component nameptr = headptr.GetChildByKey(FenleLinKeys.CML_WELL_NAME);
                return (nameptr as Leaf).Value.ToString();
            }

            set
            {
                Component nameptr = GetChildByKey(FenleLinKeys.CML_HEADER).GetChildByKey(FenleLinKeys.CML_WELL_NAME);
                (nameptr as Leaf).Value = value;
            }
        }

        public int MCount
        {
            get
            {
                try
                {
                    Component ptr = GetChildByKey(FenleLinKeys.CML_HEADER).GetChildByKey(FenleLinKeys.CML_MCOUNT);
                    return Convert.ToInt32((ptr as Leaf).Value);
                }
                catch
                {
                    return -1;
                }
            }
            set
            {
                try
                {
                    Component ptr = GetChildByKey(FenleLinKeys.CML_HEADER).GetChildByKey(FenleLinKeys.CML_MCOUNT);
                    (ptr as Leaf).Value = value;
                }
                catch
                { }
            }
        }

        public double DspFactor
        {
            get
            {
                try
                {
                    Component ptr = GetChildByKey(FenleLinKeys.CML_HEADER).GetChildByKey(FenleLinKeys.CML_DSPFACT);
                    return Convert.ToDouble((ptr as Leaf).Value);
                }
                catch
                {
                    return -1;
                }
            }
            set
            {
                try
                {
                    Component ptr = GetChildByKey(FenleLinKeys.CML_HEADER).GetChildByKey(FenleLinKeys.CML_DSPFACT);
                    (ptr as Leaf).Value = value;
                }
                catch
                { }
            }
        }

        public int Priority
        {
            get
            {
                try
                {
                    Component ptr = GetChildByKey(FenleLinKeys.CML_HEADER).GetChildByKey(FenleLinKeys.CML_PRIORITY);
                    return Convert.ToInt32((ptr as Leaf).Value);
                }
                catch
                {
                    return -1;
                }
            }
            set
            {
                try
                {
                    Component ptr = GetChildByKey(FenleLinKeys.CML_HEADER).GetChildByKey(FenleLinKeys.CML_PRIORITY);
                    (ptr as Leaf).Value = value;
                }
                catch
                { }
            }
        }
    }
#endif

    public class FenleLinBeadset : FenleLinObjectSet
    {
        public FenleLinBeadset()
            : base()
        { }

        public FenleLinBeadset(int key)
            : base(key)
        { }

        /// <summary>
        /// Retrieve bead id from the beadinfo object which is in the beadset object.
        /// </summary>
        public int BeadId
        {
            // A beadset with no linked bead info reports id 0, which cannot be told apart from the
            // bead with id 0.
            get
            {
                try
                {
                    Component bptr = GetChildByKey(FenleLinKeys.CML_BEAD_INFO);  // 19
                    if (bptr == null)
                    {
                        return 0;
                    }

                    Component ptr = bptr.GetChildByKey(FenleLinKeys.CML_BEAD_INFO_HEADER).GetChildByKey(FenleLinKeys.CML_BEAD_ID);
                    if (ptr != null)
                    {
                        return Convert.ToInt32((ptr as Leaf).Value);
                    }
                }
                catch
                {}

                return 0;
            }
        }

        /// <summary>
        /// The subtract value comes from the linked bead-info header; if there is no link, it is 0.
        /// </summary>
        public double Substract
        {
            get
            {
                try
                {
                    Component bptr = GetChildByKey(FenleLinKeys.CML_BEAD_INFO);  // 19
                    if (bptr == null)
                    {
                        return 0;
                    }

                    Component ptr = bptr.GetChildByKey(FenleLinKeys.CML_BEAD_INFO_HEADER).GetChildByKey(FenleLinKeys.CML_SUBTRACT);
                    if (ptr != null)
                    {
                        Leaf lptr = ptr as Leaf;
                        return Convert.ToDouble(lptr.Value);
                    }
                }
                catch
                { }

                return 0;
            }
        }
    }
}
