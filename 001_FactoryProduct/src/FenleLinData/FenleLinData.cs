using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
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

        private ApplicationClass app;
        private Workbook workBook;
        private Worksheet workSheet;

        public FenleLinXlsHelper()
        {
            m_cellstrs      = null;
            m_maxRowsIndx   = 0;
            m_maxColsIndx   = 0;

            app = null;
            workBook = null;
            workSheet = null;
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
                app         = new ApplicationClass();
                // Opens the workbook read-only.
                workBook    = app.Workbooks.Open(inputFile, 0, true, 5, "", "", true, XlPlatform.xlWindows, "\t", false, false, 0, true, 1, 0);
                workSheet   = (Worksheet)workBook.Sheets[index];

                Microsoft.Office.Interop.Excel.Range range = workSheet.UsedRange;
                // A multi-cell used range returns a one-based two-dimensional object array.
                System.Array values = (Array)range.get_Value(XlRangeValueDataType.xlRangeValueDefault);

                // The bounds are stored as highest indexes, so a 10x5 range gives 9 and 4.
                m_maxRowsIndx = values.GetLength(0) - 1;
                m_maxColsIndx = values.GetLength(1) - 1;

                m_cellstrs = new string[this.MaxRowIndex + 1, this.MaxColIndex + 1];

                for (int i = 1; i <= m_maxRowsIndx + 1; ++i)
                {
                    for (int j = 1; j <= m_maxColsIndx + 1; ++j)
                    {
                        Object value = values.GetValue(i, j);
                        if (value != null)
                        {
                            m_cellstrs[i - 1, j - 1] = value.ToString();
                        }
                        else
                        {
                            m_cellstrs[i - 1, j - 1] = null;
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
            finally
            {
                // Releases Excel on both success and failure so that no Excel process stays
                // running.
                if (workBook != null) workBook.Close(null, null, null);
                
                if (app != null)
                {
                    app.Workbooks.Close();
                    app.Quit();
                    
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                    if (workSheet != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(workSheet);
                    if (workBook != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(workBook);

                    workSheet   = null;
                    workBook    = null;
                    app         = null;
                }

                // Forces a collection so that released COM wrappers are finalized.
                System.GC.Collect();
            }

            return rt;
        }

        public string[,] Cells      { get { return m_cellstrs;  } }
        public int MaxRowIndex      { get { return m_maxRowsIndx; } }
        public int MaxColIndex      { get { return m_maxColsIndx; } }
        
    }
}
