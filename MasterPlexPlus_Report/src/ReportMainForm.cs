/*
 * Edits a report layout on a scaled page preview and turns it into a shown report or a saved XML
 * template. A header of data labels, chosen with check boxes and rearranged by dragging, is
 * painted straight onto pictureBox1. A TableLayout child control of the same picture box holds the
 * three group orders, table columns, threshold markers and charts. The parameterless constructor
 * starts from fixed page settings, while the file constructor replays a saved template through the
 * same steps the user's clicks take; bnSaveAsTemplate_ItemClick writes the element names and
 * attribute orders that constructor reads back. Page size, margins and the preview scale live in
 * m_Globals and are shared by FindScale, WindowRefresh, LabelRefresh, painting and the mouse
 * handlers. Preview checks the chosen orders against a fixed list of combinations, gathers
 * settings, thresholds, the equation and added charts, and opens a separate CustomReportFrm with
 * the plate and types given to SetPlate.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using System.ComponentModel;
using System.Data;

using DevExpress.XtraEditors;
using DevExpress.XtraNavBar;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraCharts;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;

using FactoryProduct;
using System.Xml;


namespace MasterPlexPlus_Report
{
    public partial class ReportMainForm : DevExpress.XtraEditors.XtraForm
    {
        #region Global vars

        /// <summary>
        /// Shared page settings: page width and height, the four margins, the preview scale, the
        /// table rectangle, the number precision and the three parts of the equation. Nearly every
        /// layout step multiplies a page value by dScale here to get preview pixels.
        /// </summary>
        private Globals m_Globals;
        /// <summary>
        /// Header model. Its labels are keyed by slot number (0, 1, 2, ...), locations maps each
        /// label rectangle back to its slot for hit testing, and labelOrder maps label text to
        /// slot; the handlers below keep the three in step.
        /// </summary>
        private ReportHeader m_Header;
        /// <summary>
        /// A 2-pixel-high bar drawn under the header. Dragging it changes the header height; it is
        /// rebuilt at the header's bottom edge whenever labels are laid out again.
        /// </summary>
        private Rectangle m_HeaderResize;
        /// <summary>
        /// Whether the header is painted here and sent to the report; toggled by chkHeader and
        /// saved as the template's display attribute.
        /// </summary>
        private bool m_DrawHeader;
        /// <summary>
        /// The table layout control, added to pictureBox1 under the name "table layout"; several
        /// methods fetch it again by that name, so the name must not change.
        /// </summary>
        private TableLayout m_ComponentLayout;
        /// <summary>
        /// Plate handed to CustomReport on preview; set by the file constructor or by SetPlate.
        /// </summary>
        private FactoryProduct.Component m_MasterPlate;
        /// <summary>
        /// Data types from SetPlate; their keys become items of the table layout, and the whole map
        /// goes to CustomReport.
        /// </summary>
        private Dictionary<string, int> m_Types;
        /// <summary>
        /// Sorting direction set by SetSorting and passed to CustomReport.SetSorting on preview.
        /// </summary>
        private bool bHorizontal;
        /// <summary>
        /// First group which a user can select to order the data on
        /// </summary>
        ArrayList a_FirstOrders; 
        /// <summary>
        /// Second group which is contingent on the first chosen
        /// </summary>
        ArrayList a_SecondOrders;
        /// <summary>
        /// Third group which is contingent on the second chosen
        /// </summary>
        ArrayList a_ThirdOrders;
        /// <summary>
        /// Charts offered in treeList1, keyed by the chart group's tree value followed directly by
        /// the chart's own key, as built in SetChartObject.
        /// </summary>
        Dictionary<string, ChartControl> m_availableCharts; //list of charts available
        /// <summary>
        /// Charts added to the report, under the same keys as m_availableCharts; the values are
        /// clones taken when the chart was added.
        /// </summary>
        Dictionary<string, ChartControl> m_shownCharts; //list of charts that will be shown on the report
        /// <summary>
        /// Replicate chosen in the table layout's replicate combo. Empty means none chosen, and
        /// Preview then refuses any order set to "Replicates".
        /// </summary>
        private string m_Group = "";
        /// <summary>
        /// Path of the template this form was opened from, or empty for the parameterless
        /// constructor; saving reads the old Name and Notes from it to prefill the save dialog.
        /// </summary>
        private string templateFile = "";
        /// <summary>
        /// Counts SetChartObject calls so each new tree root gets the next "Chart Group n" number,
        /// starting at 1.
        /// </summary>
        private int iParentNodes;
        /// <summary>
        /// Rectangle of the lowest header label seen. Only paint and Load write it, and each only
        /// replaces it with a rectangle whose Y is at least as large, so its Y never decreases;
        /// MouseUp keeps the resize bar at or below its bottom.
        /// </summary>
        Rectangle lastLabel = new Rectangle(); // last header rectangle
        // vars used to know if the mouse is hovering over the header
        bool mouseInHeader;
        /// <summary>
        /// Empty when no label is being dragged; during a drag it follows the mouse with the
        /// dragged label's size and is painted as a translucent blue box.
        /// </summary>
        Rectangle draggingLabel = new Rectangle();
        /// <summary>
        /// True from a left press on the resize bar until the button is released; while true,
        /// MouseMove moves the bar with the mouse.
        /// </summary>
        bool resizingHeader;
        /// <summary>
        /// Text of the label under the mouse, or empty; kept together with labelIndex.
        /// </summary>
        string labelText = "";
        /// <summary>
        /// Slot key of the label under the mouse, or -1 when the mouse is over no label. Dragging,
        /// right-click menus and font or color edits all act on this slot.
        /// </summary>
        int labelIndex = -1;
        /// <summary>
        /// Slot key of the label being dragged, or -1 when no drag is in progress.
        /// </summary>
        int dragIndex = -1;
        /// <summary>
        /// Drop indicator drawn above the label the dragged label would land on; an empty line
        /// means nothing is drawn.
        /// </summary>
        ReportHeaderLine theLine = new ReportHeaderLine();
        /// <summary>
        /// Point where a header resize began. A point with X or Y equal to 0 counts as no resize in
        /// progress, which is how MouseUp tells a resize apart.
        /// </summary>
        Point headerResizeLoc = new Point();
        /// <summary>
        /// Cursor into a_ThirdOrders: each click on the third group shows the entry at the cursor
        /// and then advances it, wrapping to 0 past the end. grp2 and grp1 do the same for the
        /// second and first lists.
        /// </summary>
        int grp3;
        int grp2;
        int grp1;
        /// <summary>
        /// True while a right-click handler is filling grpFont and grpColor with a group's current
        /// values, so their change handlers do not write those values back.
        /// </summary>
        bool popupInit;
        /// <summary>
        /// Group control last right-clicked; the group font and color handlers change its caption.
        /// </summary>
        GroupControl grpCtrl = new GroupControl();
        #endregion

        #region Constructors

        /// <summary>
        /// Starts a blank layout with a fixed 850 by 1100 page and 100-unit margins.
        /// </summary>
        public ReportMainForm()
        {
            // Builds the designer controls first; font autoscaling can raise SizeChanged in here,
            // which is why that handler returns while m_Globals is still null.
            InitializeComponent();
            m_Globals = new Globals();
            DoubleBuffered = true;
            // Scale 0.6 is only a starting value used to build the header and table; FindScale
            // below replaces it with a scale that fits the viewer.
            m_Globals.iPageWidth = 850; ;
            m_Globals.iPageHeight = 1100;
            m_Globals.iTopMargin = 100;
            m_Globals.iBotMargin = 100;
            m_Globals.iLMargin = 100;
            m_Globals.iRMargin = 100;
            m_Globals.dScale = .6;
            m_DrawHeader = true;
            m_Header = new ReportHeader(m_Globals.dScale, m_Globals.iTopMargin, m_Globals.iLMargin, m_Globals.iRMargin);
            // These three boxes are checked in the designer, so unchecking them raises
            // headerLabel_CheckedChanged, which takes each label out of the header if it is there.
            this.chkAnalysisDate.Checked = false;
            this.chkAnalysisTime.Checked = false;
            
            this.chkAnalystName.Checked = false;
            
            // The layout gets the same scale and margins as the header, and the name lets later
            // code find it among pictureBox1's controls.
            m_ComponentLayout = new TableLayout(m_Globals.dScale, m_Globals.iLMargin, m_Globals.iRMargin);
            m_ComponentLayout.Name = "table layout";
            this.pictureBox1.Controls.Add(m_ComponentLayout);
            m_Globals.rTableRect = pictureBox1.Controls["table layout"].Bounds;
            m_Globals.drawTableLayout = true;
            // Keeps m_Group in step with the replicate the user picks.
            m_ComponentLayout.comboReplicates.SelectedIndexChanged += new EventHandler(comboReplicates_SelectedIndexChanged);
            // Bar placed on the header's bottom edge. Rectangle.Contains excludes the bottom edge,
            // so the bar's row falls just outside the header and MouseDown can tell the two apart.
            m_HeaderResize = new Rectangle(new Point(m_Header.Rect.X, m_Header.Rect.Y + m_Header.Rect.Height), new Size(m_Header.Rect.Width, 2));
            m_Globals.rTableRect = pictureBox1.Controls["table layout"].Bounds;
            // Table sits 50 page units below the header; at scale 0.6 that is 30 pixels.
            pictureBox1.Controls["table layout"].Location = new Point(m_Header.Rect.X, m_Header.Rect.Y + m_Header.Rect.Height
                                                                                                    + (int)(50 * m_Globals.dScale));
            ((TableLayout)pictureBox1.Controls["table layout"]).SetRect();
            ((TableLayout)pictureBox1.Controls["table layout"]).dataGridViewEnable(false);

            //Attaches events to groupcontrols - used for ordering options
            ((TableLayout)this.pictureBox1.Controls["table layout"]).groupOrder1.Click += new EventHandler(groupControl1_Click);
            ((TableLayout)this.pictureBox1.Controls["table layout"]).groupOrder2.Click += new EventHandler(groupControl2_Click);
            ((TableLayout)this.pictureBox1.Controls["table layout"]).groupOrder3.Click += new EventHandler(groupControl3_Click);
            // The first order may be any of these three; there is no "None" here, so once chosen
            // the first order stays set. The second and third lists stay empty until the order
            // before them is picked.
            a_FirstOrders = new ArrayList();
            a_FirstOrders.Add("Analytes"); 
            a_FirstOrders.Add("Replicates");
            a_FirstOrders.Add("Wells");
            a_SecondOrders = new ArrayList();
            a_ThirdOrders = new ArrayList();
            // Fits the page to the viewer and lays everything out through WindowRefresh.
            FindScale();
            //Charts
            m_availableCharts = new Dictionary<string, ChartControl>();
            m_shownCharts = new Dictionary<string, ChartControl>();
            //color and font context menus for header groups
            m_ComponentLayout.groupOrder1.MouseDown += new MouseEventHandler(groupOrder1_MouseDown);
            m_ComponentLayout.groupOrder2.MouseDown += new MouseEventHandler(groupOrder2_MouseDown);
            m_ComponentLayout.groupOrder3.MouseDown += new MouseEventHandler(groupOrder3_MouseDown);

        }

        /// <summary>
        /// Rebuilds a layout from a saved template. The steps mirror the parameterless constructor,
        /// then replay the saved header items, orders, columns, markers and chart count in the
        /// order the save writes them.
        /// </summary>
        public ReportMainForm(string fileName, FactoryProduct.Component masterPlate)
        {
            InitializeComponent();

            templateFile = fileName;
            m_MasterPlate = masterPlate;
            m_Globals = new Globals();
            DoubleBuffered = true;
            XmlDocument m_Template = new XmlDocument();
            // With no resolver the loader fetches no external resources referenced by the file.
            m_Template.XmlResolver = null;
            m_Template.Load(fileName);

            //page vars
            XmlNodeList PageVar = m_Template.GetElementsByTagName("PageVar");
            // The first attribute of each PageVar names the field; Int32.Parse throws on a value
            // that is not a whole number, and a field with no PageVar keeps whatever Globals
            // started with.
            foreach (XmlNode Var in PageVar)
            {
                if (Var.Attributes[0].Value.Equals("PageWidth"))
                    m_Globals.iPageWidth = Int32.Parse(Var.InnerText);
                if (Var.Attributes[0].Value.Equals("PageHeight"))
                    m_Globals.iPageHeight = Int32.Parse(Var.InnerText);
                if (Var.Attributes[0].Value.Equals("TopMargin"))
                    m_Globals.iTopMargin = Int32.Parse(Var.InnerText);
                if (Var.Attributes[0].Value.Equals("BotMargin"))
                    m_Globals.iBotMargin = Int32.Parse(Var.InnerText);
                if (Var.Attributes[0].Value.Equals("LMargin"))
                    m_Globals.iLMargin = Int32.Parse(Var.InnerText);
                if (Var.Attributes[0].Value.Equals("RMargin"))
                    m_Globals.iRMargin = Int32.Parse(Var.InnerText);
            }
            // Provisional scale for building the header and table, replaced by FindScale further
            // down.
            m_Globals.dScale = .6;

            //compiled header
            XmlNode Header = m_Template.GetElementsByTagName("Header")[0];
            // The save writes the display attribute before height, so attribute 0 is the header
            // on/off flag.
            m_DrawHeader = Boolean.Parse(Header.Attributes[0].Value);

            //init vars
            m_Header = new ReportHeader(m_Globals.dScale, m_Globals.iTopMargin, m_Globals.iLMargin, m_Globals.iRMargin);
            m_ComponentLayout = new TableLayout(m_Globals.dScale, m_Globals.iLMargin, m_Globals.iRMargin);
            m_ComponentLayout.Name = "table layout";
            this.pictureBox1.Controls.Add(m_ComponentLayout);
            this.m_Globals.drawTableLayout = true;
            m_Globals.rTableRect = pictureBox1.Controls["table layout"].Bounds;
            m_ComponentLayout.comboReplicates.SelectedIndexChanged += new EventHandler(comboReplicates_SelectedIndexChanged);

            //header items
            XmlNodeList HeaderItems = m_Template.GetElementsByTagName("HeaderItem");
            ArrayList headerItemText = new ArrayList();
            foreach (XmlNode Item in HeaderItems)
            {
                headerItemText.Add(Item.InnerText);
            }

            // Unchecks each box whose label is absent from the template, which removes those
            // labels from the header through headerLabel_CheckedChanged.
            InitHeader(headerItemText);

            ArrayList loadedLabels = new ArrayList();
            ArrayList loadedRects = new ArrayList();
            ArrayList loadedSizes = new ArrayList();

            // For each saved text, in file order, the first header label with that text;
            // loadedLabels therefore lists labels in the saved order.
            foreach (string t1 in headerItemText)
            {
                foreach (KeyValuePair<int, ReportHeaderLabel> temp in m_Header.labels)
                {
                    if (temp.Value.Text.Equals(t1))
                    {
                        loadedLabels.Add(temp.Value);
                        break;
                    }
                }
            }

            // Rectangles and sizes of the current slots, taken in slot-key order.
            foreach (KeyValuePair<int, ReportHeaderLabel> temp in m_Header.labels)
            {
                loadedRects.Add(temp.Value.Rect);
                loadedSizes.Add(temp.Value.Size);
            }

            // Slot i receives the i-th saved label with slot i's own rectangle and size, so labels
            // are reordered while slot positions stay put. Saved "Plate name", "File name" puts
            // Plate name in slot 0's place. An index past the end of any list throws and is
            // swallowed, leaving that slot as it was.
            for (int i = 0; i < headerItemText.Count;i++ )
            {
                try
                {
                    m_Header.labels[i] = (ReportHeaderLabel)loadedLabels[i];
                    m_Header.labels[i].Rect = (Rectangle)loadedRects[i];
                    m_Header.labels[i].Location = ((Rectangle)loadedRects[i]).Location;
                    m_Header.labels[i].Size = (Size)loadedSizes[i];
                }
                catch (Exception)
                { }
            }
            // Recomputes every label's position and font from its slot.
            LabelRefresh();

            // labelOrder is rebuilt from the reordered slots so text-to-slot lookups match what
            // was just placed.
            m_Header.labelOrder.Clear();

            foreach (KeyValuePair<int, ReportHeaderLabel> temp in m_Header.labels)
            {
                m_Header.labelOrder.Add(temp.Value.Text, temp.Key);
            }
            
            // Moves the resize bar to the header's bottom edge after the header was rebuilt.
            m_HeaderResize = new Rectangle(new Point(m_Header.Rect.X, m_Header.Rect.Y + m_Header.Rect.Height), new Size(m_Header.Rect.Width, 2));

            ((TableLayout)pictureBox1.Controls["table layout"]).SetRect();
            ((TableLayout)pictureBox1.Controls["table layout"]).dataGridViewEnable(false);

            
            ((TableLayout)this.pictureBox1.Controls["table layout"]).groupOrder1.Click += new EventHandler(groupControl1_Click);
            ((TableLayout)this.pictureBox1.Controls["table layout"]).groupOrder2.Click += new EventHandler(groupControl2_Click);
            ((TableLayout)this.pictureBox1.Controls["table layout"]).groupOrder3.Click += new EventHandler(groupControl3_Click);

            // Order lists start as in the parameterless constructor; the saved orders below then
            // fill the second and third lists.
            a_FirstOrders = new ArrayList();
            a_FirstOrders.Add("Analytes");
            a_FirstOrders.Add("Replicates");
            a_FirstOrders.Add("Wells");
            a_SecondOrders = new ArrayList();
            a_ThirdOrders = new ArrayList();
            FindScale();

            // Saved orders are replayed as if their group controls were clicked, so the same list
            // rules apply. An empty OrderVar is skipped.
            XmlNodeList OrderVar = m_Template.GetElementsByTagName("OrderVar");
            foreach (XmlNode Var in OrderVar)
            {
                if (Var.InnerText != "")
                {
                    if (Var.Attributes[0].Value.Equals("FirstOrder"))
                    {
                        ((TableLayout)pictureBox1.Controls["table layout"]).AddOrder("one", Var.InnerText);

                        // Applied only while the second order is still "None" and the saved value
                        // is a valid first choice, as groupControl1_Click requires.
                        if (m_ComponentLayout.groupOrder2.Text.Equals("None") && a_FirstOrders.Contains(Var.InnerText))
                        {
                            // The cursor is set to the saved value's index so the text comes from
                            // the list; it is advanced below so the next click shows the following
                            // entry.
                            grp1 = (int)a_FirstOrders.IndexOf(Var.InnerText);

                            if(grp1 >= a_FirstOrders.Count)
                            {
                                grp1 = 0;
                            }
                            m_ComponentLayout.groupOrder1.Text = a_FirstOrders[grp1].ToString();
                            // Turns on the column grid, which stays off until a first order
                            // exists.
                            m_ComponentLayout.dataGridViewEnable(true);

                            string check = m_ComponentLayout.groupOrder1.Text;
                            m_ComponentLayout.AddOrder("one", check);
                            a_SecondOrders.Clear();

                            // After "Wells" only "Analytes" may follow; otherwise the other two
                            // first choices may. "Replicates" gives Analytes, Wells, None.
                            if (check.Equals("Wells"))
                            {
                                a_SecondOrders.Add("Analytes");
                            }
                            else
                            {
                                foreach (string S in a_FirstOrders)
                                {
                                    if (!S.Equals(check))
                                        a_SecondOrders.Add(S);
                                }
                            }
                            // "None" is always last, letting the user clear the second order.
                            if (!a_SecondOrders.Contains("None"))
                            {
                                a_SecondOrders.Add("None");
                            }
                            grp1++;
                        }

                        if (Var.InnerText.Equals("Replicates"))
                        {
                            // The first Replicate element in the document is used whichever order
                            // it was saved under.
                            XmlNode Replication = m_Template.GetElementsByTagName("Replicate")[0];
                            int index = -1;
                            // Looks for the saved replicate name among the combo items; index
                            // stays -1 when no item matches.
                            for (int i = 0; i < m_ComponentLayout.comboReplicates.Properties.Items.Count; i++)
                            {
                                string layoutString = m_ComponentLayout.comboReplicates.Properties.Items[i].ToString();
                                if (layoutString.Equals(Replication.InnerText))
                                {
                                    index = i;
                                    break;
                                }
                            }
                            m_ComponentLayout.comboReplicates.SelectedIndex = index;
                            // m_Group takes the saved name whether or not a combo item matched.
                            m_Group = Replication.InnerText;
                        }
                    }

                    else if (Var.Attributes[0].Value.Equals("SecondOrder"))
                    {
                        ((TableLayout)pictureBox1.Controls["table layout"]).AddOrder("two", Var.InnerText);

                        // The second order is applied only while the third is "None" and the saved
                        // order is in the second-order list the first order has built.
                        if (m_ComponentLayout.groupOrder3.Text.Equals("None")
                            && a_SecondOrders.Contains(Var.InnerText))
                        {

                            // Only wrapped and advanced here; the shown entry is looked up by the
                            // saved value's own index.
                            if (grp2 >= a_SecondOrders.Count)
                            {
                                grp2 = 0;
                            }

                            m_ComponentLayout.groupOrder2.Text = a_SecondOrders[a_SecondOrders.IndexOf(Var.InnerText)].ToString();
                            string check = m_ComponentLayout.groupOrder2.Text;

                            // "None" clears the second and third orders and moves on to the next
                            // saved order.
                            if (check.Equals("None"))
                            {
                                m_ComponentLayout.RemoveOrder("two");
                                m_ComponentLayout.RemoveOrder("three");
                                grp2++;
                                continue;
                            }
                            m_ComponentLayout.AddOrder("two", check);
                            a_ThirdOrders.Clear();
                            // The third list holds the remaining second choices plus "None"; after
                            // "Wells" it holds Analytes and None only when the first order is
                            // Replicates, and is empty otherwise. First Analytes then Replicates
                            // gives Wells, None.
                            if (!check.Equals("Wells"))
                            {
                                foreach (string S in a_SecondOrders)
                                {
                                    if (!S.Equals(check))
                                        a_ThirdOrders.Add(S);
                                }
                                if (!a_ThirdOrders.Contains("None"))
                                {
                                    a_ThirdOrders.Add("None");
                                }
                            }
                            else if (check.Equals("Wells") && m_ComponentLayout.groupOrder1.Text.Equals("Replicates"))
                            {
                                a_ThirdOrders.Add("Analytes");
                                a_ThirdOrders.Add("None");
                            }
                            grp2++;
                        }

                        if (Var.InnerText.Equals("Replicates"))
                        {
                            // The same replicate lookup as for the first order, again taking the
                            // document's first Replicate element.
                            XmlNode Replication = m_Template.GetElementsByTagName("Replicate")[0];
                            int index = -1;
                            for (int i = 0; i < m_ComponentLayout.comboReplicates.Properties.Items.Count; i++)
                            {
                                string layoutString = m_ComponentLayout.comboReplicates.Properties.Items[i].ToString();
                                if (layoutString.Equals(Replication.InnerText))
                                {
                                    index = i;
                                    break;
                                }
                            }
                            m_ComponentLayout.comboReplicates.SelectedIndex = index;
                            m_Group = Replication.InnerText;
                        }
                    }

                    else if (Var.Attributes[0].Value.Equals("ThirdOrder"))
                    {
                        // A saved "None" adds no third order.
                        if (!Var.InnerText.Equals("None"))
                        {
                            ((TableLayout)pictureBox1.Controls["table layout"]).AddOrder("three", Var.InnerText);
                            // The text shown is the entry at the grp3 cursor, not the saved text;
                            // before any earlier third order the cursor is 0, giving the list's
                            // first entry.
                            if (grp3 >= a_ThirdOrders.Count)
                            {
                                grp3 = 0;
                            }
                            // With an empty third list the third order text is left as it is.
                            if(a_ThirdOrders.Count > 0)
                            {
                                m_ComponentLayout.groupOrder3.Text = (a_ThirdOrders[grp3]).ToString();
                                string check = m_ComponentLayout.groupOrder3.Text;
                                if (check.Equals("None"))
                                {
                                    m_ComponentLayout.RemoveOrder("three");
                                    grp3++;
                                    continue;
                                }
                                m_ComponentLayout.AddOrder("three", check);
                                grp3++;
                            }
                        }

                        if (Var.InnerText.Equals("Replicates"))
                        {
                            // Same replicate lookup as above.
                            XmlNode Replication = m_Template.GetElementsByTagName("Replicate")[0];
                            int index = -1;
                            for (int i = 0; i < m_ComponentLayout.comboReplicates.Properties.Items.Count; i++)
                            {
                                string layoutString = m_ComponentLayout.comboReplicates.Properties.Items[i].ToString();
                                if (layoutString.Equals(Replication.InnerText))
                                {
                                    index = i;
                                    break;
                                }
                            }
                            m_ComponentLayout.comboReplicates.SelectedIndex = index;
                            m_Group = Replication.InnerText;
                        }
                    }
                }

            }


            //data grid view
            XmlNodeList ColItems = m_Template.GetElementsByTagName("ColItem");
            // Each ColItem's first attribute is the column's field name.
            string iT = "";
            for (int i = 0; i < ColItems.Count; i++)
            {
                XmlNode colItem = ColItems[i];
                iT = colItem.Attributes[0].Value;
                // Column 0 already exists, so a column is added only for the second and later
                // items.
                if (i > 0)
                {
                    m_ComponentLayout.AddColumn();
                }
                m_ComponentLayout.SetColItem(i, iT);
            }

            // Attribute 0 is the marker equation and attribute 1 the color name, matching the
            // order the save writes them.
            foreach (XmlNode node in m_Template.GetElementsByTagName("Marker"))
            {
                m_ComponentLayout.AddThresholdMarker(node.Attributes[0].Value, Color.FromName(node.Attributes[1].Value));

            }

            // The node list indexer yields null when there is no NumCharts element, and the save
            // writes one only when charts were on, so charts are turned on exactly when they were
            // saved on. Setting Checked raises chkCreateCharts_CheckedChanged.
            XmlNode NumChart;
            if ((NumChart = m_Template.GetElementsByTagName("NumCharts")[0]) != null)
            {
                chkCreateCharts.Checked = true;
                chkCreateCharts.Text = "Charts Off";
                // Selects the saved chart count by its text; -1 when no item matches.
                m_ComponentLayout.numCharts.SelectedIndex = m_ComponentLayout.numCharts.Properties.Items.IndexOf(NumChart.InnerText);
            }

            // Chart sets start empty; charts are supplied later through SetChartObject.
            m_availableCharts = new Dictionary<string, ChartControl>();
            m_shownCharts = new Dictionary<string, ChartControl>();
        }

        /// <summary>
        /// Unchecks the box for every header label missing from the saved list; boxes are never
        /// checked here, so labels present in the list keep the designer's checked state. The
        /// strings must equal the designer captions.
        /// </summary>
        void InitHeader(ArrayList headerItemText)
        {
            if (!headerItemText.Contains("Report date"))
            {
                chkReportDate.Checked = false;
            }
            if (!headerItemText.Contains("Report time"))
            {
                chkReportTime.Checked = false;
            }
            if (!headerItemText.Contains("File name"))
            {
                chkFileName.Checked = false;
            }
            if (!headerItemText.Contains("Plate name"))
            {
                chkPlateName.Checked = false;
            }
            if (!headerItemText.Contains("Operator"))
            {
                chkOperator.Checked = false;
            }
            if (!headerItemText.Contains("Run date"))
            {
                chkRunDate.Checked = false;
            }
            if (!headerItemText.Contains("Run time"))
            {
                chkRunTime.Checked = false;
            }
            if (!headerItemText.Contains("Instrument SN"))
            {
                chkInstrumentSN.Checked = false;
            }
            if (!headerItemText.Contains("Software Ver."))
            {
                chkMasterPlexVer.Checked = false;
            }
            if (!headerItemText.Contains("Analyst name"))
            {
                chkAnalystName.Checked = false;
            }
            if (!headerItemText.Contains("Analysis time"))
            {
                chkAnalysisTime.Checked = false;
            }
            if (!headerItemText.Contains("Analysis date"))
            {
                chkAnalysisDate.Checked = false;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Stored for CustomReport on preview and written to the template's ReportSettings.
        /// </summary>
        public void SetPrecision(int precision, bool chk1000)
        {
            m_Globals.iPrecision = precision;
            m_Globals.bChk1000 = chk1000;
        }

        #region Windows forms

        /// <summary>
        /// Ensures best scale to fit preview window
        /// </summary>
        private void FindScale()
        {
            // Both edges start at a tenth of the page: 85 by 110 for an 850 by 1100 page.
            int j = m_Globals.iPageWidth / 10;
            int k = m_Globals.iPageHeight / 10;

            // Both edges grow from a tenth of the page, the height in proportion to the width,
            // until either reaches the viewer size or the page size. With an 850x1100 page and a
            // 559x710 viewer, k reaches 710 when j is 549, so the scale is 549 / 850 - 0.05, about 0.60.
            while (j < xtraScrollableControl1.Width && k < xtraScrollableControl1.Height
                && j < m_Globals.iPageWidth && k < m_Globals.iPageHeight)
            {
                j++;
                k = j * m_Globals.iPageHeight / m_Globals.iPageWidth;
            }
            // The fitting width over the page width gives the scale; subtracting 0.05 shrinks the
            // page a little below the fit, leaving a band of the viewer around it.
            double temp = (double)j / m_Globals.iPageWidth;
            temp -= .05;
            m_Globals.dScale = temp;
            // Applies the new scale to every laid-out element.
            WindowRefresh();
        }

        private void WindowRefresh()
        {
            // Preview box is the page at scale: 850 by 1100 at 0.6 is 510 by 660.
            pictureBox1.Size = new Size((int)(m_Globals.iPageWidth * m_Globals.dScale), (int)(m_Globals.iPageHeight * m_Globals.dScale));

            // Centers the page; a 559 by 710 viewer gives x = (559 - 510) / 2 = 24 and y = (710 -
            // 660) / 2 = 25.
            int x = (xtraScrollableControl1.Width - (int)(m_Globals.iPageWidth * m_Globals.dScale)) / 2;
            int y = (xtraScrollableControl1.Height - (int)(m_Globals.iPageHeight * m_Globals.dScale)) / 2;
            pictureBox1.Location = new Point(x, y);

            // Header size comes from its page-unit size, and its corner sits at the top and left
            // margins; 100 at 0.6 is 60 pixels.
            m_Header.Size = new Size((int)(m_Header.headerWidth * m_Globals.dScale), (int)(m_Header.headerHeight * m_Globals.dScale));
            m_Header.Location = new Point((int)(m_Globals.iLMargin * m_Globals.dScale), (int)(m_Globals.iTopMargin * m_Globals.dScale));

            // The layout is resized and placed 50 scaled units below the header, as in the
            // constructors.
            if (this.pictureBox1.Controls.ContainsKey("table layout"))
            {
                ((TableLayout)pictureBox1.Controls["table layout"]).SetSize(m_Globals.dScale, m_Globals.iLMargin, m_Globals.iRMargin);

                pictureBox1.Controls["table layout"].Location = new Point(m_Header.Rect.X, m_Header.Rect.Y + m_Header.Rect.Height
                                                                                                                    + (int)(50 * m_Globals.dScale));
                ((TableLayout)pictureBox1.Controls["table layout"]).SetRect();
            }
            // Keeps the stored table rectangle in step with the moved layout.
            m_Globals.rTableRect = pictureBox1.Controls["table layout"].Bounds;

            // Labels are laid out after the header has moved, because their positions are scaled
            // page values.
            LabelRefresh();

            // Repainting the viewer redraws the page shadow at the new location.
            xtraScrollableControl1.Refresh();
        }
        #endregion



        /// <summary>
        /// Moves the dragged slot's label to the drop target slot through the header model, then
        /// repaints.
        /// </summary>
        private void Regroup(int iReplacer, int iReplaced)
        {
            m_Header.Regroup(iReplacer, iReplaced);
            pictureBox1.Refresh();
        }
        /// <summary>
        /// Resets locations of rectangles.
        /// </summary>
        private void LabelRefresh()
        {
            // Labels fill two columns in slot order: even counts go to the left column, odd counts
            // to the right, and y grows after each right-column label, so each pair shares a row.
            UInt32 i = 0;
            int x = (int)(m_Globals.iRMargin * m_Globals.dScale);
            int y = 0;
            m_Header.setScale(m_Globals.dScale);

            foreach (KeyValuePair<int, ReportHeaderLabel> temp in m_Header.labels)
            {
                // The rectangle is the key in locations, so the old entry is removed before the
                // label moves and re-added under its rectangle afterwards.
                if (m_Header.locations.ContainsKey(temp.Value.Rect))
                {
                    m_Header.locations.Remove(temp.Value.Rect);
                }
                if (i % 2 == 0)
                {
                    x = (int)(m_Globals.iRMargin * m_Globals.dScale);
                }
                else
                {
                    // Right column ends at the right margin. With scale 0.6 and margins of 100,
                    // the left column starts at 60 pixels and the right at (850 - 100 -
                    // labelWidth) * 0.6.
                    x = (int)((m_Globals.iPageWidth - m_Globals.iLMargin - m_Header.labelWidth) * m_Globals.dScale);
                }
                temp.Value.Location = new Point(x, (int)(m_Globals.iTopMargin * m_Globals.dScale) + y);
                temp.Value.Size = new Size((int)(m_Header.labelWidth * m_Globals.dScale),
                                                        (int)(m_Header.labelHeight * m_Globals.dScale));
                // Font size follows the scale so text shrinks with the page.
                temp.Value.Font = new Font("Microsoft Sans Serif", (float)(m_Header.labelFont * m_Globals.dScale));
                // After a right-column label the next row starts labelHeight plus 5 page units
                // lower; at 0.6 the gap is 3 pixels.
                if (i % 2 != 0 && i != 0)
                {
                    y += (int)(m_Header.labelHeight * m_Globals.dScale) + (int)(5 * m_Globals.dScale);
                }
                i++;
                m_Header.locations[temp.Value.Rect] = temp.Key;
            }
            // Bar follows the header's bottom edge after the relayout.
            m_HeaderResize = new Rectangle(new Point(m_Header.Rect.X, m_Header.Rect.Y + m_Header.Rect.Height),
                                           new Size(m_Header.Rect.Width, 2));
        }
        #endregion

        /// <summary>
        /// Stores the plate and types for Preview and offers every type key as a table item before
        /// the columns are built.
        /// </summary>
        public void SetPlate(FactoryProduct.Component Plate, Dictionary<string, int> Types)
        {
            m_MasterPlate = Plate;
            m_Types = Types;
            foreach (KeyValuePair<string, int> type in Types)
            {
                m_ComponentLayout.AddItem(type.Key);
            }
            m_ComponentLayout.InitColumns();
        }
        
        #region Reporting

        /// <summary>
        /// Builds and shows a report from the current layout. A first order and at least one column
        /// are required; otherwise only a message is shown.
        /// </summary>
        public void Preview()
        {

            if (!m_ComponentLayout.groupOrder1.Text.Equals("None") && m_ComponentLayout.GetProperties().Columns.Count > 0)
            {
                CustomReport cReport = new CustomReport();
                cReport.SetPlate(m_MasterPlate, m_Types);
                cReport.SetPrecision(m_Globals.iPrecision, m_Globals.bChk1000);
                cReport.SetSorting(bHorizontal);
                // Only the header-off case is sent; otherwise the report keeps its own header
                // setting.
                if (!m_DrawHeader)
                    cReport.SetHeader(false);
                ReportTableProperties iProps = new ReportTableProperties();
                // With neither table nor charts on, the report is shown without calling
                // GenerateReport.
                if (chkCreatetable.Checked || chkCreateCharts.Checked)
                {
                    iProps = m_ComponentLayout.GetProperties();
                    if (!m_ComponentLayout.groupOrder1.Text.Equals("None"))
                    {
                        // Orders are collected first to last, skipping "None"; any order set to
                        // "Replicates" with no replicate chosen stops the preview with a warning.
                        iProps.Orders.Add(m_ComponentLayout.groupOrder1.Text);
                        if (m_ComponentLayout.groupOrder1.Text.Equals("Replicates") && m_Group.Equals(""))
                        {
                            XtraMessageBox.Show("Please select a replicate", "Warning!",
                                MessageBoxButtons.OK);
                            return;
                        }
                    }
                    if (!m_ComponentLayout.groupOrder2.Text.Equals("None"))
                    {
                        iProps.Orders.Add(m_ComponentLayout.groupOrder2.Text);
                        if (m_ComponentLayout.groupOrder2.Text.Equals("Replicates") && m_Group.Equals(""))
                        {
                            XtraMessageBox.Show("Please select a replicate", "Warning!",
                                MessageBoxButtons.OK);
                            return;
                        }
                    }
                    if (!m_ComponentLayout.groupOrder3.Text.Equals("None"))
                    {
                        iProps.Orders.Add(m_ComponentLayout.groupOrder3.Text);
                        if (m_ComponentLayout.groupOrder3.Text.Equals("Replicates") && m_Group.Equals(""))
                        {
                            XtraMessageBox.Show("Please select a replicate", "Warning!",
                                MessageBoxButtons.OK);
                            return;
                        }
                    }

                    // Exactly five order combinations are accepted: Analytes-Replicates-Wells,
                    // Analytes-Wells-None, Replicates-Analytes-Wells, Replicates-Wells-Analytes
                    // and Wells-Analytes-None. Anything else shows a message and returns.
                    bool bValid = false;    //valid order combinations

                    //AWC
                    if (m_ComponentLayout.groupOrder1.Text.Equals("Analytes") &&
                        m_ComponentLayout.groupOrder2.Text.Equals("Replicates") &&
                        m_ComponentLayout.groupOrder3.Text.Equals("Wells"))
                    {
                        bValid = true;
                    }
                    else if (m_ComponentLayout.groupOrder1.Text.Equals("Analytes") &&
                            m_ComponentLayout.groupOrder2.Text.Equals("Wells") &&
                            m_ComponentLayout.groupOrder3.Text.Equals("None"))
                    {
                        bValid = true;
                    }

                    //RAE
                    else if (m_ComponentLayout.groupOrder1.Text.Equals("Replicates") &&
                            m_ComponentLayout.groupOrder2.Text.Equals("Analytes") &&
                            m_ComponentLayout.groupOrder3.Text.Equals("Wells"))
                    {
                        bValid = true;
                    }
                    else if (m_ComponentLayout.groupOrder1.Text.Equals("Replicates") &&
                            m_ComponentLayout.groupOrder2.Text.Equals("Wells") &&
                            m_ComponentLayout.groupOrder3.Text.Equals("Analytes"))
                    {
                        bValid = true;
                    }
                    //WAE
                    else if (m_ComponentLayout.groupOrder1.Text.Equals("Wells") &&
                            m_ComponentLayout.groupOrder2.Text.Equals("Analytes") &&
                            m_ComponentLayout.groupOrder3.Text.Equals("None"))
                    {
                        bValid = true;
                    }
                    else
                    {
                        bValid = false;
                        XtraMessageBox.Show("Invalid order configuration");
                        return;
                    }

                    if (bValid)
                    {
                        // An empty m_Group leaves the properties' replicate as GetProperties set
                        // it.
                        if (!m_Group.Equals(""))
                        {
                            iProps.Replicate = m_Group;
                        }

                        // The equation text is sent only while the equation option is checked.
                        if (chkSimpleCalc.Checked)
                        {
                           iProps.Lambda = txtEquation.Text;
                        }

                        // Each threshold marker from the layout is copied into the table
                        // properties.
                        if (m_ComponentLayout.GetMarkers().Count > 0)
                        {
                            foreach (KeyValuePair<int, Marker> temp in m_ComponentLayout.GetMarkers())
                            {
                                iProps.Thresholds.Add(temp.Value);
                            }
                        }

                        //charts
                        if (chkCreateCharts.Checked)
                        {
                            // Position of the chart layout group in the layout's navigation bar,
                            // which the table and chart toggles reorder, is passed on with the
                            // shown charts and the selected chart count.
                            int index = m_ComponentLayout.navBarControl1.Groups.IndexOf(m_ComponentLayout.navGrpChartLayout);
                            cReport = cReport.GenerateReport(m_Header, iProps,
                                         m_shownCharts, m_ComponentLayout.numCharts.SelectedItem.ToString(), index);
                        }
                        //only table is chosen
                        else
                        {
                            cReport = cReport.GenerateReport(m_Header, iProps);     
                        }
                    }
                }
            
                // The report window is shown without blocking this form.
                CustomReportFrm report = new CustomReportFrm(cReport);
                report.Show();
            }
            else
            {
                XtraMessageBox.Show("Please select column names and orders");
            }

        }

        /// <summary>
        /// Runs the same checks and steps as Preview(); when AutoGenerate is true, closing the
        /// report window also closes this form.
        /// </summary>
        public void Preview(bool AutoGenerate)
        {

            if (!m_ComponentLayout.groupOrder1.Text.Equals("None") && m_ComponentLayout.GetProperties().Columns.Count > 0)
            {
                CustomReport cReport = new CustomReport();
                cReport.SetPlate(m_MasterPlate, m_Types);
                cReport.SetPrecision(m_Globals.iPrecision, m_Globals.bChk1000);
                cReport.SetSorting(bHorizontal);
                if (!m_DrawHeader)
                {
                    cReport.SetHeader(false);
                }
                ReportTableProperties iProps = new ReportTableProperties();

                if (chkCreatetable.Checked || chkCreateCharts.Checked)
                {
                    iProps = m_ComponentLayout.GetProperties();
                    if (!m_ComponentLayout.groupOrder1.Text.Equals("None"))
                    {
                        iProps.Orders.Add(m_ComponentLayout.groupOrder1.Text);
                        if (m_ComponentLayout.groupOrder1.Text.Equals("Replicates") && m_Group.Equals(""))
                        {
                            XtraMessageBox.Show("Please select a replicate", "Warning!",
                                MessageBoxButtons.OK);
                            return;
                        }
                    }
                    if (!m_ComponentLayout.groupOrder2.Text.Equals("None"))
                    {
                        iProps.Orders.Add(m_ComponentLayout.groupOrder2.Text);
                        if (m_ComponentLayout.groupOrder2.Text.Equals("Replicates") && m_Group.Equals(""))
                        {
                            XtraMessageBox.Show("Please select a replicate", "Warning!",
                                MessageBoxButtons.OK);
                            return;
                        }
                    }
                    if (!m_ComponentLayout.groupOrder3.Text.Equals("None"))
                    {
                        iProps.Orders.Add(m_ComponentLayout.groupOrder3.Text);
                        if (m_ComponentLayout.groupOrder3.Text.Equals("Replicates") && m_Group.Equals(""))
                        {
                            XtraMessageBox.Show("Please select a replicate", "Warning!",
                                MessageBoxButtons.OK);
                            return;
                        }
                    }

                    bool bValid = false;    //valid order combinations

                    //AWC
                    if (m_ComponentLayout.groupOrder1.Text.Equals("Analytes") &&
                        m_ComponentLayout.groupOrder2.Text.Equals("Replicates") &&
                        m_ComponentLayout.groupOrder3.Text.Equals("Wells"))
                    {
                        bValid = true;
                    }
                    else if (m_ComponentLayout.groupOrder1.Text.Equals("Analytes") &&
                            m_ComponentLayout.groupOrder2.Text.Equals("Wells") &&
                            m_ComponentLayout.groupOrder3.Text.Equals("None"))
                    {
                        bValid = true;
                    }

                    //RAE
                    else if (m_ComponentLayout.groupOrder1.Text.Equals("Replicates") &&
                            m_ComponentLayout.groupOrder2.Text.Equals("Analytes") &&
                            m_ComponentLayout.groupOrder3.Text.Equals("Wells"))
                    {
                        bValid = true;
                    }
                    else if (m_ComponentLayout.groupOrder1.Text.Equals("Replicates") &&
                            m_ComponentLayout.groupOrder2.Text.Equals("Wells") &&
                            m_ComponentLayout.groupOrder3.Text.Equals("Analytes"))
                    {
                        bValid = true;
                    }
                    //WAE
                    else if (m_ComponentLayout.groupOrder1.Text.Equals("Wells") &&
                            m_ComponentLayout.groupOrder2.Text.Equals("Analytes") &&
                            m_ComponentLayout.groupOrder3.Text.Equals("None"))
                    {
                        bValid = true;
                    }
                    else
                    {
                        bValid = false;
                        XtraMessageBox.Show("Invalid order configuration");
                        return;
                    }

                    if (bValid)
                    {
                        if (!m_Group.Equals(""))
                        {
                            iProps.Replicate = m_Group;
                        }

                        if (chkSimpleCalc.Checked)
                        {
                            iProps.Lambda = txtEquation.Text;
                        }

                        if (m_ComponentLayout.GetMarkers().Count > 0)
                        {
                            foreach (KeyValuePair<int, Marker> temp in m_ComponentLayout.GetMarkers())
                            {
                                iProps.Thresholds.Add(temp.Value);
                            }
                        }

                        //charts
                        if (chkCreateCharts.Checked)
                        {
                            int index = m_ComponentLayout.navBarControl1.Groups.IndexOf(m_ComponentLayout.navGrpChartLayout);
                            cReport = cReport.GenerateReport(m_Header, iProps,
                                         m_shownCharts, m_ComponentLayout.numCharts.SelectedItem.ToString(), index);
                        }
                        //only table is chosen
                        else
                        {
                            cReport = cReport.GenerateReport(m_Header, iProps);
                        }
                    }
                }

                CustomReportFrm report = new CustomReportFrm(cReport);
                if (AutoGenerate)
                {
                    // Chains the close so an automatic run ends both windows together.
                    report.FormClosed += new FormClosedEventHandler(previewFrm_FormClosed);

                }
                report.Show();

            }
            else
            {
                XtraMessageBox.Show("Please select column names and orders");
            }

        }

        void previewFrm_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.Close();
        }


        /// <summary>
        /// Stored and handed to CustomReport on preview.
        /// </summary>
        public void SetSorting(bool horizontal)
        {
            bHorizontal = horizontal;
        }

        /// <summary>
        /// Add charts stored in window responsible for assigning/creating charts
        /// </summary>
        public void SetChartObject(Dictionary<string, ChartControl> charts)
        {

            // Each call adds one tree root, numbered from iParentNodes, with the given charts as
            // its children.
            iParentNodes += 1;
            // Parent id -1 makes the node a root.
            TreeListNode parent = treeList1.AppendNode("Chart Group " + iParentNodes, -1);

            // The root's value adds the current time to the caption so groups from separate calls
            // get different key prefixes.
            string tempParent = ("Chart Group " + iParentNodes + " " + DateTime.Now.ToString());
            parent.SetValue(0, tempParent);
            foreach (KeyValuePair<string, ChartControl> temp in charts)
            {
                // Key is the root value followed directly by the chart key, the same concatenation
                // the add and remove buttons rebuild from the tree nodes.
                m_availableCharts.Add(tempParent + temp.Key, temp.Value);
            }

            int id = parent.Id;
            foreach (KeyValuePair<string, ChartControl> temp in charts)
            {
                // Child values are the bare chart keys, so parent value plus child value gives
                // back the dictionary key.
                TreeListNode tempNode = treeList1.AppendNode(temp.Key, id);
                tempNode.SetValue(0, temp.Key);
            }

        }

        public void AutoAddAllCharts()
        {
            // Adds every available chart not already shown, under group "none", storing a clone as
            // the manual add button does.
            foreach (KeyValuePair<string, ChartControl> cht in m_availableCharts)
            {
                // The chart is rendered to a bitmap of its own size for the layout's thumbnail.
                Bitmap chartImg = new Bitmap(cht.Value.Width, cht.Value.Height);
                cht.Value.DrawToBitmap(chartImg, new Rectangle(new Point(0, 0), new Size(cht.Value.Width, cht.Value.Height)));
                if (!m_shownCharts.ContainsKey(cht.Key))
                {
                    m_ComponentLayout.AddChart("none", cht.Key, chartImg);
                    m_shownCharts.Add(cht.Key, (ChartControl)cht.Value.Clone());
                }
            }
        }
        #endregion
        #region Gui Interaction

        #region Draw
        /// <summary>
        /// Draws image to picturebox.
        /// </summary>
        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            // Paints the header layer over the page; everything here is skipped while the header
            // is turned off.
            Rectangle headerRect = m_Header.Rect;
            Point nextYLevel = new Point(headerRect.X, (m_Header.Rect.Y + m_Header.Rect.Height + (int)(20 * m_Globals.dScale)));

            Rectangle tableRect = m_Globals.rTableRect;
            Point tableNextYLevel = new Point(tableRect.X, (m_Globals.rTableRect.Y + m_Globals.rTableRect.Height + (int)(20 * m_Globals.dScale)));

            if (m_DrawHeader)
            {
                //if the mouse is in the header it gets a grey hover color
                if (mouseInHeader)
                {
                    // Translucent grey (alpha 50) marks the header while the mouse is over it.
                    e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(50, 140, 141, 142)), m_Header.Rect);
                }

                //draw the header terminology
                e.Graphics.DrawString("Header Layout", new System.Drawing.Font("Arial", (float)(12 * m_Globals.dScale), FontStyle.Bold), Brushes.Black, new Point(m_Header.Rect.X, m_Header.Rect.Y - (int)(45 * m_Globals.dScale)));


                // draw the header and its resize indicator             
                e.Graphics.FillRectangle(new SolidBrush(Color.Black), m_HeaderResize);

                // Each label is filled with its background, then its text is drawn at its location
                // in its font and color.
                foreach (KeyValuePair<int, ReportHeaderLabel> item in m_Header.labels)
                {
                    Color color = item.Value.bgColor;

                    e.Graphics.FillRectangle(new SolidBrush(item.Value.bgColor), item.Value.Rect);
                    e.Graphics.DrawString(item.Value.Text, item.Value.Font, new SolidBrush(item.Value.FontColor), item.Value.Location);

                    //stores last header rect current in prep of drawing data table below
                    Rectangle currentRect = item.Value.Rect;
                    // Keeps the lowest label rectangle for the resize limit in MouseUp; ties on Y
                    // go to the later label.
                    if (currentRect.Y >= lastLabel.Y)
                    {
                        lastLabel = item.Value.Rect;
                    }

                }

                //highlight the currently hovered on header group
                if (m_Header.labels.ContainsKey(labelIndex) && labelIndex != -1 && draggingLabel.IsEmpty)
                {
                    // The hovered label is redrawn orange over the normal fill, but not during a
                    // drag.
                    ReportHeaderLabel temp = m_Header.labels[labelIndex];
                    e.Graphics.FillRectangle(new SolidBrush(Color.Orange), temp.Rect);
                    e.Graphics.DrawString(temp.Text, temp.Font, new SolidBrush(temp.FontColor), temp.Location);
                }

                //this rect only appears while dragging
                if (!draggingLabel.IsEmpty)
                {
                    // Translucent blue box that follows the mouse during a drag.
                    e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(40, 12, 139, 220)), draggingLabel);
                }


                //line appears while dragging, is removed when dropped
                if (!theLine.theLine.IsEmpty)
                {
                    // Black drop indicator set by MouseMove while a drag is over a label.
                    e.Graphics.FillRectangle(new SolidBrush(Color.Black), theLine.theLine);
                }
            }


        }
        #endregion
        #region Table settings

        #endregion

        #region Header settings

        #region Mouse Events

        /// <summary>
        /// Used to determine if a header drag is to be initiated or a user intends
        /// to resize the header
        /// </summary>
        private void pictureBox1_MouseMove(object sender, MouseEventArgs e)
        {
            // if the mouse is in the resize rect, change the cursor type
            if (m_HeaderResize.Contains(e.Location))
            {
                // The resize cursor shows only over the resize bar.
                Cursor = Cursors.SizeNS;
            }
            else
            {
                Cursor = Cursors.Arrow;
            }

            // if the mouse is in the header area, use that to determine the next highlighted label
            Rectangle r = m_Header.Rect;
            //if the mouse is in the header
            if (r.Contains(e.Location))
            {
                // Hover state drives the grey header fill in paint.
                mouseInHeader = true;

                pictureBox1.Invalidate();


                // Looks for the label under the mouse; the loop stops at the first hit, and every
                // miss before it clears the hover and drop line.
                foreach (KeyValuePair<Rectangle, int> item in m_Header.locations)
                {

                    Rectangle rContainer = item.Key;

                    // Converting to screen and back through the same control returns the point
                    // unchanged, so this tests the picture box point itself.
                    if (rContainer.Contains(PointToClient(PointToScreen(e.Location))))
                    {
                        labelText = m_Header.labels[item.Value].Text;
                        labelIndex = item.Value;

                        //if a header is being dragged, start drawing a line to indicate where it would be dropped
                        if (dragIndex != -1)
                        {
                            // During a drag the drop line is placed 5 pixels above the hovered
                            // label, as wide as it and 2 high.
                            theLine = new ReportHeaderLine(labelIndex, labelText);
                            theLine.setRect(new Point(item.Key.Location.X, item.Key.Location.Y - 5), new Size(item.Key.Width, 2));
                        }
                        // Paints at once so the highlight keeps up with the mouse.
                        pictureBox1.Update();
                        break;

                    }
                    else
                    {
                        labelText = "";
                        labelIndex = -1;
                        theLine = new ReportHeaderLine();
                    }
                }
            }
            else
            {
                // Leaving the header turns off the grey fill.
                mouseInHeader = false;
                pictureBox1.Invalidate();
            }

            // if a resize is about to happen, move the resize rect
            if (resizingHeader)
            {
                // Bar follows the mouse vertically only; MouseUp decides whether the new position
                // is kept.
                m_HeaderResize.Location = new Point(m_HeaderResize.X, e.Y);
                pictureBox1.Invalidate();
            }

            // if a drag is about to happen, move the drag indicator rect
            if (!draggingLabel.IsEmpty)
            {
                // Drag box follows the mouse with the dragged label's size.
                draggingLabel = new Rectangle(PointToClient(PointToScreen(e.Location)),
                                                            m_Header.labels[dragIndex].Size);
                pictureBox1.Refresh();
            }
        }

        /// <summary>
        /// Decides to drag or rezise header
        /// </summary>
        private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
        {
            // Clearing the start point means no resize unless the press lands on the bar.
            headerResizeLoc = new Point();

            if (e.Button == MouseButtons.Left)
            {
                // dragging a header
                if (m_Header.Rect.Contains(e.Location))
                {
                    // A drag starts only when the press is on a hovered label.
                    if (labelIndex != -1)
                    {
                        dragIndex = labelIndex;
                        draggingLabel = new Rectangle(PointToClient(PointToScreen(e.Location)),
                                                    m_Header.labels[dragIndex].Size);
                    }
                }
                // resizing the header
                else if (m_HeaderResize.Contains(e.Location))
                {
                    // A press on the bar starts a resize and records where it began; MouseUp snaps
                    // the bar back to that point if the new height is refused.
                    resizingHeader = true;
                    headerResizeLoc = e.Location;
                }

            }
        }

        /// <summary>
        /// resizes or drags a header to a new index
        /// </summary>
        private void pictureBox1_MouseUp(object sender, MouseEventArgs e)
        {
            // Finishes a drag or a resize on left-button release.
            if (e.Button == MouseButtons.Left)
            {
                // if the mouse was released in the header area and was in the proocess of dragging a header,
                // drop it in the new place
                if (m_Header.Rect.Contains(e.Location))
                {
                    // A drop over another label moves the dragged label there; a release anywhere
                    // in the header ends the drag.
                    if (dragIndex != -1 && labelIndex != -1)
                    {
                        Regroup(dragIndex, labelIndex);
                    }
                    draggingLabel = new Rectangle();
                    dragIndex = -1;
                    theLine = new ReportHeaderLine();
                    pictureBox1.Refresh();
                }

                // A resize is kept only when the bar, already moved by MouseMove, is at or below
                // the lowest label's bottom. The new height is the bar's Y minus the header top: a
                // header at 60 released at 200 becomes 140 high.
                if (headerResizeLoc.X != 0 && headerResizeLoc.Y != 0 &&
                    m_HeaderResize.Y >= lastLabel.Bottom)
                {
                    m_HeaderResize.Location = new Point(m_HeaderResize.X, e.Y);

                    int height = m_HeaderResize.Y - m_Header.Location.Y;

                    m_Header.Size = new Size(m_Header.Size.Width, height);
                    headerResizeLoc = new Point();
                    pictureBox1.Invalidate();
                }
                else if (headerResizeLoc.X != 0 && headerResizeLoc.Y != 0)
                {
                    // Refused resize: the bar returns to where the press began.
                    m_HeaderResize.Location = new Point(m_HeaderResize.X, headerResizeLoc.Y);
                    headerResizeLoc = new Point();

                    pictureBox1.Invalidate();
                }
                resizingHeader = false;
            }
        }

        private void pictureBox1_MouseHover(object sender, EventArgs e)
        {
            // Shows the resize hint while the mouse is over the bar and hides it otherwise.
            if (m_HeaderResize.Contains(PointToClient(Control.MousePosition)))
            {
                toolTipController1.ShowHint("Click and drag to resize the header");
            }
            else
            {
                toolTipController1.HideHint();
            }

        }

        /// <summary>
        /// Shows the font and color menu for the hovered header label
        /// </summary>
        private void pictureBox1_MouseClick(object sender, MouseEventArgs e)
        {
            // Right-click on a hovered label, outside a drag, opens the font and color menu filled
            // with that label's values.
            if (e.Button == MouseButtons.Right)
            {
                if (m_Header.Rect.Contains(e.Location) && labelIndex != -1 && draggingLabel.IsEmpty)
                {
                    ReportHeaderLabel temp = m_Header.labels[labelIndex];
                    // Setting these values raises labelFont_EditValueChanged and
                    // labelColor_EditValueChanged, which write the same font name and color back
                    // onto the label.
                    labelFont.EditValue = temp.Font.Name;
                    labelColor.EditValue = temp.FontColor;
                    popupMenu1.ShowPopup(Control.MousePosition);
                }
            }
        }
        #endregion

        /// <summary>
        /// Adds or removes one header label when its check box changes. Checking a label already in
        /// the header and unchecking one not in it both leave the header unchanged.
        /// </summary>
        private void headerLabel_CheckedChanged(object sender, EventArgs e)
        {
                // Count before the change; its parity tells whether a row is gained or lost.
                int size = m_Header.labels.Count;
                CheckEdit temp = (CheckEdit)sender;
                string header = temp.Text;

                // if the label is already in the header,
                // remove it from the header
                if (m_Header.labelOrder.ContainsKey(header))
                {
                    int iLabel = m_Header.labelOrder[header];

                    if (!temp.Checked)
                    {
                        if (m_Header.labels.ContainsKey(iLabel))
                        {
                            ReportHeaderLabel dummy = m_Header.labels[iLabel];

                            // The label leaves all three maps; LabelOrderRefresh then works on
                            // what remains.
                            m_Header.labels.Remove(iLabel);
                            m_Header.locations.Remove(dummy.Rect);
                            m_Header.labelOrder.Remove(header);
                            m_Header.LabelOrderRefresh();

                            // Removing from an odd count drops a row: 5 labels fill 3 rows and 4
                            // fill 2, so the header and bar move up 20 scaled units, 12 pixels at
                            // 0.6.
                            if(size % 2 != 0)
                            {
                                m_HeaderResize.Location = new Point(m_HeaderResize.X, m_HeaderResize.Y - (int)(20 * m_Globals.dScale));
                                m_Header.Size = new Size(m_Header.Size.Width, m_Header.Size.Height - (int)(20 * m_Globals.dScale));
                            }
                        }
                    }
                }
                // otherwise add it to the end of the header
                else if (temp.Checked)
                {
                    // A new label takes the next slot after the existing ones.
                    int index = m_Header.labelOrder.Count;

                    if (!m_Header.labels.ContainsKey(index))
                    {
                        // The label's entry in AllLabels is removed and added again so that entry
                        // holds the label with its new default rectangle.
                        ReportHeaderLabel Label = m_Header.AllLabels[header];
                        m_Header.AllLabels.Remove(header);
                        Label.Rect = (Rectangle)m_Header.defaultLocs[index];
                        Label.Size = Label.Rect.Size;
                        Label.Location = Label.Rect.Location;
                        m_Header.AllLabels.Add(header, Label);
                        m_Header.labels.Add(index, Label);
                        m_Header.locations.Add(Label.Rect, index);
                        m_Header.labelOrder.Add(header, index);

                        // Adding to an even count opens a new row: the fifth label starts a third
                        // row, so header and bar grow by 20 scaled units.
                        if (size % 2 == 0)
                        {
                            m_HeaderResize.Location = new Point(m_HeaderResize.X, m_HeaderResize.Y + (int)(20 * m_Globals.dScale));
                            m_Header.Size = new Size(m_Header.Size.Width, m_Header.Size.Height + (int)(20 * m_Globals.dScale));
                        }
                    }
                }

                // The header model's own relayout, not this form's LabelRefresh.
                m_Header.LabelRefresh();
                pictureBox1.Refresh();
            
        }

        private void chkHeader_CheckedChanged(object sender, EventArgs e)
        {
            // Checked means the header is shown; the button caption names the action a click will
            // take.
            CheckButton temp = (CheckButton)sender;
            m_DrawHeader = temp.Checked;

            if (temp.Checked)
            {
                chkHeader.Text = "Header Off";
                // The label boxes can only be used while the header is on.
                panelControl1.Enabled = true;
            }
            else
            {
                chkHeader.Text = "Header On";
                panelControl1.Enabled = false;
            }
            pictureBox1.Refresh();
        }

        #endregion

        #region Report settings

        private void bnPreview_ItemClick(object sender, EventArgs e)
        {
            Preview();
        }

        private void ReportMainForm_ResizeBegin(object sender, EventArgs e)
        {
            // Layout is held during a drag-resize and resumed once at the end.
            SuspendLayout();
        }

        private void ReportMainForm_ResizeEnd(object sender, EventArgs e)
        {
            ResumeLayout();
        }

        private void ReportMainForm_SizeChanged(object sender, EventArgs e)
        {
            // The page scale is recalculated on every size change, and the threshold controls are
            // resized to match. Font autoscaling resizes the form inside InitializeComponent,
            // before the constructor has made the page settings; there is nothing to lay out yet.
            if (m_Globals == null) return;
            FindScale();
            m_ComponentLayout.SetThresholdSizes();
        }
        /// <summary>
        /// Writes the current layout as an XML template in the application's report template
        /// folder, in the element and attribute order the file constructor reads.
        /// </summary>
        private void bnSaveAsTemplate_ItemClick(object sender, EventArgs e)
        {
            String notes = "";
            String templateName = "";
            TemplateSaveDlg SaveDialog = new TemplateSaveDlg();
            // For a layout loaded from a template, the dialog is prefilled with that file's Name
            // and Notes.
            if (this.templateFile != "")
            {
                XmlDocument notesDoc = new XmlDocument();
                notesDoc.XmlResolver = null;
                notesDoc.Load(this.templateFile);
                SaveDialog = new TemplateSaveDlg(notesDoc.GetElementsByTagName("Name")[0].InnerText, notesDoc.GetElementsByTagName("Notes")[0].InnerText);
                SaveDialog.ShowDialog();
            }
            else
                SaveDialog.ShowDialog();
            if (SaveDialog.DialogResult == DialogResult.OK)
            {
                templateName = SaveDialog.fileName;
                notes = SaveDialog.notes;
            }
            else if (SaveDialog.DialogResult == DialogResult.Cancel)
            {
                // Cancel writes nothing.
                return;
            }
            string filepath = Application.StartupPath;
            string filename = "";

            // ".xml" is appended unless the name already contains it, so "Plate A" is saved as
            // Plate A.xml in Data\QT\reporttemplates under the startup folder.
            if (!templateName.Contains(".xml"))
            {
                filename = filepath + "\\Data\\QT\\reporttemplates\\" + templateName + ".xml";
            }
            else
            {
                filename = filepath + "\\Data\\QT\\reporttemplates\\" + templateName;
            }
            //overwite warning
            if (File.Exists(filename) && XtraMessageBox.Show("File already exists. Do you want to overwrite the file?", "Warning", MessageBoxButtons.YesNo) == DialogResult.No)
            {
                return;
            }
            XmlTextWriter templateFile = new XmlTextWriter(filename, Encoding.UTF8);

            templateFile.Formatting = Formatting.Indented;

            // write the start of the document
            templateFile.WriteStartDocument();

            // write out the root element, Report, which has no attributes
            templateFile.WriteStartElement("Report");

            templateFile.WriteStartElement("Notes");
            templateFile.WriteValue(notes);
            templateFile.WriteEndElement();

            templateFile.WriteStartElement("Name");
            templateFile.WriteValue(templateName);
            templateFile.WriteEndElement();

            templateFile.WriteStartElement("DateTime");
            templateFile.WriteValue(DateTime.Now.ToString());
            templateFile.WriteEndElement();

            templateFile.WriteStartElement("Settings");

            //Page Configuration
            templateFile.WriteStartElement("PageConfiguration");

            // Each PageVar writes its name attribute before the value, since loading reads the
            // first attribute as the name.
            templateFile.WriteStartElement("PageVar");
            templateFile.WriteAttributeString("name", "PageWidth");
            templateFile.WriteValue(m_Globals.iPageWidth);
            templateFile.WriteEndElement();

            templateFile.WriteStartElement("PageVar");
            templateFile.WriteAttributeString("name", "PageHeight");
            templateFile.WriteValue(m_Globals.iPageHeight);
            templateFile.WriteEndElement();

            templateFile.WriteStartElement("PageVar");
            templateFile.WriteAttributeString("name", "TopMargin");
            templateFile.WriteValue(m_Globals.iTopMargin);
            templateFile.WriteEndElement();

            templateFile.WriteStartElement("PageVar");
            templateFile.WriteAttributeString("name", "BotMargin");
            templateFile.WriteValue(m_Globals.iBotMargin);
            templateFile.WriteEndElement();

            templateFile.WriteStartElement("PageVar");
            templateFile.WriteAttributeString("name", "LMargin");
            templateFile.WriteValue(m_Globals.iLMargin);
            templateFile.WriteEndElement();

            templateFile.WriteStartElement("PageVar");
            templateFile.WriteAttributeString("name", "RMargin");
            templateFile.WriteValue(m_Globals.iRMargin);
            templateFile.WriteEndElement();

            templateFile.WriteEndElement();

            //Report Settings
            templateFile.WriteStartElement("ReportSettings");

            templateFile.WriteStartElement("ReportVar");
            templateFile.WriteAttributeString("name", "Precision");
            templateFile.WriteValue(m_Globals.iPrecision);
            templateFile.WriteEndElement();

            templateFile.WriteStartElement("ReportVar");
            templateFile.WriteAttributeString("name", "chk1000");
            templateFile.WriteValue(m_Globals.bChk1000);
            templateFile.WriteEndElement();

            templateFile.WriteEndElement();
            templateFile.WriteEndElement(); //settings

            //Header
            templateFile.WriteStartElement("Header");
            // display must come before height; loading parses attribute 0 as the header flag.
            templateFile.WriteAttributeString("display", m_DrawHeader.ToString());
            templateFile.WriteAttributeString("height", "300");

            SortedDictionary<int, ReportHeaderLabel> HeaderItems = m_Header.labels;
            // Items are written by slot key from 0 to Count - 1, which requires the slot keys to
            // run without gaps; a missing key makes the SortedDictionary indexer throw.
            for (int i = 0; i < HeaderItems.Count; i++)
            {
                ReportHeaderLabel rTemp = HeaderItems[i];
                templateFile.WriteStartElement("HeaderItem");
                templateFile.WriteValue(rTemp.Text);
                templateFile.WriteEndElement();
            }
            templateFile.WriteEndElement();

            //Table
            templateFile.WriteStartElement("Table");
            templateFile.WriteStartElement("Orders");
            

            templateFile.WriteStartElement("OrderVar");
            templateFile.WriteAttributeString("name", "FirstOrder");
            if (m_ComponentLayout.groupOrder1.Text != null)
                templateFile.WriteValue(m_ComponentLayout.groupOrder1.Text);
            templateFile.WriteEndElement();

            // A Replicate element follows whichever order is "Replicates", holding the chosen
            // replicate name.
            if (m_ComponentLayout.groupOrder1.Text.Equals("Replicates"))
            {
                templateFile.WriteStartElement("Replicate");
                templateFile.WriteValue(m_Group);
                templateFile.WriteEndElement();
            }



            templateFile.WriteStartElement("OrderVar");
            templateFile.WriteAttributeString("name", "SecondOrder");
            if (m_ComponentLayout.groupOrder2.Text != null)
                templateFile.WriteValue(m_ComponentLayout.groupOrder2.Text);
            templateFile.WriteEndElement();

            if (m_ComponentLayout.groupOrder2.Text.Equals("Replicates"))
            {
                templateFile.WriteStartElement("Replicate");
                templateFile.WriteValue(m_Group);
                templateFile.WriteEndElement();
            }

            templateFile.WriteStartElement("OrderVar");
            templateFile.WriteAttributeString("name", "ThirdOrder");
            if (m_ComponentLayout.groupOrder3.Text != null)
                templateFile.WriteValue(m_ComponentLayout.groupOrder3.Text);
            templateFile.WriteEndElement();

            if (m_ComponentLayout.groupOrder3.Text.Equals("Replicates"))
            {
                templateFile.WriteStartElement("Replicate");
                templateFile.WriteValue(m_Group);
                templateFile.WriteEndElement();
            }

            templateFile.WriteEndElement();

            templateFile.WriteStartElement("ColVar");
            ReportTableProperties temp = m_ComponentLayout.GetProperties();

            // Columns are written only when there is at least one and the first is not null.
            if (temp.Columns.Count > 0 && temp.Columns[0] != null)
            {
                for (int i = 0; i < temp.Columns.Count; i++)
                {
                    templateFile.WriteStartElement("ColItem");
                    templateFile.WriteAttributeString("name", temp.Columns[i].ToString());
                    templateFile.WriteEndElement();
                }
            }
            templateFile.WriteEndElement();
            if (m_ComponentLayout.GetMarkers().Count > 0)
            {
                templateFile.WriteStartElement("ThresholdMarker");
                foreach (KeyValuePair<int, Marker> marker in m_ComponentLayout.GetMarkers())
                {
                    templateFile.WriteStartElement("Marker");
                    templateFile.WriteAttributeString("equation", marker.Value.Equation);
                    // Colors are saved by name and read back with Color.FromName.
                    templateFile.WriteAttributeString("color", marker.Value.MarkerColor.Name);
                    templateFile.WriteEndElement();
                }

                templateFile.WriteEndElement();
            }
            templateFile.WriteEndElement();

            //Chart
            templateFile.WriteStartElement("Chart");

            // NumCharts is written only with charts on, and its presence is what turns charts back
            // on at load.
            if (chkCreateCharts.Checked)
            {
                templateFile.WriteStartElement("NumCharts");
                templateFile.WriteValue(m_ComponentLayout.numCharts.SelectedItem);
                templateFile.WriteEndElement();           
            }

            templateFile.WriteEndElement();
            templateFile.WriteEndElement();
            templateFile.WriteEndDocument();
            // Flushing before closing makes sure all buffered output reaches the file.
            templateFile.Flush();
            templateFile.Close();

        }

        private void bnClose_ItemClick(object sender, EventArgs e)
        {
            Close();
        }

        void comboReplicates_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Chosen replicate name; Preview and the template save use it.
            m_Group = (m_ComponentLayout.comboReplicates.SelectedItem).ToString();
        }

        /// <summary>
        /// Each equation editor stores its part in m_Globals and rebuilds the text as "left op
        /// right"; MFI, / and Dilution give "MFI / Dilution". An empty selection leaves its part
        /// unchanged.
        /// </summary>
        void comboEqLeft_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!((comboEqLeft.SelectedItem).ToString()).Equals(""))
            {
                m_Globals.s_EqLeft = (comboEqLeft.SelectedItem).ToString();
            }

            txtEquation.Text = this.m_Globals.s_EqLeft + " " + this.m_Globals.s_EqOp + " " + this.m_Globals.s_EqRight;
        }
        void comboEqOp_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!((comboEqOp.SelectedItem).ToString()).Equals(""))
            {
                m_Globals.s_EqOp = (comboEqOp.SelectedItem).ToString();
            }

            txtEquation.Text = this.m_Globals.s_EqLeft + " " + this.m_Globals.s_EqOp + " " + this.m_Globals.s_EqRight;
        }
        void comboEqRight_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!((comboEqRight.SelectedItem).ToString()).Equals(""))
            {

                // "Numeric value" swaps in the number box over the combo; the right part keeps its
                // old value until a number is typed.
                if (!((comboEqRight.SelectedItem).ToString()).Equals("Numeric value"))
                {
                    txtEqRight.Visible = false;
                    m_Globals.s_EqRight = (comboEqRight.SelectedItem).ToString();
                }
                else
                {
                    txtEqRight.Visible = true;
                    txtEqRight.BringToFront();
                }
            }

            txtEquation.Text = this.m_Globals.s_EqLeft + " " + this.m_Globals.s_EqOp + " " + this.m_Globals.s_EqRight;
        }
        
        /// <summary>
        /// A typed number becomes the right part, so MFI, x and 2 give "MFI x 2"; clearing the box
        /// keeps the previous right part.
        /// </summary>
        void txtEqRight_EditValueChanged(object sender, EventArgs e)
        {
            if (!txtEqRight.Text.ToString().Equals(""))
            {

                m_Globals.s_EqRight = txtEqRight.Text.ToString();
            }
            txtEquation.Text = this.m_Globals.s_EqLeft + " " + this.m_Globals.s_EqOp + " " + this.m_Globals.s_EqRight;
        }

        /// <summary>
        /// Adds a new blank threshold marker to the table layout.
        /// </summary>
        private void bnAddThreshold_Click(object sender, EventArgs e)
        {
            m_ComponentLayout.AddThresholdMarker();
        }
        
        /// <summary>
        /// Turns the table on or off and arranges the layout's table and chart groups; Preview
        /// later reads the chart group's position.
        /// </summary>
        void chkCreatetable_CheckedChanged(object sender, EventArgs e)
        {
            if (this.chkCreatetable.Checked)
            {
                bnAddToReport.Enabled = true;
                bnRemovefrmReport.Enabled = true;
                // With the table on, the chart layout group is collapsed.
                m_ComponentLayout.navGrpChartLayout.Expanded = false;

                //if charts are not also on
                if (!chkCreateCharts.Checked)
                {
                    //if the charts layout is above the tables
                    int indexTables = m_ComponentLayout.navBarControl1.Groups.IndexOf(m_ComponentLayout.navGrpTableLayout);
                    int indexCharts = m_ComponentLayout.navBarControl1.Groups.IndexOf(m_ComponentLayout.navGrpChartLayout);

                    // With only the table on, the table group is moved when it is not already
                    // first.
                    if (indexTables != 0)
                    {
                        m_ComponentLayout.navBarControl1.Groups.Move(indexTables, indexCharts);
                    }
                }
                //if charts are also on, switch the group order
                else
                {
                    int indexTables = m_ComponentLayout.navBarControl1.Groups.IndexOf(m_ComponentLayout.navGrpTableLayout);
                    int indexCharts = m_ComponentLayout.navBarControl1.Groups.IndexOf(m_ComponentLayout.navGrpChartLayout);

                    // With both on, groups are moved when the table group is not at index 1.
                    if (indexTables != 1)
                    {
                        m_ComponentLayout.navBarControl1.Groups.Move(indexCharts, indexTables);
                    }
                }
                m_ComponentLayout.SetTableLayoutVisibility(chkCreatetable.Checked);
                chkCreatetable.Text = "Table Off";
            }
            else
            {
                // Turning the table off disables the chart add and remove buttons and expands the
                // chart layout group.
                bnAddToReport.Enabled = false;
                bnRemovefrmReport.Enabled = false;
                m_ComponentLayout.navGrpChartLayout.Expanded = true;
                m_ComponentLayout.SetTableLayoutVisibility(chkCreatetable.Checked);
                chkCreatetable.Text = "Table On";
            }
            pictureBox1.Refresh();
        }

        #region Initialization of orders
        /// <summary>
        /// Each click shows the next third order, wrapping to the start; "None" removes the third
        /// order. An empty list leaves the group unchanged.
        /// </summary>
        void groupControl3_Click(object sender, EventArgs e)
        {
            if(grp3 >= a_ThirdOrders.Count)
            {
                grp3 = 0;
            }
            if (a_ThirdOrders.Count > 0)
            {
                m_ComponentLayout.groupOrder3.Text = (a_ThirdOrders[grp3]).ToString();
                string check = m_ComponentLayout.groupOrder3.Text;

                if (check.Equals("None"))
                {
                    m_ComponentLayout.RemoveOrder("three");
                    grp3++;
                    return;
                }
                m_ComponentLayout.AddOrder("three", check);
                grp3++;
            }
            

        }
        /// <summary>
        /// Cycles the second order only while the third is "None", so a second order cannot change
        /// under a chosen third.
        /// </summary>
        void groupControl2_Click(object sender, EventArgs e)
        {
            if (m_ComponentLayout.groupOrder3.Text.Equals("None")
                    && a_SecondOrders.Count > 0)
            {
                if(grp2 >= a_SecondOrders.Count)
                {
                    grp2 = 0;
                }

                m_ComponentLayout.groupOrder2.Text = a_SecondOrders[grp2].ToString();
                string check = m_ComponentLayout.groupOrder2.Text;

                // "None" clears both the second and the third orders.
                if (check.Equals("None"))
                {
                    m_ComponentLayout.RemoveOrder("two");
                    m_ComponentLayout.RemoveOrder("three");
                    grp2++;
                    return;
                }
                m_ComponentLayout.AddOrder("two", check);
                // Third list, built as in the file constructor: after "Analytes" or "Replicates"
                // the other second choices plus "None"; after "Wells" it is Analytes and None only
                // when the first order is Replicates, and empty otherwise.
                a_ThirdOrders.Clear();
                if(!check.Equals("Wells"))
                {
                    foreach (string S in a_SecondOrders)
                    {
                        if (!S.Equals(check))
                            a_ThirdOrders.Add(S);
                    }
                    if (!a_ThirdOrders.Contains("None"))
                    {
                        a_ThirdOrders.Add("None");
                    }
                }
                else if (check.Equals("Wells") && m_ComponentLayout.groupOrder1.Text.Equals("Replicates"))
                {
                   
                    a_ThirdOrders.Add("Analytes");
                    a_ThirdOrders.Add("None");
                }
                grp2++;
            }

        }
        /// <summary>
        /// Cycles the first order only while the second is "None". Clicks go Analytes, Replicates,
        /// Wells, then back to Analytes.
        /// </summary>
        void groupControl1_Click(object sender, EventArgs e)
        {
            if (m_ComponentLayout.groupOrder2.Text.Equals("None"))
            {
                if(grp1 >= a_FirstOrders.Count)
                {
                    grp1 = 0;
                }
                m_ComponentLayout.groupOrder1.Text = a_FirstOrders[grp1].ToString();
                m_ComponentLayout.dataGridViewEnable(true);

                // Each pick enables the grid, sets order one and rebuilds the second list:
                // "Analytes" gives Replicates, Wells, None and "Wells" gives Analytes, None.
                string check = m_ComponentLayout.groupOrder1.Text;
                m_ComponentLayout.AddOrder("one", check);
                a_SecondOrders.Clear();

                if (check.Equals("Wells"))
                {
                    a_SecondOrders.Add("Analytes");
                }
                else
                    foreach (string S in a_FirstOrders)
                    {
                        if (!S.Equals(check))
                            a_SecondOrders.Add(S);
                    }
                if (!a_SecondOrders.Contains("None"))
                {
                    a_SecondOrders.Add("None");
                }
                grp1++;
            }
        }

        #endregion

        #region Font & color context menu for groups

        /// <summary>
        /// Applies the chosen font name to the label at labelIndex, keeping its size; ignored when
        /// no label is hovered or a drag is on.
        /// </summary>
        private void labelFont_EditValueChanged(object sender, EventArgs e)
        {

            if (labelIndex != -1 && draggingLabel.IsEmpty)
            {
                ReportHeaderLabel temp = m_Header.labels[labelIndex];
                temp.Font = new Font(labelFont.EditValue.ToString(), temp.Font.Size);
                pictureBox1.Invalidate();
            }
        }
        /// <summary>
        /// Applies the chosen text color the same way; the editor value is cast straight to Color.
        /// </summary>
        private void labelColor_EditValueChanged(object sender, EventArgs e)
        {
            if (labelIndex != -1 && draggingLabel.IsEmpty)
            {
                ReportHeaderLabel temp = m_Header.labels[labelIndex];
                temp.FontColor = (Color)labelColor.EditValue;
                pictureBox1.Invalidate();
            }

        }

#endregion
        /// <summary>
        /// The equation panel is usable only while checked, and the table gains a "Lambda" item
        /// that is removed again when unchecked; Preview sends the equation only while checked.
        /// </summary>
        void chkSimpleCalc_CheckedChanged(object sender, EventArgs e)
        {
            if (chkSimpleCalc.Checked)
            {
                panelControl2.Enabled = true ;
                m_ComponentLayout.AddItem("Lambda");
            }
            else
            {
                panelControl2.Enabled = false;
                m_ComponentLayout.RemoveItem("Lambda");
            }
        }

        /// <summary>
        /// A child node adds one chart; a root node adds all its children. Keys are rebuilt as root
        /// value plus child value, and charts already shown are skipped.
        /// </summary>
        private void bnAddToReport_Click(object sender, EventArgs e)
        {
            //If a chart is selected
            if (treeList1.FocusedNode != null && treeList1.FocusedNode.ParentNode != null)
            {
                string cht = (string)treeList1.FocusedNode.GetValue(0);
                string key = (string)treeList1.FocusedNode.ParentNode.GetValue(0);
                ChartControl cc = m_availableCharts[key + cht];
                // The chart is rendered to a bitmap of its own size for the layout's thumbnail,
                // and a clone of the chart is kept for the report.
                Bitmap chartImg = new Bitmap(cc.Width, cc.Height);
                cc.DrawToBitmap(chartImg, new Rectangle(new Point(0, 0), new Size(cc.Width, cc.Height)));
                if (!m_shownCharts.ContainsKey(key + cht))
                {
                    m_ComponentLayout.AddChart(key, cht, chartImg);
                    m_shownCharts.Add(key + cht, (ChartControl)cc.Clone());
                }

            }
            //if a parent node is selected, add all of its charts
            else if (treeList1.FocusedNode != null)
            {
                for (int i = 0; i < treeList1.FocusedNode.Nodes.Count; i++)
                {
                    TreeListNode cht = treeList1.FocusedNode.Nodes[i];
                    string key1 = (string)cht.GetValue(0);
                    string key2 = (string)cht.ParentNode.GetValue(0);
                    ChartControl cc = m_availableCharts[key2 + key1];
                    Bitmap chartImg = new Bitmap(cc.Width, cc.Height);
                    cc.DrawToBitmap(chartImg, new Rectangle(new Point(0, 0), new Size(cc.Width, cc.Height)));
                    if (!m_shownCharts.ContainsKey(key2 + key1))
                    {
                        m_ComponentLayout.AddChart(key2, key1, chartImg);
                        m_shownCharts.Add(key2 + key1, (ChartControl)cc.Clone());
                    }
                }           
            }
       }

        /// <summary>
        /// Mirrors the add button: a child node removes one shown chart, a root node removes every
        /// shown chart under it.
        /// </summary>
        private void bnRemovefrmReport_Click(object sender, EventArgs e)
        {
            //one chart is selected
            if (treeList1.FocusedNode != null && treeList1.FocusedNode.ParentNode != null)
            {
                string cht = (string)treeList1.FocusedNode.GetValue(0);
                string key = (string)treeList1.FocusedNode.ParentNode.GetValue(0);

                if (m_shownCharts.ContainsKey(key + cht))
                {
                    m_ComponentLayout.RemoveChart(key, cht);
                    m_shownCharts.Remove(key + cht);
                }

            }
            else if (treeList1.FocusedNode != null)
            {
                for (int i = 0; i < treeList1.FocusedNode.Nodes.Count; i++)
                {
                    TreeListNode cht = treeList1.FocusedNode.Nodes[i];
                    string key1 = (string)cht.GetValue(0);
                    string key2 = (string)cht.ParentNode.GetValue(0);

                    if (m_shownCharts.ContainsKey(key2 + key1))
                    {
                        m_ComponentLayout.RemoveChart(key2, key1);
                        m_shownCharts.Remove(key2 + key1);
                    }
                }             
            }
        }      
        
        /// <summary>
        /// Turns charts on or off and arranges the layout groups, mirroring
        /// chkCreatetable_CheckedChanged; the chart tree can be used only while charts are on.
        /// </summary>
        void chkCreateCharts_CheckedChanged(object sender, EventArgs e)
        {
            if (this.chkCreateCharts.Checked)
            {
                bnAddToReport.Enabled = true;
                bnRemovefrmReport.Enabled = true;
                this.treeList1.Enabled = true;

                m_ComponentLayout.navGrpTableLayout.Expanded = false;

                //if tables are not also being created
                if (!chkCreatetable.Checked)
                {
                    int indexTables = m_ComponentLayout.navBarControl1.Groups.IndexOf(m_ComponentLayout.navGrpTableLayout);
                    int indexCharts = m_ComponentLayout.navBarControl1.Groups.IndexOf(m_ComponentLayout.navGrpChartLayout);
                    
                    // With only charts on, the chart group is moved when it is not already first.
                    if (indexCharts != 0)
                    {
                        m_ComponentLayout.navBarControl1.Groups.Move(indexCharts, indexTables);
                    }
                }
                //if charts and tables are both on, switch the group order
                else
                {
                    int indexTables = m_ComponentLayout.navBarControl1.Groups.IndexOf(m_ComponentLayout.navGrpTableLayout);
                    int indexCharts = m_ComponentLayout.navBarControl1.Groups.IndexOf(m_ComponentLayout.navGrpChartLayout);

                    // With both on, groups are moved when the chart group is not at index 1.
                    if (indexCharts != 1)
                    {
                        m_ComponentLayout.navBarControl1.Groups.Move(indexTables, indexCharts);
                    }
                }
                m_ComponentLayout.SetChartLayoutVisibility(chkCreateCharts.Checked);
                chkCreateCharts.Text = "Charts Off";
            }
            else
            {
                bnAddToReport.Enabled = false;
                bnRemovefrmReport.Enabled = false;
                this.treeList1.Enabled = false;

                m_ComponentLayout.navGrpTableLayout.Expanded = true;
                m_ComponentLayout.SetChartLayoutVisibility(chkCreateCharts.Checked);
                chkCreateCharts.Text = "Charts On";
            }
            pictureBox1.Refresh();
        }

        /// <summary>
        /// Draws a black rectangle the size of the page, shifted 10 pixels right and down behind
        /// the picture box, so a 10-pixel strip shows at the right and bottom as a shadow.
        /// </summary>
        private void xtraScrollableControl1_Paint(object sender, PaintEventArgs e)
        {
            //Location for shadow of preview box
            Rectangle previewRect = pictureBox1.Bounds;
            Point previewPoint = previewRect.Location;
            previewRect.Location = new Point(previewPoint.X+10, previewRect.Location.Y+10);
            e.Graphics.FillRectangle(new SolidBrush(Color.Black), previewRect);
        }
        #endregion
        #endregion

        #region Report Layout formatting methodss

        //Group 3
        private void groupOrder3_MouseDown(object sender, MouseEventArgs e)
        {
            // Opens the group font and color menu. popupInit suppresses the change handlers while
            // the editors are filled, and grpCtrl records which group the edits apply to.
            if (e.Button == MouseButtons.Right)
            {

                popupInit = true;
                grpFont.EditValue = m_ComponentLayout.groupOrder3.AppearanceCaption.Font.Name;
                // The color goes through its name with FromName before being placed in the editor.
                grpColor.EditValue = System.Drawing.Color.FromName(m_ComponentLayout.groupOrder3.AppearanceCaption.ForeColor.Name);
                grpPopupMenu.ShowPopup(Control.MousePosition);
                grpCtrl = (GroupControl)sender;
                popupInit = false; 
            }
        }

        //Group 2
        private void groupOrder2_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                popupInit = true;
                grpFont.EditValue = m_ComponentLayout.groupOrder2.AppearanceCaption.Font.Name;
                grpColor.EditValue = System.Drawing.Color.FromName(m_ComponentLayout.groupOrder2.AppearanceCaption.ForeColor.Name);
                grpPopupMenu.ShowPopup(Control.MousePosition);
                grpCtrl = (GroupControl)sender;
                popupInit = false; 
            }
        }

        //First Group
        private void groupOrder1_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                popupInit = true;
                grpFont.EditValue = m_ComponentLayout.groupOrder1.AppearanceCaption.Font.Name;
                grpColor.EditValue = System.Drawing.Color.FromName(m_ComponentLayout.groupOrder1.AppearanceCaption.ForeColor.Name);
                grpPopupMenu.ShowPopup(Control.MousePosition);
                grpCtrl = (GroupControl)sender;
                popupInit = false; ;
            }
        }
        
        //Font edit
        private void grpFont_EditValueChanged(object sender, EventArgs e)
        {
            // Sets a new caption font on the right-clicked group, with the size taken from the
            // first group's caption font.
            if (popupInit == false)
            {
                grpCtrl.AppearanceCaption.Font = new System.Drawing.Font(grpFont.EditValue.ToString(), m_ComponentLayout.groupOrder1.AppearanceCaption.Font.Size);
            }
        }

        //Color edit
        private void grpColor_EditValueChanged(object sender, EventArgs e)
        {
            // Converts the editor value to a color through its string form and a name lookup.
            if (popupInit == false)
            {
                grpCtrl.AppearanceCaption.ForeColor = System.Drawing.Color.FromName(grpColor.EditValue.ToString());
            }
        } 
        #endregion

        /// <summary>
        /// Seeds lastLabel with the lowest label before any resize, since MouseUp compares the bar
        /// against it.
        /// </summary>
        private void ReportMainForm_Load(object sender, EventArgs e)
        {
            foreach (KeyValuePair<int, ReportHeaderLabel> item in m_Header.labels)
            {
                if (item.Value.Rect.Y >= lastLabel.Y)
                {
                    lastLabel = item.Value.Rect;
                }
            }
        }        
    }
}
