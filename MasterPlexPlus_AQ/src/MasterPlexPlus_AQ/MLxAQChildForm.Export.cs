/*
 * Exports the form's data table and chart to files or the clipboard, and handles well-grid copy
 * and paste of sample and group names, bead renaming, outlier toggles, a QC plugin and opening
 * extra plate windows. Most file exports follow one path: a save dialog, then LogCommand.Log,
 * whose false result cancels the export, then the DevExpress export call, with the inner
 * exception's message shown first on failure. Text formats then go through
 * DigitalSignature.SaveTextFile, which deletes the file when it returns false, and the user is
 * offered to open the result through StartProcess. Paste handlers use FindStartingCell to pick the
 * top-left selected well before passing clipboard text to CSMLxClipboard. State is shared through
 * form fields such as m_plate, m_qcResults, m_dirty and m_assayChexPlugin, which InitPlugins sets
 * and QCBarBtn reads.
 */
namespace MasterPlexPlus_AQ
{
    #region Using directives

    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Data;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Xsl;
    using System.Xml.XPath;


    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Grid;
	using DevExpress.XtraBars;
    using DevExpress.XtraBars.ViewInfo;
    using DevExpress.XtraPrinting;
    using DevExpress.XtraCharts;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Nodes;


    using uCalcNET;


    using MasterPlexPlus_UIControls;
    using MasterPlexPlus_AQ.AQData;
    using FactoryProduct;
    using FactoryProduct.FenleLinData;
    using Part11;

    #endregion

    /// <summary>
    /// Summary description for MLxAQChildForm.
    /// </summary>
    public partial class MLxAQChildForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Saves the printable link's document as an XLS file and offers to open it; unlike the
        /// other table exports it writes no LogCommand entry.
        /// </summary>
        private void bnExportData_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Builds the printable document into printingSystem1 before the dialog opens, so the
            // later ExportToXls call has content to write even though only the file name is chosen
            // afterwards.
            printableComponentLink1.CreateDocument(printingSystem1);

            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Filter = "Excel file(*.xls)|*.xls";
            saveDialog.AddExtension = true;
            saveDialog.Title = "Save as Excel file";

		    string FileName = "";
            // A cancelled dialog leaves the freshly built document unused and writes nothing.
            if(saveDialog.ShowDialog() != DialogResult.OK )
                return;

            FileName = saveDialog.FileName;

