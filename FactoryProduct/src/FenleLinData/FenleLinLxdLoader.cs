/*
 * Reads an XML results file into the plate tree that the builder creates. BuildObject opens the
 * document, has the builder make an empty plate, then runs the header, bead-info and well-data
 * steps in that order, each writing into components fetched from the builder's root. The order
 * matters: ProcessData pairs the j-th Region of the default setup with the j-th bead info built by
 * ProcessBeadInfo and links each new beadset to that bead info's child. m_xmldoc and m_root are
 * set by InitReader and read by every later step; missing elements or attributes throw out of the
 * steps instead of returning false.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;

namespace FactoryProduct.FenleLinData
{
    /// <summary>
    /// One loader reads one file, whose name goes to the base class together with the plate
    /// builder.
    /// </summary>
    public class FenleLinLxdLoader : CMDLoader
    {
        #region Private fields
        /// <summary>
        /// The document is loaded once; a later InitReader reuses it and only refreshes m_root.
        /// </summary>
        private XmlDocument m_xmldoc;
        private XmlNode m_root;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">The name of the file to load.</param>
        /// <param name="builder">A builder to help in building new objects.</param>
        public FenleLinLxdLoader(string name, FenleLinPlateBuilder builder)
            : base(name, builder)
        {
        }
        #endregion

        #region Public methods

        /// <summary>
        /// The method to build new components for a xmap file.
        /// </summary>
        /// <returns>True, if there is no error. False, otherwise.</returns>
        public override bool BuildObject()
        {
            // The && order matters: the file is read before the empty plate is built, and no plate
            // is built when the builder is not a FenleLinPlateBuilder.
            FenleLinPlateBuilder plateBuilder = m_builder as FenleLinPlateBuilder;
            if (InitReader() && plateBuilder != null && plateBuilder.BuildEmptyPlate())
            {
                // Each step runs only if the ones before succeeded; exceptions from a step are not
                // caught here and leave BuildObject.
                bool bOk = true;

                // Build plate header
                bOk = bOk && ProcessHeader();

                // Build bead info
                bOk = bOk && ProcessBeadInfo();

                // Build data for each well
                bOk = bOk && ProcessData();

                return bOk;
            }
            return false;
        }

        #endregion

        #region Protected methods

        protected bool InitReader()
        {
            try
            {
                if (m_xmldoc == null)
                {
                    m_xmldoc = new XmlDocument();
                    // A null resolver stops the document from fetching external resources such as
                    // external DTDs or entities during Load.
                    m_xmldoc.XmlResolver = null;
                    // m_fname is the file name kept by the base class.
                    m_xmldoc.Load(m_fname);
                }

                m_root = m_xmldoc.DocumentElement;

                if (m_root == null)
                {
                    return false;
                }
            }
            catch
            {
                // Any failure, such as a missing file or malformed XML, gives the same false
                // result.
                return false;
            }

            return true;
        }

        protected bool ProcessHeader()
        {
            // Plate descriptor <Header>
            string pname = "";
            String op = "";
            String soft_ver = "";
            String end_dat = "";
            String end_tim = "";
            String ser_num = "";
            // These defaults are always overwritten below; a missing attribute makes
            // Attributes[...] return null and InnerText throw rather than keep them.
            int rows = 8;
            int cols = 12;

            // Get plate info
            XmlNode pnd = m_root.SelectSingleNode("Plate");
            pname = pnd.Attributes["name"].InnerText;
            rows = Convert.ToInt32(pnd.Attributes["maxRows"].InnerText);
            cols = Convert.ToInt32(pnd.Attributes["maxCols"].InnerText);
            op = pnd.Attributes["operator"].InnerText;
            string datetime = pnd.Attributes["endDate"].InnerText;

            // The date is taken by position, the first 10 characters, and the time from the 8
            // characters after one separator; a value shorter than 19 characters makes Substring
            // throw ArgumentOutOfRangeException.
            end_dat = datetime.Substring(0, 10);
            end_tim = datetime.Substring(11, 8);

            // Get software version number
            XmlNode mif = pnd.SelectSingleNode("MachineInfo");
            // A Plate without a MachineInfo child gives null here and a NullReferenceException.
            soft_ver = mif.Attributes["softwareVersion"].InnerText;
            ser_num = mif.Attributes["serialNumber"].InnerText;

            // Write into memory
            Component roothptr = m_builder.GetRoot().GetChildByKey(FenleLinKeys.CML_PLATE_HEADER);
            (roothptr.GetChildByKey(34) as Leaf).Value = pname;     // PlateName
            (roothptr.GetChildByKey(36) as Leaf).Value = end_dat;   // Date
            (roothptr.GetChildByKey(37) as Leaf).Value = end_tim;   // Time
            (roothptr.GetChildByKey(134) as Leaf).Value = m_fname;  // PlateID
            (roothptr.GetChildByKey(42) as Leaf).Value = ser_num;   // ScannerSN
            (roothptr.GetChildByKey(31) as Leaf).Value = rows;      // Rows
            (roothptr.GetChildByKey(32) as Leaf).Value = cols;      // Cols
            (roothptr.GetChildByKey(40) as Leaf).Value = op;        // Operator
            (roothptr.GetChildByKey(41) as Leaf).Value = soft_ver;  // SoftwareVersion
            (roothptr.GetChildByKey(38) as Leaf).Value = DateTime.Now.ToShortDateString();    // ImportDate
            (roothptr.GetChildByKey(39) as Leaf).Value = DateTime.Now.ToShortTimeString();    // ImportTime

            // The header step returns true whenever it does not throw.
            return true;
        }

        protected bool ProcessBeadInfo()
        {
            // The cast is not checked here because BuildObject already refused a builder of
            // another type.
            FenleLinPlateBuilder plateBuilder = m_builder as FenleLinPlateBuilder;

            // <BeadInfoArray>
            Component biaptr = m_builder.GetRoot().GetChildByKey(FenleLinKeys.CML_BEAD_INFO_ARRAY);
            if (biaptr == null)
            {
                return false;
            }

            // Now build bead info
            // Default setup read
            XmlNodeList biary = m_root.SelectNodes("Setup[@name=\"DefaultSetup\"]/Region");
            // The XPath is relative to the root and picks Region children of the Setup element
            // whose name attribute is DefaultSetup, in document order.
            int biCount = biary.Count;

            // One bead info per Region; its position i becomes its id, so the third Region gets id
            // 2. ProcessData relies on this same order.
            for (int i = 0; i < biCount; i++)
            {
                Component biptr = plateBuilder.BuildBeadinfo(biaptr);
                if (biptr == null)
                {
                    return false;
                }

                string bname = biary[i].Attributes["name"].InnerText;

                // An empty name gets a placeholder; a missing name attribute throws instead.
                if (bname == "")
                {
                    bname = "(no name)";
                }

                (biptr.GetChildByKey(18) as Leaf).Value = bname;
                (biptr.GetChildByKey(19) as Leaf).Value = i;
            }

            return true;
        }

        // <Plate><Well>
        protected bool ProcessData()
        {
            // utils turns a row and column into the well id and address through the plate's
            // FenleLinUtils.
            FenleLinUtils utils = new FenleLinUtils(m_builder.GetRoot());
            FenleLinPlateBuilder plateBuilder = m_builder as FenleLinPlateBuilder;
            FenleLinPlate root = m_builder.GetRoot() as FenleLinPlate;

            // A plate without a well array stops the load with false.
            Component waptr = root.WellArray;
            if (waptr == null)
            {
                return false;
            }

            Component biaptr = root.BeadInfoArray;
            // bisiz also bounds declary[j] below, so the Region list must have at least as many
            // entries as there are bead infos; both come from the same XPath.
            int bisiz = biaptr.GetSize();

            // Rebuild the "RSts" data structure with the regions' sequence
            XmlNodeList declary = m_root.SelectNodes("Setup[@name=\"DefaultSetup\"]/Region");

            // Each Well element becomes one well, in document order.
            XmlNodeList welllary = m_root.SelectNodes("Plate/Well");
            int plsiz = welllary.Count;

            for (int i = 0; i < plsiz; i++)
            {
                XmlNode curwellptr = welllary[i];
                // A well without a LocName child throws here.
                string locname = curwellptr.SelectSingleNode("LocName").InnerText;

                // Compute the row and col first
                int row = Convert.ToInt32(curwellptr.Attributes["row"].InnerText) + 1;
                int col = Convert.ToInt32(curwellptr.Attributes["col"].InnerText) + 1;

                // Rows and columns are one-based from here: row="0" col="3" becomes row 1, col 4
                // before being turned into the well id and address.
                int ccid = utils.ComponentsToID(row, col);
                
                string straddress = utils.TranslateToAddress(ccid);

                // The builder creates the new well inside the well array.
                Component wptr = plateBuilder.BuildWell(waptr);

                if (wptr == null)
                {
                    // If the builder gives no well, the remaining Well elements are skipped, yet
                    // the method still returns true.
                    break;
                }

                // Header includes ID, Name, Address, Row, Col
                Component whptr = wptr.GetChildByKey(FenleLinKeys.CML_HEADER);

                (whptr.GetChildByKey(FenleLinKeys.CML_WELL_NAME) as Leaf).Value = locname;
                (whptr.GetChildByKey(FenleLinKeys.CML_ROW) as Leaf).Value = row;
                (whptr.GetChildByKey(FenleLinKeys.CML_COL) as Leaf).Value = col;
                (whptr.GetChildByKey(FenleLinKeys.CML_WID) as Leaf).Value = ccid;
                (whptr.GetChildByKey(FenleLinKeys.CML_ADDRR) as Leaf).Value = straddress;

                // Every well gets one beadset per bead info, in bead-info order, whether or not
                // the file holds a value for it.
                for (int j = 0; j < bisiz; j++)
                {
                    // Beadset array
                    Component bsaptr = wptr.GetChildByKey(FenleLinKeys.CML_BEADSET_ARRAY);
                    // Current beadset
                    Component bsptr = plateBuilder.BuildBeadset(bsaptr);

                    // The Region id picks this well's RSts entry: an id of 5 gives the query
                    // RSts[@id="5"].
                    string sid = declary[j].Attributes["id"].InnerText;

                    string slist = "RSts[@id=\"" + sid +"\"]";

                    // The result is null when the well has no RSts entry for this Region.
                    XmlNode rstsptr = curwellptr.SelectSingleNode(slist);

                    double dval = 0;
                    int ival = 0;
                    int hidden = 0;

                    bool bok;

                    // If this well is not in the file, it is an empty well
                    if (rstsptr != null)
                    {
                        bok = true;
                        // The assignment inside the if records the parse result; Float with
                        // AllowThousands under the invariant culture reads "1,234.5" as 1234.5,
                        // and a parsed value must then pass IsValidDouble.
                        if (bok = (Double.TryParse(rstsptr.Attributes["val"].InnerText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dval)))
                        {
                            bok = bok && utils.IsValidDouble(dval);
                        }

                        // Unparseable or invalid values are stored as 0 and the beadset is marked
                        // hidden.
                        if (!bok)
                        {
                            dval = 0;
                            hidden = 1;
                        }

                        // The count uses the current culture; a bad count is stored as 0 and also
                        // hides the beadset.
                        if (!Int32.TryParse(rstsptr.Attributes["n"].InnerText, out ival))
                        {
                            ival = 0;
                            hidden = 1;
                        }
                    }
                    else
                    {
                        // No entry for this Region: value 0, count 0, hidden.
                        hidden = 1;
                    }

                    (bsptr.GetChildByKey(FenleLinKeys.CML_RVAL_R) as Leaf).Value = dval;
                    (bsptr.GetChildByKey(FenleLinKeys.CML_EVT_RCOUNT) as Leaf).Value = ival;
                    (bsptr.GetChildByKey(FenleLinKeys.CML_HIDDEN) as Leaf).Value = hidden;

                    // Search the bead info using the same sequence number. The sequence number is zero based.
                    Component dbia = biaptr.GetChild(j).GetChildByKey(FenleLinKeys.CML_BEAD_INFO);

                    // The beadset's bead-info child, made by the builder, is removed and the j-th
                    // bead info's child is added in its place, so each beadset refers to the bead
                    // info at its own position.
                    if (dbia != null)
                    {
                        //update the bead set array
                        Component bia =
                            bsptr.GetChildByKey(FenleLinKeys.CML_BEAD_INFO);

                        if (bia != null)
                        {
                            bsptr.RemoveChild(bia);
                        }
                        bsptr.AddChild(dbia);
                    }
                    else
                    {
                        // The exception ends the whole load partway; wells built so far stay in
                        // the plate.
                        throw(new Exception("Loading error: no matched beadinfo for the beadset. "));
                    }
                }
            }

            // Reaching here means every Well element was processed or the loop stopped on a
            // missing well.
            return true;
        }

        #endregion
    }

}
