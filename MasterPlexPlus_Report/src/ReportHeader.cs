/*
 * Lays out a report header of twelve labeled fields in two columns and keeps several lookups over
 * them in step. The constructor creates the labels, positions them on the same scaled grid that
 * LabelRefresh later reapplies, and records each slot's rectangle. labels maps a slot number to a
 * label, locations maps a rectangle back to its slot, and labelOrder maps a label's text to its
 * slot; Regroup swaps two labels and updates all three. setScale only stores the factor, so
 * LabelRefresh must follow it for the new scale to take effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace MasterPlexPlus_Report {
	public class ReportHeader {
		private Rectangle m_Rect;
		private Size m_Size;
		private Point m_Location;

		private int m_labelWidth;
		private int m_labelHeight;
		private float m_labelFont;
		private double scale;

		private int topMargin;
		private int lMargin;
		private int rMargin;

		private int m_headerWidth;
		private int m_headerHeight;

		private int pageWidth;

		private int m_headerMaxHeight;


		/// <summary>
		/// Keyed by slot number; because it is sorted, the layout loops visit labels in slot order,
		/// which decides each label's column and row.
		/// </summary>
		private SortedDictionary<int, ReportHeaderLabel> m_labels;
		/// <summary>
		/// Reverse lookup from a label's rectangle to its slot. Entries are removed and re-added
		/// whenever a rectangle changes, so stale rectangles do not linger.
		/// </summary>
		private Dictionary<Rectangle, int> m_locations;

		private Dictionary<string, int> m_labelOrder;
		/// <summary>
		/// Filled once in the constructor and keyed by label text; it holds the same label objects
		/// as labels, but Regroup and the refresh methods do not rekey it.
		/// </summary>
		private Dictionary<string, ReportHeaderLabel> m_AllLabels;
		/// <summary>
		/// Rectangles of slots 0 to 11 from the constructor's layout pass; nothing in this class
		/// changes them later.
		/// </summary>
		private Dictionary<int, Rectangle> m_defaultLocs;

		#region Public variables
		/// <summary>
		/// Setting Rect also updates the separate Size and Location fields, and those setters write
		/// back into m_Rect, so the three agree whichever one is set.
		/// </summary>
		public Rectangle Rect {
			set { m_Rect = value; m_Size = m_Rect.Size; m_Location = m_Rect.Location; }
			get { return m_Rect; }
		}

		public Size Size {
			set { m_Size = value; m_Rect.Size = value; }
			get { return m_Size; }
		}

		public Point Location {
			set { m_Location = value; m_Rect.Location = value; }
			get { return m_Location; }
		}

		public int labelWidth {
			set { m_labelWidth = value; }
			get { return m_labelWidth; }
		}

		public int labelHeight {
			set { m_labelHeight = value; }
			get { return m_labelHeight; }
		}

		public float labelFont {
			set { m_labelFont = value; }
			get { return m_labelFont; }
		}

		public int headerWidth {
			set { m_headerWidth = value; }
			get { return m_headerWidth; }
		}

		public int headerHeight {
			set { m_headerHeight = value; }
			get { return m_headerHeight; }
		}

		/// <summary>
		/// Read-only; the constructor fixes it at 150.
		/// </summary>
		public int headerMaxHeight {
			get { return m_headerMaxHeight; }
		}

		public SortedDictionary<int, ReportHeaderLabel> labels {
			set { m_labels = value; }
			get { return m_labels; }
		}

		public Dictionary<Rectangle, int> locations {
			set { m_locations = value; }
			get { return m_locations; }
		}

		public Dictionary<string, int> labelOrder {
			get { return m_labelOrder; }
			set { m_labelOrder = value; }
		}

		public Dictionary<string, ReportHeaderLabel> AllLabels {
			get { return m_AllLabels; }
			set { m_AllLabels = value; }
		}

		public Dictionary<int, Rectangle> defaultLocs {
			get { return m_defaultLocs; }
			set { m_defaultLocs = value; }
		}
		#endregion

		//Constructor for ReportHeader
		public ReportHeader(double scale, int topMargin, int lMargin, int rMargin) {
			labels = new SortedDictionary<int, ReportHeaderLabel>();
			locations = new Dictionary<Rectangle, int>();
			labelOrder = new Dictionary<string, int>();
			AllLabels = new Dictionary<string, ReportHeaderLabel>();
			defaultLocs = new Dictionary<int, Rectangle>();

			labelWidth = 300;
			labelHeight = 20;
			labelFont = 12;

			this.scale = scale;
			this.topMargin = topMargin;
			this.lMargin = lMargin;
			this.rMargin = rMargin;

			pageWidth = 850;
			headerWidth = 650;
			headerHeight = 150;
			m_headerMaxHeight = 150;

			string sDate; string sTime;
			// Keeps the text before the first space of the date's default string, which includes a
			// time part, so only the date remains. This depends on the current culture putting a
			// space there.
			sDate = DateTime.Now.Date.ToString();
			sDate = sDate.Substring(0, sDate.IndexOf(" "));
			sTime = DateTime.Now.ToString("hh:mm tt");

			
			// Keys 0 to 11 set the initial slot order, matched by labelOrder below. Only the first
			// two carry live values, the current date and time.
			labels[0] = new ReportHeaderLabel("Report date", sDate);
			labels[1] = new ReportHeaderLabel("Report time", sTime);
			labels[2] = new ReportHeaderLabel("File name", "FileName");
			labels[3] = new ReportHeaderLabel("Plate name", "PlateName");
			labels[4] = new ReportHeaderLabel("Operator", "Operator");
			labels[5] = new ReportHeaderLabel("Run date", "RunDate");
			labels[6] = new ReportHeaderLabel("Run time", "RunTime");
			labels[7] = new ReportHeaderLabel("Instrument SN", "LXHWSN");
			labels[8] = new ReportHeaderLabel("Software Ver.", "LXVERSION");
			labels[9] = new ReportHeaderLabel("Analyst name", "AnalyName");
			labels[10] = new ReportHeaderLabel("Analysis date", "AnlyDate");
			labels[11] = new ReportHeaderLabel("Analysis time", "AnlyTime");

			labelOrder["Report date"] = 0;
			labelOrder["Report time"] = 1;
			labelOrder["File name"] = 2;
			labelOrder["Plate name"] = 3;
			labelOrder["Operator"] = 4;
			labelOrder["Run date"] = 5;
			labelOrder["Run time"] = 6;
			labelOrder["Instrument SN"] = 7;
			labelOrder["Software Ver."] = 8;
			labelOrder["Analyst name"] = 9;
			labelOrder["Analysis date"] = 10;
			labelOrder["Analysis time"] = 11;


			// Even positions go to the left column at rMargin, and odd ones go to the right column
			// at pageWidth minus lMargin minus labelWidth. The row advances after each odd
			// position. With scale 1 and margins top 20, left 50 and right 50: label 0 sits at
			// (50,20), label 1 at (500,20), label 2 at (50,45) and label 3 at (500,45), since each
			// row adds 20 + 5.
			int iLabelIndex= 0;
			int iXPosition = (int)(rMargin * scale);
			int iYPosition = 0;
				
			foreach (KeyValuePair<int, ReportHeaderLabel> pair in labels) {
				if (locations.ContainsKey(pair.Value.Rect)) {
					locations.Remove(pair.Value.Rect);
				}
						
				//Define the X position for each label
				if (iLabelIndex % 2 == 0)
					iXPosition = (int)(rMargin * scale);
				else
					iXPosition = (int)((pageWidth - lMargin - labelWidth) * scale);
						
				pair.Value.Location = new Point(iXPosition, (int)(topMargin * scale) + iYPosition);
				pair.Value.Size = new Size((int)(labelWidth * scale), (int)(labelHeight * scale));
				pair.Value.Font = new Font("Microsoft Sans Serif", (float)(labelFont * scale));
				//Define the Y position for each label
				if (iLabelIndex % 2 != 0 && iLabelIndex != 0)
					iYPosition += (int)(labelHeight * scale) + (int)(5 * scale);
						
				iLabelIndex++;
				// Recorded after Location and Size are set, so the key is the label's final
				// rectangle.
				locations[pair.Value.Rect] = pair.Key;
			}

			// Expects keys 0 to 11 to exist; AllLabels.Add throws if two labels share a text.
			for (int i = 0; i < 12; i++) {
				ReportHeaderLabel label = labels[i];
				AllLabels.Add(label.Text, label);
				this.defaultLocs.Add(i, label.Rect);
			}
		}

		public void setScale(double scale) {
			this.scale = scale;
		}

		//Resize report header labels and regenerate locations according to new width and height of header
		public void LabelRefresh() {
			int iLabelIndex= 0;
			int iXPosition = (int)(rMargin * scale);
			int iYPosition = 0;
				
			foreach (KeyValuePair<int, ReportHeaderLabel> pair in labels) {
				if (locations.ContainsKey(pair.Value.Rect)) {
					locations.Remove(pair.Value.Rect);
				}

				//Define the X position for each label
				if (iLabelIndex % 2 == 0)
					iXPosition = (int)(rMargin * scale);
				else
					iXPosition = (int)((pageWidth - lMargin - labelWidth) * scale);

				pair.Value.Location = new Point(iXPosition, (int)(topMargin * scale) + iYPosition);
				pair.Value.Size = new Size((int)(labelWidth * scale), (int)(labelHeight * scale));
				pair.Value.Font = new Font("Microsoft Sans Serif", (float)(labelFont * scale));
				//Define the Y position for each label
				if (iLabelIndex % 2 != 0  && iLabelIndex != 0)
					iYPosition += (int)(labelHeight * scale) + (int)(5 * scale);
						
				iLabelIndex++;
				locations[pair.Value.Rect] = pair.Key;
			}
		}

		//Shift the order of the labels so it can be consistent with the layout
		public void LabelOrderRefresh() {
			// Renumbers both maps to 0..n-1. The i-th name in labelOrder's enumeration gets i, and
			// the i-th label in key order is stored under i, which closes any gaps in the keys.
			// The two are paired only by position, and the loop runs to labelOrder's count, so
			// labels must hold at least as many entries.
			ArrayList old = new ArrayList();
			ArrayList label = new ArrayList();
			Dictionary<string, int> temp = new Dictionary<string, int>();
			SortedDictionary<int, ReportHeaderLabel> tempLabel = new SortedDictionary<int, ReportHeaderLabel>();

			foreach (KeyValuePair<string, int> pair in labelOrder) {
				old.Add(pair.Key);
			}

			foreach (KeyValuePair<int, ReportHeaderLabel> pair in this.labels) {
				label.Add(pair.Value);
			}

			for (int i = 0; i < this.labelOrder.Count; i++) {
				temp.Add((string)old[i], i);
				tempLabel.Add(i, (ReportHeaderLabel)label[i]);
			}

			// Clearing before replacing empties the old instances, so any reference taken earlier
			// through the labels or labelOrder properties now sees empty collections.
			this.labelOrder.Clear();
			this.labels.Clear();

			this.labelOrder = temp;
			this.labels = tempLabel;
		}

		/// <summary>
		/// Swaps the labels in slots iReplacer and iReplaced, exchanging their rectangles and
		/// locations, so each slot keeps its position on the page while its content changes.
		/// </summary>
		public void Regroup(int iReplacer, int iReplaced) {
			if (iReplacer != iReplaced) {
				Rectangle tempLocation;
				Rectangle replacerLocation;
				Rectangle replacedLocation;

				Point tempLocation1;
				Point replacerLocation1;
				Point replacedLocation1;

				// Both keys must exist in labels, or the indexer throws KeyNotFoundException.
				ReportHeaderLabel replacerLabel = this.labels[iReplacer];
				ReportHeaderLabel replacedLabel = this.labels[iReplaced];

				// Both texts are removed before either is added, because Dictionary.Add throws on
				// an existing key.
				labelOrder.Remove(replacerLabel.Text);
				labelOrder.Remove(replacedLabel.Text);

				labelOrder.Add(replacerLabel.Text, iReplaced);
				labelOrder.Add(replacedLabel.Text, iReplacer);

				//temp locations
				tempLocation = replacerLabel.Rect;
				tempLocation1 = replacerLabel.Location;
				//replacer locations
				replacerLocation = replacedLabel.Rect;
				replacerLocation1 = replacedLabel.Location;
				//replaced locations
				replacedLocation = tempLocation;
				replacedLocation1 = tempLocation1;

				//swap temp
				replacerLabel.Rect = replacerLocation;
				// Each label now takes the other's former Rect and Location.
				replacerLabel.Location = replacerLocation1;
				//swap replacer
				replacedLabel.Rect = replacedLocation;
				replacedLabel.Location = replacedLocation1;

				// Removing both keys first lets each label be stored under the other's former key.
				labels.Remove(iReplacer);
				labels.Remove(iReplaced);
				labels[iReplaced] = replacerLabel;
				labels[iReplacer] = replacedLabel;

				// After the swap the two rectangles are the same pair as before, so removing and
				// re-adding maps each rectangle back to the slot key it already had. For example,
				// swapping 2 and 5 leaves slot 5's rectangle at key 5, and only the label stored
				// there changes.
				locations.Remove(replacerLabel.Rect);
				locations.Remove(replacedLabel.Rect);
				locations.Add(replacerLabel.Rect, iReplaced);
				locations.Add(replacedLabel.Rect, iReplacer);
			}
		}
	}
}
