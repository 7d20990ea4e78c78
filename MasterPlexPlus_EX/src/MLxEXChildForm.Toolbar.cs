/*
 * Toolbar, menu and grid event handlers for a plate-analysis child form. The export handlers log
 * the command, then write the data table to a chosen file. The CSV, HTML and text handlers also
 * pass the file to DigitalSignature, and the form can open the file afterwards. The well-marking,
 * linking and template handlers use the current grid selection as their input and pass it to
 * MarkWells, MarkWellsGUI or mExApp. Handlers that change data follow a common order: recompute on
 * mExApp (background delta, then DoGroupCalculations), call UpdateGrid, then set the calc flag.
 * The shared state is mExApp, m_plate and m_Prefs.
 */
using Part11;
using System;
using System.Data;
using System.Xml;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using DevExpress.XtraCharts;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using MasterPlexPlus_UIControls;
using DevExpress.XtraBars;
using MasterPlexPlus_EX.EXApp;
using MasterPlexPlus_EX.EXData;
using MasterPlexPlus_EX.EXPreferences;
using System.ComponentModel;
using Component = FactoryProduct.Component;
#pragma warning disable 1591
namespace MasterPlexPlus_EX
{
	public partial class MLxEXChildForm : DevExpress.XtraEditors.XtraForm
	{
		#region Events
		private void ExportCSV_Button_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
            // Builds the printable document before the dialog opens, because the CSV below is
            // exported from the printing system and not from the grid control.
            printableComponentLink1.CreateDocument(printingSystem1);

			SaveFileDialog saveFileDlg = new SaveFileDialog();
			saveFileDlg.InitialDirectory = Application.StartupPath;
			saveFileDlg.Filter = "CSV (comma delimited) (*.csv)|*.csv";
			saveFileDlg.FileName = "DataTable";
			saveFileDlg.RestoreDirectory = true;

