using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using ExcelDataReader;
using FactoryProduct;

namespace FactoryProduct.FenleLinData
{
   /// <summary>
   /// FenleLinObjectSet class
   /// This class is a special Composite which does not 
   /// be directly converted into XML format. The client code
   /// does not need the path to which the FenleLinObjectSet object
   /// contains. Note that the leaf component within this class
   /// has an unique ID. Because this property can not be
   /// reflected in XML file.
   /// </summary>
    public class FenleLinObjectSet : Composite
    {
        protected FenleLinObjectSet() { }
        public FenleLinObjectSet(int key) : base(key) { }
    }

    /// <summary>
    /// FenleLinObjectArray class
    /// This class is similar to the FenleLinObjectSet.
    /// The difference is that the loaded data composed of
    /// this type of composite must have same order as the
    /// XML schema. So it can not be load by difference order.
    /// </summary>
    public class FenleLinObjectArray : Composite
    {
        protected FenleLinObjectArray() { }
        public FenleLinObjectArray(int key) : base(key) { }
    }

    /// <summary>
    /// FenleLinXlsHelper class
    /// The class defined here is the helper to get the data from
    /// plate files.
    /// </summary>
    public class FenleLinXlsHelper
    {
        /// <summary>
        /// Cell text is zero-based, while Excel's value array is one-based; an empty cell is stored
        /// as null.
        /// </summary>
        private string[,]                       m_cellstrs;
        private int                             m_maxRowsIndx;
        private int                             m_maxColsIndx;


        public FenleLinXlsHelper()
        {
            m_cellstrs      = null;
            m_maxRowsIndx   = 0;
            m_maxColsIndx   = 0;
        }

        public bool LoadWorksheet(String inputFile, int index)
        {
            // Excel sheet indexes start at 1, so a zero-based index is shifted here.
            ++index;

            // A relative path is taken from the application startup folder, not the current
            // directory.
            if (! Path.IsPathRooted(inputFile))
            {
                inputFile = System.Windows.Forms.Application.StartupPath + "\\" + inputFile;

            }

            bool rt = true;

            try
            {
                // The workbook is read with ExcelDataReader (.xls and .xlsx), read-only.
                using (FileStream stream = File.Open(inputFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
                {
                    for (int sheet = 1; sheet < index; ++sheet)
                    {
                        if (!reader.NextResult())
                            throw new IndexOutOfRangeException();
                    }

                    List<object[]> values = new List<object[]>();
                    int cols = 0;
                    while (reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        for (int j = 0; j < row.Length; ++j)
                            row[j] = reader.GetValue(j);
                        values.Add(row);
                        cols = Math.Max(cols, row.Length);
                    }

                    // The bounds are stored as highest indexes, so a 10x5 range gives 9 and 4.
                    m_maxRowsIndx = values.Count - 1;
                    m_maxColsIndx = cols - 1;

                    m_cellstrs = new string[this.MaxRowIndex + 1, this.MaxColIndex + 1];

                    for (int i = 0; i <= m_maxRowsIndx; ++i)
                    {
                        for (int j = 0; j < values[i].Length; ++j)
                        {
                            Object value = values[i][j];
                            m_cellstrs[i, j] = (value != null) ? value.ToString() : null;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any failure is reported as this one message and the original exception is lost,
                // so the false return value is never reached.
                rt = false;
                throw new Exception("Please make sure Microsoft Excel is installed in the computer. ");
            }

            return rt;
        }

        public string[,] Cells      { get { return m_cellstrs;  } }
        public int MaxRowIndex      { get { return m_maxRowsIndx; } }
        public int MaxColIndex      { get { return m_maxColsIndx; } }
        
    }
}
