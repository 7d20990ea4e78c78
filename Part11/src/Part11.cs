using System;
using System.Collections;
using System.ComponentModel; 
using System.Windows.Forms;
using log4net; 
using DevExpress.XtraBars;
using System.Security.Cryptography;
using System.Security.Principal;

namespace Part11
{
    /// <summary>
    /// Defines the command types.
    /// </summary>
    public enum FenleLinCmd : int
    {
        /// <summary>
        /// Start a new instance of the application (no data is load).
        /// </summary>
        Start,
        /// <summary>
        /// Exit the application.
        /// </summary>
        Exit,
        /// <summary>
        /// User logon the application.
        /// </summary>
        Logon,
        /// <summary>
        /// User logoff the application.
        /// </summary>
        Logoff,
        /// <summary>
        /// Debug message.
        /// </summary>
        Debug,
        /// <summary>
        /// Warning message.
        /// </summary>
        Warn,
        /// <summary>
        /// Error message.
        /// </summary>
        Error,
        /// <summary>
        /// Fatal error message.
        /// </summary>
        Fatal,	
        /// <summary>
        /// User account modified.
        /// </summary>
        Management, 
        /// <summary>
        /// Open the project file.
        /// </summary>
        OpenData,
        /// <summary>
        /// Open log file. The log file is the equipment-based file(*.raw) which
        /// contains the raw data.
        /// </summary>
        OpenLog,
        /// <summary>
        /// Save project file.
        /// </summary>
        SaveProject,
        /// <summary>
        /// Save report file.
        /// </summary>
        SaveReport,
        /// <summary>
        /// Operation: Calculate
        /// </summary>
        Calculate,
        /// <summary>
        /// Operation: Print Analysis
        /// </summary>
        PrintAnalysis,
        /// <summary>
        /// Operation: Print DataTable
        /// </summary>
        PrintDataTable,
        /// <summary>
        /// Operation: Print Chart
        /// </summary>
        PrintChart,
        /// <summary>
        /// Operation: Print Report
        /// </summary>
        PrintReport,
        /// <summary>
        /// Operation: TempSave
        /// </summary>
        TempSave,
        /// <summary>
        /// Operation: TempDelete
        /// </summary>
        TempDelete,
        /// <summary>
        /// Operation: TempImport
        /// </summary>
        TempImport,
        /// <summary>
        /// Operation: TempExport
        /// </summary>
        TempExport,
        /// <summary>
        /// OverWrite temporary file.
        /// </summary>
        TempOverwrite,

        // The names the products and controls use for the commands above. They come after the
        // commands, so a command's own name is the first one declared for its value.
        /// <summary>
        /// Save the plate (project) file.
        /// </summary>
        FenleLinSave = SaveProject,
        Save = SaveProject,
        /// <summary>
        /// Calculate, curve fitting, recalculation.
        /// </summary>
        cmdCalculate = Calculate,
        cmCalculate = Calculate,
        APPLY_CURVE_FITTING = Calculate,
        FENLELIN_DATA_BESTFIT = Calculate,
        AccessRecalc = Calculate,
        /// <summary>
        /// Print (preview) the data table.
        /// </summary>
        FENLELIN_DATA_PRINT = PrintDataTable,
        cmdDataPreview = PrintDataTable,
        /// <summary>
        /// Print (preview) the standard curve chart.
        /// </summary>
        FENLELIN_STD_PRINT = PrintChart,
        cmdCurvePreview = PrintChart,
        /// <summary>
        /// Print the EC/IC analysis of the toolbox.
        /// </summary>
        CDRFT_Print = PrintAnalysis,
        /// <summary>
        /// Export (or copy) a chart or a data table to a file: a report file.
        /// </summary>
        CMLXCMD_CHART_EXPORT = SaveReport,
        CMLXCMD_TABLE_EXPORT = SaveReport,
        EXPORT_GRAPH = SaveReport,
        EXPORT_DATATABLE = SaveReport,
        ExportGraph = SaveReport,
        ExportData = SaveReport,
        EXPORT_DATA = SaveReport,
        fenlelinBeadSetSave = SaveReport,
        CHART_COPY = SaveReport,
        D_CHART_COPY = SaveReport
    }
 
