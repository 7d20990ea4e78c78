/*
 * Lays out the report in code: SetParams stores the header texts, and SetData replaces the bands
 * with one report header and one detail band. Each Generate method places its labels and tables at
 * y positions it adds up itself from ROW_HEIGHT and fixed gaps, then sets the band height from the
 * final y. A missing parameter, well, bead map or leaf shows as empty text, so no row ever has
 * fewer cells than its caption row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using FactoryProduct;
using FactoryProduct.FenleLinData;

using Component = FactoryProduct.Component;

namespace QualityControl
{
    /// <summary>
    /// The AssayCheX report the wizard previews on Finish: the header parameters of the report page,
    /// the control beads with their criteria, and the failed wells with each control bead's MFI.
    /// Call SetParams, then SetData, then CreateDocument.
    /// </summary>
    public class QCReport : XtraReport
    {
        /// <summary>
        /// The height of every table row, and also the step used to work out y positions below a
        /// table (rows × ROW_HEIGHT), so changing it keeps the layout consistent.
        /// </summary>
        const int ROW_HEIGHT = 22;

        /// <summary>
        /// Empty until SetParams runs; Param then returns "" for every key.
        /// </summary>
        Dictionary<String, String> m_params = new Dictionary<String, String>();

        Font m_titleFont = new Font("Tahoma", 14f, FontStyle.Bold);
        Font m_captionFont = new Font("Tahoma", 10f, FontStyle.Bold);
        Font m_boldFont = new Font("Tahoma", 8.25f, FontStyle.Bold);
        Font m_font = new Font("Tahoma", 8.25f);

        public QCReport()
        {
            Margins.Left = 50;
            Margins.Right = 50;
            Margins.Top = 50;
            Margins.Bottom = 50;
        }

        /// <summary>
        /// Keys: date, time, operator, kit, lot, filename, serial, notes.
        /// </summary>
        public void SetParams(Dictionary<String, String> paramsdic)
        {
            // Copies the caller's dictionary, so later changes to it do not reach the report. It
            // must run before SetData, because GenerateHeader reads m_params.
            m_params = new Dictionary<String, String>(paramsdic);
        }

        /// <summary>
        /// Builds the report from the failed well ids, the plate they belong to and the control
        /// beads of the run.
        /// </summary>
        public void SetData(List<int> qcresults, FenleLinPlate plate, ControlBeadRecords beads)
        {
            // Clearing first means a second SetData call rebuilds the report instead of adding a
            // second header and detail band.
            Bands.Clear();
            Bands.Add(GenerateHeader());
            Bands.Add(GenerateDetail(qcresults, plate, beads));
        }

        String Param(String key)
        {
            String val;
            // A missing key and a null value both give "", so the cells always get a string and
            // notes.Split below cannot fail on null.
            if (m_params.TryGetValue(key, out val) && val != null)
                return val;
            return "";
        }

        ReportHeaderBand GenerateHeader()
        {
            ReportHeaderBand band = new ReportHeaderBand();
            // The printable width: for example, a page width of 850 gives 850 − 50 − 50 = 750.
            int width = PageWidth - Margins.Left - Margins.Right;

            XRLabel title = NewLabel("AssayCheX\u2122 Process Control Panel Report", m_titleFont, 0, 0, width, 30);
            band.Controls.Add(title);

            XRTable table = new XRTable();
            table.Location = new Point(0, 40);
            table.Width = width;
            table.Rows.Add(NewParamRow(new String[] { "Date:", Param("date"), "Time:", Param("time") }));
            table.Rows.Add(NewParamRow(new String[] { "Operator:", Param("operator"), "Serial No.:", Param("serial") }));
            table.Rows.Add(NewParamRow(new String[] { "Kit:", Param("kit"), "Lot:", Param("lot") }));
            table.Rows.Add(NewParamRow(new String[] { "File name:", Param("filename"), "", "" }));
            band.Controls.Add(table);

            // Places the notes below the parameter table: it starts at 40 and has 4 rows of 22,
            // plus an 8 gap, so y = 40 + 88 + 8 = 136.
            int y = 40 + 4 * ROW_HEIGHT + 8;
            band.Controls.Add(NewLabel("Notes:", m_boldFont, 0, y, 100, ROW_HEIGHT));

            // The notes keep their own line breaks (at most 9 lines in the wizard).
            String notes = Param("notes");
            // The box is sized from the notes' own line count: three lines give 3 × 15 + 8 = 53.
            // Split always returns at least one element, so empty notes still get one line.
            int lines = Math.Max(1, notes.Split('\n').Length);
            XRLabel notesLbl = NewLabel(notes, m_font, 100, y, width - 100, lines * 15 + 8);
            notesLbl.Borders = BorderSide.All;
            band.Controls.Add(notesLbl);

            band.Height = y + notesLbl.Height + 15;
            return band;
        }

        DetailBand GenerateDetail(List<int> qcresults, FenleLinPlate plate, ControlBeadRecords beads)
        {
            DetailBand band = new DetailBand();
            int width = PageWidth - Margins.Left - Margins.Right;
            int y = 0;

            // control beads and their criteria
            band.Controls.Add(NewLabel("Process Control Microspheres", m_captionFont, 0, y, width, 25));
            // Steps past the 25-high caption label plus a 3 gap.
            y += 28;

            XRTable beadTable = new XRTable();
            beadTable.Location = new Point(0, y);
            beadTable.Width = width;
            beadTable.Rows.Add(NewRow(new String[] { "Bead", "Method", "Mean", "Stdev", "Acceptance", "Fail threshold" }, true));
            foreach (ControlBeadRecord rec in beads)
            {
                beadTable.Rows.Add(NewRow(new String[] {
                    rec.Name,
                    MethodText(rec),
                    rec.Mean.ToString("F2"),
                    rec.Stdev.ToString("F2"),
                    "(" + rec.Lower.ToString("F2") + ", " + rec.Upper.ToString("F2") + ")",
                    rec.FailSign + " " + rec.FailValue.ToString("F2") }, false));
            }
            band.Controls.Add(beadTable);
            // The row count includes the caption row: 3 beads give 4 rows, so y grows by 4 × 22 +
            // 20 = 108.
            y += beadTable.Rows.Count * ROW_HEIGHT + 20;

            // failed wells, in well order
            List<int> failed = new List<int>(qcresults);
            // Sorts a copy, so the caller's list keeps its order; ascending ids give the wells in
            // plate order.
            failed.Sort();

            // The count covers every id, including any that GetWell does not find and the loop
            // below skips.
            band.Controls.Add(NewLabel("Failed Wells: " + failed.Count, m_captionFont, 0, y, width, 25));
            y += 28;

            FenleLinUtils utils = new FenleLinUtils(plate);

            XRTable wellTable = new XRTable();
            wellTable.Location = new Point(0, y);
            wellTable.Width = width;

            List<String> caption = new List<String>();
            caption.Add("Well");
            caption.Add("Sample");
            // Adds one caption per bead, in the same order as the per-well loop, so each MFI
            // column lines up with its caption.
            foreach (ControlBeadRecord rec in beads)
                caption.Add(rec.Name + " MFI");
            wellTable.Rows.Add(NewRow(caption.ToArray(), true));

            foreach (int id in failed)
            {
                Component well = plate.GetWell(id);
                if (well == null)
                    continue;

                List<String> cells = new List<String>();
                cells.Add(utils.TranslateToAddress(id));
                // Goes two levels down: child 27 of the well, then leaf 20 of that child. Either
                // level missing gives "".
                cells.Add(LeafText(well.GetChildByKey(27), 20));

                Component beadmap = well.GetChildByKey(10);
                foreach (ControlBeadRecord rec in beads)
                {
                    // Without a bead map, each bead still gets an empty cell, so the row keeps the
                    // caption row's column count.
                    Component bead = (beadmap == null) ? null : beadmap.GetChild(rec.BeadID);
                    String mfi = LeafText(bead, 14);
                    double val;
                    // Numeric text is reformatted to two decimals ("1234.5" becomes "1234.50");
                    // empty or non-numeric text is kept as it is. The parse follows the current
                    // culture.
                    if (Double.TryParse(mfi, out val))
                        mfi = val.ToString("F2");
                    cells.Add(mfi);
                }
                wellTable.Rows.Add(NewRow(cells.ToArray(), false));
            }
            band.Controls.Add(wellTable);
            y += wellTable.Rows.Count * ROW_HEIGHT;

            // The band ends 10 below the last table row.
            band.Height = y + 10;
            return band;
        }

        /// <summary>
        /// Concatenates MethodValue into the text: StdDev with 3 gives "Mean ± 3 Stdev", and CutOff
        /// with 10 gives "Mean ± 10 %". Any other method shows as "Manual".
        /// </summary>
        static String MethodText(ControlBeadRecord rec)
        {
            switch (rec.Method)
            {
                case Method.StdDev:
                    return "Mean \u00B1 " + rec.MethodValue + " Stdev";
                case Method.CutOff:
                    return "Mean \u00B1 " + rec.MethodValue + " %";
                default:
                    return "Manual";
            }
        }

        /// <summary>
        /// A null parent, a missing key, a child that is not a Leaf, or a null value all give "".
        /// </summary>
        static String LeafText(Component parent, int key)
        {
            if (parent == null)
                return "";
            Leaf leaf = parent.GetChildByKey(key) as Leaf;
            if (leaf == null || leaf.Value == null)
                return "";
            return leaf.Value.ToString();
        }

        XRLabel NewLabel(String text, Font font, int x, int y, int w, int h)
        {
            XRLabel label = new XRLabel();
            label.Text = text;
            label.Font = font;
            label.Location = new Point(x, y);
            label.Size = new Size(w, h);
            return label;
        }

        /// <summary>
        /// Name and value pairs: the names look like column captions.
        /// </summary>
        XRTableRow NewParamRow(String[] texts)
        {
            XRTableRow row = NewRow(texts, false);
            // Cells 0, 2, … hold the names and get the caption look; the odd cells keep the plain
            // font of the values.
            for (int i = 0; i < row.Cells.Count; i += 2)
            {
                row.Cells[i].Font = m_boldFont;
                row.Cells[i].BackColor = Color.Gainsboro;
            }
            return row;
        }

        /// <summary>
        /// Caption rows get the bold font and grey background; all cells are bordered and
        /// ROW_HEIGHT high.
        /// </summary>
        XRTableRow NewRow(String[] texts, bool caption)
        {
            XRTableRow row = new XRTableRow();
            row.Height = ROW_HEIGHT;
            foreach (String text in texts)
            {
                XRTableCell cell = new XRTableCell();
                cell.Text = text;
                cell.Height = ROW_HEIGHT;
                cell.Font = caption ? m_boldFont : m_font;
                cell.Borders = BorderSide.All;
                if (caption)
                    cell.BackColor = Color.Gainsboro;
                row.Cells.Add(cell);
            }
            return row;
        }
    }
}
