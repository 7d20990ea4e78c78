namespace MasterPlexPlus_UIControls
{
    ///<summary>
    /// This class have the following role
    /// 1- it is the entity class that contains the pattern file atributes
    /// 2- it has settable properties by may classes to modify these atributes
    /// </summary>
    public class ImportVars
    {
        private string m_RegExp;

        //this string is either "GRID" or "ENUM"
        private string m_Ptype;

        //created, for "GRID" is: tab or comma
        // while for "ENUM" : COMMA , TAB or SPACE
        private string m_Delimiter;

        // The pattern of start pos for grid wells data:
        //  "Number of col","Number of row"
        // used in: 
        //  *GetOutputDataOfGridData
        //  *CheckGridDim
        private string m_StartPos;

        // ending point of ENUM files
        private int m_EndRowLine;

        // starting point of ENUM files
        private int m_StartRowLine;

        // ending column number of the file
        private int m_EndColLine;

        private int m_WellColIdx;

        private int m_IntensityColIdx;

        // maximum numbers of rows is used to define also
        // the new dimensions of the updated data file
        private int m_maxRows;
        // maximum numbers of cols is used to define also
        // the new dimensions of the updated data file
        private int m_maxCols;

        // sample name colunmn index - default -1
        private int m_SampleNameColIdx;


        #region Propeties

        public string RegExp
        {
            get { return m_RegExp; }
            set { this.m_RegExp = value; }
        }

        public string PatternType
        {
            get { return m_Ptype; }
            set { this.m_Ptype = value; }
        }

        /// <summary>
        /// The delimiter used in each line of the text file
        /// </summary>
        public string Delimiter
        {
            get { return m_Delimiter; }
            set { this.m_Delimiter = value; }
        }

        public string StartPos
        {
            get { return m_StartPos; }
            set { this.m_StartPos = value; }
        }

        public int EndRowLine
        {
            get { return m_EndRowLine; }
            set { this.m_EndRowLine = value; }
        }

        public int StartRowLine
        {
            get { return m_StartRowLine; }
            set { this.m_StartRowLine = value; }
        }

        public int EndColLine
        {
            get { return m_EndColLine; }
            set { this.m_EndColLine = value; }
        }

        public int WellColIdx
        {
            get { return m_WellColIdx; }
            set { this.m_WellColIdx = value; }
        }

        public int IntensityColIdx
        {
            get { return m_IntensityColIdx; }
            set { this.m_IntensityColIdx = value; }
        }

        public int MaxRows
        {
            get { return m_maxRows; }
            set { this.m_maxRows = value; }
        }

        public int MaxCols
        {
            get { return m_maxCols; }
            set { this.m_maxCols = value; }
        }

        public int SampleNameColIdx
        {
            get { return m_SampleNameColIdx; }
            set { this.m_SampleNameColIdx = value; }
        }


        #endregion

        // default constructor
        public ImportVars()
        {
            m_RegExp    = "";
            m_Ptype     = "";
            m_Delimiter = "";
            m_StartPos  = "";
            // Defaults to a 96-well plate, 8 rows by 12 columns. CheckGridDim can enlarge it in
            // 8x12 steps.
            m_maxCols   = 12;
            m_maxRows   = 8;
            m_SampleNameColIdx = -1;
            m_EndRowLine        = -1;
            m_StartRowLine      = -1;
            m_EndColLine        = -1;
            m_WellColIdx        = -1;
            m_IntensityColIdx   = -1;
        }
    }
}