    namespace Log {
        /// <summary>
        /// Defines Log Record.
        /// </summary> 
        public class LogRecord: IEditableObject
        {
            /// <summary>
            /// One audit entry. It implements IEditableObject so a bound grid can begin, cancel and
            /// end edits on it.
            /// </summary>
            private bool m_Signed = false; 
            private string m_UserID = string.Empty;
            /// <summary>
            /// Defaults to construction time. The parsing constructor also falls back to the
            /// current time.
            /// </summary>
            private DateTime m_TimeStamp = DateTime.Now;
            private string m_Application = string.Empty;
            private string m_Level = string.Empty;
            private string m_RawFileName = string.Empty;
            private string m_ProFileName = string.Empty;
            private string m_Message = string.Empty;
            private string m_Comment = string.Empty;
            private LogRecords m_Records;

            public LogRecord()
            {
            }
            /// <summary>
            /// Builds a record from stored text fields and marks it committed, so a later
            /// CancelEdit keeps it in its list.
            /// </summary>
            public LogRecord(string _UserID, string _TimeStamp, string _Application, string _Level, string _RawFile, string _FileName,
                                   string _Message, bool _Signed, string _Comment)
            {
                m_UserID = _UserID;
                // TryParse follows the current culture, so the same text can parse differently
                // under other regional settings. A malformed timestamp becomes the current time.
                if (!DateTime.TryParse(_TimeStamp, out m_TimeStamp))
                {
                    m_TimeStamp = DateTime.Now;
                }
                m_Application = _Application;
                m_Level = _Level;
                m_RawFileName = _RawFile;
                m_ProFileName = _FileName;
                m_Message = _Message;
                m_Comment = _Comment;
                m_Signed = _Signed;
                committed = true;
            }

            /// <summary>
            /// Links the record to its owning list so change notices reach that list's subscribers.
            /// It also marks the record committed.
            /// </summary>
            public void SetRecords(LogRecords records)
            {
                m_Records = records;
                committed = true;
            }

            internal void SetOwner(LogRecords records)
            {
                m_Records = records;
            }

            /// <summary>
            /// Raises ItemChanged on the owning list at this record's position. It does nothing
            /// while the record has no list.
            /// </summary>
            void OnListChanged()
            {
                if (m_Records == null)
                    return;
                int index = m_Records.IndexOf(this);

                m_Records.OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
            }

            /// <summary>
            /// Shows the record by its timestamp in the current culture's format.
            /// </summary>
            public override string ToString()
            {
                return TimeStamp.ToString();
            }

            public DateTime TimeStamp
            {
                get { return this.m_TimeStamp; }
                set
                {
                    this.m_TimeStamp = value;
                }
            }
            /// <summary>
            /// Application, FileName and Comment are read-only and get their values only from the
            /// constructor.
            /// </summary>
            public string Application
            {
                get { return this.m_Application; }
            }
            public string Level
            {
                get { return this.m_Level; }
                set
                {
                    this.m_Level = value;
                }
            }
            public string RawFileName
            {
                get { return this.m_RawFileName; }
                set
                {
                    this.m_RawFileName = value;
                }
            }
            public string FileName
            {
                get { return this.m_ProFileName; }
            } 
            public string UserID
            {
                get { return this.m_UserID; }
                set
                {
                    this.m_UserID = value;
                }
            }
            public string Message
            {
                get { return this.m_Message; }
                set
                {
                    this.m_Message = value;
                }
            }
            public string Comment
            {
                get { return this.m_Comment; }
            }
            public bool Signed
            {
                get { return m_Signed; }
                set
                {
                    m_Signed = value;
                }
            }
             
            public void Assign(LogRecord rec)
            { 

            }

            LogRecord m_RecordCache;
            /// <summary>
            /// Created on first use by BeginEdit and reused for later edits.
            /// </summary>
            private LogRecord RecordCache
            {
                get
                {
                    if (m_RecordCache == null)
                        m_RecordCache = new LogRecord();

                    return m_RecordCache;
                }
            }

            /// <summary>
            /// committed is false for records made by the parameterless constructor, such as rows
            /// from AddNew, until EndEdit or SetRecords runs.
            /// </summary>
            bool committed;
            bool editing;
            #region IEditableObject Members

            public void BeginEdit()
            {
                editing = true;
                RecordCache.Assign(this);
            }

            /// <summary>
            /// An uncommitted record, such as a new grid row that is abandoned, is removed from its
            /// owning list. m_Records must be set for that step. A record in edit is then restored
            /// from the cache.
            /// </summary>
            public void CancelEdit()
            {
                if (!committed)
                {
                    m_Records.Remove(this);
                }
                if (editing)
                {
                    Assign(RecordCache);
                }
            }