            try
            {                             
                // Exports through the link's PrintingSystem, which is the same printingSystem1 the
                // document was just created in.
                printableComponentLink1.PrintingSystem.ExportToXls(FileName) ;
            }
            catch (Exception ex)
            {
                // The inner exception's message is shown when there is one, otherwise the outer
                // message; either way the method returns before the open prompt.
                if(ex != null) 
                {
                    if(ex.InnerException != null) 
                    {
                        MessageBox.Show(ex.InnerException.Message);
                    }
                    else 
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
                return;
            }

            // Only reached after a successful export, so the prompt never offers a file that
            // failed to write.
            if(DevExpress.XtraEditors.XtraMessageBox.Show("Do you want to open it now?", "Open file", 
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==  DialogResult.Yes)
                StartProcess(FileName);
        }

        /// <summary>
        /// Hands a file path to Process.Start so the file opens in whatever program the system
        /// starts for it, then waits for that process to become idle.
        /// </summary>
        public void StartProcess(string path)
        {
            Process proc = new Process();
            try 
            {
                proc.StartInfo.FileName = path;
                proc.Start();
                // WaitForInputIdle blocks this thread until the started process reaches an idle
                // input state; any exception from starting or waiting is discarded by the empty
                // catch, so callers never see an error.
                proc.WaitForInputIdle();
            }
            catch {}
        }


        /// <summary>
        /// Exports the chart in the format picked in the dialog's type list, after logging the
        /// export; the HTML output is also passed to DigitalSignature.SaveTextFile.
        /// </summary>
        private void chartPopupExport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.InitialDirectory = Application.StartupPath ;
            saveDialog.Filter = "Bitmap|*.bmp|PNG|*.png|HTML|*.HTML|PDF|*.pdf|Excel|*.xls";
            saveDialog.FileName = "StandardChart";
            // FilterIndex is 1-based, so 2 preselects the PNG entry of the filter string; the
            // switch below reads the index the user ends up with.
            saveDialog.FilterIndex = 2 ;
		    saveDialog.RestoreDirectory = true;

            if(saveDialog.ShowDialog() != DialogResult.OK)
                return;
            
            // For a chosen file StandardChart.png the log text is "Exported=StandardChart.png;
            // Saved=" followed by the full path and "; ".
            String strMsg = "Exported=" + Path.GetFileName(saveDialog.FileName) + "; Saved=" +
                saveDialog.FileName + "; ";

            // A false result from the logging call stops the export before any file is written.
            if(!LogCommand.Log(FenleLinCmd.CMLXCMD_CHART_EXPORT, m_plate as Component, strMsg))
                return;            

            try
            {                             
                // Indices 1 to 5 match the filter entries in order: BMP, PNG, HTML, PDF, XLS; any
                // other value writes nothing.
                switch( saveDialog.FilterIndex) 
                {
                    case 1:
                        chartControl1.ExportToImage(saveDialog.FileName,
                            System.Drawing.Imaging.ImageFormat.Bmp) ; 
                        break;
                    case 2:
                        chartControl1.ExportToImage(saveDialog.FileName, 
                            System.Drawing.Imaging.ImageFormat.Png) ;
                        break;
                    case 3:
                        chartControl1.ExportToHtml(saveDialog.FileName);
                        // Only the HTML case is secured; when SaveTextFile returns false the user
                        // is warned and the written file is removed if it exists.
                        if(!DigitalSignature.SaveTextFile(saveDialog.FileName))
                        {
                            DevExpress.XtraEditors.XtraMessageBox.Show("Unable to secure file. Please try again.", "Warning!", 
                                MessageBoxButtons.OK);

                            if(File.Exists(saveDialog.FileName))
                                File.Delete(saveDialog.FileName);
                        }
                        break;
                    case 4:
                        chartControl1.ExportToPdf(saveDialog.FileName);
                        break;
                    case 5:
                        chartControl1.ExportToXls(saveDialog.FileName);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                if(ex != null) 
                {
                    if(ex.InnerException != null) 
                    {
                        MessageBox.Show(ex.InnerException.Message);
                    }
                    else 
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the chart to the clipboard as a bitmap, logging the same command code as the file
        /// export but without a message string.
        /// </summary>
        private void chartPopupCopy_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if(!LogCommand.Log(FenleLinCmd.CMLXCMD_CHART_EXPORT, m_plate as Component))
                return;            

            using (MemoryStream ms = new MemoryStream()) 
            {
                try
                {                             
                    // The chart is rendered into memory instead of a file, so no path is involved.
                    chartControl1.ExportToImage(ms , System.Drawing.Imaging.ImageFormat.Bmp);
                }
                catch (Exception ex)
                {
                    if(ex != null) 
                    {
                        if(ex.InnerException != null) 
                        {
                            MessageBox.Show(ex.InnerException.Message);
                        }
                        else 
                        {
                            MessageBox.Show(ex.Message);
                        }
                    }
                    return;
                }
				// Writing leaves the stream positioned at its end; rewinding is needed so the
				// Bitmap constructor reads the image from its first byte.
				ms.Seek(0, SeekOrigin.Begin);
				Bitmap bm = new Bitmap(ms);
				Clipboard.SetData(DataFormats.Bitmap, bm);
            }
        }

        /// <summary>
        /// Exports the data grid to an XLS file after logging a table export, then offers to open
        /// it.
        /// </summary>
        private void exportToExcelbtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.InitialDirectory = Application.StartupPath ;
            saveDialog.Filter = "Excel (*.xls)|*.xls" ;
            saveDialog.FileName = "DataTable";
		    saveDialog.RestoreDirectory = true;

		    string strFileName = "";
            if(saveDialog.ShowDialog() != DialogResult.OK )
                return;

            string strMsg = "Exported=Data Table; Saved=" + saveDialog.FileName + "; ";

            // The log message names the export as "Data Table" and records the full chosen path; a
            // false result cancels before writing.
            if(!LogCommand.Log(FenleLinCmd.CMLXCMD_TABLE_EXPORT, m_plate as Component, strMsg))
                return;            
        
            strFileName = saveDialog.FileName;

            try
            {                             
                dataGrid.ExportToXls(saveDialog.FileName) ; 
            }
            catch (Exception ex)
            {
                if(ex != null) 
                {
                    if(ex.InnerException != null) 
                    {
                        MessageBox.Show(ex.InnerException.Message);
                    }
                    else 
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
                return;
            }

            if(DevExpress.XtraEditors.XtraMessageBox.Show("Do you want to open it now?", "Open file", 
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==  DialogResult.Yes)
				StartProcess(strFileName );
        }

        /// <summary>
        /// Exports the printable document as CSV, secures the file through
        /// DigitalSignature.SaveTextFile, then offers to open it.
        /// </summary>
        private void exportToCSVbtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The document is built before the dialog, so it exists even if the dialog is
            // cancelled; ExportToCsv below relies on it.
            printableComponentLink1.CreateDocument(printingSystem1);

            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.InitialDirectory = Application.StartupPath ;
            saveDialog.Filter = "CSV (comma delimited) (*.csv)|*.csv";
            saveDialog.FileName = "DataTable";
            saveDialog.RestoreDirectory = true;
            
		    string strFileName = "";
            if(saveDialog.ShowDialog() != DialogResult.OK )
                return;

            string strMsg = "Exported=Data Table; Saved=" + saveDialog.FileName + "; ";

            if(!LogCommand.Log(FenleLinCmd.CMLXCMD_TABLE_EXPORT, m_plate as Component, strMsg))
                return;            
        
            strFileName = saveDialog.FileName;

            try
            {    
                printableComponentLink1.PrintingSystem.ExportToCsv(saveDialog.FileName) ;
            }
            catch (Exception ex)
            {
                if(ex != null) 
                {
                    if(ex.InnerException != null) 
                    {
                        MessageBox.Show(ex.InnerException.Message);
                    }
                    else 
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
                return;
            }

            // CSV is a text format, so it is secured the same way as the HTML and text exports; a
            // false result shows a warning and deletes the file.
            if(!DigitalSignature.SaveTextFile(saveDialog.FileName))
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("Unable to secure file. Please try again.", "Warning!", 
                    MessageBoxButtons.OK);

                if(File.Exists(saveDialog.FileName))
                    File.Delete(saveDialog.FileName);
            }

            if(DevExpress.XtraEditors.XtraMessageBox.Show("Do you want to open it now?", "Open file", 
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==  DialogResult.Yes)
                StartProcess(strFileName );
        }

        /// <summary>
        /// Exports the data grid to PDF after logging; PDF output is not passed to
        /// DigitalSignature.SaveTextFile.
        /// </summary>
        private void exportToPDFbtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.InitialDirectory = Application.StartupPath ;
            saveDialog.Filter = "PDF (*.pdf)|*.pdf" ;
            saveDialog.FileName = "DataTable";
            saveDialog.RestoreDirectory = true;
            
		    string strFileName = "";
            if(saveDialog.ShowDialog() != DialogResult.OK )
                return;

            string strMsg = "Exported=Data Table; Saved=" + saveDialog.FileName + "; ";

            if(!LogCommand.Log(FenleLinCmd.CMLXCMD_TABLE_EXPORT, m_plate as Component, strMsg))
                return;            
        
            strFileName = saveDialog.FileName;

            try
            {                             
                dataGrid.ExportToPdf(saveDialog.FileName) ; 
            }
            catch (Exception ex)
            {
                if(ex != null) 
                {
                    if(ex.InnerException != null) 
                    {
                        MessageBox.Show(ex.InnerException.Message);
                    }
                    else 
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
                return;
            }

            if(DevExpress.XtraEditors.XtraMessageBox.Show("Do you want to open it now?", "Open file", 
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==  DialogResult.Yes)
                StartProcess(strFileName );
        }

        /// <summary>
        /// Exports the data grid as HTML after logging, then secures it and offers to open it.
        /// </summary>
        private void exportToHTMLbtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.InitialDirectory = Application.StartupPath ;
            saveDialog.Filter = "HTML (*.html;*.htm)|*.html;*.htm" ;
            saveDialog.FileName = "DataTable";
            saveDialog.RestoreDirectory = true;

		    string strFileName = "";
            if(saveDialog.ShowDialog() != DialogResult.OK)
                return;
            
            string strMsg = "Exported=Data Table; Saved=" + saveDialog.FileName + "; ";

            if(!LogCommand.Log(FenleLinCmd.CMLXCMD_TABLE_EXPORT, m_plate as Component, strMsg))
                return;            
        
            strFileName = saveDialog.FileName;

            try
            {                             
                dataGrid.ExportToHtml(saveDialog.FileName) ; 
            }
            catch (Exception ex)
            {
                if(ex != null) 
                {
                    if(ex.InnerException != null) 
                    {
                        MessageBox.Show(ex.InnerException.Message);
                    }
                    else 
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
                return;
            }
            // A false result from the securing step warns the user and deletes the exported HTML
            // file if it exists.
            if(!DigitalSignature.SaveTextFile(saveDialog.FileName))
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("Unable to secure file. Please try again.", "Warning!", 
                    MessageBoxButtons.OK);

                if(File.Exists(saveDialog.FileName))
                    File.Delete(saveDialog.FileName);
            }

            if(DevExpress.XtraEditors.XtraMessageBox.Show("Do you want to open it now?", "Open file", 
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==  DialogResult.Yes)
				StartProcess(strFileName);
        }

        /// <summary>
        /// Exports the data grid as plain text after logging, then secures it and offers to open
        /// it.
        /// </summary>
        private void exportToTextbtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.InitialDirectory = Application.StartupPath ;
            saveDialog.Filter = "Text (*.txt)|*.txt" ;
            saveDialog.FileName = "DataTable";
		    saveDialog.RestoreDirectory = true;
            
		    string strFileName = "";
            if(saveDialog.ShowDialog() != DialogResult.OK)
                return;

            string strMsg = "Exported=Data Table; Saved=" + saveDialog.FileName + "; ";

            if(!LogCommand.Log(FenleLinCmd.CMLXCMD_TABLE_EXPORT, m_plate as Component, strMsg))
                return;            
        
            strFileName = saveDialog.FileName;

            try
            {                             
                dataGrid.ExportToText(saveDialog.FileName) ; 
            }
            catch (Exception ex)
            {
                if(ex != null) 
                {
                    if(ex.InnerException != null) 
                    {
                        MessageBox.Show(ex.InnerException.Message);
                    }
                    else 
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
                return;
            }

            // Same securing step as the CSV and HTML exports; the file is deleted when it returns
            // false.
            if(!DigitalSignature.SaveTextFile(saveDialog.FileName))
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("Unable to secure file. Please try again.", "Warning!", 
                    MessageBoxButtons.OK);

                if(File.Exists(saveDialog.FileName))
                    File.Delete(saveDialog.FileName);
            }

            if(DevExpress.XtraEditors.XtraMessageBox.Show("Do you want to open it now?", "Open file", 
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==  DialogResult.Yes)
                StartProcess(strFileName );
        }


        /// <summary>
        /// While m_init is true a change of the selected standard option is ignored; otherwise the
        /// curve tab is refreshed and the calculation flag is set.
        /// </summary>
        private void stdRGrp_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if(m_init)
                return;
            UpdateCurveTab();
            SetCalcFlag(true);
        }

        /// <summary>
        /// Reads an XML data file and, when it holds a __MLx_Template element, extracts its
        /// template part through an XSL stylesheet and applies it to m_plate with AQTmpltLoader.
        /// </summary>
        private void applyKitTemplate(string filename)
        {
            XmlDocument ktDataDoc = new XmlDocument();
            // With no resolver, references to external resources in the file are not fetched while
            // loading.
            ktDataDoc.XmlResolver = null;
            ktDataDoc.Load(filename);

            XmlNodeList nodes =  ktDataDoc.GetElementsByTagName("__MLx_Template");
            
            string strErr = "Stylesheet does not exist to extract template data. " ;
            // A file without any __MLx_Template element returns silently, without looking for the
            // stylesheet or showing an error.
            if(nodes.Count <= 0)
                return;

            // The stylesheet path is built by plain concatenation, so m_datapath must end with a
            // path separator for the file to be found.
            string XslPath = m_datapath + "styles\\lxdTempExtract.xsl";
            
            if(File.Exists(XslPath))
            {     
                //extract template data from lx data file
                XmlDocument xmlDcoTemplate = new XmlDocument();
                XslCompiledTransform xsl = new XslCompiledTransform(); 
                xsl.Load(XslPath);
                XmlWriterSettings settings = new XmlWriterSettings(); 
                settings.Indent = true; 
                settings.IndentChars = ("    "); 

                using (MemoryStream newStream = new MemoryStream()) 
                {
                    // The transform writes into memory; the stream is rewound afterwards so the
                    // new XmlDocument loads the output from its start.
                    xsl.Transform(ktDataDoc as IXPathNavigable, (XsltArgumentList)null, (Stream)newStream);
                    newStream.Seek(0, SeekOrigin.Begin);
               
                    // load data into datadoc
                    xmlDcoTemplate.Load(newStream);
                }     
                            
                AQPlateBuilder tmpltPlateBldr = new AQPlateBuilder();     
                // The extracted template document, a new plate builder and the form's current
                // plate are passed to the loader, and BuildObject applies the template to that
                // plate.
                AQTmpltLoader loader = new AQTmpltLoader(xmlDcoTemplate, tmpltPlateBldr, 5, m_plate);
                loader.BuildObject();

            }else
                DevExpress.XtraEditors.XtraMessageBox.Show(strErr, "Error!", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Sets the bar manager's tooltip timer interval to 800 each time the highlighted bar link
        /// changes.
        /// </summary>
        private void barManager1_HighlightedLinkChanged(object sender, HighlightedLinkChangedEventArgs e)
        {
            // Reads the bar manager's non-public selectionInfo field through reflection, so this
            // works only while the library keeps a field of that name holding a BarSelectionInfo.
            FieldInfo fieldInfo = this.barManager1.GetType().GetField("selectionInfo", 
                BindingFlags.Instance | BindingFlags.NonPublic);
            BarSelectionInfo selectionInfo = fieldInfo.GetValue(this.barManager1) as BarSelectionInfo;

            selectionInfo.ToolTipTimer.Interval = 800;  
        }

        /// <summary>
        /// Colours level-1 tree nodes red when a child value of the node's Component, read under a
        /// fixed key and converted to an integer, equals 1.
        /// </summary>
        private void treeList1_NodeCellStyle(object sender, DevExpress.XtraTreeList.GetCustomNodeCellStyleEventArgs e)
        {
            // Other levels keep their default appearance.
            if(e.Node.Level != 1)
                return;

            Component comp = e.Node.Tag as Component;
            // The node's Tag must hold a Component with a Leaf child under this key whose Value
            // converts to an integer.
            int groupID = Convert.ToInt32(((Leaf)comp.GetChildByKey(1048624)).Value);                

            if(groupID == 1)
                e.Appearance.ForeColor = Color.Red;                
        }



        /// <summary>
        /// Copies the last chart title's text to the clipboard, but only with exactly one standard
        /// node selected and at least two chart titles present.
        /// </summary>
        private void bnCopyEqParams_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {               
            if(m_selStdNodes.Count != 1) 
                return;        
            
            // With fewer than two titles nothing is copied, so a chart showing only its main title
            // copies nothing.
            if(chartControl1.Titles == null || chartControl1.Titles.Count < 2)
                return;

            Clipboard.SetData(System.Windows.Forms.DataFormats.Text, 
                chartControl1.Titles[chartControl1.Titles.Count -1].Text);	
        }

        /// <summary>
        /// Copies the sample names of the selected wells to the clipboard as text.
        /// </summary>
        private void copySampleBtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
          
            List<CMPoint<int>> selectedPoints = new List<CMPoint<int>>();
            foreach(DataGridViewCell cell in this.csmLxWellGrid1.WellGrid.SelectedCells)            
            {
                CMPoint<int> p = new CMPoint<int>();
                // Grid indices are 0-based and the points are 1-based: the cell at row 0, column 2
                // becomes X = 1, Y = 3.
                p.X = cell.RowIndex + 1;
                p.Y = cell.ColumnIndex + 1;
                selectedPoints.Add(p);
            }            

            CSMLxClipboard clip = new CSMLxClipboard(m_plate);

            // A null result means there is nothing to copy, and the clipboard is left unchanged.
            string strClipText = clip.CopySampleNames(selectedPoints);                                   
            if(strClipText == null) 
                return;
			
            try 
            {
                // Clipboard failures are caught and shown as a message, so the handler never
                // throws out of a clipboard call.
                Clipboard.Clear();
                Clipboard.SetText(strClipText, System.Windows.Forms.TextDataFormat.Text);
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Clipboard Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            selectedPoints.Clear();
            selectedPoints = null;

            clip = null;            
        }


        /// <summary>
        /// Pastes sample names from clipboard text, starting at the top-left selected well.
        /// </summary>
        private void pasteSampleBtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if(this.csmLxWellGrid1.WellGrid.SelectedCells.Count <= 0)
                return;

            // The starting cell's Value must be an MLxWellData; a well with no Component behind it
            // stops the paste with a warning.
            MLxWellData wellData = FindStartingCell().Value as MLxWellData;
            Component well = wellData.Object as Component;
            if(well == null)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("You cannot paste sample name on empty well.",
                    "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
                
            // Reads the integer under keys 27 then 24 of the well, the same path SetWellQCColor
            // reads, and passes it to the paste call.
            int nOptionGrpID = Convert.ToInt32(((Leaf)well.GetChildByKey(
                27).GetChildByKey(24)).Value); 
             
            
            // Without text on the clipboard the method returns before the grid is refreshed or the
            // form is marked dirty.
            if(!Clipboard.ContainsText(TextDataFormat.Text))
                return;

			try
            {
				string strCopiedText = "";
                strCopiedText = Clipboard.GetText(TextDataFormat.Text);

                CSMLxClipboard clip = new CSMLxClipboard(m_plate);
                // CSMLxClipboard works on m_plate, the same plate the grid shows, which is why
                // UpdateGrid follows.
                clip.PasteSampleNames(nOptionGrpID, strCopiedText);                 

				clip = null;
            }
			catch(Exception ex)
			{
				DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Clipboard Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

            // Reached whether or not the paste threw, so the grid is refreshed and m_dirty set
            // after any attempt that got this far.
            UpdateGrid();
            m_dirty = true;
        }

        /// <summary>
        /// Returns the selected cell in the topmost selected row and, within that row, the leftmost
        /// column; an empty selection returns null.
        /// </summary>
        private DataGridViewCell FindStartingCell()
        {
            DataGridViewCell startCell = null;
            // Example with selected cells in selection order (row 2, col 3), (row 1, col 5), (row
            // 1, col 2): the first becomes the start, the second replaces it and the row-1 scan
            // moves it to col 2, and the third leaves (row 1, col 2).
            for(int ii=0; ii<this.csmLxWellGrid1.WellGrid.SelectedCells.Count; ii++)
            {
                DataGridViewCell cell = this.csmLxWellGrid1.WellGrid.SelectedCells[ii];
                if(ii == 0) 
                {
                    startCell = cell;
                    continue;
                }

                // Cells below the current start row can never be the answer and are skipped
                // without a scan.
                if(cell.RowIndex > startCell.RowIndex)
                    continue;

                startCell = cell;

                // Each time the start moves to a row that is the same or higher, all selected
                // cells in that row are scanned for the lowest column.
                foreach(DataGridViewCell c in this.csmLxWellGrid1.WellGrid.SelectedCells)
                {
                    if(c.RowIndex != startCell.RowIndex)
                        continue;

                    // The comparison is less-or-equal, so a cell at the same column also replaces
                    // the start, with no change to the result.
                    if(c.ColumnIndex <= startCell.ColumnIndex)
                        startCell = c;

                    // Column 0 is the lowest possible, so the scan stops once it is reached.
                    if(startCell.ColumnIndex == 0)
                        break;
                }
            }

            return startCell;
        }

        /// <summary>
        /// Copies the group names of the selected wells to the clipboard, using the same 1-based
        /// points as the sample-name copy.
        /// </summary>
        private void bnCopyGroupName_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
             List<CMPoint<int>> selectedPoints = new List<CMPoint<int>>();
            foreach(DataGridViewCell cell in this.csmLxWellGrid1.WellGrid.SelectedCells)            
            {
                CMPoint<int> p = new CMPoint<int>();
                p.X = cell.RowIndex + 1;
                p.Y = cell.ColumnIndex + 1;
                selectedPoints.Add(p);
            }            

            CSMLxClipboard clip = new CSMLxClipboard(m_plate);

            string strClipText = clip.CopyGroupNames(selectedPoints);                                   
            if(strClipText == null) 
                return;
			
            try 
            {
                Clipboard.Clear();
                Clipboard.SetText(strClipText, System.Windows.Forms.TextDataFormat.Text);
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Clipboard Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            selectedPoints.Clear();
            selectedPoints = null;

            clip = null;            
        }

        /// <summary>
        /// Pastes group names from clipboard text starting at the top-left selected well, then
        /// refreshes the grid and the standards tree.
        /// </summary>
        private void bnPasteGroupName_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if(this.csmLxWellGrid1.WellGrid.SelectedCells.Count <= 0)
                return;

            // The selection is known to be non-empty here, so FindStartingCell returns a cell and
            // not null.
            DataGridViewCell startCell = FindStartingCell();

            MLxWellData wellData = startCell.Value as MLxWellData;
            Component well = wellData.Object as Component;
            if(well == null)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("You cannot paste group name on empty well.",
                    "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
                
            int nOptionGrpID = Convert.ToInt32(((Leaf)well.GetChildByKey(
                27).GetChildByKey(24)).Value); 
             
            
            if(!Clipboard.ContainsText(TextDataFormat.Text))
                return;

			try
            {
				string strCopiedText = "";
                strCopiedText = Clipboard.GetText(TextDataFormat.Text);

                CSMLxClipboard clip = new CSMLxClipboard(m_plate);
                clip.PasteGroupNames(nOptionGrpID, strCopiedText);                 

				clip = null;
            }
			catch(Exception ex)
			{
				DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Clipboard Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

            UpdateGrid();
            // Group names also feed the standards tree, so it is rebuilt after the paste as well
            // as the grid.
            UpdateStdTreeList();
            m_dirty = true;
        }

  
        #region Context menu method for outlier selection
        /// <summary>
        /// Passes -1 in place of a bead id, unlike the Current handlers, which pass the selected
        /// bead's id.
        /// </summary>
        private void bnSetOutlierAll_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
	        ModifyOutlierSelection(TriState.True, -1);
        }

        private void bnSetOutlierCurrent_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            FenleLinBeadInfo bead = CurrentSelectedBead;
            if(bead == null) 
                return;

            // With no bead selected the handler does nothing; TriState.True marks outliers and the
            // unset handlers pass TriState.False.
            ModifyOutlierSelection(TriState.True, bead.BeadId);

        }

        private void bnUnsetOutlierAll_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
	        ModifyOutlierSelection(TriState.False, -1);
        }

        private void bnUnsetOutlierCurrent_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            FenleLinBeadInfo bead = CurrentSelectedBead;
            if(bead == null) 
                return;

            ModifyOutlierSelection(TriState.False, bead.BeadId);
        }
        #endregion

        /// <summary>
        /// Runs the QC plugin on the plate and current QC results and refreshes the grid, or warns
        /// when the plugin is missing or disabled.
        /// </summary>
        private void QCBarBtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // m_assayChexPlugin stays null until InitPlugins finds a plugin by name, so before
            // that call this always shows the warning.
            if(m_assayChexPlugin != null && m_assayChexPlugin.Enabled)            
            {
                m_assayChexPlugin.Launch(m_plate, m_qcResults);

                this.UpdateGrid();
            }
            else
            {
                string info = "Plugin license is required to run the AssayCheX. ";
                DevExpress.XtraEditors.XtraMessageBox.Show(info,
                    "Invalid license", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Finds the QC plugin among the host's plugins and, when it is enabled, registers it in
        /// m_aqDictionary and adds a read-only result column to gridView2.
        /// </summary>
        private void InitPlugins()
        {
			AQFactory plateFactory = new AQFactory();

            // The first plugin whose name matches is kept; later ones with the same name are
            // ignored.
            foreach(IPlugin plugin in plateFactory.Host.PluginList)
            {
                if (plugin.PluginName == "AssayCheX")
                {
                    m_assayChexPlugin = plugin;
                    break;
                }
            }

            // A plugin found but disabled leaves the grid without the QC column.
            if (m_assayChexPlugin != null && m_assayChexPlugin.Enabled)
            {
                m_aqDictionary.Add("AssayCheX", -1);
                // The column is bound to the QCResult field, right-aligned in cells and centred in
                // the header, and cannot be edited or merged.
                colQCResult = new DevExpress.XtraGrid.Columns.GridColumn();
                this.gridView2.Columns.Add(colQCResult);
                colQCResult.AppearanceCell.Options.UseTextOptions = true;
                colQCResult.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                colQCResult.AppearanceHeader.Options.UseTextOptions = true;
                colQCResult.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                colQCResult.Caption = "AssayCheX";
                colQCResult.FieldName = "QCResult";
                colQCResult.Name = "colQCResult";
                colQCResult.OptionsColumn.AllowEdit = false;
                colQCResult.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
                colQCResult.OptionsColumn.ReadOnly = true;
            }
        }

        /// <summary>
        /// Colours a grid cell red when the well's integer under keys 27 then 24 is in m_qcResults,
        /// otherwise green.
        /// </summary>
        private void SetWellQCColor(CSMLxWellGridCell cell, Component well)
        {
            // Without QC results the cell's colour is left untouched, so no well shows red or
            // green.
            if(m_qcResults == null)
                return;

            int wellID = Convert.ToInt32(((Leaf)well.GetChildByKey(27).
                GetChildByKey(24)).Value);

            if(m_qcResults.Contains(wellID))
                cell.IntensityOne = Color.Red;
            else
                cell.IntensityOne = Color.Green;
        }
        /// <summary>
        /// On a right click over a row cell of the bead list, loads the selected bead's name into
        /// the name editor and shows the bead popup menu at the cursor.
        /// </summary>
        private void gridView3_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // The screen mouse position is converted to beadListGrid client coordinates
                // because CalcHitInfo expects them; clicks on headers or empty space show no menu.
                DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfo = gridView3.CalcHitInfo(this.beadListGrid.PointToClient((System.Windows.Forms.Control.MousePosition)));
                if (hitInfo.HitTest == DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowCell)
                {
                    FenleLinBeadInfo bead = CurrentSelectedBead;
                    if(bead == null) 
                        return;

                    // If setting EditValue raises beadNameEdit_EditValueChanged, that handler
                    // finds this name already in BeadInfoArray and changes nothing.
                    beadNameEdit.BeginUpdate();
                    beadNameEdit.EditValue = bead.BeadName;
                    beadNameEdit.EndUpdate();

                    this.beadListBxPopupMenu.ShowPopup(System.Windows.Forms.Control.MousePosition);
                }                
            }        
 
        }

        /// <summary>
        /// Renames the selected bead to the edited text unless it is blank, over 100 characters, or
        /// already used by a bead on the plate.
        /// </summary>
        private void beadNameEdit_EditValueChanged(object sender, System.EventArgs e)
        {
            // Whitespace-only text is ignored, but a non-blank name is stored with any surrounding
            // spaces kept.
            if(this.beadNameEdit.EditValue.ToString().Trim().Length <= 0)
                return;

            // The limit is on the untrimmed length: 100 characters passes, 101 warns and closes
            // the popup.
            if(this.beadNameEdit.EditValue.ToString().Length > 100)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("Please make sure the analyte name is less than 100 characters long.",
                    "Warning!", MessageBoxButtons.OK);
                this.beadListBxPopupMenu.HidePopup();
                return;
            }

            bool bInDevice = false;
            string beadName = this.beadNameEdit.EditValue.ToString();

            // The comparison is exact and case-sensitive, so a name differing only in letter case
            // or a trailing space counts as new.
            int nCount = m_plate.BeadInfoArray.GetSize();
            for(int ii = 0; ii < nCount; ii++)
            {
                FenleLinBeadInfo beadInfo = m_plate.BeadInfoArray.GetChild(ii) as FenleLinBeadInfo;
                if(beadInfo.BeadName.Equals(beadName))
                {
                    bInDevice = true;                
                    break;
                }
            }

            // A name already in use, including the selected bead's own current name, is dropped
            // silently with no message.
            if(!bInDevice)
            {
				FenleLinBeadInfo beadInfo = this.CurrentSelectedBead;
				if(beadInfo != null)
				{
                    beadInfo.BeadName = beadName;         

                    UpdateStdTreeList();

                    this.gridView3.RefreshData();
                    m_ChartController.ResetPlate();
				}
            }            
        }


        /// <summary>
        /// Opens the plate template manager over gridView2 and, when it closes with OK, loads the
        /// file it selected into the template grid.
        /// </summary>
        private void bnDataTableTmp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			bool bRet = true;
			string strErr = "";

			//Template data grid
			string tmpDBpath = CMGlobals.g_CommonPath + (new AQFactory()).GetDataPath();

			// The template grid works on a data path made of the common path followed by the
			// factory's data path.
			CSMLxTemplateMgrDataGrid tmpltDataGrid = new CSMLxTemplateMgrDataGrid(tmpDBpath, this.gridView2);

			CSMLxPlateTemplate mgrTmplt = new CSMLxPlateTemplate(tmpltDataGrid, m_plate);

            try
            {
                // The file is loaded only on OK; its name comes from LoadFileName, which the
                // dialog leaves set.
                if(mgrTmplt.ShowDialog() == DialogResult.OK)
                    tmpltDataGrid.Load(tmpltDataGrid.LoadFileName);
            }
            catch(Exception ex)
            {
                bRet = false;
                strErr = ex.Message;
            }
            finally
            {
                // The dialog is disposed whether or not an exception occurred; the error is shown
                // only after disposal.
                mgrTmplt.Dispose();
                mgrTmplt = null;
            }

            if(!bRet)
                DevExpress.XtraEditors.XtraMessageBox.Show(strErr, "Error!",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

        /// <summary>
        /// When the loaded file holds several plates and this form shows plate 1, opens one more
        /// child form for each further plate of the same file.
        /// </summary>
        private void CheckMultiPlates()
        {
            // Check for multiple plates
            if(m_plateCount > 1 && m_currentPlateID == 1)
            {
                MLxAQChildForm childForm;
                // With m_plateCount 3, forms for plates 2 and 3 are created; the m_currentPlateID
                // == 1 condition limits this to the form for plate 1.
                for(int ii=2; ii<=m_plateCount; ii++)
                {                    
                    childForm = new MLxAQChildForm(m_filename, ii);
                    // Each new form gets this form's title plus its plate number, such as the
                    // title followed by " 2", and shares this form's Tag and MDI parent.
                    childForm.Text = this.Text + " " + ii.ToString();		
                    childForm.Tag = Tag;
                    childForm.MdiParent = MdiParent;
                    childForm.Show();
                }
            }
        }


    }
}