            string path = "";
			if (saveFileDlg.ShowDialog() == DialogResult.OK)
			{
				string data = "Exported=Data Table; Saved=" + saveFileDlg.FileName + "; ";
				// If LogCommand.Log returns false, the export stops before any file is written, so
				// a file never exists without its log entry.
				if(!LogCommand.Log(FenleLinCmd.fenlelinBeadSetSave, m_plate, data))
				{
					return;
				}

				path = saveFileDlg.FileName;
				try
                {
					this.printableComponentLink1.PrintingSystem.ExportToCsv(path);
				}
				catch (Exception ex)
				{
					// The inner exception's message is shown when there is one, since it usually
					// carries the underlying I/O cause; either way the handler returns and skips
					// signing and opening.
					if (ex != null)
					{
						if (ex.InnerException != null)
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
				// If the file cannot be secured, the user is warned and the exported file is
				// deleted, so no unsigned CSV stays on disk.
				if (!DigitalSignature.SaveTextFile(saveFileDlg.FileName))
				{
					DevExpress.XtraEditors.XtraMessageBox.Show("Unable to secure file. Please try again.", "Warning!", MessageBoxButtons.OK);
					if (File.Exists(saveFileDlg.FileName))
					{
						File.Delete(saveFileDlg.FileName);
					}
				}
                if (DevExpress.XtraEditors.XtraMessageBox.Show("Do you want to open it now?", "Open file", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    StartProcess(path);
                }
            }
        }

        /// <summary>
        /// Exports the grid control directly to PDF after the same log gate as the other exports;
        /// this handler does not call DigitalSignature.
        /// </summary>
        private void ExportPDF_Button_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SaveFileDialog saveFileDlg = new SaveFileDialog();
            saveFileDlg.InitialDirectory = Application.StartupPath;
            saveFileDlg.Filter = "PDF (*.pdf)|*.pdf";
            saveFileDlg.FileName = "DataTable";
            saveFileDlg.RestoreDirectory = true;

            string path = "";
            if (saveFileDlg.ShowDialog() == DialogResult.OK)
            {
                string data = "Exported=Data Table; Saved=" + saveFileDlg.FileName + "; ";
                if(!LogCommand.Log(FenleLinCmd.fenlelinBeadSetSave, m_plate, data))
                {
                    return;
                }

                path = saveFileDlg.FileName;
                try
                {
                    this.DataTabGridControl.ExportToPdf(saveFileDlg.FileName);
                }
                catch (Exception ex)
                {
                    if (ex != null)
                    {
                        if (ex.InnerException != null)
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

                if (DevExpress.XtraEditors.XtraMessageBox.Show("Do you want to open it now?", "Open file", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    StartProcess(path);
                }
            }
        }

        /// <summary>
        /// Exports the grid control to HTML, then secures the file with DigitalSignature and
        /// deletes it if securing fails.
        /// </summary>
        private void ExportHTML_Button_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SaveFileDialog saveFileDlg = new SaveFileDialog();
            saveFileDlg.InitialDirectory = Application.StartupPath;
            saveFileDlg.Filter = "HTML (*.html;*.htm)|*.html;*.htm";
            saveFileDlg.FileName = "DataTable";
            saveFileDlg.RestoreDirectory = true;

            string path = "";
            if (saveFileDlg.ShowDialog() == DialogResult.OK)
            {
                string data = "Exported=Data Table; Saved=" + saveFileDlg.FileName + "; ";
                if(!LogCommand.Log(FenleLinCmd.fenlelinBeadSetSave, m_plate, data))
                {
                    return;
                }

                path = saveFileDlg.FileName;
                try
                {
                    this.DataTabGridControl.ExportToHtml(saveFileDlg.FileName);
                }
                catch (Exception ex)
                {
                    if (ex != null)
                    {
                        if (ex.InnerException != null)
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
                if (!DigitalSignature.SaveTextFile(saveFileDlg.FileName))
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("Unable to secure file. Please try again.", "Warning!", MessageBoxButtons.OK);
                    if (File.Exists(saveFileDlg.FileName))
                    {
                        File.Delete(saveFileDlg.FileName);
                    }
                }

                if (DevExpress.XtraEditors.XtraMessageBox.Show("Do you want to open it now?", "Open file", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    StartProcess(path);
                }
            }
        }

        /// <summary>
        /// Exports the grid control to plain text and follows the same log, export, sign and open
        /// sequence as the HTML handler.
        /// </summary>
        private void ExportTxt_Button_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SaveFileDialog saveFileDlg = new SaveFileDialog();
            saveFileDlg.InitialDirectory = Application.StartupPath;
            saveFileDlg.Filter = "Text (*.txt)|*.txt";
            saveFileDlg.FileName = "DataTable";
            saveFileDlg.RestoreDirectory = true;

            string path = "";
            if (saveFileDlg.ShowDialog() == DialogResult.OK)
            {
                string data = "Exported=Data Table; Saved=" + saveFileDlg.FileName + "; ";
                if(!LogCommand.Log(FenleLinCmd.fenlelinBeadSetSave, m_plate, data))
                {
                    return;
                }

                path = saveFileDlg.FileName;
                try
                {
                    this.DataTabGridControl.ExportToText(saveFileDlg.FileName);
                }
                catch (Exception ex)
                {
                    if (ex != null)
                    {
                        if (ex.InnerException != null)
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
                if (!DigitalSignature.SaveTextFile(saveFileDlg.FileName))
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("Unable to secure file. Please try again.", "Warning!", MessageBoxButtons.OK);
                    if (File.Exists(saveFileDlg.FileName))
                    {
                        File.Delete(saveFileDlg.FileName);
                    }
                }
                if (DevExpress.XtraEditors.XtraMessageBox.Show("Do you want to open it now?", "Open file", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    StartProcess(path);
                }
            }
        }

        /// <summary>
        /// Opens the exported file with whatever program Process.Start launches for that path.
        /// WaitForInputIdle can throw, for example when the started process has no message loop.
        /// Every exception is swallowed, so a failure to open never affects the export that has
        /// already finished.
        /// </summary>
        private void StartProcess(string path)
        {
            Process myProc = new Process();
            try
            {
                myProc.StartInfo.FileName = path;
                myProc.Start();
                myProc.WaitForInputIdle();
            }
            catch { }
        }

		/// <summary>
		/// The marking buttons act only while the plate tab is showing, because MarkWells works on
		/// the well grid's current selection.
		/// </summary>
		private void barButt_B_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (xtraTabControl1.SelectedTabPage != PlateTabPage)
			{
				return;
			}

			// MarkWells returns false when one or more selected wells were skipped, and the user
			// is told which kind of wells are skipped.
			if(!MarkWells(EXWellType.wtBackground))
			{
				DevExpress.XtraEditors.XtraMessageBox.Show("Some wells were not marked because they were either previously marked or empty.", "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			UpdateGrid();
		}

		private void barButt_C_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (xtraTabControl1.SelectedTabPage != PlateTabPage)
			{
				return;
			}

			if(!MarkWells(EXWellType.wtControl))
			{
				DevExpress.XtraEditors.XtraMessageBox.Show("Some wells were not marked because they were either previously marked or empty.", "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		private void barBut_T_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (xtraTabControl1.SelectedTabPage != PlateTabPage)
			{
				return;
			}

            if(!MarkWells(EXWellType.wtTreatment))
            {
				DevExpress.XtraEditors.XtraMessageBox.Show("Some wells were not marked because they were either previously marked or empty.", "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		private void barBut_Deselect_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
            if (xtraTabControl1.SelectedTabPage != PlateTabPage)
			{
				return;
			}

			UnMarkWells();
		}

		/// <summary>
		/// Auto-linking looks at each selected well that holds a component. It collects the
		/// selected neighbours directly left, right, above or below it that also hold objects, and
		/// hands that list to mExApp.tryAutoLinkAdjacentWells.
		/// </summary>
		private void AutoLink_Button_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (xtraTabControl1.SelectedTabPage != PlateTabPage)
			{
				return;
			}

			int selected_count = csmLxWellGrid1.WellGrid.SelectedCells.Count;
			if (selected_count < 2)
			{
				//at least two wells have to be selected to link them
				return;
			}


			int selcount = csmLxWellGrid1.WellGrid.SelectedCells.Count;
			if (selcount < 2)
			{
				//at least two wells have to be selected to link them
				return;
			}

			// Example: with cells at row 2, column 3 and row 2, column 4 selected, the first cell
			// finds the second as its right neighbour and the second finds the first as its left
			// one, so the pair is offered twice, once from each side.
			foreach (DataGridViewCell dgvc in csmLxWellGrid1.WellGrid.SelectedCells)
			{
				MLxWellData wd = dgvc.Value as MLxWellData;
				Component mainwell = wd.Object as Component;
				if (mainwell != null)
				{
					List<Component> adjacentwell = null;
					// This is an inner scan over every selected cell, which makes the whole method
					// quadratic in the selection size; diagonal cells never match any branch.
					for (int i = 0; i < csmLxWellGrid1.WellGrid.SelectedCells.Count; i++)
					{
						DataGridViewCell dgvc2 = csmLxWellGrid1.WellGrid.SelectedCells[i];
						wd = dgvc2.Value as MLxWellData;
						if (wd.Object != null)
						{
							if (dgvc2.ColumnIndex == dgvc.ColumnIndex + 1
								&& dgvc2.RowIndex == dgvc.RowIndex)
							{
								//To right of center:
								if (adjacentwell == null)
								{
									adjacentwell = new List<Component>();
								}
								adjacentwell.Add((Component)wd.Object);
							}
							else if (dgvc2.ColumnIndex == dgvc.ColumnIndex - 1
								&& dgvc2.RowIndex == dgvc.RowIndex)
							{
								//To left of center:
								if (adjacentwell == null)
								{
									adjacentwell = new List<Component>();
								}
								adjacentwell.Add((Component)wd.Object);
							}
							else if (dgvc2.ColumnIndex == dgvc.ColumnIndex
								&& dgvc2.RowIndex - 1 == dgvc.RowIndex)
							{
								//To bottom of center:
								if (adjacentwell == null)
								{
									adjacentwell = new List<Component>();
								}
								adjacentwell.Add((Component)wd.Object);
							}
							else if (dgvc2.ColumnIndex == dgvc.ColumnIndex
								&& dgvc2.RowIndex + 1 == dgvc.RowIndex)
							{
								//To top of center:
								if (adjacentwell == null)
								{
									adjacentwell = new List<Component>();
								}
								adjacentwell.Add((Component)wd.Object);
							}
						}
					}
					// A well with no selected neighbours leaves adjacentwell null and is not
					// passed on.
					if (adjacentwell != null)
					{
                        mExApp.tryAutoLinkAdjacentWells(mainwell, adjacentwell);
					}
				}
			}
			UpdateGrid();
		}

		private void barBut_LinkGrp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (xtraTabControl1.SelectedTabPage != PlateTabPage)
			{
				return;
			}

			int selected_count = csmLxWellGrid1.WellGrid.SelectedCells.Count;
			if (selected_count < 2)
			{
				//at least two wells have to be selected to link them
				return;
			}


			int selcount = csmLxWellGrid1.WellGrid.SelectedCells.Count;
			if (selcount < 2)
			{
				//at least two wells have to be selected to link them
				return;
			}

			// fill an array with all the selected wells
			Component[] well_object_array = new Component[csmLxWellGrid1.WellGrid.SelectedCells.Count];
			int int_counter = 0;
			// Empty wells put a null into the array (the as-cast yields null), so the array length
			// always equals the selected cell count.
			foreach (DataGridViewCell dgvc in csmLxWellGrid1.WellGrid.SelectedCells)
			{
				MLxWellData wd = dgvc.Value as MLxWellData;
				Component serumWell = wd.Object as Component;
				well_object_array[int_counter] = serumWell;
				int_counter++;
			}

			// hand over the well array to link them to one group
			try
			{
				// Errors from SetGroupLinks are shown as a message; the grid is refreshed whether
				// or not linking succeeded.
				mExApp.SetGroupLinks(well_object_array);
			}
			catch (Exception ex)
			{
				DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message);
			}
			UpdateGrid();
		}

		/// <summary>
		/// The toggle's Down state drives the icon choice, mExApp.UseBackground and the argument to
		/// DoGroupCalculations. The background delta is recomputed before the group calculations so
		/// they use the current delta.
		/// </summary>
		private void barBut_UseBKG_DownChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (barBut_UseBKG.Down)
			{
				barBut_UseBKG.ImageIndex = 2;
			}
			else
			{
				barBut_UseBKG.ImageIndex = 11;
			}

			mExApp.UseBackground = barBut_UseBKG.Down;
			mExApp.CalculateBackgroundDelta(m_Prefs); //Compute the background only if we use background
			mExApp.DoGroupCalculations(barBut_UseBKG.Down); //Call GroupCalculations with the current background use
			UpdateGrid(); //Update the GridControl
			mExApp.SetCalcFlag(true);
		}

		private void csmLxWellGrid1_OnDgViewMouseUp(object sender, MLxWellData cell)
		{
			UpdateTxtBoxes(cell);
		}


		/// <summary>
		/// Runs when a well value is edited in the grid. Index 0 or 1 picks the data type named in
		/// the first or second grid data combo through m_exDictionary. Any other index leaves
		/// data_type at -1 when it is passed to setValue.
		/// </summary>
		private void wd_OnValueChanged(object wellobj, MLxSimpleData value, int index)
		{
			int data_type = -1;
			// A missing dictionary key or a failure in setValue is caught and shown. The grid is
			// still refreshed and the form is flagged for recalculation and as dirty afterwards.
			try
			{
				if (index == 0)
				{
					data_type = m_exDictionary[gridData1CBx.EditValue.ToString()];
				}
				else if (index == 1)
				{
					data_type = m_exDictionary[gridData2CBx.EditValue.ToString()];
				}

				Component well = wellobj as Component;
				// The value is written for the bead at the bead list's selected index, using the
				// current preferences.
				mExApp.setValue(well, data_type, value.StrValue, beadListBx.SelectedIndex, m_Prefs);

				mExApp.DoGroupCalculations(barBut_UseBKG.Down); //Do group calculations, because MC has changed for a certain well or group
			}
			catch (Exception ex)
			{
				DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			UpdateGrid(); //update the GridControl
			mExApp.SetCalcFlag(true);
			mExApp.IsDirty = true;
		}

		public void csmLxWellGrid1_OnGroupsCreatedN(object sender, int welltype, List<List<int>> groups)
		{
			Color c = Color.Black;
			EXWellType entype = (EXWellType)welltype;
			switch (entype)
			{
				case EXWellType.wtTreatment:
					c = Color.FromArgb(67, 233, 137);
					break;
				case EXWellType.wtBackground:
					c = Color.FromArgb(216, 81, 35);
					break;
				case EXWellType.wtControl:
					c = Color.FromArgb(251, 221, 49);
					break;
			}

			foreach (List<int> grp in groups)
			{
			}
		}

		/// <summary>
		/// After the loop, welltype and wellConnectionList hold the values of the last dictionary
		/// entry enumerated, and only those drive the marking below.
		/// </summary>
		private void csmLxWellGrid1_OnGroupsCreated(object sender, Dictionary<int, ArrayList> groups)
		{
			ArrayList wellConnectionList = new ArrayList();
			EXWellType welltype = EXWellType.wtUnmarked;

			// iterate the sent array list and connect the wells to new groups
			foreach (KeyValuePair<int, ArrayList> entry in groups)
			{
				welltype = (EXWellType)entry.Key;
				wellConnectionList = entry.Value;
			}

			bool status = true;
			// Each inner list is one group. It is turned into a grid selection because MarkWells
			// reads the selection, then its cells are pseudo-unselected before the next group is
			// selected.
			foreach (ArrayList wellArrList in wellConnectionList)
			{
				csmLxWellGrid1.WellGrid.ClearSelection();
				foreach (DataGridViewCell dgv in wellArrList)
				{
					dgv.Selected = true;
				}
				if (!MarkWells(welltype))
				{
					status = false;
				}
				foreach (CSMLxWellGridCell wdata in wellArrList)
				{
					wdata.PseudoUnselect();
				}
			}
			// A single warning is shown after all groups are processed if any group had wells
			// skipped.
			if (!status)
			{
				DevExpress.XtraEditors.XtraMessageBox.Show("Some wells were not marked because they were either previously marked or empty.", "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		private void templateBarBtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			EXFactory factory = new EXFactory();
			// Templates are looked up under the common path joined with the factory's data path,
			// with the ".mxte" extension.
			string directoryTmplt = CMGlobals.g_CommonPath + factory.GetDataPath();

			CSMLxTemplateMgrPlate tempMgr = new CSMLxTemplateMgrPlate(directoryTmplt, ".mxte", m_plate);


			CSMLxPlateTemplate editTemplate = new CSMLxPlateTemplate(tempMgr, m_plate as FenleLinPlate);

			DialogResult dlgRes = editTemplate.ShowDialog();
			if (dlgRes == DialogResult.OK)
			{
				//load template : 
				//				1. load the template file chosen in the dialog
				//				2. use plate load procedure to actualize data on the plate
				try
				{
					// Selecting everything and unmarking first clears all existing marks, so the
					// template's groups replace the plate's groups instead of merging with them.
					csmLxWellGrid1.WellGrid.SelectAll();
					UnMarkWells();
					XmlDocument nextfile = tempMgr.Load(tempMgr.LoadFileName) as XmlDocument;
					EXPlateBuilder builder = new EXPlateBuilder();
					EXTmpltLoader loadMeTmpl = new EXTmpltLoader(nextfile, builder, 5, m_plate);
					// BuildObject returns false when the template does not match the plate. The
					// groups it applied are still pushed to the grid before the mismatch warning
					// appears.
					bool dontShow = loadMeTmpl.BuildObject();

					ApplyGrpToGUI();
					UpdateBeadListImages();

					if (!dontShow)
					{
						string text = "The selected template and the destination plate do not match.\n";
						DevExpress.XtraEditors.XtraMessageBox.Show(text, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
				catch (Exception ex)
				{
					DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, (ex.Message == "" ? ex.Message : "Error!"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

			editTemplate.Dispose();
			editTemplate = null;

			// Runs whether or not the dialog was accepted, so the background delta and grid are
			// refreshed after any template dialog.
			mExApp.CalculateBackgroundDelta(m_Prefs);
			UpdateGrid();
		}

		/// <summary>
		/// Replays the plate's stored groups onto the grid. For each well type, each group's well
		/// indices are turned into grid cells, selected, and marked with that type through
		/// MarkWellsGUI, one group at a time.
		/// </summary>
		private void ApplyGrpToGUI()
		{
			bool someLinkedWellExists = false;
			FenleLinPlate pl = ((ExPlateAppCom)mExApp[typeof(ExPlateAppCom)]).PlateCML;
			Component groupType = pl.GroupTypeArray;

			for (int welltypedex = 0; welltypedex < groupType.GetSize(); welltypedex++)
			{
				Component wellType = groupType.GetChild(welltypedex);
				// The child under key 83 of each well-type entry holds the EXWellType as an
				// integer, and the child under key 85 holds the list of groups for that type.
				EXWellType eXWellType = (EXWellType)Convert.ToInt32(((Leaf)wellType.GetChildByKey(83)).Value);
				Component GroupArr = wellType.GetChildByKey(85);

				someLinkedWellExists = (GroupArr.GetSize() == 0 && !someLinkedWellExists) ? false : true;

				for (int i = 0; i < GroupArr.GetSize(); i++)
				{
					csmLxWellGrid1.WellGrid.ClearSelection();

					Component grp = GroupArr.GetChild(i);
					Component WellArr = grp.GetChildByKey(90);

					for (int j = 0; j < WellArr.GetSize(); j++)
					{
						// Each entry of a group's well list (key 90) is a plate well index, and
						// the row and column values read from that well are 1-based.
						int wellIndex = Convert.ToInt32(((Leaf)WellArr.GetChild(j)).Value);

						int col = Convert.ToInt32(((Leaf)pl.GetWell(wellIndex).GetChildByKey(257)).Value);
						int row = Convert.ToInt32(((Leaf)pl.GetWell(wellIndex).GetChildByKey(256)).Value);

						// Example: a well with row 1 and column 3 selects grid cell
						// Rows[0].Cells[2].
						csmLxWellGrid1.WellGrid.Rows[row - 1].Cells[col - 1].Selected = true;
					}
					// ClearSelection at the top of the group loop makes each MarkWellsGUI call see
					// only the current group's wells.
					MarkWellsGUI(eXWellType, null);
				}
			}

			mExApp.DoGroupCalculations(barBut_UseBKG.Down); //Call GroupCalculations with the current background use
			UpdateGrid(); //Update the GridControl
		}

		private void Preferences_BarButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			bool execute = false;
			EXPreferencesDlg prefDlg = new EXPreferencesDlg(m_Prefs, execute);
			// The dialog reports through OnSet. True applies threshold outliers and false clears
			// them, and either way the group calculations and grid are refreshed.
			prefDlg.OnSet += new Set(prefDlg_OnSet);
			prefDlg.ShowDialog();
			prefDlg.Dispose();
			prefDlg = null;
		}

		private void prefDlg_OnSet(object sender, bool set)
		{
            if(set)
            {
                SetOutliersByThreshold();
            }
            else
            {
                ClearOutliers();
            }
			mExApp.DoGroupCalculations(barBut_UseBKG.Down); //Call GroupCalculations with the current background use
			UpdateGrid(); //Update the GridControl
		}

		private void prefDlg_OnApply()
		{
			// Reloads the preferences from storage before recomputing the background. This way the
			// delta, grid and data table reflect the applied values.
			m_Prefs.LoadPreferences();
			mExApp.CalculateBackgroundDelta(m_Prefs); //Compute the background only if we use background
			UpdateGrid(); //Update the GridControl
			UpdateDataTable();
			mExApp.SetCalcFlag(true);
		}

        /// <summary>
        /// Walks every grid cell that holds a well component and checks each entry of its key 10
        /// array against the threshold from the current preferences. Entries that fail the check
        /// get their key 343 flag set to 1.
        /// </summary>
        private void SetOutliersByThreshold()
        {
            for (int row = 0; row < csmLxWellGrid1.Rows; row++)
            {
                for (int col = 0; col < csmLxWellGrid1.Cols; col++)
                {
                    MLxWellData data = (MLxWellData)csmLxWellGrid1.WellGrid.Rows[row].Cells[col].Value;
                    Component comp = (Component)data.Object;
                    if (comp != null)
                    {
                        Component beadRepArr = comp.GetChildByKey(10);
                        for (int beadrepind = 0; beadrepind < beadRepArr.GetSize(); beadrepind++)
                        {
                            // Only entries that fail the check are changed; entries already
                            // flagged stay flagged, since nothing here sets the flag back to 0.
                            if (((MasterPlexPlus_EX.EXApp.ExPlateAppCom)mExApp[typeof(MasterPlexPlus_EX.EXApp.ExPlateAppCom)]).CheckWellThreshold(comp, beadrepind, m_Prefs))
                            {
                                ((Leaf)beadRepArr.GetChild(beadrepind).GetChildByKey(343)).Value = 1;
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Sets the key 343 flag to 0 on every entry of every well component in the grid, whatever
        /// its current value.
        /// </summary>
        private void ClearOutliers()
        {
            for (int row = 0; row < csmLxWellGrid1.Rows; row++)
            {
                for (int col = 0; col < csmLxWellGrid1.Cols; col++)
                {
                    MLxWellData data = (MLxWellData)csmLxWellGrid1.WellGrid.Rows[row].Cells[col].Value;
                    Component comp = (Component)data.Object;
                    if (comp != null)
                    {
                        Component beadRepArr = comp.GetChildByKey(10);
                        for (int beadrepind = 0; beadrepind < beadRepArr.GetSize(); beadrepind++)
                        {
                            Component beadRep = beadRepArr.GetChild(beadrepind);
                            ((Leaf)beadRep.GetChildByKey(343)).Value = 0;
                        }
                    }
                }
            }
        }

		private void barLargeButtonItem_Aspirate_ItemClick(object sender, ItemClickEventArgs e)
		{
			mExApp.iAspirate_ItemClick(sender, e);
		}

		private void barLargeButtonItem_Dispense_ItemClick(object sender, ItemClickEventArgs e)
		{
			// After a dispense the chart controller's plate is reset and mExApp is told to reload
			// its data grid.
			mExApp.iDispense_ItemClick(sender, e);
			m_ChartController.ResetPlate();
			mExApp.ReloadDataGrid = true;
		}

		private void barLargeButtonItem_Clear_ItemClick(object sender, ItemClickEventArgs e)
		{
			mExApp.iClear_ItemClick(sender, e);
		}

		/// <summary>
		/// The pipette state decides the context menu before it opens. An empty pipette allows only
		/// Aspirate. A loaded pipette allows Dispense only on assay plates. Clear is allowed
		/// whenever the pipette is not empty.
		/// </summary>
		private void popupMenu_WellGridRClick_BeforePopup(object sender, CancelEventArgs e)
		{
			FenleLinPipette Dpip = FenleLinPipette.Instance;
			if (Dpip.Empty)
			{
				barLargeButtonItem_Aspirate.Enabled = true;
				barLargeButtonItem_Dispense.Enabled = false;
				barLargeButtonItem_Clear.Enabled = false;
			}
			else if (((FenleLinPlate)m_plate).PlateType == FenleLinPlateType.fenlelinPlateAssay)
			{
				barLargeButtonItem_Aspirate.Enabled = false;
				barLargeButtonItem_Dispense.Enabled = true;
				barLargeButtonItem_Clear.Enabled = true;
			}
			else
			{
				barLargeButtonItem_Aspirate.Enabled = false;
				barLargeButtonItem_Dispense.Enabled = false;
				barLargeButtonItem_Clear.Enabled = true;
			}

			// Delete is available only on assay plates, whatever the pipette state.
			iDelete.Enabled = false;
			if (((FenleLinPlate)m_plate).PlateType == FenleLinPlateType.fenlelinPlateAssay)
			{
				iDelete.Enabled = true;
			}
		}

		private void barBut_Autofill_ItemClick(object sender, ItemClickEventArgs e)
		{
			AutoFill();
			UpdateGrid();
		}

		/// <summary>
		/// When the fill used exactly one bead, that bead's value is used as the bead list index.
		/// The second grid data column is then switched on and set to "Sample Amount" so the filled
		/// values are visible.
		/// </summary>
		private void m_autofillDlg_OnFill(List<int> beadlist, string grpname, string unit)
		{
			UpdateGrid();
			if (beadlist.Count == 1)
			{
				beadListBx.SelectedIndex = beadlist[0];
			}
			if (gridData2CE.Checked == false)
			{
				gridData2CE.Checked = true;
			}

			if (gridData2CBx.SelectedItem.ToString().Equals("Sample Amount") == false)
			{
				gridData2CBx.SelectedItem = "Sample Amount";
			}
		}

		/// <summary>
		/// Builds well IDs from the selected cells that hold components. Each ID is the row header
		/// value followed by the column header text, for example row "A" and column "3" give "A3".
		/// The IDs are passed to the auto-fill dialog.
		/// </summary>
		private void AutoFill()
		{
			ArrayList IdList = new ArrayList();

			foreach (DataGridViewCell dgv in csmLxWellGrid1.WellGrid.SelectedCells)
			{
				MLxWellData wd = dgv.Value as MLxWellData;
				Component c = wd.Object as Component;

				if (c != null)
				{
					string Id = "";
					Id += dgv.OwningRow.HeaderCell.Value;
					Id = Id + dgv.OwningColumn.HeaderText;
					IdList.Add(Id);
				}
			}

			// The dialog is created once and reused, so its OnFill handler is subscribed only once
			// per form.
			if (m_autofillDlg == null)
			{
				m_autofillDlg = new CSMLxAutoFillDlg(m_plate, 2097162);
				m_autofillDlg.OnFill += m_autofillDlg_OnFill;

			}
			m_autofillDlg.SetSelectedWells(IdList);

			m_autofillDlg.ShowDialog();

			// The calc and dirty flags are set only when the dialog closes with OK.
			if (m_autofillDlg.DialogResult == DialogResult.OK)
			{
				mExApp.SetCalcFlag(true);
				mExApp.IsDirty = true;
			}
		}

		private void bnSetOutlierAll_ItemClick(object sender, ItemClickEventArgs e)
		{
			ModifyOutlierSelection(1, -1); //1 = set, -1 all beads
		}

		private void bnSetOutlierCurrent_ItemClick(object sender, ItemClickEventArgs e)
		{
			// The current-bead outlier actions do nothing when no bead is selected in the bead
			// list.
			FenleLinBeadInfo beadinfo = beadListBx.SelectedValue as FenleLinBeadInfo;
			if (beadinfo == null)
			{
				return;
			}
			ModifyOutlierSelection(1, beadinfo.BeadId); //1 = set, beadid
		}

		private void bnUnsetOutlierAll_ItemClick(object sender, ItemClickEventArgs e)
		{
			ModifyOutlierSelection(0, -1); //0 = unset, -1 all beads
		}

		private void bnUnsetOutlierCurrent_ItemClick(object sender, ItemClickEventArgs e)
		{
			FenleLinBeadInfo beadinfo = beadListBx.SelectedValue as FenleLinBeadInfo;
			if (beadinfo == null)
			{
				return;
			}
			ModifyOutlierSelection(0, beadinfo.BeadId); //0 = unset, beadid
		}

        #endregion
	}
}
