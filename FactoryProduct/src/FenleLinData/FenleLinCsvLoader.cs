/*
 * Loads a plate-reader CSV export into the component tree that a FenleLinPlateBuilder exposes. The
 * constructor reads and parses the whole file. It locates the header rows and the first MFI block
 * (a "Result" or Median marker) and the first bead-count block, and decides whether rows carry
 * plate numbers (batch mode). BuildObject then sets plate dimensions, header leaves, bead infos
 * and per-well beadsets, in that order. When no such blocks are found, a file whose first cell
 * starts with "Plate_" takes a separate MSD path keyed by named columns. Fields hold the row
 * offsets, block size, plate count and bead wrap width between these steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using Microsoft.VisualBasic.FileIO;
using System.Text.RegularExpressions;

namespace FactoryProduct.FenleLinData
{
    public class FenleLinCsvLoader : CMDLoader
    {
        /// <summary>
        /// Anchored at the start only, so CheckMSDType treats any file whose first cell begins with
        /// this text as MSD.
        /// </summary>
        const string C_HEADER = @"^Plate_";   //Luminex100/200 MSD file

        //Luminex laser/CSD file
        const string C_ASSAY = @"Assay";
        /// <summary>
        /// These titles, with C_ASSAY above, are matched exactly after trimming against row 1 of an
        /// MSD file; ProcessBeadInfo_MSD throws without Assay and ProcessData_MSD throws without
        /// Signal, Well or Sample.
        /// </summary>
        const string C_SIGNAL = @"Signal";
        const string C_WELL = @"Well";
        const string C_SAMPLE = @"Sample";

        /// <summary>
        /// initual check from the beginning...
        /// </summary>
        bool m_initialCheck = false;

        /// <summary>
        /// file contents
        /// </summary>
        List<string> m_strlist = new List<string>();

        /// <summary>
        /// parsed file content
        /// </summary>
        List<String[]> m_parsedLine = new List<string[]>();

        /// <summary>
        /// Row indexes found by InitReader. hdrEnd bounds the rows ProcessHeader reads, and mfistt
        /// and ctstt are the marker rows of the first MFI and count blocks. blocksize is the
        /// smaller block's length including its marker row, so data rows run from mfistt + 2 to
        /// mfistt + blocksize - 1.
        /// </summary>
        int hdrEnd = 0;
        int mfistt = 0;
        int ctstt = 0;
        int blocksize = 0;

        /// <summary>
        /// the program for loading. this true value decides what is the right function to parse the block
        /// </summary>
        string m_program = string.Empty;

        // for multiplate file!!!   
        // currently we use csv file to implement the multi-plate.
        // in the csv file, we have several plates together with header string like
        // luminex default : result file for [xxx] -- if 'result'...
        // We can only access screencontrol data in the first block.              
        // method : 1. we read this file,divided by different block
        int m_multi = 1;                                //total plate counts       

        // each well in the result file may not contain all beads.
        // if the bead exists in the block, use the data
        // else, set mfi = 0 & count = 0
        // step 1 : find the max beads, this should be the appropriate size for the container.
        // step 2 : all data loaded... 
        // parseline size = m_colWrapNum + 2
        // parseline[0] for welladdress, parseline[1] for wellname ...
        // for every wells, later wells may contain more datacells. so we save the max column size in the
        // first well. for later wells, we check the datacell size. if datacell size smaller than m_colWrapNum + 2
        // just set 0 to the mfi/count.
        int m_colWrapNum = 0;                           //total data columns
        /// <summary>
        /// Marker rows of every MFI block and every count block, in file order; a bead beyond the
        /// first m_colWrapNum columns is read from a later block at the same row offset.
        /// </summary>
        List<int> m_colWrapNumMfi = new List<int>();
        List<int> m_colWrapNumBCount = new List<int>();

        /// <summary>
        /// indicate the data file is batch file ... 
        /// 1,A1,blah
        /// 1(1,A1),blah...
        /// </summary>
        bool m_batch = false;

        /// <summary>
        /// plate rows and columns
        /// </summary>
        int m_rows = -1;
        /// <summary>
        /// Both stay -1 unless the four-argument constructor sets them; m_rows != -1 then makes
        /// UpdatePlateDimensions use these values instead of scanning addresses.
        /// </summary>
        int m_cols = -1;

        /// <summary>
        /// Distinct MSD assay names in order of first appearance; a name's index is both its bead
        /// id and the beadset slot that ProcessData_MSD writes its signal into.
        /// </summary>
        List<string> m_beadnames = new List<string>(); //for MSD load

        /// <summary>
        /// Private, so outside code must supply a file name and builder; the body only writes a
        /// debug line and reads nothing.
        /// </summary>
        private FenleLinCsvLoader()
        {
            System.Diagnostics.Debug.WriteLine("Illegal CMLux csv loader init...");
        }

        /// <summary>
        /// Reading happens here, so a file that cannot be opened throws from the constructor.
        /// CheckBatchNumbers must follow InitReader because it needs mfistt, blocksize and m_batch.
        /// When InitReader fails, blocksize stays 0 and that scan does nothing.
        /// </summary>
        public FenleLinCsvLoader(string name, FenleLinPlateBuilder builder)
            : base(name, builder)
        {
            // Plate 1 is loaded by default; set CurrentPlateID to 0 before BuildObject to load
            // every plate of a batch file.
            CurrentPlateID = 1;
            if (InitReader())
            {
                m_initialCheck = true;
            }
            CheckBatchNumbers();
        }

        /// <summary>
        /// Same as the other constructor, but the fixed rows and cols are stored after the scans,
        /// so they only replace address-based sizing in UpdatePlateDimensions.
        /// </summary>
        public FenleLinCsvLoader(string name, FenleLinPlateBuilder builder, int rows, int cols)
            : base(name, builder)
        {
            CurrentPlateID = 1;
            if (InitReader())
            {
                m_initialCheck = true;
            }
            CheckBatchNumbers();
            m_rows = rows;
            m_cols = cols;
        }

        /// <summary>
        /// Largest plate number seen in batch rows; written only by the three-argument GetWellAddr.
        /// </summary>
        public int PlateCount { get; private set; }
        /// <summary>
        /// 0 means one pass per plate up to m_multi; any other value makes a batch file keep only
        /// rows whose plate number equals it.
        /// </summary>
        public int CurrentPlateID { get;set; }

        /// <summary>
        /// The Luminex path runs only when InitReader found a header and both blocks. Each step
        /// runs only if the previous one succeeded. ProcessBeadInfo must precede ProcessData, which
        /// sizes its loops from the bead container and m_colWrapNum. A failed BuildEmptyPlate on
        /// that path returns false without trying the MSD path.
        /// </summary>
        public override bool BuildObject()
        {
            FenleLinPlateBuilder fenlelinBuilder = m_builder as FenleLinPlateBuilder;
            
            if (m_initialCheck && fenlelinBuilder != null)
            {//process xponent/MAGPIX/rawdata
                if (fenlelinBuilder.BuildEmptyPlate())
                {
                    UpdatePlateDimensions();
                    bool success = true;
                    success = success && ProcessHeader();
                    success = success && ProcessBeadInfo();
                    success = success && ProcessData();
                    return success;
                }
            }
            else if (CheckMSDType() && fenlelinBuilder.BuildEmptyPlate())
            {//process MSD file
                // CheckMSDType has just reset mfistt to 0 and blocksize to the row count, which
                // UpdatePlateDimensions and the MSD steps rely on; ProcessBeadInfo_MSD must fill
                // m_beadnames before ProcessData_MSD looks assays up.
                UpdatePlateDimensions();
                bool success = ProcessHeader_MSD();
                success = success && ProcessBeadInfo_MSD();
                success = success && ProcessData_MSD();
                return success;
            }
            return false;
        }

        /// <summary>
        /// Reads the file and locates the header and the data blocks
        /// </summary>
        /// <returns></returns>
        bool InitReader()
        {
            // The file is read twice: once as raw lines into m_strlist, and once through
            // TextFieldParser into m_parsedLine, which every later step indexes by row and cell.
            try
            {
                using (StreamReader sr = new StreamReader(m_fname))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        m_strlist.Add(line);
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            // TextFieldParser keeps a quoted cell such as "1(1,A1)" whole, which the batch address
            // parsing relies on.
            using (TextFieldParser parser = new TextFieldParser(m_fname))
            {
                parser.TextFieldType = FieldType.Delimited;
                parser.SetDelimiters(",");
                while (!parser.EndOfData)
                {
                    m_parsedLine.Add(parser.ReadFields());
                }
            }

            // A row is a block marker when its first cell is one of these; each marker row also
            // ends the block before it.
            List<string> elems = new List<string>() { "Data Type:"
                                                  , "DataType:"
                                                  , "Result"
                                                  , "Count"};
            string count = "Count";
            string median = "Median";
            bool mfiBlock = false;
            bool bcntBlock = false;
            int blockmfistt = 0;
            int blockctstt = 0;

            for (int i = 0; i < m_parsedLine.Count; i++)
            {//seek the results...
                string fnd = m_parsedLine[i][0];

                if (!(elems.Contains(fnd))) continue;
                // hdrEnd == 0 doubles as "not yet set". A first marker on row i gives i - 1, but
                // one on row 1 gives 0, so the next marker sets it again. If no later marker does,
                // the check below rejects the file.
                if (hdrEnd == 0) hdrEnd = i-1;//skip the 'data type'

                // to check if result exists
                if (fnd == "Result")
                {
                    mfiBlock = true;
                    m_colWrapNumMfi.Add(i);                    
                }
                else if (m_parsedLine[i].Length > 1 && m_parsedLine[i][1].StartsWith(median))
                {
                    mfiBlock = true;
                    m_colWrapNumMfi.Add(i);                    
                }

                // Only the first MFI block is measured. Example: a Result row at 10 and the next
                // marker at 20 give mfistt 10 and blockmfistt 10, the marker plus rows 11 to 19.
                // The scan leaves i at 18, so the for loop resumes at 19 and then meets row 20 as
                // an ordinary marker.
                if (mfiBlock && m_colWrapNumMfi.Count == 1)
                { // you need only the FIRST plate!
                    mfistt = i;
                    blockmfistt++;
                    i++;
                    while (i < m_parsedLine.Count)
                    {
                        fnd = m_parsedLine[i][0];
                        if (!elems.Contains(fnd))
                        {
                            blockmfistt++;
                            i++;
                        }
                        else
                        {//data type
                            i--;
                            mfiBlock = false;
                            break;
                        }
                    }

                    i--;
                    fnd = m_parsedLine[i][0];
                }


                // The same row test can open a count block; the first one is measured like the MFI
                // block, which lets ProcessData pair MFI and count rows by their offset from
                // mfistt and ctstt.
                if (fnd == count)
                {
                    bcntBlock = true;
                    m_colWrapNumBCount.Add(i);                    
                }
                else if (m_parsedLine[i].Length > 1 && m_parsedLine[i][1].StartsWith(count))
                {
                    bcntBlock = true;
                    m_colWrapNumBCount.Add(i);                    
                }


                if (bcntBlock && m_colWrapNumBCount.Count == 1)
                { // only the FIRST plate!
                    ctstt = i;
                    blockctstt++;
                    i++;
                    while (i < m_parsedLine.Count)
                    {
                        fnd = m_parsedLine[i][0];
                        if (!elems.Contains(fnd))
                        {
                            blockctstt++;
                            i++;
                        }
                        else
                        {//data type
                            i--;
                            bcntBlock = false;
                            break;
                        }
                    }
                    i--;
                }
            }

            // if no header or no block sizes are found, return false
            if (hdrEnd == 0 || blockmfistt == 0 || blockctstt == 0) return false;

            //we grab the smaller data block ... we will not need the end
            blocksize = blockmfistt < blockctstt ? blockmfistt : blockctstt;

            // CheckBatchMode reads row mfistt + 2, the first data row, so it must run after mfistt
            // is known.
            m_batch = CheckBatchMode();
            return true;
        }

        /// <summary>
        /// Creates one bead info per column title in the row after each MFI marker, numbered 0, 1,
        /// 2 across all blocks in file order. "Location" and "Sample" in any case are skipped, and
        /// an empty title, the row's end or "Total Events" ends a block's names. Example:
        /// Location,Sample,B1,B2,Total Events then Location,Sample,B3 gives ids 0 to 2 and
        /// m_colWrapNum 2.
        /// </summary>
        bool ProcessBeadInfo()
        {
            FenleLinPlateBuilder fenlelinBuilder = m_builder as FenleLinPlateBuilder;
            Component bdContainer = m_builder.GetRoot().GetChildByKey((int)ChildKeys.HardKey.ChildKey_6);
            if (bdContainer == null)
            {
                return false;
            }
            
            int bdid = 0;
            foreach (int col in m_colWrapNumMfi)
            {//loading the "TOTAL COLUMN" of columns from the data part ::!! only load the first data block
                int cur = 0;
                string bdname = m_parsedLine[col +1][cur].Trim();
                while (bdname != "")
                {
                    if (bdname.ToLower() == "location" || 
                        bdname.ToLower() == "sample")
                    {//step to the next...
                        cur++;
                        bdname = m_parsedLine[col + 1][cur].Trim();
                        continue;
                    }

                    if (bdname.ToLower() == "total events")
                    {//over
                        break;
                    }

                    Component cmpbd = fenlelinBuilder.BuildBeadinfo(bdContainer);
                    if (cmpbd == null)
                    {
                        return false;
                    }

                    // ChildKey_18 takes the title and ChildKey_19 the running index; ProcessData
                    // later adds that ChildKey_19 leaf to every beadset of the same index.
                    Leaf bdleaf = cmpbd.GetChildByKey((int)ChildKeys.SoftKey.ChildKey_18) as Leaf;
                    if (bdleaf != null)
                    {
                        bdleaf.Value = bdname;
                    }

                    bdleaf = cmpbd.GetChildByKey((int)ChildKeys.SoftKey.ChildKey_19) as Leaf;
                    if (bdleaf != null)
                    {
                        bdleaf.Value = bdid;
                    }
                    ++bdid;

                    // The end of the title row also ends the names.
                    bdname = ++cur < m_parsedLine[col + 1].Length ? m_parsedLine[col + 1][cur].Trim() : "";
                }

                // Only the first block fixes the wrap width; ProcessData maps bead id to block id
                // / m_colWrapNum, so later blocks are read as if each held this many columns.
                if (m_colWrapNum == 0)
                {//to get col wrap num...                    
                    m_colWrapNum = bdid;
                }
            }
            return true;
        }

        /// <summary>
        /// Copies known header rows into header leaves, then stamps the load date, time and file
        /// name. ChildKey_34 starts as the file name and is overwritten by each Batch or Session
        /// row, so the last such row wins. Program goes to m_program, which the string overload of
        /// GetWellAddr compares with "xponent".
        /// </summary>
        bool ProcessHeader()
        {
            Component hdrRoot = m_builder.GetRoot().GetChildByKey((int)ChildKeys.HardKey.ChildKey_2);
            ((Leaf)hdrRoot.GetChildByKey((int)ChildKeys.HardKey.ChildKey_34)).Value = m_fname;

            Leaf leaf = null;

            for (int i = 0; i < hdrEnd; i++)
            {
                switch (m_parsedLine[i][0])
                {
                    case "Program":
                        if (m_parsedLine[i].Length > 1)
                        {
                            m_program = m_parsedLine[i][1];
                        }
                        break;
                    case "Batch":
                        if (m_parsedLine[i].Length > 1)
                        {
                            ((Leaf)hdrRoot.GetChildByKey((int)ChildKeys.HardKey.ChildKey_34))
                                    .Value = m_parsedLine[i][1];
                        }
                        break;
                    // The second cell goes to ChildKey_36 and the third to ChildKey_37, each only
                    // when the row has it.
                    case "Date":
                        leaf = (Leaf)hdrRoot.GetChildByKey((int)ChildKeys.HardKey.ChildKey_36);
                        if (leaf != null && m_parsedLine[i].Length > 1)
                        {
                            leaf.Value = m_parsedLine[i][1];
                        }

                        leaf = (Leaf)hdrRoot.GetChildByKey((int)ChildKeys.HardKey.ChildKey_37);
                        if (leaf != null && m_parsedLine[i].Length > 2)
                        {
                            leaf.Value = m_parsedLine[i][2];
                        }
                        break;
                    case "Build":
                        leaf = (Leaf)hdrRoot.GetChildByKey((int)ChildKeys.HardKey.ChildKey_41);
                        if (leaf == null)
                        {
                            // Inside the switch, continue moves to the next header row, the same
                            // outcome as break here.
                            continue;
                        }
                        if (m_parsedLine[i].Length > 1)
                        {
                            leaf.Value = m_parsedLine[i][1];
                        }
                        break;
                    case "SN":
                        leaf = (Leaf)hdrRoot.GetChildByKey((int)ChildKeys.HardKey.ChildKey_42);
                        if (leaf == null)
                        {
                            continue;
                        }
                        if (m_parsedLine[i].Length > 1)
                        {
                            leaf.Value = m_parsedLine[i][1];
                        }
                        break;
                    case "Session":
                        if (m_parsedLine[i].Length > 1)
                        {
                            ((Leaf)hdrRoot.GetChildByKey((int)ChildKeys.HardKey.ChildKey_34))
                                    .Value = m_parsedLine[i][1];
                        }
                        break;
                    case "Operator":
                        leaf = (Leaf)hdrRoot.GetChildByKey((int)ChildKeys.HardKey.ChildKey_40);
                        if (leaf == null)
                        {
                            continue;
                        }
                        if (m_parsedLine[i].Length > 1)
                        {
                            leaf.Value = m_parsedLine[i][1];
                        }
                        break;
                    default:
                        break;
                }
            }

            //sub
            leaf = (Leaf)hdrRoot.GetChildByKey((int)ChildKeys.HardKey.ChildKey_38);
            // ChildKey_38 and ChildKey_39 take the moment of loading in the current culture's
            // short formats, not a value from the file.
            if (leaf != null)
            {
                leaf.Value = DateTime.Now.ToShortDateString();
            }

            leaf = (Leaf)hdrRoot.GetChildByKey((int)ChildKeys.HardKey.ChildKey_39);
            if (leaf != null)
            {
                leaf.Value = DateTime.Now.ToShortTimeString();
            }

            leaf = (Leaf)hdrRoot.GetChildByKey((int)ChildKeys.HardKey.ChildKey_134);
            if (leaf != null)
            {
                leaf.Value = m_fname;
            }

            return true;
        }

        /// <summary>
        /// Builds one well per data row of the first MFI block, pairing row mstt with the count
        /// block's row cstt at the same offset. When CurrentPlateID is 0 the block is rescanned
        /// once per plate, and each pass of a batch file keeps only its plate's rows. Each well
        /// gets one beadset per bead info, holding MFI, count and a flag that is 1 when a value was
        /// missing or unparseable.
        /// </summary>
        bool ProcessData()
        {
            FenleLinUtils utils = new FenleLinUtils(m_builder.GetRoot());
            FenleLinPlateBuilder fenlelinBuilder = m_builder as FenleLinPlateBuilder;

            //to prepare the container
            Component plateMap = m_builder.GetRoot().GetChildByKey((int)ChildKeys.HardKey.ChildKey_8);
            if (plateMap == null)
            {
                return false;
            }

            const int dataoffset = 2; //data.cells1.[0,1,2,3]
            Component bdroot = m_builder.GetRoot().GetChildByKey((int)ChildKeys.HardKey.ChildKey_6);
            int bdsize = bdroot.GetSize();

            // beginblock is the number of passes: 1 normally, m_multi when every plate is loaded.
            int beginblock = 1;
            if (CurrentPlateID == 0)
                beginblock = m_multi; //this is for multiplate file
            
            for (int iplt = 0; iplt < beginblock; iplt++)
            {//loop through the file
                // +2 skips the marker row and the column-title row; the loop ends on the row
                // before the next marker.
                int mstt = mfistt + 2; //the curor reliable to the mfi line
                int cstt = ctstt + 2;

                while (mstt < (mfistt + blocksize))
                {                    
                    //{--------------------> multi well for XPONENT
                    if (m_parsedLine[mstt].Equals(""))//if we find an empty...
                    {
                        //move cusour to next
                        mstt++;
                        cstt++;
                        continue;
                    }

                    string welladdr = string.Empty;
                    string wellname = string.Empty;
                    string tmpaddr = string.Empty;
                    string tmpname = string.Empty;

                    // The plate number a batch row must carry to be kept: the pass number when
                    // loading all plates, otherwise CurrentPlateID.
                    int tmpPlateID = iplt + 1;
                    if (CurrentPlateID != 0)
                        tmpPlateID = CurrentPlateID;

                    GetWellAddr(mstt, ref welladdr, ref wellname, tmpPlateID);
                    if (welladdr == null)
                    {//batch file, except current wells
                        mstt++;
                        cstt++;
                        continue;
                    }

                    GetWellAddr(cstt, ref tmpaddr, ref tmpname, tmpPlateID);
                    // The count row must name the same well as the MFI row; any mismatch aborts
                    // the whole load with false, so both blocks must list wells in the same order.
                    if (welladdr != tmpaddr || wellname != tmpname)
                    {//error
                        return false;
                    }

                    //well id
                    int plateID = 1;
                    // Wells are numbered as plate 1 unless all plates are loaded, when the pass
                    // number is passed instead.
                    if (CurrentPlateID == 0)
                        plateID = iplt+1;
                    int well = utils.TranslateToNumber(welladdr, plateID);
                    // An address that translates to 0 or less skips the row rather than failing
                    // the load.
                    if (well <= 0)
                    {
                        mstt++;
                        cstt++;
                        continue; // invalid well id...
                    }

                    char ch = welladdr.ToUpper()[0];
                    if (ch<'A' || ch>'Z')
                        welladdr = utils.TranslateToAddress(well);

                    int row = 0, col = 0;
                    utils.IDToComponents(well, ref row, ref col);

                    // A null well ends this pass's row loop; a following plate pass, if any, still
                    // runs.
                    Component wellCmp = fenlelinBuilder.BuildWell(plateMap);
                    if (wellCmp == null)
                    {
                        break;
                    }

                    Component bdscontainer = wellCmp.GetChildByKey((int)ChildKeys.HardKey.ChildKey_27);
                    Leaf bsdleaf = bdscontainer.GetChildByKey((int)ChildKeys.SoftKey.ChildKey_24) as Leaf;
                    if (bsdleaf != null)
                    {
                        bsdleaf.Value = well;
                    }
                    bsdleaf = bdscontainer.GetChildByKey((int)ChildKeys.SoftKey.ChildKey_20) as Leaf;
                    if (bsdleaf != null)
                    {
                        bsdleaf.Value = wellname;
                    }
                    bsdleaf = bdscontainer.GetChildByKey((int)ChildKeys.SoftKey.ChildKey_25) as Leaf;
                    if (bsdleaf != null)
                    {
                        bsdleaf.Value = welladdr;
                    }
                    bsdleaf = bdscontainer.GetChildByKey((int)ChildKeys.SoftKey.ChildKey_256) as Leaf;
                    if (bsdleaf != null)
                    {
                        bsdleaf.Value = row;
                    }
                    bsdleaf = bdscontainer.GetChildByKey((int)ChildKeys.SoftKey.ChildKey_257) as Leaf;
                    if (bsdleaf != null)
                    {
                        bsdleaf.Value = col;
                    }

                    //to load the data
                    for (int id = 0; id < bdsize; id++)
                    {//mfis & beads...
                        double val = 0.0;
                        int count = 0;
                        int flag = 0;
                        bool ret = false;

                        // Bead ids wrap across MFI blocks. With m_colWrapNum 2, bead 2 gives
                        // lineid 1 and cell 0 + 2, read from the second block's row at the same
                        // offset as this well's row in the first. dataoffset skips the address and
                        // name cells, matching the two skipped titles.
                        int lineid = id / m_colWrapNum;

                        // A row too short for the bead's cell leaves val at 0 with flag 1, as does
                        // text that fails to parse or fails IsValidDouble.
                        if (m_parsedLine[(mstt - mfistt) + m_colWrapNumMfi[lineid]].Length > (id % m_colWrapNum + dataoffset))
                        {
                            if (ret = double.TryParse(m_parsedLine[(mstt - mfistt) + m_colWrapNumMfi[lineid]][id % m_colWrapNum + dataoffset], out val))
                            {
                                ret = ret && utils.IsValidDouble(val);
                            }
                        }

                        if (!ret)
                        {//force 0 for valid date check...
                            val = 0.0;
                            flag = 1;
                        }

                        // The count cell is parsed only when the MFI row reaches that column;
                        // otherwise count keeps its 0.
                        if (m_parsedLine[(mstt - mfistt) + m_colWrapNumMfi[lineid]].Length > (id % m_colWrapNum + dataoffset)
                        && !int.TryParse(m_parsedLine[(cstt - ctstt) + m_colWrapNumBCount[lineid]][id % m_colWrapNum + dataoffset], out count))
                        {//force 0 for valid date check...
                            count = 0;
                            flag = 1;
                        }

                        // A null beadset ends this well's bead loop, leaving it with fewer
                        // beadsets than bead infos.
                        Component bdscmp = wellCmp.GetChildByKey((int)ChildKeys.HardKey.ChildKey_10);
                        Component bdscmp2 = fenlelinBuilder.BuildBeadset(bdscmp);
                        if (bdscmp == null || bdscmp2 == null)
                        {
                            break;
                        }

                        Leaf destleaf = null;

                        destleaf = bdscmp2.GetChildByKey((int)ChildKeys.SoftKey.ChildKey_14) as Leaf;
                        if (destleaf != null)
                        {
                            destleaf.Value = val;
                        }

                        destleaf = bdscmp2.GetChildByKey((int)ChildKeys.SoftKey.ChildKey_16) as Leaf;
                        if (destleaf != null)
                        {
                            destleaf.Value = count;
                        }

                        destleaf = bdscmp2.GetChildByKey((int)ChildKeys.SoftKey.ChildKey_343) as Leaf;
                        if (destleaf != null)
                        {
                            destleaf.Value = flag;
                        }

                        // Beadset order matches the bead container: beadset id gets bead info id's
                        // ChildKey_19 leaf, replacing any the new beadset already holds. A bead
                        // info without that leaf aborts loading with an exception.
                        Component matchingBP = m_builder.GetRoot().GetChildByKey((int)ChildKeys.HardKey.ChildKey_6).GetChild(id);
                        Leaf lf = matchingBP.GetChildByKey((int)ChildKeys.SoftKey.ChildKey_19) as Leaf;
                        if (lf != null)
                        {
                            Component oldBeadinfo = bdscmp2.GetChildByKey((int)ChildKeys.SoftKey.ChildKey_19);
                            if (oldBeadinfo != null)
                            {
                                bdscmp2.RemoveChild(oldBeadinfo);
                            }
                            bdscmp2.AddChild(lf);
                        }
                        else
                        {
                            throw new System.Exception("Loading error: no matched beadinfo for the beadset. ");
                        }
                    }

                    // Both cursors advance together so MFI and count rows stay paired.
                    mstt++;
                    cstt++;
                    //-------------------> next well
                }
            }

            return true;
        }

        /// <summary>
        /// Sizes the plate before wells are built. Fixed rows and cols are used as given. Otherwise
        /// each data row's address is turned into a row and column. Only an address with a larger
        /// row than RowsCount updates it, and ColsCount is taken from that same address.
        /// </summary>
        void UpdatePlateDimensions()
        {
            FenleLinPlate fenlelinPlate = m_builder.GetRoot() as FenleLinPlate;
            if (m_rows != -1)
            {
                fenlelinPlate.RowsCount = m_rows;
                fenlelinPlate.ColsCount = m_cols;
                return;
            }

            FenleLinUtils utils = new FenleLinUtils();
            // An MSD file holds the address in its Well column, wherever that column stands.
            int colIdWell = CheckMSDType() ? Array.FindIndex(m_parsedLine[1], T => T.Trim().Equals(C_WELL)) : -1;
            for (int i = mfistt + 2; i < mfistt + blocksize; i++)
            {//loop through the file
                ///0,A1,72,2107,[                      ---------------------> mfi
                ///[,5,70,1045,[                       ---------------------> bead counts
                ///[

                //<RP1>
                //1,A1,"Resist1neg",1266|8,"FITC Goat Anti-Human IgG",19820,28,1,22083,20540|2565,19,A1,16386,28951|32767,14,1,22150,20542
                //1,B1,"Resist5neg",1841|13,"FITC Goat Anti-Human IgG",18915,27,"",21576,20181|2129,19,B1,15818,28732|32767,13,"",21124,20204
                //1,"","Total Events","",,,1,,,,,1,"","",,,,
                //1,(1,A1),"Resist1neg",1266|8,"FITC Goat Anti-Human IgG",19820,28,1,22083,20540|2565,19,A1,16386,28951|32767,14,1,22150,20542
                //1,(1,B1),"Resist5neg",1841|13,"FITC Goat Anti-Human IgG",18915,27,"",21576,20181|2129,19,B1,15818,28732|32767,13,"",21124,20204
                //1,,"Total Events","",,,1,,,,,1,,"",,,,
                //<RP2>
                //2,A1,"Resist1pos",32767|23301,"FITC Goat Anti-Human IgG",7446,31,1,7636,4909|1517,20,A1,7114,28939
                //2,(2,A1),"Resist1pos",32767|23301,"FITC Goat Anti-Human IgG",7446,31,1,7636,4909|1517,20,A1,7114,28939

                if (!m_parsedLine[i].Equals(""))//if we find an empty...
                {
                    string welladdr = string.Empty;
                    string wellname = string.Empty;
                    // In batch mode this call also raises m_multi, which the scaling below uses;
                    // in an MSD file the Well column's text replaces the parsed address.
                    GetWellAddr(i, ref welladdr, ref wellname);
                    if (colIdWell >= 0)
                        welladdr = m_parsedLine[i][colIdWell].Trim();

                    int row;
                    int col;

                    utils.AddressToDimensions(welladdr, out row, out col);

                    int actualRowCount = row;
                    // When all plates load, the row is scaled by the plate count; for example row
                    // 8 with m_multi 3 requires 24 rows.
                    if (CurrentPlateID == 0)
                    {
                        actualRowCount = row * m_multi;
                    }

                    if (actualRowCount > fenlelinPlate.RowsCount)
                    {
                        fenlelinPlate.RowsCount = actualRowCount;
                        fenlelinPlate.ColsCount = col;
                    }
                }
            }
        }

        /// <summary>
        /// Runs the three-argument GetWellAddr over each data row of the first MFI block only for
        /// its side effect. In batch mode that sets m_multi to the largest plate number and
        /// PlateCount to match. The addresses it returns are discarded.
        /// </summary>
        void CheckBatchNumbers()
        {
            for (int i = mfistt + 2; i < mfistt + blocksize; i++)
            {//loop through the file
                ///0,A1,72,2107,[                      ---------------------> mfi
                ///[,5,70,1045,[                       ---------------------> bead counts
                ///[

                //<RP1>
                //1,A1,"Resist1neg",1266|8,"FITC Goat Anti-Human IgG",19820,28,1,22083,20540|2565,19,A1,16386,28951|32767,14,1,22150,20542
                //1,B1,"Resist5neg",1841|13,"FITC Goat Anti-Human IgG",18915,27,"",21576,20181|2129,19,B1,15818,28732|32767,13,"",21124,20204
                //1,"","Total Events","",,,1,,,,,1,"","",,,,
                //1,(1,A1),"Resist1neg",1266|8,"FITC Goat Anti-Human IgG",19820,28,1,22083,20540|2565,19,A1,16386,28951|32767,14,1,22150,20542
                //1,(1,B1),"Resist5neg",1841|13,"FITC Goat Anti-Human IgG",18915,27,"",21576,20181|2129,19,B1,15818,28732|32767,13,"",21124,20204
                //1,,"Total Events","",,,1,,,,,1,,"",,,,
                //<RP2>
                //2,A1,"Resist1pos",32767|23301,"FITC Goat Anti-Human IgG",7446,31,1,7636,4909|1517,20,A1,7114,28939
                //2,(2,A1),"Resist1pos",32767|23301,"FITC Goat Anti-Human IgG",7446,31,1,7636,4909|1517,20,A1,7114,28939

                if (!m_parsedLine[i].Equals(""))//if we find an empty...
                {
                    string welladdr = string.Empty;
                    string wellname = string.Empty;
                    GetWellAddr(i, ref welladdr, ref wellname);
                }
            }
        }

        /// <summary>
        /// Returns the index-th piece of str split on separator, with one leading and one trailing
        /// double quote removed, or "" when there are fewer pieces; for example "\"B2\",x" with
        /// index 0 and ',' gives B2.
        /// </summary>
        string GetNext(string str, int index, char separator)
        {
            string[] subs = str.Split(new char[] { separator });
            if (index < subs.Length)
            {
                string retstr = subs[index];
                RemoveQuotes(ref retstr);
                return retstr;
            }
            return "";
        }

        /// <summary>
        /// Works on a raw line rather than parsed cells. In a non-batch line the first field is the
        /// address, cut to the text after "(" without its ")" when present, and the second field is
        /// the name. In a batch line xponent takes the address from the second field, others from
        /// the first field's second space-separated token, and the name from the third field.
        /// </summary>
        void GetWellAddr(string line, ref string welladdr, ref string wellname)
        {
            if (!m_batch)
            {
                //0,A1,72,2107,[..
                //"1,A1,""Resist1neg"",1266|8,""FITC Goat Anti-Human IgG"",19820,28,1,22083,20540|2565,19,A1,16386,28951|32767,14,1,22150,20542"
                //0,B1,72,2085,[..
                //"2,B3,972,1980,[..
                //1,A1,""Resist1neg"",1266|8,""FITC Goat Anti-Human IgG"",19820,28,1,22083,20540|2565,19,A1,16386,28951|32767,14,1,22150,20542","[..
                //1,A1,""Resist1neg"",1266|8,""FITC Goat Anti-Human IgG"",19820,28,1,22083,20540|2565,19,A1,16386,28951|32767,14,1,22150,20542","[..
                //(1,A1),""Resist1neg"",1266|8,""FITC Goat Anti-Human IgG"",19820,28,1,22083,20540|2565,19,A1,16386,28951|32767,14,1,22150,20542","[..
                string addr = GetNext(line, 0, ',').Trim();
                if (addr.Contains("("))
                {
                    addr = GetNext(addr, 1, '(');
                    RemoveParenthesis(ref addr);
                }
                welladdr = addr;
                wellname = GetNext(line, 1, ',').Trim();
                return;
            }

            string addrstr = string.Empty;
            if (m_program.ToLower() == "xponent")
            {//xponent file type A1,,A1
                addrstr = GetNext(line, 1, ',');
                RemoveParenthesis(ref addrstr);
            }
            else
            {
                addrstr = GetNext(line, 0, ',');
                addrstr = GetNext(addrstr, 1, ' ');
            }

            welladdr = addrstr;
            wellname = GetNext(line, 2, ',').Trim();
            
        }

        /// <summary>
        /// Reads a well's address and name from parsed cells, the name always from the second cell.
        /// In batch mode it also tracks plate numbers, raising m_multi to the largest one seen and
        /// setting PlateCount to it. CheckBatchNumbers and UpdatePlateDimensions call it for that
        /// effect.
        /// </summary>
        void GetWellAddr(int linenum, ref string welladdr, ref string wellname)
        {
            if (!m_batch)
            {
                // Example: a cell "(A1)" yields A1, and a plain "A1" is kept as it is.
                string addr = m_parsedLine[linenum][0].Trim();
                if (addr.Contains("("))
                {
                    addr = GetNext(addr, 1, '(');
                    RemoveParenthesis(ref addr);
                }
                welladdr = addr;
                wellname = m_parsedLine[linenum][1].Trim();
                return;
            }

            string addrstr = string.Empty;
            string plateid = string.Empty;
            // A cell holding a space takes its address from the second space-separated token and
            // leaves m_multi and PlateCount unchanged.
            if (m_parsedLine[linenum][0].Contains(" "))//MBag (bein)
            {
                addrstr = GetNext(m_parsedLine[linenum][0], 0, ',');
                addrstr = GetNext(addrstr, 1, ' ');
                plateid = m_parsedLine[linenum][0].Substring(1, m_parsedLine[linenum][0].IndexOf(' '));
            }
            else
            {
                int sp = 0;
                if (m_parsedLine[linenum][0].Contains("("))
                {
                    sp = m_parsedLine[linenum][0].IndexOf('(') + 1;
                }

                // Example: "1(1,A1)" gives sp 2 and ep 1, so the plate id is "1". int.Parse throws
                // if that text is not a number. A first cell with no comma, such as a summary
                // row's, names no plate or well.
                int ep = m_parsedLine[linenum][0].IndexOf(',') - sp;

                if (ep >= 0)
                {
                    plateid = m_parsedLine[linenum][0].Substring(sp, ep);
                    if (m_multi < int.Parse(plateid))
                    {
                        m_multi = int.Parse(plateid);
                    }
                }
                PlateCount = m_multi;

                // Example: "2,B3" gives plate 2 and address B3; "1(1,A1)" gives plate 1 and
                // address A1 once the ")" is removed.
                addrstr = m_parsedLine[linenum][0];
                addrstr = GetNext(addrstr, 1, ',');
                RemoveParenthesis(ref addrstr);
            }

            welladdr = addrstr;
            wellname = m_parsedLine[linenum][1].Trim();
            
        }

        /// <summary>
        /// Checks to see if it is a batch file and if yes, checks if
        /// the current plate id matches that of the plate id in the current line
        /// </summary>
        /// <param name="linenum"></param>
        /// <param name="welladdr"></param>
        /// <param name="wellname"></param>
        /// <param name="currentPlate"></param>
        void GetWellAddr(int linenum, ref string welladdr, ref string wellname, int currentPlate)
        {
            // Non-batch rows are never filtered by plate.
            if (!m_batch)
            {
                string addr = m_parsedLine[linenum][0].Trim();
                if (addr.Contains("("))
                {
                    addr = GetNext(addr, 1, '(');
                    RemoveParenthesis(ref addr);
                }
                welladdr = addr;
                wellname = m_parsedLine[linenum][1].Trim();
                return;
            }

            string addrstr = string.Empty;
            string plateid = string.Empty;
            // A cell with a space is not filtered by plate either.
            if (m_parsedLine[linenum][0].Contains(" "))//MBag (bein)
            {
                addrstr = GetNext(m_parsedLine[linenum][0], 0, ',');
                addrstr = GetNext(addrstr, 1, ' ');
            }
            else
            {
                int sp = 0;

                string addrSummStr = m_parsedLine[linenum][0];

                if (addrSummStr.Contains("("))
                {
                    sp = addrSummStr.IndexOf('(') + 1;
                }

                int ep = addrSummStr.IndexOf(',') - sp;

                // int.Parse throws on text that is not a number. A batch row is expected to carry
                // its plate number before the comma; a first cell with no comma, such as a
                // summary row's, names no plate and is passed over like another plate's row.
                if (ep >= 0)
                {
                    plateid = addrSummStr.Substring(sp, ep);
                }
                // A null address makes ProcessData skip the row. With currentPlate 1, the cell
                // "2,B3" gives null and "1,A1" gives A1.
                if (ep >= 0 && int.Parse(plateid) == currentPlate)
                {
                    addrstr = GetNext(addrSummStr, 1, ',');
                    RemoveParenthesis(ref addrstr);
                }
                else
                {
                    addrstr = null;
                }
            }

            welladdr = addrstr;
            wellname = m_parsedLine[linenum][1].Trim();
        }

        /// <summary>
        /// Strips at most one double quote from each end; an empty string is left unchanged.
        /// </summary>
        void RemoveQuotes(ref string str)
        {
            if (str.Length <= 0) return;
            if (str[0] == '\"')
                str = str.Substring(1);
            if (str[str.Length - 1] == '\"')
                str = str.Substring(0, str.Length - 1);
        }

        /// <summary>
        /// Strips at most one "(" from the start and one ")" from the end; an empty string is left
        /// unchanged.
        /// </summary>
        void RemoveParenthesis(ref string str)
        {
            if (str.Length <= 0) return;
            if (str[0] == '(')
                str = str.Substring(1);
            if (str[str.Length - 1] == ')')
                str = str.Substring(0, str.Length - 1);
        }

        /// <summary>
        /// Decides batch mode from the first cell of the first MFI data row only. That cell may
        /// hold a number then a parenthesised plate and well such as "1(1,A1)", a number, comma and
        /// well such as "0,B1" (so quoted as one cell), or a number, space, well, comma and
        /// "Plate". Matches need not cover the whole cell.
        /// </summary>
        bool CheckBatchMode()
        {
            // 1,A1,"Resist1neg",1266|8,"FITC Goat Anti-Human IgG",19820,28,1,22083,20540|2565,19,A1,16386,28951|32767,14,1,22150,20542
            // 1(1, A1), "Resist1neg",1266 | 8,"FITC Goat Anti-Human IgG",19820,28,1,22083,20540 | 2565,19,A1,16386,28951 | 32767,14,1,22150,20542
            //0,B1,"0.96 KShIgM5",13410
            //0, (1,B1), "0.96 KShIgM5",13410

            string firstElem = m_parsedLine[mfistt + 2][0];
            bool IsMatch = Regex.IsMatch(firstElem, @"[0-9]+\([0-9]+\,[A-Z][0-9]+\)");
            if (!IsMatch)
            {
                IsMatch = Regex.IsMatch(firstElem, @"[0-9]+\,[\s]*[A-Z][0-9]+");
            }
            if (!IsMatch)
            {
                IsMatch = Regex.IsMatch(firstElem, @"[0-9]+\s[A-Z][0-9]+\,[\s]*Plate");
            }

            return IsMatch;
        }


        //msd file
        bool CheckMSDType()
        {
            if (m_parsedLine.Count > 1)
            {
                bool isMsd = Regex.IsMatch(m_parsedLine[0][0], C_HEADER);
                if (isMsd)
                {
                    mfistt = 0;
                    blocksize = m_parsedLine.Count;
                }
                return isMsd;
            }
            return false;
        }

        /// <summary>
        /// Needs at least three rows: the title row, the column-title row and one data row.
        /// ChildKey_34 takes the file's first cell, and the date and time are the moment of
        /// loading.
        /// </summary>
        bool ProcessHeader_MSD() //msd file
        {
            if (m_parsedLine.Count < 3)
            {
                return false;
            }

            Leaf leaf = null;

            Component hdrRoot = m_builder.GetRoot().GetChildByKey((int)ChildKeys.HardKey.ChildKey_2);
            leaf = (Leaf)hdrRoot.GetChildByKey((int)ChildKeys.HardKey.ChildKey_34);
            if (leaf != null)
            {
                leaf.Value = m_parsedLine[0][0];
            }

            //Date and Time
            leaf = (Leaf)hdrRoot.GetChildByKey((int)ChildKeys.HardKey.ChildKey_38);
            if (leaf != null)
            {
                leaf.Value = DateTime.Now.ToShortDateString();
            }

            leaf = (Leaf)hdrRoot.GetChildByKey((int)ChildKeys.HardKey.ChildKey_39);
            if (leaf != null)
            {
                leaf.Value = DateTime.Now.ToShortTimeString();
            }

            //file name
            leaf = (Leaf)hdrRoot.GetChildByKey((int)ChildKeys.HardKey.ChildKey_134);
            if (leaf != null)
            {
                leaf.Value = m_fname;
            }

            return true;
        }

        /// <summary>
        /// Makes one bead info per distinct non-empty Assay value in data rows, in order of first
        /// appearance. ChildKey_19 is set to the name's index in m_beadnames, so assays X, Y, X
        /// give ids 0 and 1. m_beadnames is cleared first so ids restart at 0.
        /// </summary>
        bool ProcessBeadInfo_MSD()
        {
            FenleLinPlateBuilder fenlelinBuilder = m_builder as FenleLinPlateBuilder;
            Component bdContainer = m_builder.GetRoot().GetChildByKey((int)ChildKeys.HardKey.ChildKey_6);

            int colIdAssay = Array.FindIndex(m_parsedLine[1], T => T.Trim().Equals(C_ASSAY)); 
            if (colIdAssay < 0)
                throw new System.Exception("Loading error: the required column does not exist in the file -- " + C_ASSAY);
            
            m_beadnames.Clear();
            
            for (int i = mfistt + 2; i < mfistt + blocksize; i++)
            {
                string assayName = m_parsedLine[i][colIdAssay];

                if (!String.IsNullOrEmpty(assayName) && !m_beadnames.Contains(assayName))
                {
                    m_beadnames.Add(assayName);

                    Component bdInfo = fenlelinBuilder.BuildBeadinfo(bdContainer);
                    if (bdInfo == null)
                    {
                            return false;
                    }

                    Leaf bdleaf = bdInfo.GetChildByKey((int)ChildKeys.SoftKey.ChildKey_18) as Leaf;
                    if (bdleaf != null)
                    {
                        bdleaf.Value = assayName;
                    }

                    bdleaf = bdInfo.GetChildByKey((int)ChildKeys.SoftKey.ChildKey_19) as Leaf;
                    if (bdleaf != null)
                    {
                        bdleaf.Value = m_beadnames.IndexOf(assayName);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Works in two passes over data rows. The first builds one well per distinct well id above
        /// 0, named by the Sample cell of the first row that names it. Each well gets one beadset
        /// per bead info, linked to that bead info's ChildKey_19 leaf. The second writes each row's
        /// Signal into the beadset at its assay's index, so a repeated well and assay keeps the
        /// last row's value.
        /// </summary>
        bool ProcessData_MSD()
        {
            FenleLinUtils utils = new FenleLinUtils(m_builder.GetRoot());
            FenleLinPlateBuilder fenlelinBuilder = m_builder as FenleLinPlateBuilder;

            //to prepare the container
            Component plateMap = m_builder.GetRoot().GetChildByKey((int)ChildKeys.HardKey.ChildKey_8);

            //find headers
            int colIdAssay = Array.FindIndex(m_parsedLine[1], T => T.Trim().Equals(C_ASSAY)); 
            // Assay is not checked here because ProcessBeadInfo_MSD already threw when it is
            // missing; the other three throw here before any well is built.
            int colIdSignal = Array.FindIndex(m_parsedLine[1], T => T.Trim().Equals(C_SIGNAL));
            int colIdWell = Array.FindIndex(m_parsedLine[1], T => T.Trim().Equals(C_WELL));
            int colIdSamp = Array.FindIndex(m_parsedLine[1], T => T.Trim().Equals(C_SAMPLE)); 

            string errMsg = "Loading error: the required column does not exist in the file -- ";

            if (colIdSignal < 0)
                throw new System.Exception(errMsg + C_SIGNAL);
            if (colIdWell < 0)
                throw new System.Exception(errMsg + C_WELL);
            if (colIdSamp < 0)
                throw new System.Exception(errMsg + C_SAMPLE);

            Dictionary<int, Component> wells = new Dictionary<int, Component>();
            
            //to prepare the bead info
            Component bdroot = m_builder.GetRoot().GetChildByKey((int)ChildKeys.HardKey.ChildKey_6);
            int bdsize = bdroot.GetSize();

            for (int i = mfistt + 2; i < mfistt + blocksize; i++)
            {//loop through the file
                string welladdr = string.Empty;
                string wellname = string.Empty;

                welladdr = m_parsedLine[i][colIdWell].Trim();
                wellname = m_parsedLine[i][colIdSamp].Trim();

                if (! String.IsNullOrEmpty(welladdr))
                {
                    int wellId = utils.TranslateToNumber(welladdr);
                    // The dictionary keeps a well from being built twice when several assay rows
                    // share it.
                    if (wellId > 0 && !wells.ContainsKey(wellId))
                    {
                        int row = 0, col = 0;
                        utils.IDToComponents(wellId, ref row, ref col);

                        Component wellCmp = fenlelinBuilder.BuildWell(plateMap);

                        Component bdscontainer = wellCmp.GetChildByKey((int)ChildKeys.HardKey.ChildKey_27);
                        Leaf bsdleaf = bdscontainer.GetChildByKey((int)ChildKeys.SoftKey.ChildKey_24) as Leaf;
                        if (bsdleaf != null)
                        {
                            bsdleaf.Value = wellId;
                        }
                        bsdleaf = bdscontainer.GetChildByKey((int)ChildKeys.SoftKey.ChildKey_20) as Leaf;
                        if (bsdleaf != null)
                        {
                            bsdleaf.Value = wellname;
                        }
                        bsdleaf = bdscontainer.GetChildByKey((int)ChildKeys.SoftKey.ChildKey_25) as Leaf;
                        if (bsdleaf != null)
                        {
                            bsdleaf.Value = welladdr;
                        }
                        bsdleaf = bdscontainer.GetChildByKey((int)ChildKeys.SoftKey.ChildKey_256) as Leaf;
                        if (bsdleaf != null)
                        {
                            bsdleaf.Value = row;
                        }
                        bsdleaf = bdscontainer.GetChildByKey((int)ChildKeys.SoftKey.ChildKey_257) as Leaf;
                        if (bsdleaf != null)
                        {
                            bsdleaf.Value = col;
                        }

                        // Beadset id is linked to bead info id, so slot order follows m_beadnames
                        // and the second pass can reach a slot by that index.
                        for (int id = 0; id < bdsize; id++)
                        {
                            Component bdscmpRoot = wellCmp.GetChildByKey((int)ChildKeys.HardKey.ChildKey_10);
                            Component bdscmp = fenlelinBuilder.BuildBeadset(bdscmpRoot);
                            if (bdscmpRoot == null || bdscmp == null)
                            {
                                break;
                            }

                            Leaf matchingBP = bdroot.GetChild(id).GetChildByKey((int)ChildKeys.SoftKey.ChildKey_19) as Leaf;
                            if (matchingBP != null)
                            {
                                Component oldBeadinfo = bdscmp.GetChildByKey((int)ChildKeys.SoftKey.ChildKey_19);
                                if (oldBeadinfo != null)
                                {
                                    bdscmp.RemoveChild(oldBeadinfo);
                                }

                                bdscmp.AddChild(matchingBP);
                            }
                            else
                            {
                                throw new System.Exception("Loading error: no matched beadinfo for the beadset. ");
                            }
                        }

                        wells.Add(wellId, wellCmp);
                    }
                }             
            }


            //after wells created, assign beadsets...
            for (int i = mfistt + 2; i < mfistt + blocksize; i++)
            {//loop through the file         
                string welladdr = string.Empty;
                welladdr = m_parsedLine[i][colIdWell].Trim();

                if (!string.IsNullOrEmpty(welladdr))
                {
                    int wellId = utils.TranslateToNumber(welladdr);
                    if (wells.ContainsKey(wellId))
                    {
                        Component wellCmp = wells[wellId];

                        // A row whose assay is not in m_beadnames, such as an empty Assay cell,
                        // writes nothing.
                        int dataidx = m_beadnames.IndexOf(m_parsedLine[i][colIdAssay]);

                        if (dataidx >= 0)
                        {
                            Component bdscmp = wellCmp.GetChildByKey((int)ChildKeys.HardKey.ChildKey_10).GetChild(dataidx);
                            int flag = 0;
                            double val = 0;
                            // A non-numeric signal is stored as 0 with flag 1.
                            if (!double.TryParse(m_parsedLine[i][colIdSignal], out val))
                            {
                                val = 0;
                                flag = 1;
                            }

                            Leaf bdsleaf = bdscmp.GetChildByKey((int)ChildKeys.SoftKey.ChildKey_14) as Leaf;
                            if (bdsleaf != null)
                            {
                                bdsleaf.Value = val;
                            }

                            bdsleaf = bdscmp.GetChildByKey((int)ChildKeys.SoftKey.ChildKey_16) as Leaf;
                            if (bdsleaf != null)
                            {
                                // Each MSD beadset's count leaf gets the fixed value 100; no count
                                // is read from the file.
                                bdsleaf.Value = 100;
                            }

                            bdsleaf = bdscmp.GetChildByKey((int)ChildKeys.SoftKey.ChildKey_343) as Leaf;
                            if (bdsleaf != null)
                            {
                                bdsleaf.Value = flag;
                            }
                        }
                    }
                }
            }

            
            return true;
        }

    }

}
