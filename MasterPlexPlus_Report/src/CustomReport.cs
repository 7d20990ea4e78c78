/*
 * Builds a DevExpress print report from a plate component tree. The report has a two-column header
 * of named values, an optional repeating row of column titles, nested tables of per-item values
 * and optional pages of charts. Callers set it up with SetPlate, SetPrecision and SetSorting and
 * then call one of the GenerateReport overloads, which fill the header panel and the Body band and
 * return the same instance. GenerateTable walks two or three levels of components chosen by name,
 * matches children across levels through linking attributes or well IDs, reads leaf values by
 * numeric key and colours rows that meet threshold expressions. The m_LinkingCount field is shared
 * state: Match and the two-level loop position it, and GetValue and GetLinkingAttr read it, so
 * values must be read right after the matching step that set it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using System.Drawing;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Native;
using FactoryProduct.FenleLinData;
using FactoryProduct;
using Component = FactoryProduct.Component;

namespace MasterPlexPlus_Report
{
    /// <summary>
    /// Report with bands created in InitializeComponent. The header band holds panelHeader, which
    /// GenerateHeader fills with label pairs. Body receives the nested tables, page breaks and
    /// charts. GroupHeader1 holds the column-title row from the first GenerateReport overload and
    /// repeats on every page.
    /// </summary>
    public class CustomReport : XtraReport
    {
        private IContainer components;
        private DetailBand Body;
        private ReportHeaderBand ReportHeader;
        private XRPanel panelHeader;
        private ReportFooterBand ReportFooter;
        private GroupHeaderBand GroupHeader1;
        /// <summary>
        /// Root of the plate tree, set by SetPlate. Every table and header lookup starts here, so
        /// SetPlate must run before GenerateReport.
        /// </summary>
        private Component masterPlate;
        /// <summary>
        /// Composite format string built by SetPrecision, such as {0:0.00}. While it stays empty,
        /// string.Format returns an empty string, so Format yields "" and cells show the raw leaf
        /// text.
        /// </summary>
        private string sPrecision = "";
        private int precision;
        /// <summary>
        /// Maps header tags, column names and threshold variable names to the numeric child key
        /// used to read a leaf. Several names share a key, for example Std, Expected Conc. and
        /// %Diff conc., so those names read the same leaf.
        /// </summary>
        private Dictionary<string, int> m_Keys;
        /// <summary>
        /// Column and variable names not found in m_Keys are looked up here. A name in neither
        /// dictionary makes the indexer throw KeyNotFoundException inside GenerateTable, which has
        /// no try block.
        /// </summary>
        private Dictionary<string, int> m_Types;
        /// <summary>
        /// Maps the order names Analytes and Wells to child keys of masterPlate. Replicates is
        /// mapped as well, but GenerateTable checks for that name first and resolves it through
        /// GetReplicate instead.
        /// </summary>
        private Dictionary<string, int> m_Orders;
        /// <summary>
        /// Holds the same component-key to attribute-key pairs that GetLinkingAttrType returns.
        /// </summary>
        private Dictionary<int, int> m_LinkingAttr;
        /// <summary>
        /// Chooses the well order in SortWellArray: true walks the 8 by 12 grid along its second
        /// index first, false along its first index first.
        /// </summary>
        private bool bHorizontal;
        /// <summary>
        /// Index into the list under key 10 of a key-9 component. Match and the two-level branch of
        /// GenerateTable move it, and GetValue and GetLinkingAttr read it for key-9 components. -1
        /// marks it as not positioned, and each matching pass increments it to 0 before searching.
        /// </summary>
        private int m_LinkingCount = -1;
        /// <summary>
        /// Charts keyed by name, set by the chart overload of GenerateReport and placed by
        /// GenerateChart in the dictionary's enumeration order.
        /// </summary>
        private Dictionary<string, ChartControl> m_Charts;

        /// <summary>
        /// Scratch controls reused by GenerateHeader. Each pass replaces them with new labels after
        /// the previous ones have already been added to panelHeader.
        /// </summary>
        private XRLabel label;
        private XRLabel value;

        #region Constructor and destructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public CustomReport()
        {
            // InitializeComponent must run first so that the bands exist before any Generate
            // method adds controls to them.
            InitializeComponent();
            
            // Margins of 50 on every side. GenerateChart subtracts them from PageHeight and
            // PageWidth to size the charts, and the title row uses PageWidth - 100 for the same
            // total.
            Margins.Top = 50;
            Margins.Bottom = 50;
            Margins.Left = 50;
            Margins.Right = 50;

            m_Keys = new Dictionary<string, int>();
            // FileName has key -1. GenerateHeader special-cases it and prints the text Null rather
            // than reading a leaf. Dictionary.Add throws on a repeated name, so each name may
            // appear only once in this list.
            m_Keys.Add("FileName", -1);
            m_Keys.Add("PlateName", 34);
            m_Keys.Add("Operator", 40);
            m_Keys.Add("RunDate", 36);
            m_Keys.Add("RunTime", 37);
            m_Keys.Add("LXHWSN", 42);
            m_Keys.Add("LXVERSION", 41);
            m_Keys.Add("Analyst name", 106);
            m_Keys.Add("AnlyDate", 38);
            m_Keys.Add("AnlyTime", 39);
            m_Keys.Add("wellid", 24);
            m_Keys.Add("Sample name", 20);
            m_Keys.Add("Type", 21);
            m_Keys.Add("Outlier", 343);
            m_Keys.Add("MFI-background", 43);
            m_Keys.Add("Std", 55);
            m_Keys.Add("%CV", 306);
            m_Keys.Add("Expected Conc.", 55);
            m_Keys.Add("%Diff conc.", 55);
            m_Keys.Add("Group", 81);
            m_Keys.Add("Dilution", 26);
            m_Keys.Add("Unit", 25);
            m_Keys.Add("Bead id", 19);
            m_Keys.Add("id", 19);
            m_Keys.Add("type", 21);
            m_Keys.Add("dilution", 26);
            m_Keys.Add("Well", 25);
            m_Keys.Add("group", 81);
            m_Keys.Add("outlierbs", 343);
            m_Keys.Add("description", 19);
            m_Keys.Add("normfi", 14);

            m_Orders = new Dictionary<string, int>();
            m_Orders.Add("Analytes", 6);
            m_Orders.Add("Wells", 8);
            m_Orders.Add("Replicates", 81);

            m_LinkingAttr = new Dictionary<int, int>();
            m_LinkingAttr.Add(7, 19);
            m_LinkingAttr.Add(9, 19);
            m_LinkingAttr.Add(86, 24);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the container only on an explicit Dispose call, not from a finalizer,
            // before the base report frees its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Body = new DevExpress.XtraReports.UI.DetailBand();
            this.ReportHeader = new DevExpress.XtraReports.UI.ReportHeaderBand();
            this.panelHeader = new DevExpress.XtraReports.UI.XRPanel();
            this.ReportFooter = new DevExpress.XtraReports.UI.ReportFooterBand();
            this.GroupHeader1 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Body
            // 
            this.Body.Height = 353;
            this.Body.Name = "Body";
            // 
            // ReportHeader
            // 
            this.ReportHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.panelHeader});
            this.ReportHeader.Height = 150;
            this.ReportHeader.Name = "ReportHeader";
            // 
            // panelHeader
            // 
            this.panelHeader.Location = new System.Drawing.Point(0, 0);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(650, 142);
            // 
            // ReportFooter
            // 
            this.ReportFooter.Name = "ReportFooter";
            // 
            // GroupHeader1
            // 
            this.GroupHeader1.Name = "GroupHeader1";
            this.GroupHeader1.RepeatEveryPage = true;
            // 
            // CustomReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Body,
            this.ReportHeader,
            this.ReportFooter,
            this.GroupHeader1});
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }

        /// <summary>
        /// Sort report by horizontal or vertical
        /// </summary>
        /// <param name="horizontal"></param>
        public void SetSorting(bool horizontal)
        {
            // Only stored here. It takes effect when GenerateTable calls SortWellArray, so it must
            // be set before GenerateReport.
            bHorizontal = horizontal;
        }

        /// <summary>
        /// Set the decimal precision of values in the table
        /// </summary>
        /// <param name="precision"></param>
        public void SetPrecision(int precision, bool thousand)
        {
            // Only sPrecision is read when values are formatted. Call this before GenerateReport,
            // because cells are formatted as the tables are built.
            this.precision = precision;

            // Create the precision string
            if(!thousand)
            {
                sPrecision = "{0:0.";
            }
            else
            {
                sPrecision = "{0:0,0.";
            }

            // Appends one 0 per decimal place: precision 3 without grouping gives {0:0.000}. A
            // zero or negative precision takes the else branch and gives two places, {0:0.00}, the
            // same result as precision 2.
            if (precision > 0)
            {
                for (int a = 0; a < precision; a++)
                {
                    sPrecision += "0";
                }
                sPrecision += "}";
            }
            else
            {
                sPrecision += "00}";
            }
        }

        /// <summary>
        /// Sets the master plate from which to report the values from
        /// </summary>
        /// <param name="masterPlate"></param>
        public void SetPlate(Component masterPlate, Dictionary<string, int> types)
        {
            // The plate is only stored here. The tree is walked when GenerateReport runs, and
            // SortWellArray later reorders the wells inside it.
            this.masterPlate = masterPlate;

            // Column names outside m_Keys resolve through this dictionary, so it must cover every
            // such column and every threshold variable.
            m_Types = types;
        }

        /// <summary>
        /// Lays out header entries in two columns inside panelHeader, in the order of
        /// header.labels. Each accepted entry adds a bold caption and a value label. Odd positions
        /// go at x 0 and even ones at x 450, and the row moves down 20 after each even position.
        /// For example, positions 1, 2 and 3 land at (0,40), (450,40) and (0,60).
        /// </summary>
        private void GenerateHeader(ReportHeader header)
        {
            // Add header properties
            int xloc = 0;
            int yloc = 40;
            int nextposition = 1;
            string key = "";
            bool b = false;
            Component compo;
            foreach (KeyValuePair<int, ReportHeaderLabel> pair in header.labels)
            {
                // Report date and Report time are taken as literal text, because their tag already
                // holds the value to print. Every other entry is looked up by its tag. An entry
                // whose tag is not in m_Keys is skipped without using up a position.
                key = pair.Value.Text;
                if (key.Equals("Report date") || key.Equals("Report time"))
                {
                    b = true;
                }
                else
                {
                    b = false;
                    key = pair.Value.tag;
                }

                // The leaves for header values are read from the plate's child with key 2. That
                // child is fetched again on each pass.
                compo = this.masterPlate.GetChildByKey(2);
                if (m_Keys.ContainsKey(key) || b)
                {
                    if (nextposition % 2 == 0)
                    {
                        xloc = 450;
                    }
                    else
                    {
                        xloc = 0;
                    }
                    label = new XRLabel();
                    value = new XRLabel();
                    value.BeforePrint += new System.Drawing.Printing.PrintEventHandler(value_BeforePrint);

                    label.Font = new Font("Arial", 8, FontStyle.Bold);
                    label.Text = pair.Value.Text + ": ";
                    label.Name = "label";
                    label.Width = 150;
                    label.WordWrap = false;
                    panelHeader.Controls.Add(label);
                    // Captions are 150 wide. The value label starts 100 to the right of its
                    // caption, is 500 wide and has wrapping turned off.
                    label.Location = new Point(xloc, yloc);
                    // The value keeps the caption's 8-point size but takes the font family and
                    // colour configured for this header entry. UseForeColor is turned off so the
                    // parent style does not replace that colour.
                    value.Font = new Font(pair.Value.Font.FontFamily, label.Font.Size);
                    value.ParentStyleUsing.UseForeColor = false;
                    value.ForeColor = pair.Value.FontColor;

                    // The caption text, ending in ": ", is kept in Tag so that SetFont can find
                    // which header entry this value belongs to.
                    value.Tag = label.Text;

                    // Value choice: the literal tag for date and time, the text Null for FileName
                    // or for a key with no leaf, and otherwise the leaf's value as text.
                    if (b)
                    {
                        value.Text = pair.Value.tag;
                    }
                    else if(key.Equals("FileName"))
                    {
                        value.Text = "Null";
                    }
                    else if (((Leaf)compo.GetChildByKey((int)m_Keys[key])) == null)
                    {
                        value.Text = "Null";
                    }
                    else
                    {
                        value.Text = ((Leaf)compo.GetChildByKey((int)m_Keys[key])).Value.ToString();
                    }

                    // SetFont selects value labels by this name, so it must stay "value".
                    value.Name = "value";
                    value.Width = 500;
                    value.WordWrap = false;
                    panelHeader.Controls.Add(value);
                    value.Location = new Point(xloc + 100, yloc);

                    if (nextposition % 2 == 0 && nextposition != 1)
                    {
                        yloc += 20;
                    }
                    // Only entries that were placed advance the position. After the second and
                    // fourth entries, yloc becomes 60 and 80.
                    nextposition++;
                }
            }
        }

        void value_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            
        }

        /// <summary>
        /// Create a report object with the values passed to this function
        /// </summary>
        /// <param name="header"></param>
        /// <param name="tableProperties"></param>
        /// <returns></returns>
        public CustomReport GenerateReport(ReportHeader header, ReportTableProperties tableProperties)
        {
            // Generate report header
            GenerateHeader(header);

            // Builds the single title row, with one bold cell per column name. The row is placed
            // in GroupHeader1, so it repeats on every page above the Body tables.
            XRTable ReportTable = new XRTable();
            XRTableCell cell = new XRTableCell();
            XRTableRow row = new XRTableRow();

            // Integer division, so 6 columns give cells 125 wide. An empty column list throws
            // DivideByZeroException before any table is built.
            int cellWidth = 750 / tableProperties.Columns.Count;

            #region Columns

            for (int i = 0; i < tableProperties.Columns.Count; i++)
            {
                cell = new XRTableCell();
                cell.Size = new Size(cellWidth, 25);
                cell.BackColor = Color.White;
                cell.Borders = BorderSide.Bottom;
                cell.TextAlignment = TextAlignment.MiddleCenter;
                cell.Font = new Font("Arial", 10, FontStyle.Bold);
                cell.ForeColor = Color.SteelBlue;
                cell.Text = (string)tableProperties.Columns[i];

                row.Cells.Add(cell);
            }
            ReportTable.Rows.Add(row);

            // The table width is PageWidth less 100, the sum of the left and right margins set in
            // the constructor. The cell widths computed above assume a total of 750.
            ReportTable.Width = PageWidth - 100;
            this.GroupHeader1.Controls.Add(ReportTable);
            // The band takes the height of the one-row table.
            this.GroupHeader1.Height = ReportTable.Height;

            #endregion

            // Called after the header and the title row. Body is empty at this point unless
            // GenerateChart ran earlier, so the first table normally starts at y 0.
            GenerateTable(tableProperties);

            // Returns this same instance so the call can be chained.
            return this;
        }

        /// <summary>
        /// Create a report object with the values passed to this function
        /// </summary>
        /// <returns></returns>
        public CustomReport GenerateReport(ReportHeader header, ReportTableProperties tableProperties, Dictionary<string, ChartControl> charts, string numCharts, int chartPrio)
        {
            // The charts are stored for GenerateChart. This overload does not add the column-title
            // row to GroupHeader1.
            m_Charts = charts;

            // Header
            GenerateHeader(header);

            // Charts
            if (chartPrio == 0)
            {
                // numCharts is parsed outside GenerateChart's try block, so text that is not an
                // integer throws FormatException out of GenerateReport. With chartPrio 0 the
                // charts come first, and GenerateTable then starts its tables after a page break
                // below the last chart.
                GenerateChart(int.Parse(numCharts));
                // Table
                GenerateTable(tableProperties);
            }
            else
            {
                // Table
                GenerateTable(tableProperties);
                // Charts
                GenerateChart(int.Parse(numCharts));
            }

            // Runs last, once all header labels exist. It reapplies each header entry's font
            // family and colour to its value label.
            SetFont(header);

            return this;
        }

        /// <summary>
        /// Builds the Body tables. Each order name in tableProperties picks one level: a child of
        /// masterPlate found through m_Orders, with Wells sorted by SortWellArray, or a replicate's
        /// component from GetReplicate. With two orders, each level-one item gets a table with one
        /// value row per level-two item. With three, each level-two item becomes a sub-table whose
        /// rows are the matching level-three items. Orders needs at least two entries, because
        /// Orders[1] is read unconditionally.
        /// </summary>
        private void GenerateTable(ReportTableProperties tableProperties)
        {
            int yloc = 0;
            // Charts that come first are already in Body, so the tables start on a new page
            // below the last of them.
            if (Body.Controls.Count > 0)
            {
                XRPageBreak pageBreak = new XRPageBreak();
                // The break is placed 20 below the bottom of the last Body control, and the tables
                // then start at the break's y.
                pageBreak.Location = new Point(20, Body.Controls[Body.Controls.Count - 1].Location.Y + Body.Controls[Body.Controls.Count - 1].Size.Height + 20);
                Body.Controls.Add(pageBreak);
                yloc = pageBreak.Location.Y;
            }
            Component component;
            if (!tableProperties.Orders[0].ToString().Equals("Replicates"))
            {
                // An order name other than Analytes, Wells or Replicates makes the m_Orders
                // indexer throw KeyNotFoundException.
                component = masterPlate.GetChildByKey((int)m_Orders[tableProperties.Orders[0].ToString()]);
                // Only the component with key 8, which m_Orders assigns to Wells, is reordered in
                // place before its children are read.
                if (component.GetKey().Equals(8))
                {
                    component = SortWellArray(component);
                }
            }
            else
            {
                // Replicate must name an existing replicate. Otherwise GetReplicate returns null,
                // and the first GetSize call below throws NullReferenceException.
                component = GetReplicate(tableProperties.Replicate);
            }
            Component component2;
            if (!tableProperties.Orders[1].ToString().Equals("Replicates"))
            {
                component2 = masterPlate.GetChildByKey((int)m_Orders[tableProperties.Orders[1].ToString()]);
                if (component2.GetKey().Equals(8))
                {
                    component2 = SortWellArray(component2);
                }
            }
            else
            {
                component2 = GetReplicate(tableProperties.Replicate);
            }
            Component component3;
            // A third level is used only when Orders has exactly three entries. Any other count
            // leaves component3 null and selects the two-level layout.
            if (tableProperties.Orders.Count == 3)
            {
                if (!tableProperties.Orders[2].ToString().Equals("Replicates"))
                {
                    component3 = masterPlate.GetChildByKey((int)m_Orders[tableProperties.Orders[2].ToString()]);
                    if (component3.GetKey().Equals(8))
                    {
                        component3 = SortWellArray(component3);
                    }
                }
                else
                {
                    component3 = GetReplicate(tableProperties.Replicate);
                }
            }
            else
            {
                component3 = null;
            }

            #region Iterators

            Component C1;
            Component C2;
            Component C3;
            int i1;
            XRTable ParentTable;
            XRTableCell Cell1;
            XRTableRow Row1;
            int i2;
            XRTable ParentTable1;
            XRTableCell Cell2;
            XRTableRow Row2;
            int found;
            int i3;
            XRTable ReportTable;
            XRTableCell Cell;
            XRTableRow Row;
            bool isMatch;
            System.Drawing.Color rowColor;
            int j;
            string col;
            string[] lambda;
            string firstNum;
            string secondNum;
            double val1;
            double val2;
            double dValue;
            string tmpValue;
            string tmpStr;
            ArrayList markers;
            string markerOper;
            string markerVal;
            string markerVarName;
            int recurrence;
            double tmpVal;
            double tmpVal1;
            double tmpVal2;
            double tmpVal3;

            double val;
            double val3;
            double val4;
            double val5;
            double val10;
            double val11;
            double val12;
            double val13;
            double val14;
            double val15;

            double val17;
            double val18;
            double val19;

            double val23;
            double val24;
            double val25;
            double val26;
            double val27;
            double val28;
            #endregion

            // One outer table per level-one child. Its first row is a heading cell, and each later
            // row wraps the nested table for one level-two child.
            for (i1 = 0; i1 < component.GetSize(); i1++)
            {
                C1 = component.GetChild(i1);

                // Create a parent table for each row
                ParentTable = new XRTable();
                Cell1 = new XRTableCell();
                Row1 = new XRTableRow();

                // First row
                Cell1.Text = tableProperties.Orders[0].ToString() + ": " + GetName(C1);
                Cell1.TextAlignment = TextAlignment.MiddleCenter;
                Cell1.BackColor = Color.CornflowerBlue;
                Row1.Cells.Add(Cell1);
                ParentTable.Rows.Add(Row1);
                // Tables are stacked by yloc, which moves down by each table's height plus 25
                // after the table is added.
                ParentTable.Location = new Point(0, yloc);

                Cell1 = new XRTableCell();
                Row1 = new XRTableRow();

                // Cell1 and Row1 are fresh here and receive the nested table built for the current
                // C2.
                for (i2 = 0; i2 < component2.GetSize(); i2++)
                {
                    C2 = component2.GetChild(i2);
                    
                    // Stops at the first empty slot.
                    if (C2 == null)
                    {
                        break;
                    }

                    // Create a parent table for each row
                    ParentTable1 = new XRTable();
                    Cell2 = new XRTableCell();
                    Row2 = new XRTableRow();

                    if (component3 != null)
                    {
                        // found counts the level-three rows added under this C2. Zero means the
                        // heading row added below is removed again.
                        found = 0;

                        // Second row
                        Cell2.Text = tableProperties.Orders[1].ToString() + ": " + GetName(C2);
                        Cell2.TextAlignment = TextAlignment.MiddleCenter;
                        Cell2.BackColor = Color.SteelBlue;
                        Row2.Cells.Add(Cell2);
                        ParentTable1.Rows.Add(Row2);

                        Cell2 = new XRTableCell();
                        Row2 = new XRTableRow();

                        // Each C3 is tested against C2 and then against C1. When C3 carries a well
                        // ID, meaning a child under key 27, it must match C1 directly. When it has
                        // none, the match of C2 to C1 decides.
                        for (i3 = 0; i3 < component3.GetSize(); i3++)
                        {
                            C3 = component3.GetChild(i3);
                            
                            // 3 table cell
                            ReportTable = new XRTable();
                            Cell = new XRTableCell();
                            Row = new XRTableRow();

                            isMatch = false;

                            // A C3 that does not match C2 is skipped, and the ReportTable, Cell
                            // and Row created above for it are discarded.
                            if (Match(C3, C2))
                            {
                                if (GetWellID(C3) != "")
                                {
                                    // m_LinkingCount is left where the last successful Match
                                    // stopped. GetValue reads key-9 components at that index, so
                                    // the values below come from the entry found during this test.
                                    if (Match(C3, C1))
                                    {
                                        isMatch = true;
                                        found++;
                                    }
                                }
                                else
                                {
                                    if (Match(C2, C1))
                                    {
                                        isMatch = true;
                                        found++;
                                    }
                                }
                            }

                            if (isMatch)
                            {
                                // rowColor starts as an empty Color. Any threshold that fires in
                                // any column sets it. If it is still empty after the last column,
                                // the row keeps its grey cells.
                                rowColor = new Color();

                                // One cell per column name, in the order of
                                // tableProperties.Columns, so value rows line up with the title
                                // row.
                                for (j = 0; j < tableProperties.Columns.Count; j++)
                                {
                                    Cell = new XRTableCell();
        
                                    // CreateValue
                                    Cell.BackColor = Color.LightGray;
                                    Cell.Borders = BorderSide.Left | BorderSide.Right;
                                    Cell.BorderWidth = 2;
                                    Cell.TextAlignment = TextAlignment.MiddleCenter;
                                    Cell.Font = new Font("Arial", 10, FontStyle.Regular);
                                    Cell.ForeColor = Color.Black;

                                    col = (string)tableProperties.Columns[j];
                                    if (col.Equals("lambda"))
                                    {
                                        // Lambda is split on single spaces into operand, operator
                                        // and operand, for example "normfi x 2". The first operand
                                        // must be a name in m_Keys and is read from C3. With
                                        // normfi 150, that expression shows 300.
                                        lambda = tableProperties.Lambda.Split(' ');
                                        tmpValue = GetValue(C3, m_Keys[lambda[0]]);
                                        firstNum = lambda[2];
                                        dValue = -1;
                                        // A second operand that parses as a number is kept as text
                                        // and parsed again below. Otherwise it is taken as an
                                        // m_Keys name and replaced by that value from C3.
                                        if (!double.TryParse(firstNum, out dValue))
                                        {
                                            firstNum = GetValue(C3, m_Keys[firstNum]);
                                        }
                                        // A value that is missing or not numeric leaves the cell
                                        // empty. Division by zero gives Infinity or NaN rather
                                        // than throwing. The result is not passed through Format,
                                        // so precision is not applied.
                                        if (double.TryParse(tmpValue, out val1) && double.TryParse(firstNum, out val2))
                                        switch (lambda[1])
                                        {
                                            case "+": Cell.Text = ((double)(val1 + val2)).ToString();
                                                break;
                                            case "-": Cell.Text = ((double)(val1 - val2)).ToString();
                                                break;
                                            case "x": Cell.Text = ((double)(val1 * val2)).ToString();
                                                break;
                                            case "/": Cell.Text = ((double)(val1 / val2)).ToString();
                                                break;
                                            default: break;
                                        }
                                    }
                                    else
                                    {
                                        if (!col.Equals("lambda"))
                                        {
                                            tmpStr = "";
                                            // Value lookup falls back level by level: C3 first,
                                            // then C2, then C1, under the same key. The first
                                            // non-null value is shown, and if no level has it the
                                            // cell stays empty.
                                            if (m_Keys.ContainsKey(col))
                                            {
                                                tmpStr = GetValue(C3, m_Keys[col]);
                                            }
                                            else
                                            {
                                                tmpStr = GetValue(C3, m_Types[col]);
                                            }

                                            string tmp = "";
                                            if (tmpStr != null)
                                            {
                                                // Format returns "" for text that is not a number,
                                                // so values such as a sample name are shown
                                                // unchanged.
                                                tmp = Format(tmpStr);
                                                if (tmp != "")
                                                {
                                                    Cell.Text = tmp;
                                                }
                                                else
                                                {
                                                    Cell.Text = tmpStr;
                                                }
                                            }
                                            else if (m_Keys.ContainsKey(col))
                                            {
                                                if ((tmpStr = GetValue(C2, m_Keys[col])) != null)
                                                {
                                                    tmp = Format(tmpStr);
                                                    if (tmp != "")
                                                    {
                                                        Cell.Text = tmp;
                                                    }
                                                    else
                                                    {
                                                        Cell.Text = tmpStr;
                                                    }
                                                }
                                                else if ((tmpStr = GetValue(C1, m_Keys[col])) != null)
                                                {
                                                    tmp = Format(tmpStr);
                                                    if (tmp != "")
                                                    {
                                                        Cell.Text = tmp;
                                                    }
                                                    else
                                                    {
                                                        Cell.Text = tmpStr;
                                                    }
                                                }
                                            }
                                            else if (m_Types.ContainsKey(col))
                                            {
                                                if ((tmpStr = GetValue(C2, m_Types[col])) != null)
                                                {
                                                    tmp = Format(tmpStr);
                                                    if (tmp != "")
                                                    {
                                                        Cell.Text = tmp;
                                                    }
                                                    else
                                                    {
                                                        Cell.Text = tmpStr;
                                                    }
                                                }
                                                else if ((tmpStr = GetValue(C1, m_Types[col])) != null)
                                                {
                                                    tmp = Format(tmpStr);
                                                    if (tmp != "")
                                                    {
                                                        Cell.Text = tmp;
                                                    }
                                                    else
                                                    {
                                                        Cell.Text = tmpStr;
                                                    }
                                                }
                                            }

                                            // check if cell exceeds threshold
                                            markers = new ArrayList();

                                            markerOper = "";
                                            markerVal = "";
                                            markerVarName = "";

                                            // check the thresholds for matching marker columns
                                            foreach (Marker m in tableProperties.Thresholds)
                                            {
                                                if (m.First.Equals((string)tableProperties.Columns[j]))
                                                {
                                                    markers.Add(m);
                                                }
                                            }
                                            // for each marker for that column
                                            foreach (Marker m in markers)
                                            {
                                                // Equation is split on spaces into a variable name,
                                                // an operator and a limit, as in "normfi > 500". A
                                                // name that contains a space would shift these
                                                // parts, so such names cannot be used in an
                                                // equation.
                                                markerVarName = m.Equation.Split(new char[] { ' ' })[0];
                                                markerOper = m.Equation.Split(new char[] { ' ' })[1];
                                                markerVal = m.Equation.Split(new char[] { ' ' })[2];

                                                if (m_Keys.ContainsKey(markerVarName))
                                                {
                                                    // The variable is resolved on C3 first. A name in
                                                    // neither dictionary makes m_Types throw
                                                    // KeyNotFoundException.
                                                    markerVarName = GetValue(C3, m_Keys[markerVarName]);
                                                }
                                                else
                                                {
                                                    markerVarName = GetValue(C3, m_Types[markerVarName]);
                                                }

                                                // A value missing on C3 is looked up on C2 under the
                                                // same column name.
                                                if (markerVarName == null)
                                                {
                                                    markerVarName = m.Equation.Split(new char[] { ' ' })[0];
                                                    if (m_Keys.ContainsKey(markerVarName))
                                                    {
                                                        markerVarName = GetValue(C2, m_Keys[markerVarName]);
                                                    }
                                                    else
                                                    {
                                                        markerVarName = GetValue(C2, m_Types[markerVarName]);
                                                    }
                                                }

                                                recurrence = -1;

                                                // After a successful TryParse, recurrence holds the
                                                // parsed integer. After a failed one, it is 0 and
                                                // markerVal holds the number or, for a column name,
                                                // the field's value. In the branches below,
                                                // recurrence != -1 therefore compares against
                                                // markerVal, and an integer threshold of exactly -1
                                                // is compared against recurrence, which holds that
                                                // same -1.
                                                if (!int.TryParse(markerVal, out recurrence) && !double.TryParse(markerVal, out dValue))
                                                {
                                                    if (m_Keys.ContainsKey(markerVal))
                                                    {
                                                        markerVal = GetValue(C2, m_Keys[markerVal]);
                                                    }
                                                    else
                                                    {
                                                        markerVal = GetValue(C2, m_Types[markerVal]);
                                                    }
                                                }

                                                // Worked case: for "normfi > 500", recurrence is
                                                // 500, so the first branch compares the parsed
                                                // variable with markerVal. A row value of 612
                                                // exceeds 500, and the row takes m.BackColor.
                                                // double.Parse is not guarded, so a variable that
                                                // resolves to null or non-numeric text throws out of
                                                // GenerateTable.
                                                switch (markerOper)
                                                {
                                                    case "<":
                                                        if (recurrence != -1)
                                                        {
                                                            tmpVal = double.Parse(markerVarName);
                                                            tmpVal1 = double.Parse(markerVal);
                                                            if (tmpVal < tmpVal1)
                                                            {
                                                                rowColor = m.BackColor;
                                                            }

                                                        }
                                                        else
                                                        {
                                                            tmpVal2 = double.Parse(markerVarName);
                                                            tmpVal3 = double.Parse(recurrence.ToString());
                                                            if (tmpVal2 < tmpVal3)
                                                            {
                                                                rowColor = m.BackColor;
                                                            }

                                                        }
                                                        break;
                                                    case ">":
                                                        if (recurrence != -1)
                                                        {
                                                            val = double.Parse(markerVarName);
                                                            val3 = double.Parse(markerVal);
                                                            if (val > val3)
                                                            {
                                                                rowColor = m.BackColor;
                                                            }

                                                        }
                                                        else
                                                        {
                                                            val4 = double.Parse(markerVarName);
                                                            val5 = double.Parse(recurrence.ToString());
                                                            if (val4 > val5)
                                                            {
                                                                rowColor = m.BackColor;
                                                            }

                                                        }
                                                        break;
                                                    case "=":
                                                        if (recurrence != -1)
                                                        {
                                                            val10 = double.Parse(markerVarName);
                                                            val11 = double.Parse(markerVal);
                                                            if (val10 == val11)
                                                            {
                                                                rowColor = m.BackColor;
                                                            }

                                                        }
                                                        else
                                                        {
                                                            val12 = double.Parse(markerVarName);
                                                            val13 = double.Parse(recurrence.ToString());
                                                            if (val12 == val13)
                                                            {
                                                                rowColor = m.BackColor;
                                                            }

                                                        }
                                                        break;
                                                    case ">=":
                                                        if (recurrence != -1)
                                                        {
                                                            val14 = double.Parse(markerVarName);
                                                            val15 = double.Parse(markerVal);
                                                            if (val14 >= val15)
                                                            {
                                                                rowColor = m.BackColor;
                                                            }

                                                        }
                                                        else
                                                        {
                                                            val17 = double.Parse(markerVarName);
                                                            val18 = double.Parse(recurrence.ToString());
                                                            if (val17 >= val18)
                                                            {
                                                                rowColor = m.BackColor;
                                                            }

                                                        }
                                                        break;
                                                    case "<=":
                                                        if (recurrence != -1)
                                                        {
                                                            val19 = double.Parse(markerVarName);
                                                            val23 = double.Parse(markerVal);
                                                            if (val19 <= val23)
                                                            {
                                                                rowColor = m.BackColor;
                                                            }

                                                        }
                                                        else
                                                        {
                                                            val24 = double.Parse(markerVarName);
                                                            val25 = double.Parse(recurrence.ToString());
                                                            if (val24 <= val25)
                                                            {
                                                                rowColor = m.BackColor;
                                                            }

                                                        }
                                                        break;
                                                    // Any operator other than <, >, =, >= and <= leaves
                                                    // the row colour unchanged.
                                                    default: break;
                                                }
                                            }
                                        }
                                    }

                                    Row.Cells.Add(Cell);
                                }
                                // Colour row if flag is raised
                                if (!rowColor.IsEmpty)
                                {
                                    foreach (XRTableCell resRow in Row.Cells)
                                    {
                                        resRow.BackColor = rowColor;
                                    }
                                }
                                
                                // Add table and new row
                                ReportTable.Rows.Add(Row);

                                // Each value row lives in its own one-row table, 750 wide, nested
                                // in a cell of ParentTable1 beneath the C2 heading.
                                ReportTable.Width = 750;

                                Cell2.Controls.Add(ReportTable);
                                
                                Row2.Cells.Add(Cell2);
                                ParentTable1.Rows.Add(Row2);

                                Cell2 = new XRTableCell();
                                Row2 = new XRTableRow();
                            }
                        }

                        // remove the last separator line if there were no IDs in the group matching the name
                        if (found == 0)
                        {
                            // With found at 0, the only row is the C2 heading. Removing it empties
                            // ParentTable1, and the Rows.Count check below then leaves this C2 out
                            // of the level-one table.
                            ParentTable1.Rows.RemoveAt(ParentTable1.Rows.Count - 1);
                        }
                    }
                    else
                    {
                        // Advances the cursor until the entry under key 10 of C2 has the same
                        // linking attribute as C1. Like Match, it stops after index 96, so for a C2
                        // with no such entry the row's values fall back to C1 or stay empty.
                        m_LinkingCount += 1;
                        // The row colour is reset for each C2, so markers from the previous item
                        // do not carry over.
                        rowColor = new Color();

                        // GetLinkingAttr depends on m_LinkingCount only for key-9 components. If
                        // neither C2 nor C1 has key 9, the loop ends either at once or after the
                        // cursor passes 96.
                        while (m_LinkingCount <= 96 && GetLinkingAttr(C2) != GetLinkingAttr(C1))
                        {
                            m_LinkingCount += 1;
                        }

                        for (j = 0; j < tableProperties.Columns.Count; j++)
                        {
                            // Value cells here are right-aligned with white borders, while the
                            // three-level layout centres its cells.
                            Cell2 = new XRTableCell();

                            // CreateValue
                            Cell2.BackColor = Color.LightGray;
                            Cell2.Borders = BorderSide.Left | BorderSide.Right;
                            Cell2.BorderColor = Color.White;
                            Cell2.BorderWidth = 2;
                            Cell2.TextAlignment = TextAlignment.MiddleRight;
                            Cell2.Font = new Font("Arial", 10, FontStyle.Regular);
                            Cell2.ForeColor = Color.Black;

                            col = (string)tableProperties.Columns[j];
                            if (col.Equals("lambda"))
                            {
                                lambda = tableProperties.Lambda.Split(' ');
                                // Same operand rules as the three-level case, but both named
                                // operands are read from C2.
                                tmpValue = GetValue(C2, m_Keys[lambda[0]]);
                                secondNum = lambda[2];
                                dValue = -1;
                                if (!double.TryParse(secondNum, out dValue))
                                {
                                    secondNum = GetValue(C2, m_Keys[secondNum]);
                                }
                                // A value that is missing or not numeric leaves the cell empty.
                                if (double.TryParse(tmpValue, out val23) && double.TryParse(secondNum, out val24))
                                switch (lambda[1])
                                {
                                    case "+": Cell2.Text = ((double)(val23 + val24)).ToString();
                                        break;
                                    case "-": Cell2.Text = ((double)(val23 - val24)).ToString();
                                        break;
                                    case "x": Cell2.Text = ((double)(val23 * val24)).ToString();
                                        break;
                                    case "/": Cell2.Text = ((double)(val23 / val24)).ToString();
                                        break;
                                    default: break;
                                }
                            }
                            else
                            {
                                if (!col.Equals("lambda"))
                                {
                                    tmpStr = "";
                                    if (m_Keys.ContainsKey(col))
                                    {
                                        // Lookup falls back from C2 to C1 only. For a key-9 C2,
                                        // the value is read at the entry the cursor reached above.
                                        tmpStr = GetValue(C2, m_Keys[col]);
                                    }
                                    else
                                    {
                                        tmpStr = GetValue(C2, m_Types[col]);
                                    }

                                    string tmp = "";
                                    if (tmpStr != null)
                                    {
                                        tmp = Format(tmpStr);
                                        if (tmp != "")
                                        {
                                            Cell2.Text = tmp;
                                        }
                                        else
                                        {
                                            Cell2.Text = tmpStr;
                                        }
                                    }
                                    else if (m_Keys.ContainsKey(col))
                                    {
                                        if ((tmpStr = GetValue(C1, m_Keys[col])) != null)
                                        {
                                            tmp = Format(tmpStr);
                                            if (tmp != "")
                                            {
                                                Cell2.Text = tmp;
                                            }
                                            else
                                            {
                                                Cell2.Text = tmpStr;
                                            }
                                        }
                                    }
                                    else if (m_Types.ContainsKey(col))
                                    {
                                        if ((tmpStr = GetValue(C1, m_Types[col])) != null)
                                        {
                                            tmp = Format(tmpStr);
                                            if (tmp != "")
                                            {
                                                Cell2.Text = tmp;
                                            }
                                            else
                                            {
                                                Cell2.Text = tmpStr;
                                            }
                                        }
                                    }

                                    // check if cell exceeds threshold
                                    markers = new ArrayList();

                                    markerOper = "";
                                    markerVal = "";
                                    markerVarName = "";

                                    // check the thresholds for matching marker columns
                                    foreach (Marker m in tableProperties.Thresholds)
                                    {
                                        if (m.First.Equals((string)tableProperties.Columns[j]))
                                        {
                                            markers.Add(m);
                                        }
                                    }
                                    // for each marker for that column
                                    foreach (Marker m in markers)
                                    {
                                        // Parsing mirrors the three-level branch, with C2 as the
                                        // primary source and C1 as the fallback for the variable.
                                        // A limit given as a column name is still read from C2.
                                        markerVarName = m.Equation.Split(new char[] { ' ' })[0];
                                        markerOper = m.Equation.Split(new char[] { ' ' })[1];
                                        markerVal = m.Equation.Split(new char[] { ' ' })[2];

                                        if (m_Keys.ContainsKey(markerVarName))
                                        {
                                            markerVarName = GetValue(C2, m_Keys[markerVarName]);
                                        }
                                        else
                                        {
                                            markerVarName = GetValue(C2, m_Types[markerVarName]);
                                        }

                                        if (markerVarName == null)
                                        {
                                            markerVarName = m.Equation.Split(new char[] { ' ' })[0];
                                            if (m_Keys.ContainsKey(markerVarName))
                                            {
                                                markerVarName = GetValue(C1, m_Keys[markerVarName]);
                                            }
                                            else
                                            {
                                                markerVarName = GetValue(C1, m_Types[markerVarName]);
                                            }
                                        }

                                        recurrence = -1;

                                        if (!int.TryParse(markerVal, out recurrence) && !double.TryParse(markerVal, out dValue))
                                        {
                                            if (m_Keys.ContainsKey(markerVal))
                                            {
                                                markerVal = GetValue(C2, m_Keys[markerVal]);
                                            }
                                            else
                                            {
                                                markerVal = GetValue(C2, m_Types[markerVal]);
                                            }
                                        }

                                        switch (markerOper)
                                        {
                                            case "<":
                                                if (recurrence != -1)
                                                {
                                                    val26 = double.Parse(markerVarName);
                                                    val27 = double.Parse(markerVal);
                                                    if (val26 < val27)
                                                    {
                                                        // This layout colours rows with m.MarkerColor, while
                                                        // the three-level layout uses m.BackColor.
                                                        rowColor = m.MarkerColor;
                                                    }

                                                }
                                                else
                                                {
                                                    val28 = double.Parse(markerVarName);
                                                    tmpVal = double.Parse(recurrence.ToString());
                                                    if (val28 < tmpVal)
                                                    {
                                                        rowColor = m.MarkerColor;
                                                    }

                                                }
                                                break;
                                            case ">":
                                                if (recurrence != -1)
                                                {
                                                    tmpVal1 = double.Parse(markerVarName);
                                                    tmpVal2 = double.Parse(markerVal);
                                                    if (tmpVal1 > tmpVal2)
                                                    {
                                                        rowColor = m.MarkerColor;
                                                    }

                                                }
                                                else
                                                {
                                                    tmpVal3 = double.Parse(markerVarName);
                                                    val = double.Parse(recurrence.ToString());
                                                    if (tmpVal3 > val)
                                                    {
                                                        rowColor = m.MarkerColor;
                                                    }

                                                }
                                                break;
                                            case "=":
                                                if (recurrence != -1)
                                                {
                                                    val3 = double.Parse(markerVarName);
                                                    val4 = double.Parse(markerVal);
                                                    if (val3 == val4)
                                                    {
                                                        rowColor = m.MarkerColor;
                                                    }

                                                }
                                                else
                                                {
                                                    val5 = double.Parse(markerVarName);
                                                    val10 = double.Parse(recurrence.ToString());
                                                    if (val5 == val10)
                                                    {
                                                        rowColor = m.MarkerColor;
                                                    }

                                                }
                                                break;
                                            case ">=":
                                                if (recurrence != -1)
                                                {
                                                    val11 = double.Parse(markerVarName);
                                                    val12 = double.Parse(markerVal);
                                                    if (val11 >= val12)
                                                    {
                                                        rowColor = m.MarkerColor;
                                                    }

                                                }
                                                else
                                                {
                                                    val13 = double.Parse(markerVarName);
                                                    val14 = double.Parse(recurrence.ToString());
                                                    if (val13 >= val14)
                                                    {
                                                        rowColor = m.MarkerColor;
                                                    }

                                                }
                                                break;
                                            case "<=":
                                                if (recurrence != -1)
                                                {
                                                    val15 = double.Parse(markerVarName);
                                                    val17 = double.Parse(markerVal);
                                                    if (val15 <= val17)
                                                    {
                                                        rowColor = m.MarkerColor;
                                                    }

                                                }
                                                else
                                                {
                                                    val18 = double.Parse(markerVarName);
                                                    val19 = double.Parse(recurrence.ToString());
                                                    if (val18 <= val19)
                                                    {
                                                        rowColor = m.MarkerColor;
                                                    }

                                                }
                                                break;
                                            default: break;
                                        }
                                    }
                                }
                            }

                            Row2.Cells.Add(Cell2);
                        }

                        // Colour row if flag is raised
                        if (!rowColor.IsEmpty)
                        {
                            foreach (XRTableCell resRow in Row2.Cells)
                            {
                                resRow.BackColor = rowColor;
                            }
                        }

                        // Row padding is 5 on the left and right, and 0 on the top and bottom.
                        Row2.Padding = new PaddingInfo(5, 5, 0, 0);
                        ParentTable1.Rows.Add(Row2);

                        Row2 = new XRTableRow();
                        Cell2 = new XRTableCell();
                        // Resetting to -1 makes the next C2's search start at entry 0 after the
                        // increment above.
                        m_LinkingCount = -1;
                    }

                    // A level-two item joins the outer table only if its nested table kept at
                    // least one row.
                    if (ParentTable1.Rows.Count > 0)
                    {
                        ParentTable1.Width = 750;
                        Cell1.Controls.Add(ParentTable1);
                        Cell1.Width = 750;
                        Row1.Cells.Add(Cell1);
                        Row1.Width = 750;
                        ParentTable.Rows.Add(Row1);
                    }

                    Cell1 = new XRTableCell();
                    Row1 = new XRTableRow();
                }

                // The outer table is 750 wide and keeps the height of its rows. yloc then moves 25
                // below it for the next level-one item.
                ParentTable.Size = new Size(750, ParentTable.Height);
                ParentTable.Borders = BorderSide.None;
                Body.Controls.Add(ParentTable);

                yloc = yloc + ParentTable.Height + 25;
            }
        }

        /// <summary>
        /// Sort well array in either horizontal or vertical direction
        /// </summary>
        /// <param name="wellArray"></param>
        /// <returns></returns>
        private Component SortWellArray(Component wellArray)
        {
            // Places each well into an 8 by 12 grid by its ID and then rebuilds the component in
            // grid order. The positions from IDToComponents are used minus 1 as indexes, so they
            // must fall in 1 to 8 and 1 to 12, or the array access throws.
            try
            {
                Component[,] sortedWells = new Component[8, 12];
                FenleLinUtils utils = new FenleLinUtils();

                Component well;

                int currID = -1;
                int xPos = -1;
                int yPos = -1;

                for (int i = 0; i < wellArray.GetSize(); i++)
                {
                    well = wellArray.GetChild(i);
                    if (well != null)
                    {
                        // A well without an ID gets "" from GetWellID, and int.Parse then throws
                        // FormatException. The catch logs it, and because Clear has not run yet,
                        // the component is returned in its original order.
                        currID = int.Parse(GetWellID(well));
                        utils.IDToComponents(currID, ref xPos, ref yPos);
                        // Two wells with the same position share one grid cell, so only the later
                        // one is kept when the component is rebuilt.
                        sortedWells[xPos - 1, yPos - 1] = well;
                    }
                }

                // The wells are rebuilt in place in the same component, so the plate itself is
                // reordered. Only the wells that exist are added back.
                wellArray.Clear();

                // Horizontal order visits [0,0], [0,1] … [0,11], then [1,0]. Vertical order visits
                // [0,0], [1,0] … [7,0], then [0,1]. Empty grid cells are skipped.
                if (bHorizontal)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        for (int k = 0; k < 12; k++)
                        {
                            if (sortedWells[j, k] != null)
                                wellArray.AddChild(sortedWells[j, k]);
                        }
                    }
                }
                else
                {
                    for (int j = 0; j < 12; j++)
                    {
                        for (int k = 0; k < 8; k++)
                        {
                            if (sortedWells[k, j] != null)
                                wellArray.AddChild(sortedWells[k, j]);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("Unable to sort well array. In class CustomReport." +
                    "In function SortWellArray().\n" + ex.Message);
            }

            // The same component is returned whether or not sorting succeeded.
            return wellArray;
        }

        /// <summary>
        /// Format values to specified precision
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private string Format(string value)
        {
            // Returns the number formatted with sPrecision, or "" when the text does not parse as
            // a double under the current culture. Callers treat "" as a signal to show the raw
            // text. With sPrecision {0:0.00}, "3.14159" becomes 3.14.
            string returnval = "";
            try
            {
                double val;

                if (double.TryParse(value, out val))
                {
                    // A malformed sPrecision makes string.Format throw FormatException. That is
                    // caught below, and "" is returned.
                    returnval = string.Format(sPrecision, val);
                }
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("Unable to format string. In class CustomReport.In function Format().\n" + ex.Message);
            }

            return returnval;
        }

        /// <summary>
        /// Get leaf value of a component 
        /// </summary>
        /// <param name="component"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        private string GetValue(Component component, int key)
        {
            // Reads one leaf by key from a component whose own key selects the layout. Key 9 looks
            // under child 27 and then under the entry of child 10 at m_LinkingCount. Key 7 scans
            // its direct children, and key 86 looks under child 87. Any other kind, a missing leaf
            // or a thrown exception gives null, and callers then fall back to another level.
            try
            {
                #region Padding

                int j;
                Component C;

                #endregion

                if (component.GetKey().Equals(9))
                {
                    // A null child 27 makes this line throw. The catch logs it, and the method
                    // returns null without trying child 10.
                    if (((Leaf)component.GetChildByKey(27).GetChildByKey(key)) != null)
                    {
                        return (((Leaf)component.GetChildByKey(27).GetChildByKey(key)).Value).ToString();
                    }
                    else
                    {
                        // Depends on m_LinkingCount having been positioned by Match or by the
                        // two-level loop just before this call.
                        if (((Leaf)component.GetChildByKey(10).GetChild(m_LinkingCount).GetChildByKey(key)) != null)
                        {
                            return (((Leaf)component.GetChildByKey(10).GetChild(m_LinkingCount).GetChildByKey(key)).Value).ToString();
                        }
                    }
                }
                else if (component.GetKey().Equals(7))
                {
                    // Key-7 components hold their leaves directly, so the first child whose key
                    // equals the requested key is returned. If none does, the result is null.
                    for (j = 0; j < component.GetSize(); j++)
                    {
                        C = component.GetChild(j);

                        if (C.GetKey().Equals(key))
                        {
                            return (((Leaf)C).Value).ToString();
                        }
                    }

                    return null;
                }
                else if (component.GetKey().Equals(86))
                {
                    if (((Leaf)component.GetChildByKey(87).GetChildByKey(key)) != null)
                    {
                        return (((Leaf)component.GetChildByKey(87).GetChildByKey(key)).Value).ToString();
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("Unable to get value. In class CustomReport.In function GetValue().\n" + ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Check if two components match
        /// </summary>
        /// <param name="T"></param>
        /// <param name="S"></param>
        /// <returns></returns>
        private bool Match(Component T, Component S)
        {
            // Decides whether T belongs with S. When S is a key-86 component, its linking
            // attribute is a space-separated list, and T matches if its well ID equals one entry.
            // Otherwise m_LinkingCount runs from 0 through 96 until the attributes of T and S are
            // equal, and on success the cursor stays at that entry.
            try
            {
                string id;
                string linkAttrs;
                string[] linkAttrsSplit;

                if (GetLinkingAttrType(S).Equals(24))
                {
                    id = GetWellID(T);
                    // Example: the list "5 17 " is trimmed and split into 5 and 17, so a T with
                    // well ID 17 matches. If S has nothing under child 90, the trimmed text is
                    // empty and splits into one empty entry, which a T without a well ID matches.
                    linkAttrs = GetLinkingAttr(S).Trim();
                    linkAttrsSplit = linkAttrs.Split(' ');

                    foreach (string str in linkAttrsSplit)
                    {
                        if (id.Equals(str))
                        {
                            return true;
                        }
                    }

                    return false;
                }
                else
                {
                    // The cursor is reset and moved to 0, so each call searches the whole range. A
                    // failed search leaves it at 97.
                    m_LinkingCount = -1;
                    m_LinkingCount += 1;

                    while (m_LinkingCount <= 96)
                    {
                        // Strings compare by value. When GetLinkingAttr fails and returns null,
                        // that side differs from any text, but two nulls count as equal and end
                        // the search with true.
                        if (GetLinkingAttr(T) != GetLinkingAttr(S))
                        {
                            m_LinkingCount += 1;
                        }
                        else
                        {
                            return true;
                        }
                    }

                    return false;
                }
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("Unable to match. In class CustomReport.In function Match().\n" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Get the linking atrribute of a component toleratant of outlierrem
        /// </summary>
        /// <param name="component"></param>
        /// <returns></returns>
        private string GetLinkingAttr(Component component)
        {
            try
            {
                #region Padding

                string linkingAttr;
                Component child;
                int index;
                string str;

                #endregion

                // Key 9 reads leaf 19 of the entry at m_LinkingCount under child 10. Key 7 reads
                // its own leaf 19. Key 86 joins all leaves under child 90, each followed by a
                // space, for example "5 17 ". Other kinds or any exception give null.
                if (component.GetKey().Equals(9))
                {
                    return ((Leaf)component.GetChildByKey(10).GetChild(m_LinkingCount).GetChildByKey(19)).Value.ToString();
                }
                else if (component.GetKey().Equals(7))
                {
                    return ((Leaf)component.GetChildByKey(19)).Value.ToString();
                }
                else if (component.GetKey().Equals(86))
                {
                    linkingAttr = "";
                    child = component.GetChildByKey(90);

                    for (index = 0; index < child.GetSize(); index++)
                    {
                        str = ((Leaf)child.GetChild(index)).Value.ToString();                 
                        linkingAttr += str + " ";
                    }

                    return linkingAttr;
                }
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("Unable to get linking attribute. In class CustomReport." +
                    "In function GetLinkingAttr().\n" + ex.Message);
            }

            return null;
        }

        private int GetLinkingAttrType(Component component)
        {
            try
            {
                // Maps a component kind to the key of its linking attribute. Match uses the result
                // 24 to choose list matching by well ID. Unknown kinds return -1, and so does a
                // null component, through the caught exception.
                if (component.GetKey().Equals(9)) return 19;
                if (component.GetKey().Equals(7)) return 19;
                if (component.GetKey().Equals(86)) return 24;
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("Unable to GetLinkingAttrType. In class CustomReport.In function GetLinkingAttrType().\n" + ex.Message);
            }

            return -1;
        }
        
        /// <summary>
        /// Get the well ID from a specific well
        /// </summary>
        /// <param name="well"></param>
        /// <returns></returns>
        private string GetWellID(Component well)
        {
            try
            {
                // The well ID is leaf 24 under child 27. Without child 27 the result is "", which
                // Match and GenerateTable treat as no ID. A child 27 without leaf 24 throws inside
                // the try and also yields "".
                if (well.GetChildByKey(27) != null)
                {
                    return ((Leaf)well.GetChildByKey(27).GetChildByKey(24)).Value.ToString();
                }

                return "";
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("Unable to get well id. In class CustomReport.In function GetWellID().\n" + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Get the name of a component
        /// </summary>
        /// <param name="component"></param>
        /// <returns></returns>
        private string GetName(Component component)
        {
            try
            {
                // Picks the name leaf by component kind: leaf 25 under child 27 for key 9, leaf 18
                // for key 7 and leaf 88 for key 86. Other kinds or a failed lookup give null.
                if (component.GetKey().Equals(9)) return ((Leaf)component.GetChildByKey(27).GetChildByKey(25)).Value.ToString();
                if (component.GetKey().Equals(7)) return ((Leaf)component.GetChildByKey(18)).Value.ToString();
                if (component.GetKey().Equals(86)) return ((Leaf)component.GetChildByKey(88)).Value.ToString();
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("Unable to get name. In class CustomReport.In function GetName().\n" + ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Get the component of the specified replicate
        /// </summary>
        /// <param name="replicateName"></param>
        /// <returns></returns>
        private Component GetReplicate(string replicateName)
        {
            try
            {
                // Searches the plate's replicate list, child 81, for the first replicate whose
                // name leaf, 84 under 82, equals replicateName by case-sensitive comparison. It
                // returns that replicate's child 85, which the table then walks. No match or an
                // exception gives null.
                Component replicates = masterPlate.GetChildByKey(81);
                Component currRep;

                string currRepName = "";
                for (int i = 0; i < replicates.GetSize(); i++)
                {
                    currRep = replicates.GetChild(i);
                    currRepName = ((Leaf)currRep.GetChildByKey(82).GetChildByKey(84)).Value.ToString();
                    
                    if (currRepName.Equals(replicateName))
                    {
                        currRep = currRep.GetChildByKey(85);
                        return currRep;
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("Unable to get replicate. In class CustomReport.In function GetReplicate().\n" + ex.Message);
            }

            return null;
        }

        private void SetFont(ReportHeader header)
        {
            #region Padding

            XRLabel panelLabel;
            int countIndex;

            #endregion

            // The cast expects every panel control to be an XRLabel, as GenerateHeader adds. Only
            // labels named value are changed.
            for (countIndex = 0; countIndex < panelHeader.Controls.Count; countIndex++)
            {
                panelLabel = new XRLabel();
                panelLabel = (XRLabel)panelHeader.Controls[countIndex];

                if (panelLabel.Name.Equals("value"))
                {
                    foreach (KeyValuePair<int, ReportHeaderLabel> pair in header.labels)
                    {
                        // Tag holds the caption text plus ": ", so Contains finds the label's own
                        // entry. An entry whose text occurs inside another caption also matches,
                        // and the last matching entry in header.labels sets the font.
                        if (panelLabel.Tag.ToString().Contains(pair.Value.Text))
                        {
                            // Keeps the label's current size and replaces only the family and
                            // colour.
                            panelLabel.Font = new Font(pair.Value.Font.FontFamily, panelLabel.Font.Size);
                            panelLabel.ForeColor = pair.Value.FontColor;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set the number of charts to be created
        /// </summary>
        /// <param name="numCharts"></param>
        public void GenerateChart(int numCharts)
        {
            // Places the charts from m_Charts in Body below the last control, numCharts to a page.
            // m_Charts must have been set by the chart overload of GenerateReport. A null
            // dictionary, or a numCharts of 0 with charts present, throws inside the try, which
            // logs the error and leaves the remaining charts unplaced.
            try
            {
                // Charts are placed relative to the last control in Body. Charts that come before
                // the table find Body empty, so a page break at its top stands in for that control;
                // they too start on a new page, after the header.
                if (Body.Controls.Count == 0 && m_Charts.Count > 0)
                {
                    Body.Controls.Add(new XRPageBreak());
                }
                if (Body.Controls.Count > 0)
                {

                Point locationPoint = Body.Controls[Body.Controls.Count - 1].Location;
                Size sizePoint = Body.Controls[Body.Controls.Count - 1].Size;

                XRPageBreak pageBreak = new XRPageBreak();
                // The first break goes 100 below the last control, so the charts begin on a new
                // page.
                pageBreak.Location = new Point(locationPoint.X + 20, locationPoint.Y + sizePoint.Height + 100);
                Body.Controls.Add(pageBreak);

                #region Variables

                XRChart xrChart;

                int chartsDone = 0;
                int chartHeight;
                int chartWidth;

                #endregion

                foreach (KeyValuePair<string, ChartControl> pair in m_Charts)
                {
                    // Each chart is positioned from the last control added. After the first pass
                    // that control is the previous chart, so the layout builds on chart positions
                    // rather than on a running offset.
                    locationPoint = Body.Controls[Body.Controls.Count - 1].Location;
                    sizePoint = Body.Controls[Body.Controls.Count - 1].Size;

                    pageBreak = new XRPageBreak();
                    pageBreak.Location = new Point(locationPoint.X + 20, locationPoint.Y + sizePoint.Height + 20);

                    // After numCharts charts, a page break is added 20 below the last chart.
                    // chartsDone restarts at 0, so the next group starts at the break's y.
                    if (chartsDone == numCharts)
                    {
                        chartsDone = 0;
                        Body.Controls.Add(pageBreak);
                    }

                    xrChart = new XRChart();
                    ((IChartContainer)xrChart).Chart.Assign(((IChartContainer)pair.Value).Chart);

                    // Height is the printable height shared by the charts on a page, in two
                    // columns when there are more than two charts. With a printable height of
                    // 1000, numCharts 2 gives 500 each and numCharts 4 gives 1000 / 2 = 500 in a 2
                    // by 2 grid. numCharts 3 gives 1000, because 3 / 2 is 1.
                    chartHeight = PageHeight - this.Margins.Bottom - this.Margins.Top;

                    if (numCharts > 2)
                    {
                        chartHeight = chartHeight / (numCharts / 2);
                    }
                    else
                    {
                        chartHeight = chartHeight / numCharts;
                    }

                    // Width is the printable width, halved when more than two charts share a page.
                    chartWidth = PageWidth - this.Margins.Left - this.Margins.Right;

                    if (numCharts > 2)
                    {
                        chartWidth = chartWidth / 2;
                    }

                    // Adjust chart y location
                    locationPoint = Body.Controls[Body.Controls.Count - 1].Location;
                    xrChart.Size = new Size(chartWidth, chartHeight);

                    // Layout trace for numCharts 4, with the page break at y P, chart height h and
                    // chart width w: chart 0 at (0, P), chart 1 at (w, P), chart 2 at (0, P + h)
                    // measured from chart 1, and chart 3 at (w, P + h). For numCharts 2, chart 1
                    // goes h below chart 0.
                    if (numCharts <= 2)
                    {
                        xrChart.Location = new Point(0, locationPoint.Y + chartHeight * chartsDone);
                    }
                    else if (chartsDone == 0 || chartsDone == 1)
                    {
                        xrChart.Location = new Point(chartWidth * (chartsDone % 2), locationPoint.Y);
                    }
                    else if (chartsDone % 2 == 0)
                    {
                        xrChart.Location = new Point(chartWidth * (chartsDone % 2), locationPoint.Y + chartHeight);
                    }
                    else
                    {
                        xrChart.Location = new Point(chartWidth * (chartsDone % 2), locationPoint.Y);
                    }
                    
                    // A black border 3 wide frames each chart on all sides.
                    xrChart.Borders = BorderSide.All;
                    xrChart.BorderWidth = 3;
                    xrChart.BorderColor = Color.Black;

                    Body.Controls.Add(xrChart);
                    
                    chartsDone++;
                }
            }
        }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("Unable to generate chart. In class CustomReport.In function GenerateChart().\n" + ex.Message);
            }
        }

        /// <summary>
        /// Sets report header visiblity to true or false
        /// </summary>
        /// <param name="value"></param>
        public void SetHeader(bool value)
        {
            // Hides or shows only the header band. The panelHeader content built by GenerateHeader
            // is kept either way.
            this.ReportHeader.Visible = value;
        }
        #endregion
    }
}
