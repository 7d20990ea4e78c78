/*
 * Supports a results form's printing, export, chart and grid interaction, best-fit and sorting. A
 * threshold test flags a well by comparing one of its values with the preference threshold. The
 * data and standard print handlers build their documents inside a modal progress dialog and then
 * open a preview; only the standard path can emit every standard in one document. It does this by
 * rebuilding the shared chart and grid once per standard and cloning each result. The XML export
 * follows the same rebuild-per-standard pattern, storing chart bitmaps as base64 text. Sorting,
 * clipboard copy and chart-to-grid selection work on the live grid views.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using System.Globalization;
using DevExpress.Data;
using DevExpress.XtraRichEdit;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraCharts;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraBars;
using DevExpress.XtraNavBar;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Control;
using DevExpress.XtraPrinting.Preview;
using DevExpress.XtraPrintingLinks;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using MasterPlexPlus_UIControls;
using MasterPlexPlus_AQ.AQData;
using Part11;
using Component = FactoryProduct.Component;

namespace MasterPlexPlus_AQ
{
    public partial class MLxAQChildForm : XtraForm //MCForm
    {
		/// <summary>
		/// Returns true only when ShowBelowThresh is on and the well meets the configured test. For
		/// "MFI", "Concentration" and "Count" it compares the ThreshType value with ThreshValue.
		/// Either "&lt;" or "&gt;" sets the flag; any other operator leaves it false. For example,
		/// ThreshOp "&lt;", ThreshValue 100 and a stored value "&lt;50" parse to 50, which returns
		/// true. "Error Range" instead flags values outside a standard-deviation band. Any other
		/// ThreshType returns false.
		/// </summary>
		private bool CheckWellThreshold(Component well, int bid)
		{
			bool bIsBelowThreshold = false;
			if (m_Prefs.ShowBelowThresh)
			{
				if (m_Prefs.ThreshType.Equals("MFI") || m_Prefs.ThreshType.Equals("Concentration") ||
					m_Prefs.ThreshType.Equals("Count"))
				{
					double dValue = -1;
					string sOperator = "";
					dValue = m_Prefs.ThreshValue;
					sOperator = m_Prefs.ThreshOp;
					// A value of -1 or an empty operator means no threshold is set, so the
					// comparison is skipped.
					if (dValue != -1 && sOperator != "")
					{
						WellEditType wt = WellEditType.MFI_AVERAGE;
						double well_value = ParseThreshValue(RetrieveDataString(well, bid, this.m_Prefs.ThreshType, ref wt));
						switch (sOperator)
						{
							case "<":
								if (well_value < Convert.ToDouble(dValue))
								{
									bIsBelowThreshold = true;
								}
								break;
							case ">":
								if (well_value > Convert.ToDouble(dValue))
								{
									bIsBelowThreshold = true;
								}
								break;
							default:
								break;
						}
					}
				}
				else if (this.m_Prefs.ThreshType.Equals("Error Range"))
				{
					WellEditType wt1 = WellEditType.MFI_AVERAGE;
					// In "Error Range" mode ThreshOp holds a measure name rather than an operator,
					// so the well's value is fetched under that name.
					double well_value1 = ParseThreshValue(RetrieveDataString(well, bid, this.m_Prefs.ThreshOp, ref wt1));
					double dWellMean = 0;
					double dWellStdev = 0;

					// Only "MFI" and "Concentration" fill the mean and stdev. For any other
					// measure both stay 0, the band collapses to 0..0, and every nonzero value is
					// flagged.
					if (this.m_Prefs.ThreshOp.Equals("MFI"))
					{
						dWellMean = ParseThreshValue(RetrieveDataString(well, bid,
							"MFI Average", ref wt1));
						dWellStdev = ParseThreshValue(RetrieveDataString(well, bid,
							"MFI Stdev", ref wt1));
					}
					else if (this.m_Prefs.ThreshOp.Equals("Concentration"))
					{
						dWellMean = ParseThreshValue(RetrieveDataString(well, bid,
							"Conc. Average", ref wt1));
						dWellStdev = ParseThreshValue(RetrieveDataString(well, bid,
							"Conc. Stdev", ref wt1));
					}

					// For example, mean 200, stdev 10 and ThreshValue 2 give a band of 180 to 220,
					// so a value of 175 or 230 is flagged.
					double dErrLow = dWellMean - dWellStdev * m_Prefs.ThreshValue;
					double dErrHigh = dWellMean + dWellStdev * m_Prefs.ThreshValue;

					if (well_value1 < dErrLow || well_value1 > dErrHigh)
					{
						bIsBelowThreshold = true;
					}
				}
			}
			return bIsBelowThreshold;
		}

		/// <summary>
		/// Drops one leading "&lt;" or "&gt;" out-of-range marker before parsing, so "&lt;12.5"
		/// yields 12.5. Text that still fails to parse yields 0, because TryParse sets d to 0 on
		/// failure.
		/// </summary>
		private double ParseThreshValue(string s)
		{
			double d = 0;
			if (s.StartsWith("<") || s.StartsWith(">"))
			{
				s = s.Substring(1);
			}
			double.TryParse(s, out d);
			return d;
		}
        /// <summary>
        /// Recalculates groups with background subtraction following the button's pressed state,
        /// then refreshes the grid and raises the calculation flag.
        /// </summary>
        private void subBkgBarBtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
            m_grpCalc.CalculateGroup(subBkgBarBtn.Down);
			UpdateGrid();
			SetCalcFlag(true);
        }

        /// <summary>
        /// Has an effect only on the data tab; m_show is flipped before the selector is shown.
        /// </summary>
        private void barButtonItem8_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            //Pick from the column chooser.
            if (mainTabCtl.SelectedTabPage == dataTabPage)
            {
                m_show = !m_show;
                this.ShowColumnSelector();
            }
        }

		/// <summary>
		/// Runs as the progress dialog's callback. The document it builds lives in the shared
		/// printingSystem1, which the preview then displays.
		/// </summary>
		private void DataPrint()
		{
			this.printableComponentLink1.CreateDocument(this.printingSystem1);
		}

		/// <summary>
		/// Keeps the default font family and changes only the size to 40. Transparency 150 on the
		/// 0–255 scale makes the text semi-transparent, and ShowBehind false draws it over the page
		/// content.
		/// </summary>
		private DevExpress.XtraPrinting.Drawing.Watermark CreateTextWatermark(string text)
		{
			DevExpress.XtraPrinting.Drawing.Watermark watermark = new DevExpress.XtraPrinting.Drawing.Watermark();
			watermark.Text = text;
			watermark.TextDirection = DevExpress.XtraPrinting.Drawing.DirectionMode.ForwardDiagonal;
			watermark.Font = new Font(watermark.Font.FontFamily, 40);
			watermark.ForeColor = Color.DodgerBlue;
			watermark.TextTransparency = 150;
			watermark.ShowBehind = false;
			return watermark;
		}

        private void bnPrintPreview_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
			// When logging the command returns false, nothing is printed.
			if (!LogCommand.Log(FenleLinCmd.FENLELIN_DATA_PRINT, this.m_plate))
			{
				return;
			}
            if (mainTabCtl.SelectedTabPage == dataTabPage)
            {
				// The modal progress dialog calls DataPrint through OnProgress; only an OK result
				// leads on to the preview.
				CSMLxProgressBar progressbar = new CSMLxProgressBar(CSMLxProgressType.CONTINUOUS);
				progressbar.OnProgress += new ProgressDelegate(this.DataPrint);
				System.Windows.Forms.DialogResult dialogResult = progressbar.ShowDialog();
				progressbar.Dispose();
				progressbar = null;
                if (dialogResult == System.Windows.Forms.DialogResult.OK)
                {

                    // Scales the document to one page wide before it is previewed.
                    this.printingSystem1.Document.AutoFitToPagesWidth = 1;
                    PrintPreviewFormEx newForm = new PrintPreviewFormEx();
                    newForm.PrintBarManager.Bars[0].Visible = false;
                    newForm.PrintingSystem = this.printingSystem1;
                    newForm.Show();
                }
            }
        }

		private void StdPrint()
		{
			this.stdCompositeLink.CreateDocument(this.printingSystem1);
		}


		/// <summary>
		/// Asks which standards to print. Without PrintAll, it prints the current standard through
		/// stdCompositeLink. With PrintAll, it builds one landscape composite with a title, chart
		/// and grid for every standard of every bead. Afterwards it re-runs the tree selection
		/// handler so the chart and grid are rebuilt for the current selection, replacing the
		/// per-standard content left by the print loop.
		/// </summary>
		private void printStdBtn_Click(object sender, EventArgs e)
		{
			if (!LogCommand.Log(FenleLinCmd.FENLELIN_STD_PRINT, this.m_plate))
			{
				return;
			}
			CSMLxProgressBar progressbar = new CSMLxProgressBar(CSMLxProgressType.CONTINUOUS);
			AQStdReportDlg reportDlg = new AQStdReportDlg();
			if (reportDlg.ShowDialog() == DialogResult.OK)
			{
				PrintPreviewFormEx preview = new PrintPreviewFormEx();
				preview.PrintBarManager.Bars[0].Visible = false;
				// Closing the preview clears the hidden grid controls that the print-all path
				// parks under printStdBtn.
				preview.Closed += new EventHandler(PrintForm_Closed);
				if (!reportDlg.PrintAll)
				{					
					progressbar.OnProgress += new ProgressDelegate(this.StdPrint);
					System.Windows.Forms.DialogResult dialogResult = progressbar.ShowDialog();
					progressbar.Dispose();
					progressbar = null;
					if (dialogResult == System.Windows.Forms.DialogResult.OK)
					{
						preview.PrintingSystem = this.printingSystem1;
						preview.Show();
					}
					
				}
				else
				{
					// The live chart is hidden while it is rebuilt once per standard, and shown
					// again after the document is done.
					this.chartControl1.Visible = false;
					this.chartControl1.Update();
					PrintingSystem ps = new PrintingSystem();
					CompositeLink link = new CompositeLink(ps);
					link.BreakSpace = 10;
					link.Landscape = true;
					// Each standard gets a title, its curve and its grid.
					foreach (TreeListNode n in this.treeList1.Nodes)
					{
						// Top-level nodes carry a FenleLinBeadInfo and their children carry the
						// standard's Component, so each inner pass handles one standard of one
						// bead.
						foreach (TreeListNode t in n.Nodes)
						{
							// A single-entry map makes BuildStdTable and BuildCurves render only
							// this standard into the shared chart and grid.
							Dictionary<Component, FenleLinBeadInfo> updatedWells = new Dictionary<Component, FenleLinBeadInfo>();
							Component w = t.Tag as Component;
							FenleLinBeadInfo bd = t.ParentNode.Tag as FenleLinBeadInfo;
							updatedWells.Add(w, bd);
							this.BuildStdTable(updatedWells);
							this.BuildCurves(updatedWells);
							Link titlelink = new Link(ps);
							// PaperName carries the title text, which titlelink_CreateDetailArea
							// reads back, for example "Std1 in <bead name>".
							titlelink.PaperName = t.GetDisplayText(0) + " in " + bd.ToString();
							titlelink.CreateDetailArea += new CreateAreaEventHandler(titlelink_CreateDetailArea);

							// Cloning snapshots the chart, because chartControl1 is rebuilt for
							// the next standard before the document is created.
							ChartControl cc = this.chartControl1.Clone() as ChartControl;
							cc.Size = this.chartControl1.Size;
							PrintableComponentLink chartlink = new PrintableComponentLink(ps);
							chartlink.Component = cc;
							chartlink.Landscape = true;
							chartlink.VerticalContentSplitting = VerticalContentSplitting.Exact;

							GridControl gctl = new GridControl();
							gctl.MainView = new DevExpress.XtraGrid.Views.Grid.GridView(gctl);
							gctl.MainView.Assign(this.curveGridCtl.MainView, false);
							// The rows are copied into a new list so the next rebuild does not
							// change this grid's contents. DataSource must be a List<AQGridRecord>
							// or the cast throws.
							List<AQGridRecord> gridSort = new List<AQGridRecord>((List<AQGridRecord>)this.gridView1.DataSource);
							gctl.DataSource = gridSort;

							// The hidden grids are collected in printStdBtn.Controls and cleared
							// when the preview closes or the progress dialog is cancelled.
							this.printStdBtn.Controls.Add(gctl);
							gctl.Visible = false;
							gctl.Size = this.curveGridCtl.Size;

							PrintableComponentLink gridlink = new PrintableComponentLink(ps);
							gridlink.Component = gctl;
							gridlink.VerticalContentSplitting = VerticalContentSplitting.Exact;
							link.Links.AddRange(new object[] { titlelink, chartlink, gridlink });
						}
					}

					// Document generation runs inside the progress dialog; any result other than
					// Cancel opens the preview on the new printing system.
					progressbar.OnProgress += delegate { link.CreateDocument(ps); };
					System.Windows.Forms.DialogResult dialogResult = progressbar.ShowDialog();
					if (dialogResult != DialogResult.Cancel)
					{
						preview.PrintingSystem = ps;
						preview.Show();
					}
					else
					{
						this.printStdBtn.Controls.Clear();
					}
					progressbar.Dispose();
					progressbar = null;
					this.chartControl1.Visible = true;
				}
			}
			reportDlg.Dispose();
			reportDlg = null;
			// Restores the chart and grid for the tree's current selection, with null event
			// arguments.
			if (this.treeList1 != null)
			{
				this.treeList1_SelectionChanged(this, null);
			}
		}

		private void PrintForm_Closed(object sender, EventArgs e)
		{
			this.printStdBtn.Controls.Clear();
		}

		/// <summary>
		/// Loads the XML file at filename and, when doBase64 is set, appends StdCurveImage holding
		/// one BeadInfo per bead. Each BeadInfo holds one StdGroup per standard, whose text is that
		/// standard's curve as a base64 BMP. It then appends the threshold controller's XML if one
		/// exists and saves over the same file. If the load fails, the message goes to the console
		/// and the file is left unchanged.
		/// </summary>
		private void OnBase64Image(string filename, bool doBase64)
		{
			XmlDocument xd = new XmlDocument();
			// With no resolver, external entities and DTDs referenced by the file are not fetched.
			xd.XmlResolver = null;
			try
			{
				xd.Load(filename);
			}
			catch (Exception ex)
			{ 
				Console.WriteLine(ex.Message);
				return;
			}

			if (doBase64)
			{
				XmlNode img = xd.CreateNode(XmlNodeType.Element, "StdCurveImage", null);
				xd.DocumentElement.AppendChild(img);

				int bidArrSize = this.m_plate.BeadInfoArray.GetSize();
				for (int j = 0; j < bidArrSize; j++)
				{
					FenleLinBeadInfo bid = this.m_plate.BeadInfoArray.GetChild(j) as FenleLinBeadInfo;
					XmlNode nBid = xd.CreateNode(XmlNodeType.Element, "BeadInfo", null);
					XmlAttribute y = xd.CreateAttribute("beadname");
					y.Value = bid.BeadName;
					nBid.Attributes.Append(y);
					img.AppendChild(nBid);

					Component stdc = bid.GetChildByKey((int)FenleLinStructKey.STD_CURVE);
					int stdsize = stdc.GetSize();

					for (int i = 0; i < stdsize; i++)
					{
						// The empty catch means a failure on one standard skips it silently, and
						// the loop moves on to the next.
						try
						{
							Component child = stdc.GetChild(i);

							Dictionary<Component, FenleLinBeadInfo> updatedWells = new Dictionary<Component, FenleLinBeadInfo>();
							updatedWells.Add(child, bid);

							this.BuildCurves(updatedWells);
							string byteString = string.Empty;
							using (MemoryStream ms = new MemoryStream())
							{
								try
								{
									// If the export fails, the message is shown and the whole
									// method returns, so the file is not saved at all.
									this.chartControl1.ExportToImage(ms, System.Drawing.Imaging.ImageFormat.Bmp);
								}
								catch (Exception ee)
								{
									if (ee != null)
									{
										if (ee.InnerException != null)
										{
											MessageBox.Show(ee.InnerException.Message);
										}
										else
										{
											MessageBox.Show(ee.Message);
										}
									}
									return;
								}
								// InsertLineBreaks wraps the base64 text every 76 characters.
								byteString = Convert.ToBase64String(ms.ToArray(), Base64FormattingOptions.InsertLineBreaks);
							}

							XmlNode n = xd.CreateNode(System.Xml.XmlNodeType.Element, "StdGroup", null);

							y = xd.CreateAttribute("groupid");
							// groupid takes the standard's group number from its STD_GROUP leaf.
							y.Value = (child.GetChildByKey((int)FenleLinStructKey.FENLELIN_KEY_STD_GROUP) as Leaf).Value.ToString();
							n.Attributes.Append(y);
							n.InnerText = byteString;
							nBid.AppendChild(n);
						}
						catch
						{
						}
					}
				}
			}

			// output threshold element if the customer uses this component
			if (this.m_thresholdController != null)
			{
				// The controller's XElement is loaded into a separate XmlDocument and imported,
				// because nodes from another document cannot be appended directly.
				XElement vXml = this.m_thresholdController.GetXmlOutput();
				using (XmlReader reader = vXml.CreateReader())
				{
					XmlDocument plans = new XmlDocument();
					plans.Load(reader);
					XmlNode rr = xd.ImportNode(plans.DocumentElement, true);
					xd.DocumentElement.AppendChild(rr);
				}
			}
			xd.Save(filename);

		}

		/// <summary>
		/// Draws a gray bar 25 units high across the page width, then overlays the link's PaperName
		/// in Arial 15 within the left 300 units.
		/// </summary>
		private void titlelink_CreateDetailArea(object sender, CreateAreaEventArgs e)
		{
			Link link = sender as Link;
			TextBrick gb = new TextBrick();
			gb.Rect = new RectangleF(0, 0, e.Graph.ClientPageSize.Width, 25);
			gb.BackColor = Color.Gray;
			e.Graph.DrawBrick(gb);

			TextBrick tb = new TextBrick();
			tb.Text = link.PaperName;
			tb.Font = new Font("Arial", 15);
			tb.Rect = new RectangleF(0, 0, 300, 25);
			tb.BorderWidth = 0.0F;
			tb.BackColor = Color.Transparent;
			tb.HorzAlignment = HorzAlignment.Near;
			e.Graph.DrawBrick(tb);
			e.Graph.PrintingSystem.InsertPageBreak(0);
		}

        /// <summary>
        /// The cast assumes an XYDiagram; zooming and scrolling are enabled only once a diagram
        /// exists.
        /// </summary>
        private void chartControl1_EndLoading(object sender, EventArgs e)
        {
            if (this.chartControl1.Diagram != null)
            {
                ((XYDiagram)this.chartControl1.Diagram).EnableZooming = true;
                ((XYDiagram)this.chartControl1.Diagram).EnableScrolling = true;
            }
        }

        /// <summary>
        /// Shows a hand cursor while over a series point, hinting that a click selects its grid
        /// row.
        /// </summary>
        private void chartControl1_MouseMove(object sender, MouseEventArgs e)
		{
			ChartHitInfo whereIsMouse = this.chartControl1.CalcHitInfo(e.Location);

            SeriesPoint hitPoint = whereIsMouse.SeriesPoint;

			if (hitPoint != null)
			{
                Cursor = Cursors.Hand;
			}
			else
			{
                Cursor = Cursors.Default;
			}
		}

        /// <summary>
        /// The selection is cleared first, so clicking empty chart space leaves no row selected. A
        /// hit point is matched to a grid row by reference equality of SeriesElement, and only the
        /// first match is selected and focused.
        /// </summary>
        private void chartControl1_MouseClick(object sender, MouseEventArgs e)
        {
            this.gridView1.ClearSelection();
            ChartHitInfo whereIsMouse = this.chartControl1.CalcHitInfo(e.Location);

            SeriesPoint hitPoint = whereIsMouse.SeriesPoint;

            if (hitPoint != null)
            {
                FenleLinSeriesElement dp = hitPoint.Tag as FenleLinSeriesElement;
                for (int i = 0; i < this.gridView1.RowCount; i++)
                {
                    AQGridRecord record = this.gridView1.GetRow(i) as AQGridRecord;
                    if (record != null && record.SeriesElement == dp)
                    {
                        this.gridView1.SelectRow(i);
                        this.gridView1.FocusedRowHandle = i;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs only if the command is logged. It builds the candidate equations from the combo box
        /// and picks averaged standards when radio index 1 is chosen, copied standards otherwise.
        /// It fits every curve through AQBestFit, then lists each bead/standard whose R² is under
        /// 0.9. The finally block refreshes results, switches to the curve tab and marks the form
        /// dirty even if the fit threw.
        /// </summary>
        private void bestFitBarBtn_ItemClick(object sender, ItemClickEventArgs e)
        {
			if (!LogCommand.Log(FenleLinCmd.FENLELIN_DATA_BESTFIT, this.m_plate))
			{
				return;
			}
			Cursor.Current = Cursors.WaitCursor;
			CSMLxProgressBar p = new CSMLxProgressBar();
			string msg = string.Empty;
			bool result = true;
			
			try
			{
				p.Show();
				List<FenleLinEquation> equationList = new List<FenleLinEquation>();
				foreach (object o in this.eqComBx.Properties.Items)
				{
					equationList.Add(o as FenleLinEquation);
				}
				// Standard copy flag. It is used for group too.
				FenleLinStdAvg sFlag = this.stdRGrp.SelectedIndex == 1 ? FenleLinStdAvg.FENLELIN_AVERAGE_STD : FenleLinStdAvg.FENLELIN_COPIED_STD;
				AQBestFit bc = new AQBestFit(this.m_plate, sFlag,
					this.subBkgBarBtn.Down, equationList, this.m_Prefs.BestFit);

				result = bc.BCalculate(p);
				bool failedResults = false;
				StringBuilder b = new StringBuilder();

				Component c = this.m_plate.BeadInfoArray;
				int bidsize = c.GetSize();
				for (int i = 0; i < bidsize; i++)
				{
					FenleLinBeadInfo bead = c.GetChild(i) as FenleLinBeadInfo;
					Component std_curve = bead.GetChildByKey((int)FenleLinStructKey.STD_CURVE);
					int stdsize = std_curve.GetSize();
					for (int j = 0; j < stdsize; j++)
					{
						Component d = std_curve.GetChild(j);
						// For example, an R² of 0.85 adds a line such as "<bead>-->Std1" to the
						// warning list.
						double rs = Convert.ToDouble((d.GetChildByKey((int)FenleLinStructKey.RSQUARED) as Leaf).Value);
						if (rs < 0.9)
						{
							failedResults = true;
							string name = (d.GetChildByKey((int)FenleLinStructKey.FENLELIN_KEY_STD_NAME) as Leaf).Value.ToString();
							b.Append(bead.BeadName);
							b.Append("-->");
							b.AppendLine(name);
						}
					}
				}
				if (failedResults)
				{
					msg = "Some of the calculations did not result in a good fitting (RSquare < 0.9). \n";
					msg += b.ToString();
				}
			}
			catch (Exception e1)
			{
				result = false;
				// The exception text goes before any low-fit list already built, and the outcome
				// is reported as a failure.
				msg = e1.Message + "\n" + msg;
			}
			finally
			{
				this.CalcAfterFitting();
				this.UpdateCurveTab();
				p.Close();
				this.mainTabCtl.SelectedTabPage = this.curveTabPage;
				this.bestFitChkEdit.Checked = true;
				Cursor.Current = Cursors.Default;
				this.SetCalcFlag(false);
				this.m_dirty = true;
			}
			if (result)
			{
				msg = "All calculations were completed successfully. \n\n" + msg;
			}
			else
			{
				msg = "Some of the calculations failed. \n\n" + msg;
			}
			XtraMessageBox.Show(msg, "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
      
		}

        // Start - Copy the chart to clipboard.
        private void chartControl1_KeyDown(object sender, KeyEventArgs e)
        {
            // Key code 67 is the C key, so this handles Ctrl+C.
            if (e.Control && e.KeyValue == 67)
            {
                MemoryStream ms = new MemoryStream();
                try
                {
                    this.chartControl1.ExportToImage(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                }
                catch (Exception ee)
                {
                    if (ee != null)
                    {
                        if (ee.InnerException != null)
                        {
                            MessageBox.Show(ee.InnerException.Message);
                        }
                        else
                        {
                            MessageBox.Show(ee.Message);
                        }
                    }
                    return;
                }
                // The stream is rewound so Bitmap reads the exported image from its start.
                ms.Seek(0, SeekOrigin.Begin);
                Bitmap bmp = new Bitmap(ms);
                Clipboard.SetData(System.Windows.Forms.DataFormats.Bitmap, bmp);
            }
        }

        // Copy the gridView to clipboard.
        private void gridView1_Click(object sender, EventArgs e)
        {
            // A click on a column header selects and copies every row. Clicks anywhere else do
            // nothing.
            GridView gv = sender as GridView;
            Point gridViewPoint = gv.GridControl.PointToClient(Control.MousePosition);

            // Check to determine whether the user clicked a GridView column header.
            if (gv.CalcHitInfo(gridViewPoint).HitTest == GridHitTest.Column)
            {
                this.gridView1.SelectAll();
                this.gridView1.CopyToClipboard();
            }
        }

        private void gridView2_Click(object sender, EventArgs e)
        {
            GridView gv = sender as GridView;
            Point gridViewPoint = gv.GridControl.PointToClient(Control.MousePosition);

            // Check to determine whether the user clicked a GridView column header.
            if (gv.CalcHitInfo(gridViewPoint).HitTest == GridHitTest.Column)
            {
                this.gridView2.SelectAll();
                this.gridView2.CopyToClipboard();
            }
        }
        // End - Copy the chart to clipboard.

    
		private void gridView1_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
		{
			// Handled tells the grid to use e.Result instead of its default comparison.
			e.Handled = true;
			int result = 0;
			if (e.Column.Caption == "Well")
			{
				int wid1 = ((List<AQGridRecord>)(sender as GridView).DataSource)[e.ListSourceRowIndex1].WellID;
				int wid2 = ((List<AQGridRecord>)(sender as GridView).DataSource)[e.ListSourceRowIndex2].WellID;
				if (wid1 < wid2)
				{
					result = -1;
				}
				else if (wid1 > wid2)
				{
					result = 1;
				}
			}
			else
			{
				string str_1 = e.Value1.ToString();
				string str_2 = e.Value2.ToString();
				double value1 = 0;
				double value2 = 0;
				if (!Double.TryParse(str_1, NumberStyles.Number, CultureInfo.CurrentCulture, out value1))
				{
					if (str_1.Contains("<"))
					{
						value1 = Double.Parse(str_1.Replace("<", ""), NumberStyles.Number) - 1;
					}
					else if (str_1.Contains(">"))
					{
						value1 = Double.Parse(str_1.Replace(">", ""), NumberStyles.Number) + 1;
					}
				}
				if (!Double.TryParse(str_2, NumberStyles.Number, CultureInfo.CurrentCulture, out value2))
				{
					if (str_2.Contains("<"))
					{
						value2 = Double.Parse(str_2.Replace("<", ""), NumberStyles.Number) - 1;
					}
					else if (str_2.Contains(">"))
					{
						value2 = Double.Parse(str_2.Replace(">", ""), NumberStyles.Number) + 1;
					}
				}
				if (value1 < value2)
				{
					result = -1;
				}
				else if (value1 > value2)
				{
					result = 1;
				}
			}
			e.Result = result;
		}

		/// <summary>
		/// Same ordering rules as gridView1, but the rows are read as AQDataTableRecord.
		/// </summary>
		private void gridView2_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
		{
			e.Handled = true;
			int result = 0;
			if (e.Column.Caption == "Well")
			{
				int wid1 = ((List<AQDataTableRecord>)(sender as GridView).DataSource)[e.ListSourceRowIndex1].WellID;
				int wid2 = ((List<AQDataTableRecord>)(sender as GridView).DataSource)[e.ListSourceRowIndex2].WellID;
				if (wid1 < wid2)
				{
					result = -1;
				}
				else if (wid1 > wid2)
				{
					result = 1;
				}
			}
			else
			{
				string str_1 = e.Value1.ToString();
				string str_2 = e.Value2.ToString();
				double value1 = 0;
				double value2 = 0;
				if (!Double.TryParse(str_1, NumberStyles.Number, CultureInfo.CurrentCulture, out value1))
				{
					if (str_1.Contains("<"))
					{
						value1 = Double.Parse(str_1.Replace("<", ""), NumberStyles.Number) - 1;
					}
					else if (str_1.Contains(">"))
					{
						value1 = Double.Parse(str_1.Replace(">", ""), NumberStyles.Number) + 1;
					}
				}
				if (!Double.TryParse(str_2, NumberStyles.Number, CultureInfo.CurrentCulture, out value2))
				{
					if (str_2.Contains("<"))
					{
						value2 = Double.Parse(str_2.Replace("<", ""), NumberStyles.Number) - 1;
					}
					else if (str_2.Contains(">"))
					{
						value2 = Double.Parse(str_2.Replace(">", ""), NumberStyles.Number) + 1;
					}
				}
				if (value1 < value2)
				{
					result = -1;
				}
				else if (value1 > value2)
				{
					result = 1;
				}
			}
			e.Result = result;
		}

    }
}
