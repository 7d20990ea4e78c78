/*
 * Moves group names, sample names and numeric values between a rectangular block of plate wells
 * and tab- or comma-separated clipboard text. The copy methods take the bounding rectangle of the
 * selected wells and write one CRLF-ended line per row, with each existing well's value followed
 * by a tab. The paste methods split the text into lines and fields and send field j of line i to
 * the well at the start well's row plus i and column plus j. They skip empty fields and positions
 * past the plate's row or column count. The group methods call InitDict before GetGroup, which
 * reads the map InitDict builds, and the plate given to the constructor is read and edited in
 * place.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using FactoryProduct;
using System.Text;
using System.Windows.Forms;

namespace MasterPlexPlus_UIControls
{
    public class CSMLxClipboard
    {
        /// <summary>
        /// Plate that every copy reads from and every paste writes into.
        /// </summary>
        private FactoryProduct.FenleLinData.FenleLinPlate   m_plate;
        /// <summary>
        /// Row separator used for both splitting and writing; element 0 is appended after each
        /// copied row.
        /// </summary>
        private string[] m_lineDelim = new string[] { "\r\n" };
        /// <summary>
        /// Fields split on either tab or comma, but copy writes only element 0, the tab, so a name
        /// holding a comma becomes two fields when pasted.
        /// </summary>
        private string[] m_nameDelim = new string[] { "\t", "," };
        /// <summary>
        /// Maps a well type to the group-list child of the group type with that ID; rebuilt by
        /// InitDict before each group copy or paste.
        /// </summary>
        private Dictionary<int, Component> m_GroupTypeDict = new Dictionary<int, Component>();

        public CSMLxClipboard(FactoryProduct.FenleLinData.FenleLinPlate plate)
        {
            m_plate = plate;
        }

        /// <summary>
        /// Works in two stages: it first collects, for each group touched, the first name pasted
        /// over any of its wells, then it warns, reports and finally writes one name per group.
        /// </summary>
        public void PasteGroupNames(int startwid, string text)
        {
            // GetGroup looks groups up through this map, so it must reflect the plate's current
            // group types.
            InitDict();

            // Keyed by the group itself, so several wells of one group collapse into one entry and
            // the first name seen for that group is kept.
            Dictionary<Component, GroupProperties> grpToName = new Dictionary<Component, GroupProperties>();
            int rows = m_plate.RowsCount;
            int cols = m_plate.ColsCount;
            FactoryProduct.FenleLinData.FenleLinUtils utils = new FactoryProduct.FenleLinData.FenleLinUtils(m_plate);
            Component startWell = m_plate.GetWell(startwid);
            // Start position comes from the start well's own row and column leaves, so startwid
            // must name an existing well.
            int startrow = Convert.ToInt32(((Leaf)startWell.GetChildByKey(FenleLinKeys.Tags.kTagCurWell).GetChildByKey(FenleLinKeys.Tags.kTagRow)).Value);
            int startcol = Convert.ToInt32(((Leaf)startWell.GetChildByKey(FenleLinKeys.Tags.kTagCurWell).GetChildByKey(FenleLinKeys.Tags.kTagCol)).Value);
            string mismatchName = "";
            string undefinedName = "";
            // Empty lines are removed here, so a blank row in the text does not take up a plate
            // row: "A\r\n\r\nB" puts B in the row just below A.
            string[] alllines = text.Split(m_lineDelim, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < alllines.Length; i++)
            {
                // Fields keep their empty entries so that each field's index stays its column
                // offset.
                string[] curLine = alllines[i].Split(m_nameDelim, StringSplitOptions.None);
                for (int j = 0; j < curLine.Length; j++)
                {
                    if (curLine[j].Length > 0)
                    {
                        // Example: starting at row 2, column 3, the text "A\tB\r\nC\tD" sends A to
                        // (2,3), B to (2,4), C to (3,3) and D to (3,4).
                        int curRow = startrow + i;
                        int curCol = startcol + j;
                        // Text that falls past the plate's row or column count is dropped without
                        // a message.
                        if (curRow <= rows && curCol <= cols)
                        {
                            int wid = utils.ComponentsToID(curRow, curCol);
                            Component curWell = m_plate.GetWell(wid);
                            if(curWell != null)
                            {
                                int wType = Int32.Parse(((Leaf)curWell.GetChildByKey(FenleLinKeys.Tags.kTagWellType)).Value.ToString());
                                // The well type picks the group type and this value picks the
                                // group within it; -1 marks a well outside any group.
                                int grpType = Int32.Parse(((Leaf)curWell.GetChildByKey(FenleLinKeys.Tags.kTagGrpIDRef)).Value.ToString());
                                if (grpType != -1)
                                {
                                    Component grp = GetGroup(wType, grpType);
                                    if(grp != null)
                                    {
                                        GroupProperties prop;
                                        // A later, different name for the same group appends the
                                        // group's first name once per differing well, so a name
                                        // can repeat in the warning.
                                        if (grpToName.ContainsKey(grp))
                                        {
                                            prop = grpToName[grp];
                                            if (!prop.grpName.Equals(curLine[j]))
                                            {
                                                mismatchName += prop.grpName + " ";
                                                prop.mismatch = true;
                                                // Written back so the stored entry carries the
                                                // mismatch flag.
                                                grpToName[grp] = prop;
                                            }
                                        }
                                        else
                                            grpToName.Add(grp, new GroupProperties {grpName = curLine[j], mismatch = false});
                                    }
                                }
                                else
                                {
                                    // Text over ungrouped wells is only collected for the error
                                    // message and is never applied.
                                    undefinedName += curLine[j] + " ";
                                }
                            }
                        }
                    }
                }
            }

            // Answering No returns before any name is written and leaves the clipboard untouched;
            // Yes goes on with the first name collected for each group.
            if(mismatchName.Length > 0)
            {
                if(XtraMessageBox.Show("Group name mismatch detected! A different group name within the same group has been detected for group(s) '" + mismatchName + ".' Do you wish to continue this operation?", "Warning!", 
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No) return;
            }

            // This error only informs; names for grouped wells are still applied below.
            if (undefinedName.Length > 0)
            {
                XtraMessageBox.Show("Unable to paste group(s) '" + undefinedName + ".' No corresponding group pattern detected on target plate", "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            string duplicateName = "";
            foreach (KeyValuePair<Component, GroupProperties> pair in grpToName)
            {
                // A name is written only when IsGrpNameUnique accepts it; otherwise it is
                // reported, unless the group already has that name, in which case nothing needs
                // changing.
                if (FactoryProduct.FenleLinData.FenleLinUtilsStatic.IsGrpNameUnique(m_plate, pair.Value.grpName))
                {
                    ((Leaf)pair.Key.GetChildByKey(FenleLinKeys.Tags.kTagGroup).GetChildByKey(FenleLinKeys.Tags.kTagGroupName)).Value = pair.Value.grpName;
                }
                else
                {
                    // does not need to be changed to new name
                    if(!((Leaf)pair.Key.GetChildByKey(FenleLinKeys.Tags.kTagGroup).GetChildByKey(FenleLinKeys.Tags.kTagGroupName)).Value.ToString().Equals(pair.Value.grpName))
                    {
                        duplicateName += pair.Value.grpName + " ";
                    }
                }
            }
            if(duplicateName.Length > 0)
            {
                XtraMessageBox.Show("Duplicate group names are not allowed. Unable to paste group name for group(s) '" + duplicateName + "'.", "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // Cleared once names are applied, even if some were rejected as duplicates.
            Clipboard.Clear();
        }

        /// <summary>
        /// Returns null for an empty selection; otherwise returns the group names of every well in
        /// the selection's bounding rectangle, tab after each field and CRLF after each row.
        /// </summary>
        public string CopyGroupNames(List<FactoryProduct.CMPoint<int>> welllist)
        {
            if (welllist.Count == 0)
                return null;

            // GetGroup below depends on the rebuilt map.
            InitDict();
            List<int> Rows = new List<int>();
            List<int> Cols = new List<int>();

            foreach (FactoryProduct.CMPoint<int> point in welllist)
            {
                Rows.Add(point.X);
                Cols.Add(point.Y);
            }
            // Sorting each list separately gives the smallest and largest row and column. Example:
            // points (1,2) and (3,1) give rows 1 to 3 and columns 1 to 2, so six wells are copied,
            // including unselected ones inside that rectangle.
            Rows.Sort();
            Cols.Sort();

            int startRow = Rows[0];
            int endRow = Rows[Rows.Count - 1];
            int startCol = Cols[0];
            // Rows and Cols get one entry per point, so they have the same length and this index
            // is the last element of Cols.
            int endCol = Cols[Rows.Count - 1];

            FactoryProduct.FenleLinData.FenleLinUtils utils = new FactoryProduct.FenleLinData.FenleLinUtils(m_plate);
            StringBuilder strB = new StringBuilder();
            for (int row = startRow; row <= endRow; row++)
            {
                for (int col = startCol; col <= endCol; col++)
                {
                    int wellID = utils.ComponentsToID(row, col);
                    Component well = m_plate.GetWell(wellID);
                    // A position with no well writes neither a name nor a tab, so later names on
                    // that row land one column further left when pasted.
                    if (well != null)
                    {
                        int wellType = Int32.Parse(((Leaf)well.GetChildByKey(FenleLinKeys.Tags.kTagWellType)).Value.ToString());
                        int grpID = Int32.Parse(((Leaf)well.GetChildByKey(FenleLinKeys.Tags.kTagGrpIDRef)).Value.ToString());
                        // Ungrouped wells, or groups GetGroup cannot find, copy as an empty field,
                        // which paste skips.
                        string name = "";
                        if (grpID != -1)
                        {
                            Component grp = GetGroup(wellType, grpID);
                            if (grp != null)
                                name = ((Leaf)grp.GetChildByKey(FenleLinKeys.Tags.kTagGroup).GetChildByKey(FenleLinKeys.Tags.kTagGroupName)).Value.ToString();
                        }
                        strB.Append(name);
                        // A tab follows every field, including the last; paste sees the resulting
                        // trailing empty field and skips it.
                        strB.Append(m_nameDelim[0]);
                    }
                }
                strB.Append(m_lineDelim[0]);
            }

            return strB.ToString();
        }

        /// <summary>
        /// Runs two passes over the same positions: the first looks for any target well that
        /// already has a non-empty sample name and asks once, the second writes every non-empty
        /// field.
        /// </summary>
        public void PasteSampleNames(int startwid, string text)
        {
            int rows = m_plate.RowsCount;
            int cols = m_plate.ColsCount;
            FactoryProduct.FenleLinData.FenleLinUtils utils = new FactoryProduct.FenleLinData.FenleLinUtils(m_plate);
            Component startWell = m_plate.GetWell(startwid);
            int startrow = Convert.ToInt32(((Leaf)startWell.GetChildByKey(FenleLinKeys.Tags.kTagCurWell).GetChildByKey(FenleLinKeys.Tags.kTagRow)).Value);
            int startcol = Convert.ToInt32(((Leaf)startWell.GetChildByKey(FenleLinKeys.Tags.kTagCurWell).GetChildByKey(FenleLinKeys.Tags.kTagCol)).Value);
            
            // Lines and fields are split without removing empty entries so that positions keep;
            // empty fields (the tab after each copied name, the line after the last CRLF) are
            // skipped, so they neither erase nor ask about the names of the wells they fall on.
            string[] alllines = text.Split(m_lineDelim, StringSplitOptions.None);
            // Stays true until a target with an existing name is found; the breaks then leave both
            // loops.
            bool allEmptyWell = true;
            for (int i = 0; i < alllines.Length; i++)
            {
                string[] curLine = alllines[i].Split(m_nameDelim, StringSplitOptions.None);
                for (int j = 0; j < curLine.Length; j++)
                {
                    int curRow = startrow + i;
                    int curCol = startcol + j;
                    if (curLine[j].Length > 0 && curRow <= rows && curCol <= cols)
                    {
                        int wid = utils.ComponentsToID(curRow, curCol);
                        Component curWell = m_plate.GetWell(wid);
                        // A null sample name counts as empty and does not trigger the overwrite
                        // question.
                        if (curWell != null && ((Leaf)curWell.GetChildByKey(FenleLinKeys.Tags.kTagCurWell).GetChildByKey(FenleLinKeys.Tags.kTagSampleName)).Value != null)
                        {
                            string sampleName = ((Leaf)curWell.GetChildByKey(FenleLinKeys.Tags.kTagCurWell).GetChildByKey(FenleLinKeys.Tags.kTagSampleName)).Value.ToString();
                            if (sampleName.Length > 0)
                            {
                                allEmptyWell = false;
                                break;
                            }
                        }
                    }
                }
                if (!allEmptyWell)
                    break;
            }

            // Cancel returns with the plate unchanged and the clipboard kept.
            if (!allEmptyWell && XtraMessageBox.Show("Some wells already have sample names. Do you wish to continue to overwrite?", "Warning!",
                          MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
                return;

            // Same mapping and filters as the first pass, so the wells written are exactly the
            // ones checked.
            for (int i = 0; i < alllines.Length; i++)
            {
                string[] curLine = alllines[i].Split(m_nameDelim, StringSplitOptions.None);
                for (int j = 0; j < curLine.Length; j++)
                {
                    int curRow = startrow + i;
                    int curCol = startcol + j;
                    if (curLine[j].Length > 0 && curRow <= rows && curCol <= cols)
                    {
                        int wid = utils.ComponentsToID(curRow, curCol);
                        Component curWell = m_plate.GetWell(wid);
                        if (curWell != null)
                        {
                            ((Leaf)curWell.GetChildByKey(FenleLinKeys.Tags.kTagCurWell).GetChildByKey(FenleLinKeys.Tags.kTagSampleName)).Value = curLine[j];
                        }
                    }
                }
            }

            Clipboard.Clear();
        }

        /// <summary>
        /// Same rectangle and layout as CopyGroupNames, so PasteSampleNames can read the result
        /// back position for position.
        /// </summary>
        public string CopySampleNames(List<FactoryProduct.CMPoint<int>> welllist)
        {
            if (welllist.Count == 0)
                return null;

            List<int> Rows = new List<int>();
            List<int> Cols = new List<int>();

            foreach (FactoryProduct.CMPoint<int> point in welllist)
            {
                Rows.Add(point.X);
                Cols.Add(point.Y);
            }
            // Bounding rectangle of the selection, taken exactly as in CopyGroupNames.
            Rows.Sort();
            Cols.Sort();

            int startRow = Rows[0];
            int endRow = Rows[Rows.Count - 1];
            int startCol = Cols[0];
            int endCol = Cols[Rows.Count - 1];

            FactoryProduct.FenleLinData.FenleLinUtils utils = new FactoryProduct.FenleLinData.FenleLinUtils(m_plate);
            StringBuilder strB = new StringBuilder();
            for (int row = startRow; row <= endRow; row++)
            {
                for (int col = startCol; col <= endCol; col++)
                {
                    int wellID = utils.ComponentsToID(row, col);
                    Component well = m_plate.GetWell(wellID);
                    if (well != null)
                    {
                        // A null sample name copies as an empty field, as paste treats it as empty.
                        string name = Convert.ToString(((Leaf)well.GetChildByKey(FenleLinKeys.Tags.kTagCurWell).GetChildByKey(FenleLinKeys.Tags.kTagSampleName)).Value);
                        strB.Append(name);
                        strB.Append(m_nameDelim[0]);
                    }
                }
                strB.Append(m_lineDelim[0]);
            }

            return strB.ToString();
        }

        /// <summary>
        /// Only for virtual plates: checks every value is numeric, makes sure bead info exists,
        /// then sets the first beadset's MFI on existing wells and creates wells where none exist.
        /// </summary>
        public void PasteRawValues(int startwid, string text, FactoryProduct.FenleLinData.FenleLinPlateBuilder builder)
        {
            // Other plate types return silently with nothing changed.
            if(m_plate.PlateType != FactoryProduct.FenleLinData.FenleLinPlateType.ptVirtual)
                return;

            // separate all possible values and check to see that they are all numerals
            string pasteMsg = string.Empty;
            // Both delimiter sets together give each value on its own, and removing empties means
            // blank fields are not tested as numbers.
            string[] fullDelim = new string[this.m_lineDelim.Length + this.m_nameDelim.Length];
            Array.Copy(this.m_lineDelim, 0, fullDelim, 0, this.m_lineDelim.Length);
            Array.Copy(this.m_nameDelim, 0, fullDelim, this.m_lineDelim.Length, this.m_nameDelim.Length);
            string[] separatedClipbVals = text.Split(fullDelim, StringSplitOptions.RemoveEmptyEntries);
            double num;
            foreach (string valStr in separatedClipbVals)
            {
                // One non-numeric value stops the whole paste before anything on the plate
                // changes.
                if (!double.TryParse(valStr, out num))
                {
                    // not all values are numeric. tell the user
                    pasteMsg = "Invalid response value. The response value must be numeric. ";
                    XtraMessageBox.Show(pasteMsg, "Invalid Response Value", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            Component beadInfo = m_plate.BeadInfoArray;
            // With no bead info, one entry is built and given the analyte name "Analyte 1" and
            // bead ID 0; CreateAWell later reads the bead ID from the first child of
            // BeadInfoArray.
            if (beadInfo.GetSize() < 1)
            {
                beadInfo = builder.BuildBeadinfo(beadInfo);
                Leaf l = beadInfo.GetChildByKey(FenleLinKeys.Tags.kTagAnalyte) as Leaf;
                if (l != null)
                    l.Value = "Analyte 1";

                l = beadInfo.GetChildByKey(FenleLinKeys.Tags.kTagBeadID) as Leaf;
                if (l != null)
                    l.Value = 0;
            }

            FactoryProduct.FenleLinData.FenleLinUtils utils = new FactoryProduct.FenleLinData.FenleLinUtils(m_plate);
            int initrow = 0;
            int initcol = 0;
            // The start position is worked out from the ID rather than read from a well, so
            // startwid need not name an existing well.
            utils.IDToComponents(startwid, ref initrow, ref initcol);

            int rows = m_plate.RowsCount;
            int cols = m_plate.ColsCount;
            Component wells = m_plate.WellArray;
            string[] alllines = text.Split(m_lineDelim, StringSplitOptions.None);
            // Here the flag turns false as soon as any target position already holds a well,
            // whatever that well's value.
            bool allEmptyWell = true;
            for (int i = 0; i < alllines.Length; i++)
            {
                string[] curLine = alllines[i].Split(m_nameDelim, StringSplitOptions.None);
                for (int j = 0; j < curLine.Length; j++)
                {
                    // Fields of only whitespace are skipped, so they neither create nor change a
                    // well.
                    if (!String.IsNullOrEmpty(curLine[j].Trim()))
                    {
                        int curRow = initrow + i;
                        int curCol = initcol + j;
                        if (curRow <= rows && curCol <= cols)
                        {
                            // check value should be double (float)
                            Double val = Convert.ToDouble(curLine[j]);
                            int wid = utils.ComponentsToID(curRow, curCol);
                            Component well = m_plate.GetWell(wid);
                            if (well != null)
                            {
                                allEmptyWell = false;
                                break;
                            }
                        }
                    }
                }
                if (!allEmptyWell)
                    break;
            }

            // Cancel returns without writing; OK, or no existing target wells, goes on to write.
            if (!allEmptyWell && XtraMessageBox.Show("Some wells are not empty. Do you wish to continue?", "Warning",
                            MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
                return;
            else
            {
                for (int i = 0; i < alllines.Length; i++)
                {
                    string[] curLine = alllines[i].Split(m_nameDelim, StringSplitOptions.None);
                    for (int j = 0; j < curLine.Length; j++)
                    {
                        if (!String.IsNullOrEmpty(curLine[j].Trim()))
                        {
                            int curRow = initrow + i;
                            int curCol = initcol + j;
                            if (curRow <= rows && curCol <= cols)
                            {
                                Double val = Convert.ToDouble(curLine[j]);
                                int wid = utils.ComponentsToID(curRow, curCol);
                                Component well = m_plate.GetWell(wid);
                                // A missing well is created with the value; an existing one gets
                                // the value in its first beadset's MFI.
                                if (well == null)
                                {
                                    well = CreateAWell(wid, val, builder);
                                }
                                else
                                {
                                    // Only beadset index 0 receives the value; other beadsets keep
                                    // theirs.
                                    Component beadSet = well.GetChildByKey(FenleLinKeys.Tags.kTagBeadsets).GetChild(0);
                                    if(beadSet != null)
                                    {
                                        ((Leaf)beadSet.GetChildByKey(FenleLinKeys.Tags.kTagMFI)).Value = val;
                                    }
                                }

                            }
                        }
                    }
                }
                Clipboard.Clear();
            }
        }

        /// <summary>
        /// Builds a well under WellArray for the given ID and fills its ID, address text, row and
        /// column from that ID. It gives the well one beadset holding the MFI and the bead ID of
        /// the first bead info entry.
        /// </summary>
        private Component CreateAWell(int wid, double mfi, FactoryProduct.FenleLinData.FenleLinPlateBuilder builder)
        {
            Component wellComponent = builder.BuildWell(m_plate.WellArray);
            Component curWell = wellComponent.GetChildByKey(FenleLinKeys.Tags.kTagCurWell);

            FactoryProduct.FenleLinData.FenleLinUtils utils = new FactoryProduct.FenleLinData.FenleLinUtils(m_plate);
            int initrow = 0;
            int initcol = 0;
            // Row and column come from the ID itself, the same way PasteRawValues finds its start
            // position.
            utils.IDToComponents(wid, ref initrow, ref initcol);
            string addr = utils.TranslateToAddress(wid);
            Leaf leaf = curWell.GetChildByKey(FenleLinKeys.Tags.kTagID) as Leaf;
            if (leaf != null)
                leaf.Value = wid;

            leaf = curWell.GetChildByKey(FenleLinKeys.Tags.kTagText) as Leaf;
            if (leaf != null)
                leaf.Value = addr;

            leaf = curWell.GetChildByKey(FenleLinKeys.Tags.kTagRow) as Leaf;
            if (leaf != null)
                leaf.Value = initrow;

            leaf = curWell.GetChildByKey(FenleLinKeys.Tags.kTagCol) as Leaf;
            if (leaf != null)
                leaf.Value = initcol;

            Component beadSets = wellComponent.GetChildByKey(FenleLinKeys.Tags.kTagBeadsets);
            // The builder makes the single beadset under this well's beadsets node.
            Component beadSet = builder.BuildBeadset(beadSets);

            leaf = beadSet.GetChildByKey(FenleLinKeys.Tags.kTagMFI) as Leaf;
            if (leaf != null)
                leaf.Value = mfi;

            // The bead ID leaf of the first bead info entry is added to the beadset in place of
            // any bead ID child the builder created.
            leaf = m_plate.BeadInfoArray.GetChild(0).GetChildByKey(FenleLinKeys.Tags.kTagBeadID) as Leaf;
            if (leaf != null)
            {
                Component oldBeadIDChild = beadSet.GetChildByKey(FenleLinKeys.Tags.kTagBeadID);
                if (oldBeadIDChild != null)
                    beadSet.RemoveChild(oldBeadIDChild);
                beadSet.AddChild(leaf);
            }
            else
                throw new Exception("Loading error: no matched beadinfo for the beadset. ");

            return wellComponent;
        }

        /// <summary>
        /// Writes numeric values into the child with key keyID of beadset number bid, only in wells
        /// whose type equals stdWellType.
        /// </summary>
        public void PasteStdValues(int startwid, string text, int bid, int stdWellType, int keyID)
        {
            // separate all possible values and check to see that they are all numerals
            string pasteMsg = string.Empty;
            string[] fullDelim = new string[this.m_lineDelim.Length + this.m_nameDelim.Length];
            Array.Copy(this.m_lineDelim, 0, fullDelim, 0, this.m_lineDelim.Length);
            Array.Copy(this.m_nameDelim, 0, fullDelim, this.m_lineDelim.Length, this.m_nameDelim.Length);
            // Same all-numeric check as PasteRawValues; a bad value ends the paste before any
            // write.
            string[] separatedClipbVals = text.Split(fullDelim, StringSplitOptions.RemoveEmptyEntries);
            double num;
            foreach (string valStr in separatedClipbVals)
            {
                if (!double.TryParse(valStr, out num))
                {
                    // not all values are numeric. tell the user
                    pasteMsg = "Invalid independent value. The independent value must be numeric. ";
                    XtraMessageBox.Show(pasteMsg, "Invalid Independent Value", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            int rows = m_plate.RowsCount;
            int cols = m_plate.ColsCount;
            FactoryProduct.FenleLinData.FenleLinUtils utils = new FactoryProduct.FenleLinData.FenleLinUtils(m_plate);
            Component startWell = m_plate.GetWell(startwid);
            int startrow = Convert.ToInt32(((Leaf)startWell.GetChildByKey(FenleLinKeys.Tags.kTagCurWell).GetChildByKey(FenleLinKeys.Tags.kTagRow)).Value);
            int startcol = Convert.ToInt32(((Leaf)startWell.GetChildByKey(FenleLinKeys.Tags.kTagCurWell).GetChildByKey(FenleLinKeys.Tags.kTagCol)).Value);

            int curWellType = Convert.ToInt32(((Leaf)startWell.GetChildByKey(FenleLinKeys.Tags.kTagWellType)).Value);
            // The start well must itself be of the standard type, checked before any value is
            // written.
            if (curWellType != stdWellType)
            {
                pasteMsg = "Well type must be marked as Sample Curve (blue 'S' icon).";
                XtraMessageBox.Show(pasteMsg, "Invalid Well Type", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            string[] alllines = text.Split(m_lineDelim, StringSplitOptions.None);
            for (int i = 0; i < alllines.Length; i++)
            {
                string[] curLine = alllines[i].Split(m_nameDelim, StringSplitOptions.None);
                for (int j = 0; j < curLine.Length; j++)
                {
                    if (!String.IsNullOrEmpty(curLine[j].Trim()))
                    {
                        int curRow = startrow + i;
                        int curCol = startcol + j;
                        if (curRow <= rows && curCol <= cols)
                        {
                            int wid = utils.ComponentsToID(curRow, curCol);
                            Component well = m_plate.GetWell(wid);
                            if (well != null)
                            {
                                int wellType = Convert.ToInt32(((Leaf)well.GetChildByKey(FenleLinKeys.Tags.kTagWellType)).Value);
                                // Wells of other types within the pasted range stay unchanged,
                                // with no message.
                                if (wellType == stdWellType)
                                {
                                    // A well with no beadset at index bid is skipped.
                                    Component beadset = well.GetChildByKey(FenleLinKeys.Tags.kTagBeadsets).GetChild(bid);
                                    if (beadset != null)
                                    {
                                        ((Leaf)beadset.GetChildByKey(keyID)).Value = Convert.ToDouble(curLine[j]);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Cleared after the values are written.
            Clipboard.Clear();
        }

        /// <summary>
        /// Linear search through the groups of well type wt for the one whose own group reference
        /// equals grpID; returns null if none matches. The dictionary indexer throws
        /// KeyNotFoundException if wt has no group type, so InitDict must have run.
        /// </summary>
        private Component GetGroup(int wt, int grpID)
        {
            Component grpsWithType = m_GroupTypeDict[wt];

            for (int i = 0; i < grpsWithType.GetSize(); i++)
            {
                Component grp = grpsWithType.GetChild(i);
                if (grpID == Int32.Parse(((Leaf)grp.GetChildByKey(FenleLinKeys.Tags.kTagGroup).GetChildByKey(FenleLinKeys.Tags.kTagGrpIDRef)).Value.ToString()))
                    return grp;
            }
            return null;
        }

        /// <summary>
        /// Build a dictionary with key: wellType and value: GroupType
        /// </summary>
        private void InitDict()
        {
            // A new map on each call, so group types removed from the plate do not stay behind.
            m_GroupTypeDict = new Dictionary<int, Component>();

            for (int i = 0; i < m_plate.GroupTypeArray.GetSize(); i++)
            {
                Component groupType = m_plate.GroupTypeArray.GetChild(i);
                int wType = Int32.Parse(((Leaf)groupType.GetChildByKey(FenleLinKeys.Tags.kTagGroupType).GetChildByKey(FenleLinKeys.Tags.kTagGroupTypeID)).Value.ToString());
                // Add throws ArgumentException if two group types share the same ID.
                m_GroupTypeDict.Add(wType, groupType.GetChildByKey(FenleLinKeys.Tags.kTagGroupTypeGrp));
            }
        }
    }
}