            /// <summary>
            /// After this, CancelEdit no longer removes the record from its list.
            /// </summary>
            public void EndEdit()
            {
                committed = true;
                editing = false;
            }
            #endregion
        }

        /// <summary>
        /// A typed list of audit records that a grid can bind to. Sorting, indexes and property
        /// search are not supported, and those members throw NotSupportedException.
        /// </summary>
        public class LogRecords : CollectionBase, IBindingList
        {
            public int Add(LogRecord record)
            {
                return List.Add(record);
            }

            /// <summary>
            /// Returns 0 if any record matches on time, user, level, message and signed state,
            /// otherwise -1. The result is not the position. Application, file names and comment
            /// are not compared.
            /// </summary>
            public int Find(LogRecord record)
            {
                foreach (LogRecord r in List)
                {
                    if (r.TimeStamp.Equals(record.TimeStamp) &&
                        r.UserID.Equals(record.UserID) &&
                        r.Level.Equals(record.Level) &&
                        r.Message.Equals(record.Message) &&
                        r.Signed.Equals(record.Signed))
                    {
                        return 0;
                    }
                }
                return -1;
            }

            /// <summary>
            /// Returns 0 if any record has this exact, case-sensitive user ID, otherwise -1.
            /// </summary>
            public int Find(string UserID)
            {
                foreach (LogRecord r in List)
                {
                    if (r.UserID.Equals(UserID))
                    {
                        return 0;
                    }
                }

                return -1;
            }

            public void Remove(LogRecord record)
            {
                List.Remove(record);
            }

            /// <summary>
            /// Read-only. Records are added through Add or AddNew.
            /// </summary>
            public LogRecord this[int idx]
            {
                get { return (LogRecord)List[idx]; }
            }

            public int IndexOf(LogRecord record)
            {
                return List.IndexOf(record);
            }

            #region IBindingList Members

            /// <summary>
            /// Appends a blank record for a new grid row. It is linked to this list and stays
            /// uncommitted until EndEdit.
            /// </summary>
            public object AddNew()
            {
                LogRecord rec = new LogRecord();
               
                List.Add(rec);
                rec.SetOwner(this);
                return rec;
            }
             
            /// <summary>
            /// Reported as false, so bound views treat the rows as not editable.
            /// </summary>
            public bool AllowEdit
            {
                get { return false; }
            }

            public bool AllowNew
            {
                get { return true; }
            }

            public bool AllowRemove
            {
                get { return true; }
            }

            /// <summary>
            /// Kept in a field so OnListChanged can raise the event on behalf of the records.
            /// </summary>
            private ListChangedEventHandler listChangedHandler;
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
            /// Internal so that owned records can report item changes.
            /// </summary>
            internal void OnListChanged(ListChangedEventArgs args)
            {
                if (listChangedHandler != null)
                    listChangedHandler(this, args);
            }

            /// <summary>
            /// Only calls the base. The ListChanged notice is raised once the removal completes.
            /// </summary>
            protected override void OnRemove(int index, object value)
            {
                base.OnRemove(index, value);
            }

            protected override void OnRemoveComplete(int index, object value)
            {
                base.OnRemoveComplete(index, value);
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
            }

            protected override void OnInsertComplete(int index, object value)
            {
                base.OnInsertComplete(index, value);
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
            }

            protected override void OnClearComplete()
            {
                base.OnClearComplete();
                OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
            }

            public void AddIndex(PropertyDescriptor pd)
            {
                throw new NotSupportedException();
            }

            public void ApplySort(PropertyDescriptor pd, ListSortDirection dir)
            {
                throw new NotSupportedException();
            }

            public int Find(PropertyDescriptor property, object key)
            {
                throw new NotSupportedException();
            }

            public bool IsSorted
            {
                get { return false; }
            }

            public void RemoveIndex(PropertyDescriptor pd)
            {
                throw new NotSupportedException();
            }

            public void RemoveSort()
            {
                throw new NotSupportedException();
            }

            public ListSortDirection SortDirection
            {
                get { throw new NotSupportedException(); }
            }

            public PropertyDescriptor SortProperty
            {
                get { throw new NotSupportedException(); }
            }

            /// <summary>
            /// ItemChanged is sent from LogRecord; inserts, removals and clears are sent by this list.
            /// </summary>
            public bool SupportsChangeNotification
            {
                get { return true; }
            }

            public bool SupportsSearching
            {
                get { return false; }
            }

            public bool SupportsSorting
            {
                get { return false; }
            }
            #endregion
        }
    } 
}
