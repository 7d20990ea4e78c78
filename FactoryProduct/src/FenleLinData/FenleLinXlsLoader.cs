/*
 * Reads a plate worksheet and fills the tree of a FenleLinPlateBuilder. BuildObject runs the steps
 * in a fixed order. InitReader loads the non-bead column names from bpm.ini and the first
 * worksheet, and splits the sheet into header lines, bead names, well addresses, well names and a
 * string matrix. The builder then makes an empty plate, the plate size is taken from the well
 * addresses, and the header leaves, bead infos and wells are filled in turn. Each step after
 * InitReader reads the lists InitReader filled and looks nodes up by key under the builder's root.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using FactoryProduct;

namespace FactoryProduct.FenleLinData
{

    public class FenleLinXlsLoader : CMDLoader
    {
        /// <summary>
        /// Looked up beside the executing assembly; each line names a column, matched in lower
        /// case, that is not a bead column.
        /// </summary>
        private const string BPM_INIFILE = "bpm.ini";

        /// <summary>
        /// Row i belongs to m_welladdrs[i] and m_wellnames[i]; column j belongs to m_beadnames[j].
        /// </summary>
        private string[,]                       m_mfimatrix;

        private List<string>                    m_headers       = new List<string>();
        private List<string>                    m_beadnames     = new List<string>();
        private List<string>                    m_wellnames     = new List<string>();
        private List<string>                    m_welladdrs     = new List<string>();
        private List<string>                    m_colnames      = new List<string>();

        public FenleLinXlsLoader(string name, FenleLinPlateBuilder builder) : base(name, builder) { }

        /// <summary>
        /// The &amp;&amp; chain stops at the first step that returns false and skips the rest.
        /// InitReader can also throw, because worksheet errors are passed on to the caller.
        /// </summary>
        public override bool BuildObject()
        {
            FenleLinPlateBuilder builder = m_builder as FenleLinPlateBuilder;
            if (! this.InitReader() || builder == null || ! builder.BuildEmptyPlate())
                return false;

            // Runs after the empty plate exists, because it writes the root's row and column
            // counts.
            this.UpdatePlateDimensions();

            bool rt = true;
            rt = rt && this.ProcessHeader();
            rt = rt && this.ProcessBeadInfo();
            rt = rt && this.ProcessData();

            return rt;
        }

        private bool InitReader()
        {
            if (! this.LoadColNames())
                return false;

            FenleLinXlsHelper xlreader = new FenleLinXlsHelper();
            // Index 0 selects the first worksheet, since LoadWorksheet adds one to the index.
            try { xlreader.LoadWorksheet(m_fname, 0); }
            catch (Exception e) { throw e; }

            int beadnamescol    = 0;
            int headersrow      = 0;

            // The first cell in column 0 equal to "well", in any case, marks the header row, and
            // the non-empty cells above it become header lines. If no such cell exists, headersrow
            // stays 0 and every non-empty first-column cell is taken as a header.
            for (int i = 0; i <= xlreader.MaxRowIndex; ++i)
            {
                string cell = xlreader.Cells[i, 0];
                
                if (cell != null)
                {
                    if (cell.ToLower() == "well")
                    {
                        headersrow = i;
                        break;
                    }
                    
                    m_headers.Add(cell);
                }
            }

            bool hasBeadNames = false;
            int wellnamecol = 0;
            // Columns named in bpm.ini are skipped until the first bead column is found, and the
            // next listed column after it ends the scan. With Count and Total listed, the row
            // "Well, Description, Count, A, B, Total" gives beads A and B and beadnamescol 3.
            for (int j = 1; j <= xlreader.MaxColIndex; ++j)
            {
                string cell = xlreader.Cells[headersrow, j];
                if (cell != null)
                {
                    cell = cell.ToLower();

                    if (cell == "description")
                    {
                        wellnamecol = j;
                    }
                    else
                    {
                        if (m_colnames.Contains(cell))
                        {
                            if (hasBeadNames)
                                break;
                            
                            continue;
                        }

                        if (! hasBeadNames)
                        {
                            beadnamescol = j;
                            hasBeadNames = true;
                        }

                        // The bead name keeps its original case; only the comparison uses lower
                        // case.
                        m_beadnames.Add(xlreader.Cells[headersrow, j]);
                    }
                }
            }

            List<int> datarows = new List<int>();
            // Every later row with a first-column cell is a well. With no Description column,
            // wellnamecol stays 0 and the name equals the address.
            for (int i = (headersrow + 1); i <= xlreader.MaxRowIndex; ++i)
            {
                string cell = xlreader.Cells[i, 0];
                if (cell != null)
                {
                    m_welladdrs.Add(cell);
                    datarows.Add(i);
                    
                    cell = xlreader.Cells[i, wellnamecol];
                    
                    if (cell == null)
                        cell = String.Empty;

                    m_wellnames.Add(cell);
                }
            }

            int columnscount    = m_beadnames.Count;
            int rowscount       = m_welladdrs.Count;

            m_mfimatrix         = new string[rowscount, columnscount];

            for (int i = 0; i < rowscount; ++i)
            {
                for (int j = 0; j < columnscount; ++j)
                {

                    // Empty cells become empty strings, which ProcessData later flags as
                    // unreadable.
                    string val = String.Empty;
                    // The matrix is read from the same rows as m_welladdrs, so blank rows are
                    // skipped here as well.
                    string cell = xlreader.Cells[datarows[i], beadnamescol + j];
                    if (cell != null)
                    {
                        val = cell;
                    }

                    m_mfimatrix[i, j] = val;
                }
            }

            // Fails when there are no bead columns or no well rows.
            if (columnscount == 0 || rowscount == 0)
                return false;

            return true;
        }

        private bool ProcessHeader()
        {
            string fname            = "";
            string fdate            = "";
            string ftime            = "";
            string sname            = "";
            string plateid          = "";

            foreach (string _header in m_headers)
            {
                // The key is the text before the first colon, in lower case; the value is
                // everything after that colon, trimmed. The acquisition line is split again at
                // commas into a date part and a time part. Lines with other keys are ignored, and
                // missing keys leave empty strings.
                string key = GetNext(_header, 0, ':').ToLower();
                string value = _header.Substring(_header.IndexOf(':') + 1).Trim();

                switch (key)
                {
                    case "file name":                       fname = value; break;
                    case "acquisition date":                fdate = GetNext(value, 0, ',').Trim(); ftime = GetNext(value, 1, ',').Trim(); break;
                    case "reader serial number":            sname = value; break;
                    case "plate id":                        plateid = value; break;
                }
            }

            {
                // The header leaves are found by key under the root's key-2 node; the last two
                // receive the current local short date and time.
                Component plateheader = m_builder.GetRoot().GetChildByKey(2);
                ((Leaf)plateheader.GetChildByKey(34)).Value     = plateid;
                ((Leaf)plateheader.GetChildByKey(36)).Value     = fdate;
                ((Leaf)plateheader.GetChildByKey(37)).Value     = ftime;
                ((Leaf)plateheader.GetChildByKey(134)).Value    = fname;
                ((Leaf)plateheader.GetChildByKey(42)).Value     = sname;
                ((Leaf)plateheader.GetChildByKey(38)).Value     = System.DateTime.Now.ToShortDateString();
                ((Leaf)plateheader.GetChildByKey(39)).Value     = System.DateTime.Now.ToShortTimeString();
                return true;
            }
        }

        /// <summary>
        /// One bead info is built per bead column, in column order, holding the column's name and
        /// its zero-based position.
        /// </summary>
        private bool ProcessBeadInfo()
        {    
            FenleLinPlateBuilder builder = m_builder as FenleLinPlateBuilder;
            Component beadinfos = m_builder.GetRoot().GetChildByKey(6);
            if (beadinfos == null) return false;

            for (int i = 0; i < m_beadnames.Count; ++i)
            {
                Component beadinfo = builder.BuildBeadinfo(beadinfos);
                if (beadinfo == null)
                    return false;

                ((Leaf)beadinfo.GetChildByKey(18)).Value = m_beadnames[i];
                ((Leaf)beadinfo.GetChildByKey(19)).Value = i;
            }

            return true;
        }

        private bool ProcessData()
        {
            FenleLinUtils utils         = new FenleLinUtils(m_builder.GetRoot());
            FenleLinPlateBuilder builder = m_builder as FenleLinPlateBuilder;

            Component wells         = m_builder.GetRoot().GetChildByKey(8);
            if (wells == null)
                return false;

            Component beadinfos     = m_builder.GetRoot().GetChildByKey(6);
            int beadinfocount       = beadinfos.GetSize();

            for (int i = 0, size = m_welladdrs.Count; i < size; ++i)
            {
                string name         = m_wellnames[i];
                string address      = m_welladdrs[i];

                // An address that does not give a positive id is skipped, but i still advances, so
                // matrix row i stays paired with address i.
                int wellid  = utils.TranslateToNumber(address);
                if (wellid > 0)
                {
                    int rowindex = 0;
                    int colindex = 0;
                    utils.IDToComponents(wellid, ref rowindex, ref colindex);

                    // A null well ends the loop over wells, and the method still returns true.
                    Component well = builder.BuildWell(wells);
                    if (well == null)
                    {
                        break;
                    }

                    Component wellinfo  = well.GetChildByKey(27);

                    Leaf leaf           = wellinfo.GetChildByKey(24) as Leaf;
                    if (leaf != null) leaf.Value = wellid;

                    leaf                = wellinfo.GetChildByKey(20) as Leaf;
                    if (leaf != null) leaf.Value = name;

                    leaf                = wellinfo.GetChildByKey(25) as Leaf;
                    if (leaf != null) leaf.Value = address;

                    leaf                = wellinfo.GetChildByKey(256) as Leaf;
                    if (leaf != null) leaf.Value = rowindex;

                    leaf                = wellinfo.GetChildByKey(257) as Leaf;
                    if (leaf != null) leaf.Value = colindex;

                    for (int j = 0; j < beadinfocount; ++j)
                    {
     
                        double mfi = 0.0;
                        int cvp    = 0;
                        int qr     = 0;

                        // A plain number is taken as the MFI with cvp 0 and qr 0. Otherwise the
                        // cell is read as "mfi(cvp)": "1234.5(12)" gives 1234.5, 12 and qr 0,
                        // while "" or "abc" gives 0, 0 and qr 1, because every failed part is
                        // zeroed and sets qr.
                        string mficvp = m_mfimatrix[i, j];
                        if (!Double.TryParse(mficvp, out mfi))
                        {
                            string sMFI;
                            bool mfivalid;

                            sMFI = GetNext(mficvp, 0, '(');

                            mfivalid = true;
                            mfivalid = mfivalid && Double.TryParse(sMFI, out mfi);
                            mfivalid = mfivalid && utils.IsValidDouble(mfi);
                            if (! mfivalid)
                            {
                                mfi = 0.0;
                                qr = 1;
                            }

                            sMFI = GetNext(GetNext(mficvp, 1, '('), 0, ')');

                            if (! Int32.TryParse(sMFI, out cvp))
                            {
                                cvp = 0;
                                qr = 1;
                            }
                        }

                        // A failed bead set ends only this well's bead loop; the loop moves on to
                        // the next well.
                        Component beadset = well.GetChildByKey(10);
                        Component tmpbeadset = builder.BuildBeadset(beadset);
                        if (beadset == null || tmpbeadset == null)
                        {
                            break;
                        }

                        leaf = tmpbeadset.GetChildByKey(14) as Leaf;
                        if (leaf != null) leaf.Value = mfi;

                        leaf = tmpbeadset.GetChildByKey(16) as Leaf;
                        if (leaf != null) leaf.Value = cvp;

                        leaf = tmpbeadset.GetChildByKey(343) as Leaf;
                        if (leaf != null) leaf.Value = qr;

                        // The bead info's own key-19 leaf object is added to the bead set, so both
                        // hold the same leaf. Any key-19 child already in the bead set is removed
                        // first.
                        leaf = beadinfos.GetChild(j).GetChildByKey(19) as Leaf;
                        if (leaf != null)
                        {
                            Component replace = tmpbeadset.GetChildByKey(19);
                            if (replace != null)
                                tmpbeadset.RemoveChild(replace);

                            tmpbeadset.AddChild(leaf);
                        }
                        else
                        {
                            throw new Exception("Loading error: no matched beadinfo for the beadset. ");
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Any read failure, such as a missing bpm.ini, returns false, and this makes InitReader
        /// fail. Blank lines are kept as empty names.
        /// </summary>
        private bool LoadColNames()
        {
            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            path += @"\" + BPM_INIFILE;

            try
            {
                using (StreamReader reader = new StreamReader(path))
                {
                    m_colnames.Clear();
                    String str;
                    while((str = reader.ReadLine()) != null)
                    {
                        m_colnames.Add(str.ToLower());
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The row count grows only when an address has more rows. The column count is then copied
        /// from that same address, so it is not a separate maximum.
        /// </summary>
        private void UpdatePlateDimensions()
        {
            FenleLinPlate plate         = m_builder.GetRoot() as FenleLinPlate;
            FenleLinUtils utils         = new FenleLinUtils();

            for (int i = 0, size = m_welladdrs.Count; i < size; ++i)
            {
                string address      = m_welladdrs[i];
                if (!address.Equals(""))
                {
                    int rowindx;
                    int colindx;
                    utils.AddressToDimensions(address, out rowindx, out colindx);

                    if (rowindx > plate.RowsCount)
                    {
                        plate.RowsCount = rowindx;
                        plate.ColsCount = colindx;
                    }
                }
            }
        }

        /// <summary>
        /// Splits at every separator and returns the token at index, or "" when there are fewer
        /// tokens; GetNext("12(3)", 1, '(') gives "3)".
        /// </summary>
        private string GetNext(string str, int index, char separator)
        {
            string[] tokens = str.Split(separator);
            if (index < tokens.Length)
            {
                return tokens[index];
            }

            return "";
        }
    }
}
