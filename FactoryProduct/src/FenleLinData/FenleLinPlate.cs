using System;

namespace FactoryProduct.FenleLinData
{
    /// <summary>
    /// A plate is a composite object holding sub-arrays of objects.
    /// - Index 0 = Well array
    /// - Index 1 = Bead Info
    /// - Index 2 = Group type array
    /// The plate header holds the plate information.
    /// </summary>
    public class FenleLinPlate : FenleLinObjectSet
    {
        #region Protect constructor

        protected FenleLinPlate()
            : base()
        { }

        public FenleLinPlate(int key)
            : base(key)
        { }

        #endregion

        #region Private fields
        private Boolean m_dirty;
        #endregion

        #region Properties

        public Boolean Dirty
        {
            get
            {
                return m_dirty;
            }
            set
            {
                m_dirty = value;
            }
        }

        /// <summary>
        /// Search the well associated with the specified wid 
        /// </summary>
        /// <param name="wid">The well id used to search the well.</param>
        /// <returns>A found well or null if no match found.</returns>
        public Component GetWell(int wid)
        {
            // Any exception during the search, such as a well without a header, makes GetWell
            // return null instead of throwing. A null return therefore also covers a malformed
            // well array.
            try
            {
                Component wacomp = GetChildByKey(FenleLinKeys.CML_WELL_ARRAY);
                int wsiz = wacomp.GetSize();

                // This is a linear scan by header id, so the cost grows with the number of wells.
                for (int i = 0; i < wsiz; i++)
                {
                    Component curwptr = wacomp.GetChild(i);

                    Component idptr = curwptr.GetChildByKey(FenleLinKeys.CML_HEADER).GetChildByKey(FenleLinKeys.CML_WID);

                    int id = Convert.ToInt32((idptr as Leaf).Value);
                    // The first well with a matching id wins if several wells share one.
                    if (id == wid)
                    {
                        return curwptr;
                    }
                }
            }
            catch (Exception)
            { }

            return null;

        }

        /// <summary>
        /// This property is to get the bead info array from the plate object. 
        /// It will be faster to access the bead info array through this property.
        /// </summary>
        public Component BeadInfoArray
        {
            get
            {
                // The fixed index is tried first for speed. The search by key is used only when
                // the child at that index has a different key.
                Component ptr = GetChild(FenleLinKeys.CML_BEAD_INFO_ARRAY_IDX);
                // Check if the key matches the bead info array.  
                // If not, then searches the child by the key.
                if (ptr.GetKey() != FenleLinKeys.CML_BEAD_INFO_ARRAY)
                {
                    ptr = GetChildByKey(FenleLinKeys.CML_BEAD_INFO_ARRAY);
                }

                return ptr;
            }
        }

        /// <summary>
        /// This property is to get the well array from the plate object.
        /// </summary>
        public Component WellArray
        {
            get
            {
                Component ptr = GetChild(FenleLinKeys.CML_WELL_ARRAY_IDX);
                // Check if the key matches the well array.  
                // If not, then searches the child by the key.
                if (ptr.GetKey() != FenleLinKeys.CML_WELL_ARRAY)
                {
                    ptr = GetChildByKey(FenleLinKeys.CML_WELL_ARRAY);
                }

                return ptr;
            }
        }

        /// <summary>
        /// This property is to get group info array from the plate object.
        /// </summary>
        public Component GroupTypeArray
        {
            get
            {
                Component ptr = GetChild(FenleLinKeys.CML_GROUP_TYPE_ARRAY_IDX);
                // Check if the key matches the group type array.  
                // If not, then searches the child by the key.
                if (ptr.GetKey() != FenleLinKeys.CML_GROUP_TYPE_ARRAY)
                {
                    ptr = GetChildByKey(FenleLinKeys.CML_GROUP_TYPE_ARRAY);
                }

                return ptr;
            }
        }

        /// <summary>
        /// RowsCount is to get/set the row count.
        /// </summary>
        public int RowsCount
        {
            get
            {
                try
                {
                    // Rows are stored as header key 31. Any failure to read them returns 0, which
                    // makes the bounds check in ExpandDestinationWellList reject every well.
                    Component rowptr = this.GetChildByKey(FenleLinKeys.CML_PLATE_HEADER).GetChildByKey(31);

                    int rows = Convert.ToInt32((rowptr as Leaf).Value);

                    return rows;
                }
                catch
                {
                    return 0;
                }
            }

            set
            {
                try
                {
                    Component rowptr = this.GetChildByKey(FenleLinKeys.CML_PLATE_HEADER).GetChildByKey(31);

                    (rowptr as Leaf).Value = value;
                }
                catch
                { }
            }
        }

        /// <summary>
        /// ColsCount is to get/set the column count.
        /// </summary>
        public int ColsCount
        {
            get
            {
                try
                {
                    Component colptr = this.GetChildByKey(FenleLinKeys.CML_PLATE_HEADER).GetChildByKey(32);

                    int cols = Convert.ToInt32((colptr as Leaf).Value);

                    return cols;
                }
                catch
                {
                    return 0;
                }
            }

            set
            {
                try
                {
                    Component colptr = this.GetChildByKey(FenleLinKeys.CML_PLATE_HEADER).GetChildByKey(32);

                    (colptr as Leaf).Value = value;
                }
                catch
                { }
            }
        }

        public FenleLinPlateType PlateType
        {
            get
            {
                try
                {
                    Component colptr = this.GetChildByKey(FenleLinKeys.CML_PLATE_HEADER).GetChildByKey(35);

                    // Any nonzero value is read as ptZBCalibration; a missing header defaults to
                    // ptNormal.
                    FenleLinPlateType ptype = ((Convert.ToInt32((colptr as Leaf).Value) == 0) ? 
                        FenleLinPlateType.ptNormal : FenleLinPlateType.ptZBCalibration);

                    return ptype;
                }
                catch
                {
                    return FenleLinPlateType.ptNormal;
                }

            }

            set
            {
                try
                {
                    Component colptr = this.GetChildByKey(FenleLinKeys.CML_PLATE_HEADER).GetChildByKey(35);

                    (colptr as Leaf).Value = Convert.ToInt32(value);
                }
                catch
                { }
            }
        }


        public string PlateName
        {
            get
            {
                try
                {
                    // Key 34 is looked up directly on the plate, while ProcessHeader writes the
                    // name under the plate header.
                    Component colptr = this.GetChildByKey(34);
                    return (colptr as Leaf).Value.ToString();
                }
                catch
                {
                    return string.Empty;
                }
            }

            set
            {
                try
                {
                    Component colptr = this.GetChildByKey(34);

                    (colptr as Leaf).Value = value;
                }
                catch
                { }
            }
        }
        #endregion

    }
}
