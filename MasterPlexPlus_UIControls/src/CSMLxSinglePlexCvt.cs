/*
 * Finds which pattern definition describes a well-plate data file and rewrites its per-well values
 * into a single-plex CSV. CheckAutoMode first settles the path to read, exporting .xls or .xlsx
 * files to a temp CSV. CheckDataType then scans INI pattern files and copies into the shared
 * ImportVars the settings of the first one whose RegExp matches the file text and whose fields
 * pass CheckPatternFileForm. For GRID patterns, CheckGridDim may then enlarge the plate size.
 * ProcessCSV seeds one "well=empty" entry per well, fills the entries from either the grid layout
 * or the one-line-per-well (ENUM) layout, and hands the list to CSMLxSinglePlexOutput. SetVars
 * must come first, because these steps read and write that ImportVars.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using FactoryProduct.FenleLinData;
using System.Text.RegularExpressions;

namespace MasterPlexPlus_UIControls
{
    class CSMLxSinglePlexCvt
    {
        /// <summary>
        /// Prefix for the pattern directory; it is joined to "patternfiles" with no separator, so
        /// it needs its own trailing one.
        /// </summary>
        private string m_datapath = "";
        /// <summary>
        /// CSMLxSinglePlexOutput writes to this same name, so an Excel export and the converted
        /// output share one temp file.
        /// </summary>
        private const string OUTPUTFILENAME = "SinglePlex.csv";
        private const string PATTERN_DIRNAME = "patternfiles";
        private const string PATTERN_EXTNAME = "*.INI";
        #region Global constant
        private const string PATTERN_DELI_TAB   = "TAB";
        private const string PATTERN_DELI_COMMA = "COMMA";
        private const string PATTERN_TYPE_GRID  = "GRID";
        private const string PATTERN_TYPE_ENUM  = "ENUM";
        private const string PATTERN_DELI_SPACE = "SPACE";
        #endregion
        /// <summary>
        /// Marks a well that no data line has filled yet; the fill methods only overwrite entries
        /// still holding it, and the output skips them.
        /// </summary>
        private const string EMPTY  = "empty" ;

        #region Constant of patternfile content
        /// <summary>
        /// A pattern file's first line must contain this text, or no key is read from that file.
        /// </summary>
        private const string INI_SECTION_PATTERN        = "PATTERNFILE";
        private const string INI_KEY_TYPE               = "Type";
        private const string INI_KEY_REGEXP             = "RegExp";
        private const string INI_KEY_DELIMITER          = "Delimiter";
        private const string INI_KEY_STARTPOS           = "StartPos";
        private const string INI_KEY_ENDROWLINE         = "EndRowLine";
        private const string INI_KEY_STARTROWLINE       = "StartRowLine";
        private const string INI_KEY_ENDCOLLINE         = "EndColLine";
        private const string INI_KEY_WELLCOLIDX         = "WellColIdx";
        private const string INI_KEY_INTENSITYCOLIDX    = "IntensityColIdx";
        private const string INI_KEY_SAMPLENAMECOL    = "SampleName";

        private const char   POS_DELIMITER              = ',';
        #endregion

        /// <summary>
        /// Null until SetVars; matching, the dimension check, GetRow, GetCol and conversion all
        /// read or change it.
        /// </summary>
        private ImportVars m_Vars ;

        /// <summary>
        /// The file being read: the input itself, the temp CSV exported from Excel, or, after
        /// ConvertToMultiPlexData has written, the output file.
        /// </summary>
        private string m_SCsvFile = "" ;

        /// <summary>
        /// Set to the output path only once a conversion has finished writing.
        /// </summary>
        private string m_MCsvFile = "" ;
        public string SCsvFile
        {
           get { return m_SCsvFile; }
        }

        public string MCsvFile
        {
            get { return m_MCsvFile; }
        }

        /// <summary>
        /// Well entries in the form "key=value" or "key=value=sample"; each conversion replaces the
        /// list, and the getter returns that list itself.
        /// </summary>
        private List<string> m_MFIList ;
        public List<string> MFIList
        {
            get { return m_MFIList; }
        }

        public CSMLxSinglePlexCvt(string DataPath)
        {
            m_datapath = DataPath;
            m_MFIList = new List<string> ();
        }

        public void SetVars(ImportVars _Vars)
        {
            m_Vars = _Vars;
        }

        /// <summary>
        /// this function find the patternfile matched with selected data file (OpenFilePath)
        /// </summary>
        /// <param name="FileName">FilePath of data file</param>
        /// <returns>true : if patternfile matched with FilePath</returns>
        public bool CheckAutoMode(string FileName)
        {
            // m_SCsvFile must be set first so that the regex match and the dimension check read
            // the CSV form of the file; for Excel input this call also writes the export.
            this.CheckAndChangePath(FileName);

            if (CheckDataType())
            {
                // Only GRID patterns can change the plate size; ENUM keeps the MaxRows and MaxCols
                // already in m_Vars.
                UpdateDimensions();
                return true;
            }
            return false;
        }

        private void UpdateDimensions()
        {
            if (m_Vars.PatternType.ToUpper().Equals(PATTERN_TYPE_GRID))
            {
                CheckGridDim();
            }
            else if (m_Vars.PatternType.ToUpper().Equals(PATTERN_TYPE_ENUM)) { }
        }

        public int GetRow()
        {
            // Includes any enlargement made by CheckGridDim, so call it after CheckAutoMode to get
            // the detected size.
            return m_Vars.MaxRows;
        }

        public int GetCol()
        {
            return m_Vars.MaxCols;
        }

        /// <summary>
        /// CheckGridDim
        /// For a given selected data file, we can determine
        /// if the dimensions are either 96, or 384 none-
        /// including the STD wells, so we are checking the
        /// well values in the data file, if user have some 
        /// value in 384 well and remains blank in the positions
        /// that is not there in the 96 data file then this method 
        /// will force the dimensions to be to 24 rows 
        /// by 24 Columns
        /// </summary>
        private void CheckGridDim()
        {
            // Only its DecimalToAlpha is used here, to build the label each data line is expected
            // to carry.
            FenleLinUtils s_FenleLinUtils = new FenleLinUtils();
            List<string> ListLines = new List<string>();
            List<string> ListWells = new List<string>();
            List<string> ListWellRows = new List<string>();
            List<string> ListFirstRow = new List<string>();

            try
            {
                // Each text line becomes one list element; a read failure gives an empty list, and
                // the indexing below then throws into the catch.
                ListLines = ReadIntoList(this.m_SCsvFile);
                string del = "";
                string CheckLine = m_Vars.StartPos;

                // StartPos as "field,line"; "2,3" gives field index 1 and line index 2 below.
                ListWells = SplitText(CheckLine, POS_DELIMITER.ToString());

                // Named delimiters map to their characters; any other text is used literally as
                // the separator string.
                switch (m_Vars.Delimiter.ToUpper())
                {
                    case PATTERN_DELI_COMMA:
                        del = ",";
                        break;
                    case PATTERN_DELI_TAB:
                        del = "\t";
                        break;
                    case PATTERN_DELI_SPACE:
                        del = " ";
                        break;
                    default:
                        del = "" ;
                        break;
                }

                if (del.Equals(""))
                {
                    del = m_Vars.Delimiter;
                }


                int _startColLine = int.Parse(ListWells[0]) - 1;
                int _startRowLine = int.Parse(ListWells[1]) - 1;

                // The field just left of the first data field, where each data line should carry
                // its row label; with StartPos "2,3" this is field 0.
                int _rowline = _startColLine - 1;
                int _maxRows = 0;
                string _tempRow = "";
                string _wellRows = "";

                // Counts consecutive lines from the first data line whose label field equals
                // DecimalToAlpha of that line's own index, and stops at the first mismatch; a line
                // with too few fields throws, and nothing below runs.
                for (int i = _startRowLine; i < ListLines.Count;i++)
                {
                    _tempRow = s_FenleLinUtils.DecimalToAlpha(i);
                    ListWellRows = SplitText(ListLines[i], del);
                    _wellRows = ListWellRows[_rowline];
                    if (!_wellRows.Equals(_tempRow))
                        break;

                    _maxRows++;

                }

                // Columns are counted on the file's first line: consecutive fields from the first
                // data field that parse as integers, stopping at the first one that does not.
                ListFirstRow = SplitText(ListLines[0], del); 
                // One line above the first data line, used to turn the row count into a 1-based
                // last line.
                int _row = _startRowLine - 1;
                int _maxCols = 0;

                int _tempCol = 0;

                for (int i = _startColLine; i < ListFirstRow.Count; i++)
                {
                    if (!int.TryParse(ListFirstRow[i], out _tempCol))
                        break;

                    _maxCols++;
                }

                // Only grows the plate: counts within the current MaxRows and MaxCols leave m_Vars
                // untouched.
                if (_maxCols > m_Vars.MaxCols || _maxRows > m_Vars.MaxRows)
                {
                    //96 , 384 
                    int _newRowCount = (_maxRows - 1) / 8 + 1;
                    int _newColCount = (_maxCols - 1) / 12 + 1;
                    int _newCount ;
                    // Each count is rounded up to whole blocks of 8 rows or 12 columns, and the
                    // larger block count sets both sides, keeping the 8:12 shape; 9 rows and 12
                    // columns give 2 and 1 blocks, so the plate becomes 16 by 24.
                    _newCount = _newRowCount > _newColCount ? _newRowCount : _newColCount;
                    m_Vars.MaxRows = 8 * _newCount;
                    m_Vars.MaxCols = 12 * _newCount;

                    // Both ends become 1-based inclusive: with StartPos "2,3", 24 columns and 16
                    // rows, EndColLine is 0+24+1 = 25 and EndRowLine is 1+16+1 = 18.
                    m_Vars.EndColLine = _rowline + _maxCols + 1;
                    m_Vars.EndRowLine = _row + _maxRows + 1;
                }
            }
            catch (Exception e)
            {
                // A failure anywhere above leaves the dimensions unchanged and leaves only a
                // console message.
                Console.WriteLine(e.Message);
            }
        }

        public bool ProcessCSV()
        {
            // Relies on the pattern settings and the path left by CheckAutoMode.
            return  ConvertToMultiPlexData();
        }

        public void CheckAndChangePath(string OpenFilePath)
        {
            //checking excel Ext
            if (CheckExcelExt(OpenFilePath))
            {
                // CheckExcelExt returns true only after writing the export, so this temp CSV then
                // holds the converted workbook; any other extension reads the given path directly.
                this.m_SCsvFile = Path.GetTempPath() + OUTPUTFILENAME;
            }
            else
            {
                this.m_SCsvFile = OpenFilePath;
            }
        }

        /// <summary>
        /// search the content of patternfile located on m_patternfiles to match the content of a selected data file
        /// </summary>
        /// <returns>true : Found</returns>
        private bool CheckDataType()
        {
            string _RegExpPattern = "";
            string _PatternDir    = "";
            string _PatternFile   = "" ;
            int _tempInt = 0;
            bool _Found = false;

            int _StartRowLine       = -1;
            int _EndRowLine         = -1;
            int _StartColLine       = -1;
            int _EndColLine         = -1;
            int _WellColIdx         = -1;
            int _IntensityColIdx    = -1;
            int _SampleNameColIdx   = -1;

            List<string> PatternFileList = new List<string>();
            try
            {
                // m_datapath is joined with no separator, while the pattern file names below are
                // joined with a backslash.
                _PatternDir = m_datapath + PATTERN_DIRNAME;

                // A missing directory is created and the list stays empty, so nothing matches and
                // the method returns false.
                GetPatternFiles(_PatternDir, ref PatternFileList);

                _tempInt = PatternFileList.Count - 1;

                // Candidates are tried from the end of the list back to the start; the first that
                // passes both the regex and CheckPatternFileForm wins.
                for (; _tempInt >= 0; _tempInt--)
                {
                    _PatternFile = _PatternDir + "\\" + PatternFileList[_tempInt];

                    if (File.Exists(_PatternFile))
                    {
                        //1. Get RegExp
                        _RegExpPattern = GetKeyValueFromPatternFile(_PatternFile, INI_KEY_REGEXP);
                    }

                    // The regex runs against the whole file text, so it may match any header or
                    // content.
                    if (FindMatchPatternFile(m_SCsvFile, _RegExpPattern))//2. use RegExp fine ImportVars
                    {
                        m_Vars.RegExp = _RegExpPattern;

                        m_Vars.PatternType      = GetKeyValueFromPatternFile(_PatternFile, INI_KEY_TYPE);
                        m_Vars.Delimiter        = GetKeyValueFromPatternFile(_PatternFile, INI_KEY_DELIMITER);
                        m_Vars.StartPos         = GetKeyValueFromPatternFile(_PatternFile, INI_KEY_STARTPOS);

                        // A key that is missing or not numeric keeps whatever m_Vars already held:
                        // the -1 default, or a value copied from a pattern file tried earlier in
                        // this loop. CheckPatternFileForm then judges that value.
                        if (int.TryParse(GetKeyValueFromPatternFile(_PatternFile, INI_KEY_ENDROWLINE), out _EndRowLine))
                            m_Vars.EndRowLine = _EndRowLine;

                        if (int.TryParse(GetKeyValueFromPatternFile(_PatternFile, INI_KEY_STARTROWLINE), out _StartRowLine))
                            m_Vars.StartRowLine = _StartRowLine;

                        if (int.TryParse(GetKeyValueFromPatternFile(_PatternFile, INI_KEY_ENDCOLLINE), out _EndColLine))
                            m_Vars.EndColLine = _EndColLine;

                        if (int.TryParse(GetKeyValueFromPatternFile(_PatternFile, INI_KEY_WELLCOLIDX), out _WellColIdx))
                            m_Vars.WellColIdx = _WellColIdx;

                        if (int.TryParse(GetKeyValueFromPatternFile(_PatternFile, INI_KEY_INTENSITYCOLIDX), out _IntensityColIdx))
                            m_Vars.IntensityColIdx = _IntensityColIdx;
                        
                        if (Int32.TryParse(GetKeyValueFromPatternFile(_PatternFile, INI_KEY_SAMPLENAMECOL), out _SampleNameColIdx))
                            m_Vars.SampleNameColIdx = _SampleNameColIdx;

                        // On a failed form check the loop moves to the next file, but m_Vars keeps
                        // this candidate's values.
                        if (CheckPatternFileForm())//3. Check form
                        {
                            _Found = true;
                            break;
                        }
                    }
                }
            }
            finally
            {
                PatternFileList = null;
            }

            return _Found;
        }

        private bool CheckNumericData(string strData)
        {
            // An empty string counts as numeric; any other text must parse as a float in the
            // current culture.
            bool Result = true;
            try
            {
                if (strData != "")
                    float.Parse(strData);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Result = false;
            }

            return Result;
        }

        /// <summary>
        /// This function check the pattern file's form
        /// </summary>
        /// <returns></returns>
        private bool CheckPatternFileForm()
        {
            // Type and delimiter are compared case-insensitively, and only TAB or COMMA pass, so
            // any accepted pattern uses one of those two.
            if (m_Vars.PatternType.ToUpper() != PATTERN_TYPE_GRID &&
                m_Vars.PatternType.ToUpper() != PATTERN_TYPE_ENUM)
            {
                return false;
            }

            if (m_Vars.Delimiter.ToUpper() != PATTERN_DELI_TAB &&
                m_Vars.Delimiter.ToUpper() != PATTERN_DELI_COMMA)
            {
                return false;
            }

            // Both layouts need EndRowLine: it bounds the GRID lines, which CheckGridDim may later
            // widen, and the ENUM lines.
            if (m_Vars.EndRowLine < 0 )
            {
                return false;
            }

            if (m_Vars.PatternType.ToUpper().Equals(PATTERN_TYPE_GRID))
            {
                try
                {
                    char[] chs = { POS_DELIMITER };
                    // GRID needs StartPos in exactly two parts, such as "2,3"; whether they are
                    // numbers is only found when they are parsed later.
                    string[] _wellID = m_Vars.StartPos.Split(chs);

                    if (_wellID.Length != 2)
                        return false;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
            else
            {
                // ENUM reads lines from StartRowLine onward, so it must have been set.
                if (m_Vars.StartRowLine < 0 )
                {
                    return false;
                }
            }
            // Well and intensity columns are required only for ENUM, since GRID derives wells from
            // positions.
            if (m_Vars.PatternType.ToUpper() != PATTERN_TYPE_GRID && m_Vars.WellColIdx < 0 )
            {
                return false;
            }
            if (m_Vars.PatternType.ToUpper() != PATTERN_TYPE_GRID && m_Vars.IntensityColIdx < 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Search the pattern files in given path then retrieve the list name of them
        /// </summary>
        /// <param name="PatternDirPath"> pattern file's location , this value is not checked so checked value must be input </param>
        /// <param name="PatternFilesList"> List name of files  </param>
        private void GetPatternFiles(string PatternDirPath, ref List<string> PatternFilesList)
        {
            // Only bare names are collected, and the caller rebuilds full paths; the order is
            // whatever GetFiles returns.
            DirectoryInfo PatternDir = new DirectoryInfo(PatternDirPath);
            if (PatternDir.Exists)
            {
                FileInfo[] fi = PatternDir.GetFiles(PATTERN_EXTNAME);
                foreach (FileInfo f in fi)
                {
                    PatternFilesList.Add(f.Name);
                }
            }
            else
            {
                PatternDir.Create();
            }
        }

        /// <summary>
        /// Gets the value of key from patternfile
        /// </summary>
        /// <param name="PatternFilePath">The patternfile path with name.</param>
        /// <param name="Key">The key in patternfile</param>
        /// <returns>Value of key</returns>
        private string GetKeyValueFromPatternFile(string PatternFilePath, string Key)
        {
            // Stays empty when the first line lacks the section name, when the key is absent, or
            // when reading fails.
            string streamline = "";
            try
            {
                using (StreamReader sr = new StreamReader(PatternFilePath))
                {
                    // Only the first line is checked for the section; the remaining lines are
                    // searched with no notion of sections.
                    if (sr.ReadLine().Contains(INI_SECTION_PATTERN))
                    {
                        string StrPattern = "";
                        while (!sr.EndOfStream)
                        {
                            StrPattern = sr.ReadLine();
                            if (StrPattern.Equals(null))
                            {
                                break;
                            }

                            // Matching is by substring anywhere in the line, so the first line
                            // that contains the key text wins, and everything after its first '='
                            // is the value; with no '=', IndexOf gives -1 and the whole line is
                            // returned.
                            if (StrPattern.Contains(Key))
                            {
                                streamline = StrPattern.Substring(StrPattern.IndexOf("=") + 1);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return streamline;
        }

        /// <summary>
        /// Read from a txt into a list of strings, return it
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private List<string> ReadIntoList(string path)
        {
            try
            {
                List<string> list = new List<string>();

                using (StreamReader reader = new StreamReader(path))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        // add to list
                        list.Add(line);
                    }
                }
                return list;
            }
            catch (Exception e)
            {
                // On any read error the caller gets an empty list instead of an exception.
                Console.WriteLine(e.Message);
                return new List<string>();
            }
        }

        /// <summary>
        /// Reads the selected file into a string.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private string ReadIntoString(string path)
        {
            try
            {
                string filestring = "";

                using (StreamReader reader = new StreamReader(path))
                {
                    filestring = reader.ReadToEnd();
                }
                return filestring;
            }

            catch (Exception e)
            {
                // A read failure becomes an empty string.
                Console.WriteLine(e.Message);
                return "";
            }
        }

        /// <summary>
        /// Checks whether the content of a selected data file matches the regular expression of a patternfile
        /// </summary>
        /// <returns>returns if FOUND or not</returns>
        private bool FindMatchPatternFile(string OpenFilePath, string RegExp)
        {
            string StrData = "";

            try
            {
                if (File.Exists(OpenFilePath))
                {
                    StrData = ReadIntoString(OpenFilePath);
                }

                // An invalid pattern throws here and is reported as no match.
                Match match = Regex.Match(StrData, RegExp);

                if (match.Success)
                {
                    return true;
                }

            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return false;
        }

        public void SetCsvFile(string _csvfile)
        {
            m_SCsvFile = _csvfile;
        }

        public string GetPath()
        {
            return m_SCsvFile;
        }

        public bool ConvertToMultiPlexData()
        {

            // The writer's output path is fixed at construction, before any data is read.
            CSMLxSinglePlexOutput apo = new CSMLxSinglePlexOutput(m_SCsvFile);

            // Each conversion builds a fresh list, so a reference taken earlier from MFIList keeps
            // the old data.
            m_MFIList = new List<string>();

            try
            {
                string NewWell = "";  

                // Seeds one entry per well, column by column: the default 8 by 12 gives 96
                // entries, with column 1's eight rows first, each key being the DecimalToAlpha row
                // label followed by the column number.
                for (int i = 1; i <= this.m_Vars.MaxCols; i++)
                {
                    for (int j = 1; j <= this.m_Vars.MaxRows; j++)
                    {
                        NewWell = FenleLinUtilsStatic.DecimalToAlpha(j);
                        NewWell += i.ToString();

                        AddDataListEntry(ref this.m_MFIList, NewWell, EMPTY);
                    }
                }


                // A pattern type other than GRID or ENUM leaves every entry "empty", so the output
                // has no data rows.
                if (m_Vars.PatternType.ToUpper().Equals(PATTERN_TYPE_GRID))
                {
                    if (!GetOutputDataOfGridData(m_SCsvFile, this.m_MFIList))
                    {
                        return false;
                    }
                }
                else if (m_Vars.PatternType.ToUpper().Equals(PATTERN_TYPE_ENUM))
                {
                    if (!GetOutputDataOfEnumData(m_SCsvFile, this.m_MFIList))
                    {
                        return false;
                    }
                }

                // Only releases spare capacity; entries and their order are unchanged.
                TrimDataList(ref this.m_MFIList);

                apo.OutputDataFile(this.m_MFIList);

                // Reached only after the write succeeds; from here m_SCsvFile points at the
                // output, so a further ProcessCSV reads the written file.
                m_SCsvFile = apo.OutputFilePath;
                m_MCsvFile = m_SCsvFile;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return true;
        }

        /// <summary>
        /// Splits a string into multiple strings
        /// </summary>
        /// <param name="s"></param>
        /// <param name="del"></param>
        /// <returns></returns>
        private List<string> SplitText(string s, string del)
        {

            // Splits on the whole delimiter string and keeps empty fields, so positions match the
            // file's columns; "A,,3" split on "," gives three items.
            string[] delimiter = { del };
            List<string> list = new List<string>();
            string[] array = s.Split(delimiter, System.StringSplitOptions.None);

            foreach (string str in array)
            {
                // add to list
                list.Add(str);
            }
            return list;
        }

        private bool GetOutputDataOfGridData(string OpenFilePath, List<string> OutputDataList)
        {
            // Built with the plate size and used to turn well row numbers into the row labels of
            // the keys.
            FenleLinUtils s_FenleLinUtils = new FenleLinUtils(m_Vars.MaxRows, m_Vars.MaxCols);
            List<string> ListLines = new List<string>();
            List<string> ItemList = new List<string>();
            List<string> ListWells = new List<string>();

            try
            {
                ListLines = ReadIntoList(OpenFilePath);

                string del = "";
                string CheckLine = m_Vars.StartPos;

                ListWells = SplitText(CheckLine, POS_DELIMITER.ToString());

                switch (m_Vars.Delimiter.ToUpper())
                {
                    case PATTERN_DELI_COMMA:
                        del = ",";
                        break;
                    case PATTERN_DELI_TAB:
                        del = "\t";
                        break;
                    case PATTERN_DELI_SPACE:
                        del = " ";
                        break;
                    default:
                        del = "";
                        break;
                }

                if (del.Equals(""))
                {
                    del = m_Vars.Delimiter;
                }


                // Despite their names, _startColLine and _endColLine are field indexes within a
                // line, while _startRowLine and _endRowLine are line indexes; all are 0-based.
                int _startColLine = int.Parse(ListWells[0]) - 1;
                int _startRowLine = int.Parse(ListWells[1]) - 1;
                int _endColLine = m_Vars.EndColLine - 1;
                int _endRowLine = m_Vars.EndRowLine - 1;

                if (_endColLine > _startColLine + m_Vars.MaxCols - 1)
                {
                    _endColLine = _startColLine + m_Vars.MaxCols - 1;
                }

                if (_endRowLine > ListLines.Count - 1)
                {
                    _endRowLine = ListLines.Count - 1;
                }

                // An empty range is the only case this method reports as failure.
                if (_startColLine > _endColLine)
                {
                    return false;
                }

                if (_startRowLine > _endRowLine)
                {
                    return false;
                }

                int _counter = 0;
                int _wellrow = 1;
                int _wellcol = 1;
                string _address;

                // The outer loop walks the fields and the inner loop walks the lines, so each
                // field becomes one well column and each line one well row.
                for (int row = _startColLine; row <= _endColLine; row++)
                {
                    // Stops once MaxRows*MaxCols values have been placed.
                    if (_counter > m_Vars.MaxRows * m_Vars.MaxCols - 1)
                    {
                        break;
                    }

                    _wellrow = 1;
                    for (int col = _startRowLine; col <= _endRowLine; col++)
                    {
                        ItemList = SplitText(ListLines[col], del);

                        // A line too short for this field ends the current column, so later lines
                        // are not read for it.
                        if (row > ItemList.Count - 1)
                        {
                            break;
                        }

                        // Lines beyond MaxRows produce keys that were never seeded;
                        // GetDataListEntry then returns "" and the value is dropped.
                        _address = s_FenleLinUtils.DecimalToAlpha(_wellrow);
                        _address += _wellcol.ToString();

                        // empty means value is available, its going to be filled
                        if (GetDataListEntry(OutputDataList, _address).Equals(EMPTY))
                        {
                            SetDataListEntry(OutputDataList, _address, ItemList[row]);
                            _counter++;
                        }
                        _wellrow++;
                    }
                    _wellcol++;
                }
            }
            catch (Exception e)
            {
                // A failure part-way keeps the values placed so far and still returns true.
                Console.WriteLine(e.Message);
            }

            return true;
        }      

        private bool GetOutputDataOfEnumData(string OpenFilePath, List<string> OutputDataList)
        {
            FenleLinUtils s_FenleLinUtils = new FenleLinUtils(m_Vars.MaxRows, m_Vars.MaxCols);
            List<string> ListLines = new List<string>();
            List<string> ListValues = new List<string>();

            string del = "";
            string _well = "";
            string _value = "";
            string _samplename = "";
            int _SampleNameColIdx = -1;

            switch (m_Vars.Delimiter.ToUpper())
            {
                case PATTERN_DELI_COMMA:
                    del = ",";
                    break;
                case PATTERN_DELI_TAB:
                    del = "\t";
                    break;
                case PATTERN_DELI_SPACE:
                    del = " ";
                    break;
                default:
                    del = "";
                    break;
            }

            if (del.Equals(""))
            {
                del = m_Vars.Delimiter;
            }

            try
            {
                ListLines = ReadIntoList(OpenFilePath);

                // StartRowLine and EndRowLine are 1-based and inclusive; the end is clamped to the
                // file's last line.
                int _startRowLine = m_Vars.StartRowLine - 1;
                int _endRowLine = m_Vars.EndRowLine - 1;

                if (_endRowLine > ListLines.Count - 1)
                {
                    _endRowLine = ListLines.Count - 1;
                }

                if (_startRowLine > _endRowLine)
                {
                    return false;
                }

                for (int col = _startRowLine; col <= _endRowLine; col++)
                {
                    ListValues = SplitText(ListLines[col], del);
                    // WellColIdx and IntensityColIdx are 1-based, so a line needs at least that
                    // many fields; shorter lines are skipped.
                    if (ListValues.Count >= m_Vars.WellColIdx &&
                        ListValues.Count >= m_Vars.IntensityColIdx)
                    {
                        _well = ListValues[m_Vars.WellColIdx - 1];

                        if (_well == null)
                        {
                            continue;
                        }
                        if (_well.Equals(""))
                        {
                            continue;
                        }

                        int _address = -1;

                        try
                        {
                            // Spaces and quotes are stripped, then the well text goes through
                            // TranslateToNumber and TranslateToAddress so it takes the form that
                            // utility gives; if either call throws, the line is skipped.
                            RemoveQuotes(ref _well);
                            _address = s_FenleLinUtils.TranslateToNumber(_well);
                            _well = s_FenleLinUtils.TranslateToAddress(_address);
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e.Message);
                            continue;
                        }

                        _value = ListValues[m_Vars.IntensityColIdx - 1];

                        // The sample column is optional: -1, or a column past this line's fields,
                        // gives an empty sample name.
                        _SampleNameColIdx = m_Vars.SampleNameColIdx;
                        if ((_SampleNameColIdx - 1 < ListValues.Count) && _SampleNameColIdx != -1)
                        {
                            _samplename = ListValues[_SampleNameColIdx - 1];
                        }
                        else
                        {
                            _samplename = "";
                        }

                        // empty means value is available, its going to be filled
                        if (GetDataListEntry(OutputDataList, _well).Equals(EMPTY))
                        {
                            // Only the first line for a well is kept, because later lines find the
                            // entry no longer "empty"; wells that were never seeded are dropped.
                            SetDataListEntry(OutputDataList, _well, _value, _samplename);
                        }
                    }
                }
            }

            catch (Exception e)
            {
                // Unlike the grid reader, a failure here ends the scan and returns false.
                Console.WriteLine(e.Message);
                return false;
            }

            return true;
        }

        private void RemoveQuotes(ref string str)
        {
            // Removes surrounding whitespace and at most one quote at each end; a padded, quoted
            // B3 becomes B3.
            str = str.Trim();
            if (str.Length > 0)
            {
                if (str[0] == '"')
                {
                    str = str.Substring(1);
                }
                if (str[str.Length - 1] == '"')
                {
                    str = str.Substring(0, str.Length - 1);
                }
            }
        }

        private string GetDataListEntry(List<string> dataList, string key)
        {
            // Returns the second '='-separated field of the first exact key match, so any sample
            // name after it is ignored; "" means the key was never seeded.
            foreach (string dataline in dataList)
            {
                var keyValue = dataline.Split('=');
                if (keyValue.Length > 1)
                {
                    // Keys are matched exactly.
                    if (keyValue[0].Equals(key))
                    {
                        return keyValue[1];
                    }
                }
            }
            return "";
        }

        private void SetDataListEntry(List<string> dataList, string key, string value, string sampleName)
        {
            // Rewrites only the first entry with the key, and an unknown key changes nothing; an
            // empty sample name keeps the two-field form.
            for (int i = 0; i < dataList.Count; i++)
            {
                string dataline = dataList[i];
                var keyValue = dataline.Split('=');
                if (keyValue.Length > 1)
                {
                    if (keyValue[0].Equals(key))
                    {
                        if (string.IsNullOrEmpty(sampleName))
                            dataList[i] = keyValue[0] + "=" + value;
                        else
                            dataList[i] = keyValue[0] + "=" + value + "=" + sampleName;

                        break;
                    }
                }
            }
        }

        private void SetDataListEntry(List<string> dataList, string key, string value)
        {
            SetDataListEntry(dataList, key, value, "");
        }

        private void AddDataListEntry(ref List<string> dataList, string key, string value)
        {
            // Appends without checking for an existing key; every lookup later uses the first
            // match.
            dataList.Add(key + "=" + value);
        }

        private void TrimDataList(ref List<string> OutputDataList)
        {
            OutputDataList.TrimExcess();
        }

        /// <summary>
        /// Takes a path of an excel file and exports it as a csv
        /// </summary>
        /// <param name="OpenFilePath"></param>
        /// <returns></returns>
        private bool CheckExcelExt(string OpenFilePath)
        {
            // The comparison is case-sensitive, so ".XLS" is read as a text file.
            string extension = System.IO.Path.GetExtension(OpenFilePath);

            if (extension.Equals(".xls") || extension.Equals(".xlsx"))
            {
                if (OutputExcelAsCSV(OpenFilePath))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Takes a path of an excel file and exports the excel file into csv format on the temporary drive with a default output file name
        /// </summary>
        /// <returns></returns>
        private bool OutputExcelAsCSV(string excelPath)
        {
            // The same temp path every time, overwritten by each export.
            string outPath = Path.GetTempPath() + OUTPUTFILENAME;
            FenleLinXlsHelper excelHelper = new FenleLinXlsHelper();
            bool returnValue = true;

            try
            {
                if (excelHelper.LoadWorksheet(excelPath, 0))
                {
                    using (TextWriter writer = new StreamWriter(outPath, false))
                    {
                        StringBuilder sbt = new StringBuilder();
                        for (int i = 0; i <= excelHelper.MaxRowIndex; i++)
                        {
                            for (int j = 0; j <= excelHelper.MaxColIndex; j++)
                            {
                                // Cells are written unquoted with a comma after each one, the last
                                // included, so cells 1 and 2 become "1,2,", and a cell containing
                                // a comma adds a field.
                                sbt.Append(excelHelper.Cells[i, j] + ",");
                            }
                            sbt.AppendLine();
                        }
                        writer.Write(sbt);
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            return returnValue;
        }

    }
}
