using System;
using System.Collections;
using System.ComponentModel;

namespace QualityControl
{
    /// <summary>
    /// How a control bead's acceptance range is set. The names are saved in PCTemplate.xml.
    /// </summary>
    public enum Method
    {
        StdDev,     // mean +/- MethodValue x stdev
        CutOff,     // mean +/- MethodValue percent of the mean
        Manual      // Lower and Upper typed in by the user
    }

    /// <summary>
    /// One control bead region: its criteria and the bounds derived from them. A row of the
    /// acceptance criteria grid.
    /// </summary>
    public class ControlBeadRecord
    {
        ControlBeadRecords m_Records;
        String m_Name;
        int m_BeadID;
        Method m_Method;
        double m_MethodValue;
        double m_Lower;
        double m_Upper;
        String m_FailSign;
        double m_FailValue;
        double m_Mean;
        double m_Stdev;

        /// <summary>
        /// beadId is the region's child index in a well's bead set; -1 for a template record.
        /// A new record starts as the criteria editors do: 3 standard deviations, fail below 0.
        /// </summary>
        public ControlBeadRecord(ControlBeadRecords records, String name, int beadId)
        {
            m_Records = records;
            m_Name = name;
            m_BeadID = beadId;
            m_Method = Method.StdDev;
            m_MethodValue = 3;
            m_FailSign = "<";
            m_FailValue = 0;
        }

        #region Public properties
        public String Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
        public int BeadID
        {
            get { return m_BeadID; }
        }
        public double Mean
        {
            get { return m_Mean; }
            set { m_Mean = value; }
        }
        public double Lower
        {
            get { return m_Lower; }
            set { m_Lower = value; }
        }
        public double Upper
        {
            get { return m_Upper; }
            set { m_Upper = value; }
        }
        public double Stdev
        {
            get { return m_Stdev; }
            set { m_Stdev = value; }
        }
        public Method Method
        {
            get { return m_Method; }
            set { m_Method = value; }
        }
        public double MethodValue
        {
            get { return m_MethodValue; }
            set { m_MethodValue = value; }
        }
        public String FailSign
        {
            get { return m_FailSign; }
            set { m_FailSign = value; }
        }
        public double FailValue
        {
            get { return m_FailValue; }
            set { m_FailValue = value; }
        }
        #endregion

        /// <summary>
        /// Copies the name and the criteria of rec; the bead id stays this record's own.
        /// </summary>
        public void Assign(ControlBeadRecord rec)
        {
            this.Name = rec.Name;
            this.Method = rec.Method;
            this.MethodValue = rec.MethodValue;
            this.Lower = rec.Lower;
            this.Upper = rec.Upper;
            this.FailSign = rec.FailSign;
            this.FailValue = rec.FailValue;
            this.Mean = rec.Mean;
            this.Stdev = rec.Stdev;
        }

        /// <summary>
        /// The list boxes show, and the name matcher compares, this text.
        /// </summary>
        public override string ToString()
        {
            return m_Name;
        }
    }

    /// <summary>
    /// The control beads of a QC run, bound to the acceptance criteria grid.
    /// </summary>
    public class ControlBeadRecords :
        CollectionBase,
        IBindingList
    {
        #region Private Members
        ListChangedEventHandler listChangedHandler;
        #endregion

        #region Public Methods
        public int Add(ControlBeadRecord record)
        {
            return List.Add(record);
        }
        public void Remove(ControlBeadRecord record)
        {
            List.Remove(record);
        }
        /// <summary>
        /// The position of this very record in the list, or -1.
        /// </summary>
        public int Find(ControlBeadRecord record)
        {
            return List.IndexOf(record);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Typed, so a grid bound to the list finds the row fields even while it is empty.
        /// </summary>
        public ControlBeadRecord this[int idx]
        {
            get
            {
                return (ControlBeadRecord)List[idx];
            }
        }
        #endregion

        #region IBindingList Implementation

        //Rows come from the bead lists only
        public object AddNew()
        {
            throw new NotSupportedException();
        }

        //Not supporting indexing
        public void AddIndex(PropertyDescriptor pd)
        {
            throw new NotSupportedException();
        }

        //Not supporting sorting
        public void ApplySort(PropertyDescriptor pd, ListSortDirection dir)
        {
            throw new NotSupportedException();
        }

        public bool AllowEdit
        {
            get
            {
                return true;
            }
        }

        public bool AllowNew
        {
            get
            {
                return false;
            }
        }

        public bool AllowRemove
        {
            get
            {
                return true;
            }
        }

        //Not supporting searching
        public int Find(PropertyDescriptor property, object key)
        {
            throw new NotSupportedException();
        }

        public bool IsSorted
        {
            get
            {
                return false;
            }
        }

        public event ListChangedEventHandler ListChanged
        {
            add
            {
                listChangedHandler += value;
            }
            remove
            {
                listChangedHandler -= value;
            }
        }

        internal void OnListChanged(ListChangedEventArgs args)
        {
            if (listChangedHandler != null)
                listChangedHandler(this, args);
        }

        protected override void OnRemoveComplete(int index, Object value)
        {
            OnListChanged(new
            ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        }

        protected override void OnInsertComplete(int index, Object value)
        {
            OnListChanged(new
            ListChangedEventArgs(ListChangedType.ItemAdded, index));
        }

        //Not supporting indexing
        public void RemoveIndex(PropertyDescriptor pd)
        {
            throw new NotSupportedException();
        }

        //Not supporting sorting
        public void RemoveSort()
        {
            throw new NotSupportedException();
        }

        public ListSortDirection SortDirection
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public PropertyDescriptor SortProperty
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public bool SupportsChangeNotification
        {
            get
            {
                return true;
            }
        }

        public bool SupportsSearching
        {
            get
            {
                return false;
            }
        }

        public bool SupportsSorting
        {
            get
            {
                return false;
            }
        }

        #endregion
    }
}
