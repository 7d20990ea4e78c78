/*
 * Holds an editable list of analytes, each a name and a color, that WinForms data binding such as
 * a DevExpress grid can edit through IBindingList. A record checks each new name or color against
 * the other records in its owning list and reports accepted changes back through the list's
 * OnListChanged, which raises both ListChanged and OnModified. Rows follow the IEditableObject
 * cycle: AddNew creates an uncommitted row, BeginEdit takes a snapshot, CancelEdit restores it and
 * drops uncommitted rows, and EndEdit commits. Removals raise OnRemoved before the item leaves the
 * list and ItemDeleted after it has gone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace MasterPlexPlus_UIControls
{
    /// <summary>
    /// One analyte row. It keeps a back-reference to its owning list so that it can check sibling
    /// records and raise change notifications.
    /// </summary>
    public class CSMLxAnalyteRecord : IEditableObject
    {
        public event EditingStart OnEditingStart;
        
        String m_AnalyteName;
        Color m_Color;
        CSMLxAnalyteRecords m_Records;
        /// <summary>
        /// Internal so that the owning list's AddNew can reset it after using the committing
        /// constructor.
        /// </summary>
        internal bool committed;
        bool editing;
        /// <summary>
        /// Snapshot of the name and color taken at BeginEdit. It is created lazily and reused
        /// across edits.
        /// </summary>
        CSMLxAnalyteRecord m_RecordCache;

        /// <summary>
        /// Leaves m_Records null, so neither Validate overload checks for duplicates and
        /// OnListChanged does nothing. RecordCache relies on this.
        /// </summary>
        public CSMLxAnalyteRecord()
        {
            m_AnalyteName = "";   //default values when created in the grid
            m_Color = Color.Empty;
        }

        public CSMLxAnalyteRecord(CSMLxAnalyteRecords records)
        {
            m_Records = records;
            committed = false;  //This is a new object and we haven't hit EndEdit
        }

        public CSMLxAnalyteRecord(CSMLxAnalyteRecords records, String name, Color color)
        {
            m_Records = records;
            m_AnalyteName = name;
            m_Color = color;
            committed = true;  //We've specified the name and color
        }

        /// <summary>
        /// Reports this record's own position as ItemChanged, which also drives the list's
        /// OnModified event. A record with no owning list raises nothing.
        /// </summary>
        private void OnListChanged()
        {
            if (m_Records == null)
                return;

            int idx = m_Records.IndexOf(this);
            m_Records.OnListChanged(new ListChangedEventArgs
            (ListChangedType.ItemChanged, idx));
        }

        /// <summary>
        /// A name longer than 100 characters shows a warning and is rejected. A name that any
        /// record in the list already uses, this one included, is rejected without a message.
        /// </summary>
        private bool Validate(string anlyName)
        {
            if (anlyName.Length > 100)
            {
                XtraMessageBox.Show("Please make sure the analyte name is less than 100 characters long.", "Warning!", MessageBoxButtons.OK);
                return false;
            }
          if (m_Records == null || m_Records.Count <= 0)
             return true;
             foreach (CSMLxAnalyteRecord record in m_Records)
          {
             if (record.AnalyteName.Equals(anlyName))
                return false;
          }
          return true;
        }

        /// <summary>
        /// Rejects any color already held by a record in the list, including this one. Setting a
        /// record's current color again is therefore ignored.
        /// </summary>
        private bool Validate(Color anlyColor)
        {
            if (m_Records == null || m_Records.Count <= 0)
                return true;

            foreach (CSMLxAnalyteRecord record in m_Records)
            {
                if(record.Color.Equals(anlyColor))
                    return false;
            }
            return true;
        }

        #region Public properties
        public String AnalyteName
        {
            get { return m_AnalyteName; }
            set
            {
                // A blank or whitespace-only name is ignored and keeps the old value. The value is
                // stored untrimmed, so "A " and "A" count as different names.
                if ( !value.Trim().Equals("") && Validate(value))
                {
                    m_AnalyteName = value;
                    OnListChanged();
                }
            }
        }
        public Color Color
        {
            get { return m_Color; }
            set
            {
                if (Validate(value))
                {
                    m_Color = value;
                    OnListChanged();
                }
            }
        }

        #endregion

        #region IEditableObject members
        /// <summary>
        /// Copies through the validating setters rather than the fields. Any value the target's
        /// list would reject is therefore skipped.
        /// </summary>
        public void Assign(CSMLxAnalyteRecord rec)
        {
            this.AnalyteName = rec.AnalyteName;
            this.Color = rec.Color;
        }

        /// <summary>
        /// The cache record has no owning list, so copying into it at BeginEdit only applies the
        /// length and blank-name checks.
        /// </summary>
        private CSMLxAnalyteRecord RecordCache
        {
            get
            {
                if (m_RecordCache == null)
                    m_RecordCache = new CSMLxAnalyteRecord();
                return m_RecordCache;
            }
        }

        public void BeginEdit()
        {
            // The snapshot is taken only on the first BeginEdit of an edit. Later calls before
            // EndEdit or CancelEdit keep the original values to restore.
            if (!editing)
                RecordCache.Assign(this);
            editing = true;

            // Fire the editing start event
            if (OnEditingStart != null)
                OnEditingStart(this, this);
        }

        public void CancelEdit()
        {
            // The row was never committed, so it is taken out of the list. That goes through
            // CollectionBase, so OnRemoved and ItemDeleted are raised.
            if (!committed) //then we've added a blank
                ((IList)m_Records).Remove(this);

            if (editing)
            {
                // Restores the snapshot through the setters. A restored name or color that another
                // record now uses is kept unchanged.
                this.Assign(RecordCache);
                editing = false;
            }

        }
        /// <summary>
        /// Marks the row as committed, so a later CancelEdit no longer removes it. The snapshot
        /// object stays for the next BeginEdit.
        /// </summary>
        public void EndEdit()
        {
            committed = true;
            editing = false;
        }
        #endregion
    }

    /// <summary>
    /// Keeps the analyte records in CollectionBase's inner list. CollectionBase's hooks are turned
    /// into IBindingList change notifications.
    /// </summary>
    public class CSMLxAnalyteRecords :
        CollectionBase,
        IBindingList
    {
        #region Private Members
        /// <summary>
        /// Backing delegate for the explicit ListChanged accessors. Records reach it through the
        /// internal OnListChanged.
        /// </summary>
        ListChangedEventHandler listChangedHandler;
        #endregion

        #region Public Events
        public event AnalyteRemoved OnRemoved;
        public event AnalyteModified OnModified;
        #endregion

        #region Public Methods
        public int Add(CSMLxAnalyteRecord record)
        {
            return List.Add(record);
        }
        /// <summary>
        /// Scans in list order and, for each record, tests the name before the color. For example,
        /// if the first record shares only the color and the second shares the name, the result is
        /// 1. It returns -1 when nothing matches.
        /// </summary>
        public int Find(CSMLxAnalyteRecord record)
        {
            foreach (CSMLxAnalyteRecord rec in List)
            {
                if (rec.AnalyteName.Equals(record.AnalyteName))
                    return 0;
                if (rec.Color.Equals(record.Color))
                    return 1;
            }
            return -1; //no match return default value min val
        }
        #endregion

        #region Public Properties
        public CSMLxAnalyteRecord this[int idx]
        {
            get
            {
                return (CSMLxAnalyteRecord)List[idx];
            }
        }
        public int IndexOf(CSMLxAnalyteRecord record)
        {
            return List.IndexOf(record);
        }
        #endregion

        #region IBindingList Implementation

        /// <summary>
        /// New rows get a placeholder name from the current count, so a list of 3 entries yields
        /// "Analyte 3", and they always start blue. They stay uncommitted until EndEdit, so a
        /// CancelEdit removes the row.
        /// </summary>
        public object AddNew()
        {
            CSMLxAnalyteRecord rec =
                new CSMLxAnalyteRecord(this,
                "Analyte " + Count, Color.Blue);
            // The three-argument constructor marks rows as committed, so this resets the flag.
            // Otherwise CancelEdit would keep the placeholder row.
            rec.committed = false;

            // Adding through List runs OnInsertComplete, which raises ItemAdded before the row is
            // returned to the binding source.
            List.Add(rec);
            return rec;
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
                return true; //editing is supported;
            }
        }

        public bool AllowNew
        {
            get
            {
                return true;  //new rows support
            }
        }
        public bool AllowRemove
        {
            get
            {
                return true; //removing support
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

        /// <summary>
        /// Sends every change to ListChanged subscribers. OnModified fires only for ItemChanged,
        /// using the record found at NewIndex.
        /// </summary>
        internal void OnListChanged(ListChangedEventArgs args)
        {
            if (listChangedHandler != null)
                listChangedHandler(this, args);

            // Fire ValueModified event 
            if (OnModified != null)
            {
                switch (args.ListChangedType)
                {
                    case ListChangedType.ItemChanged:
                        // Looks the record up by index, so NewIndex must point at a current item.
                        OnModified(this, (CSMLxAnalyteRecord)List[args.NewIndex]);
                        break;
                    default:
                        break;
                }
            }
        }

        // Fire appropriate event when Remove occurs. 
        protected override void OnRemove(int index, Object value)
        {
            if (OnRemoved != null)
            {
                OnRemoved(this, (CSMLxAnalyteRecord)value);
            }
            base.OnRemove(index, value);
        }

        // Fire appropriate event on successful Remove. 
        protected override void OnRemoveComplete(int index, Object value)
        {
            OnListChanged(new
            ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        }

        // Fire appropriate event on successful Add. 
        protected override void OnInsertComplete(int index, Object value)
        {
            OnListChanged(new
            ListChangedEventArgs(ListChangedType.ItemAdded, index));
        }

        // Fire appropriate event on successful Clear. 
        protected override void OnClearComplete()
        {
            OnListChanged(new
            ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        // Fire appropriate event on successful Set. 
        protected override void OnSetComplete(int index, Object oldValue, Object newValue)
        {
            OnListChanged(new
            ListChangedEventArgs(ListChangedType.ItemChanged, index));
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

        /// <summary>
        /// True because every add, remove, clear, set and record property change goes through
        /// OnListChanged.
        /// </summary>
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
