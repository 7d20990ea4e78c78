/*
 * A WinForms control that lets the user pick a chart type, data type, replicate mode, analytes and
 * wells, and shows the charts a controller sends back. A controller calls Initialize with a
 * ChartSettings to fill the selectors, and Initialize then calls UpdateView, which enables the
 * selectors and, when NeedsUpdateCharts is set, swaps in the new charts. Each user change goes
 * through selector_Changed or analyteLBx_ItemCheck to RaisePropertyChanged, which sends a fresh
 * GetAppSettings through OnPropertyChanged. All of these paths share the m_Updating flag, so
 * selectors filled by code raise no event.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraCharts;

namespace MasterPlexPlus_Chart
{
    /// <summary>
    /// The chart tab: on the left the chart type, data type, replicate choice, analytes and a mini
    /// plate of the wells, on the right the charts the controller built. Every change the user
    /// makes is reported through OnPropertyChanged as an AppSettings.
    /// </summary>
    public class ChartView : UserControl
    {
        #region Fields
        private Panel selectorPanel;
        private ComboBox chartTypeCBx;
        private ComboBox dataTypeCBx;
        private CheckBox replicateChk;
        private CheckedListBox analyteLBx;
        private MiniPlate miniPlate;
        private Panel chartPanel;

        /// <summary>
        /// The chart every built chart is cloned from: one bar series.
        /// </summary>
        private ChartControl templateChart;
        /// <summary>
        /// The charts now placed in chartPanel, in display order; ShowCharts replaces this list and
        /// LayoutCharts stacks the charts in this order.
        /// </summary>
        private List<ChartControl> m_Charts = new List<ChartControl>();
        /// <summary>
        /// The checked analytes are kept here rather than read from the list box, because ItemCheck
        /// fires before the box applies the new state.
        /// </summary>
        private List<string> m_CheckedAnalytes = new List<string>();
        /// <summary>
        /// The analytes offered at the last Initialize; they tell an analyte appearing for the
        /// first time (checked by default) from one the user had unchecked.
        /// </summary>
        private List<string> m_KnownAnalytes = new List<string>();
        private bool m_IsAnalyteRadio;
        /// <summary>
        /// Set while the selectors are filled or changed by code, so that no change is reported.
        /// </summary>
        private bool m_Updating;
        private ChartUtility m_Utility = new ChartUtility();
        #endregion

        /// <summary>
        /// The user changed a choice.
        /// </summary>
        public event PropertyChanged OnPropertyChanged;

        /// <summary>
        /// New charts are shown: the charts, by title, for a report.
        /// </summary>
        public event ChartsGenerated OnChartsGenerated;

        public ChartView()
        {
            InitializeComponent();

            // Every AppSettings hands out this same instance as Chart; the view owns it and
            // disposes it in Dispose.
            templateChart = new ChartControl();
            templateChart.Series.Add(new Series());
        }

        /// <summary>
        /// Plate look-ups for the controllers.
        /// </summary>
        public ChartUtility Utility
        {
            get { return m_Utility; }
        }

        #region Layout
        private void InitializeComponent()
        {
            selectorPanel = new Panel();
            chartTypeCBx = new ComboBox();
            dataTypeCBx = new ComboBox();
            replicateChk = new CheckBox();
            analyteLBx = new CheckedListBox();
            miniPlate = new MiniPlate();
            chartPanel = new Panel();
            Label chartTypeLbl = new Label();
            Label dataTypeLbl = new Label();
            Label analyteLbl = new Label();
            Label wellLbl = new Label();
            SuspendLayout();

            chartTypeLbl.Text = "Chart type";
            chartTypeLbl.SetBounds(6, 6, 208, 16);
            chartTypeCBx.Name = "chartTypeCBx";
            chartTypeCBx.DropDownStyle = ComboBoxStyle.DropDownList;
            chartTypeCBx.SetBounds(6, 24, 208, 21);
            chartTypeCBx.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            chartTypeCBx.SelectedIndexChanged += new EventHandler(selector_Changed);

            dataTypeLbl.Text = "Data type";
            dataTypeLbl.SetBounds(6, 52, 208, 16);
            dataTypeCBx.Name = "dataTypeCBx";
            dataTypeCBx.DropDownStyle = ComboBoxStyle.DropDownList;
            dataTypeCBx.SetBounds(6, 70, 208, 21);
            dataTypeCBx.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            dataTypeCBx.SelectedIndexChanged += new EventHandler(selector_Changed);

            replicateChk.Name = "replicateChk";
            replicateChk.Text = "Replicates (mean \u00b1 SD)";
            replicateChk.SetBounds(6, 98, 208, 20);
            replicateChk.CheckedChanged += new EventHandler(selector_Changed);

            analyteLbl.Text = "Analytes";
            analyteLbl.SetBounds(6, 124, 208, 16);
            analyteLBx.Name = "analyteLBx";
            analyteLBx.CheckOnClick = true;
            analyteLBx.IntegralHeight = false;
            analyteLBx.SetBounds(6, 142, 208, 140);
            analyteLBx.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            analyteLBx.ItemCheck += new ItemCheckEventHandler(analyteLBx_ItemCheck);

            wellLbl.Text = "Wells";
            wellLbl.SetBounds(6, 290, 208, 16);
            miniPlate.Name = "miniPlate";
            miniPlate.SetBounds(6, 308, 208, 160);
            miniPlate.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            miniPlate.SelectionChanged += new EventHandler(selector_Changed);

            selectorPanel.Name = "selectorPanel";
            selectorPanel.Dock = DockStyle.Left;
            selectorPanel.Width = 220;
            selectorPanel.Controls.AddRange(new Control[] { chartTypeLbl, chartTypeCBx, dataTypeLbl, dataTypeCBx, replicateChk, analyteLbl, analyteLBx, wellLbl, miniPlate });

            chartPanel.Name = "chartPanel";
            chartPanel.Dock = DockStyle.Fill;
            chartPanel.AutoScroll = true;
            chartPanel.Resize += new EventHandler(chartPanel_Resize);

            Name = "ChartView";
            Size = new Size(640, 480);
            Controls.Add(chartPanel);
            Controls.Add(selectorPanel);
            ResumeLayout(false);
        }

        /// <summary>
        /// One chart fills the panel; several are stacked, each at least 250 high.
        /// </summary>
        private void LayoutCharts()
        {
            if (m_Charts.Count == 0)
                return;

            int height = chartPanel.ClientSize.Height;
            int width = chartPanel.ClientSize.Width;
            if (m_Charts.Count > 1)
            {
                // Example: a panel 600 high with 3 charts gives max(250, 300) = 300 each, 900 in
                // all, which is more than 600, so the width leaves room for the vertical scroll
                // bar; a panel 400 high gives max(250, 200) = 250.
                height = Math.Max(250, height / 2);
                if (height * m_Charts.Count > chartPanel.ClientSize.Height)
                    width -= SystemInformation.VerticalScrollBarWidth;
            }

            // AutoScrollPosition is zero or negative once scrolled, so adding it keeps the bounds
            // relative to the current scroll offset.
            Point scroll = chartPanel.AutoScrollPosition;
            for (int i = 0; i < m_Charts.Count; i++)
                m_Charts[i].SetBounds(scroll.X, scroll.Y + i * height, Math.Max(width, 1), Math.Max(height, 1));
        }

        private void chartPanel_Resize(object sender, EventArgs e)
        {
            LayoutCharts();
        }
        #endregion

        #region Public
        /// <summary>
        /// Fills the selectors from the settings. What the user had chosen stays chosen where it is
        /// still offered; analytes not seen before start checked.
        /// </summary>
        public void Initialize(ChartSettings settings)
        {
            // The finally clears the flag even if filling throws; a flag left set would silence
            // every later user change.
            m_Updating = true;
            try
            {
                FillCombo(chartTypeCBx, settings.ChartTypes);
                FillCombo(dataTypeCBx, settings.DataTypes);

                List<string> checkedAnalytes = new List<string>();
                foreach (string analyte in settings.Analytes)
                {
                    // Example: known {A, B}, checked {A}, new list {A, B, C} gives checked {A, C}:
                    // A stays as the user left it and C is new.
                    if (!m_KnownAnalytes.Contains(analyte) || m_CheckedAnalytes.Contains(analyte))
                        checkedAnalytes.Add(analyte);
                }
                m_KnownAnalytes = new List<string>(settings.Analytes);
                m_CheckedAnalytes = checkedAnalytes;

                analyteLBx.BeginUpdate();
                analyteLBx.Items.Clear();
                foreach (string analyte in settings.Analytes)
                {
                    // A name listed twice in settings.Analytes is added to the box once.
                    if (!analyteLBx.Items.Contains(analyte))
                        analyteLBx.Items.Add(analyte, m_CheckedAnalytes.Contains(analyte));
                }
                analyteLBx.EndUpdate();

                miniPlate.SetPlate(settings.Rows, settings.Columns, settings.Wells, settings.Groups, settings.AQSColors);
            }
            finally
            {
                m_Updating = false;
            }

            // Called after the flag is cleared; UpdateView sets and clears it again itself.
            UpdateView(settings);
        }

        /// <summary>
        /// Enables the selectors as the settings say and, when NeedsUpdateCharts is set, shows
        /// settings.Charts in place of the charts shown so far.
        /// </summary>
        public void UpdateView(ChartSettings settings)
        {
            m_Updating = true;
            try
            {
                analyteLBx.Enabled = settings.IsAnalyteSelectorEnabled;
                replicateChk.Enabled = settings.IsReplicateEnabled;
                miniPlate.Enabled = settings.IsMiniPlateEnabled;
                miniPlate.Invalidate();

                m_IsAnalyteRadio = settings.IsAnalyteRadioEnabled;
                // On entering radio mode with no analyte or several checked, only the first
                // checked one, or else the first item, stays checked.
                if (m_IsAnalyteRadio && m_CheckedAnalytes.Count != 1 && analyteLBx.Items.Count > 0)
                    SetCheckedAnalytes(FirstCheckedAnalyte());
            }
            finally
            {
                m_Updating = false;
            }

            // The charts are shown outside the try, so the flag is already clear.
            if (settings.NeedsUpdateCharts)
                ShowCharts(settings.Charts);
        }

        /// <summary>
        /// The choice the selectors show now.
        /// </summary>
        public AppSettings GetAppSettings()
        {
            AppSettings settings = new AppSettings();
            // SelectedItem as string is null when the combo is empty or has no selection.
            settings.ChartType = chartTypeCBx.SelectedItem as string;
            settings.DataType = dataTypeCBx.SelectedItem as string;
            settings.ReplicateView = replicateChk.Checked;
            settings.Wells = miniPlate.SelectedWells;
            // Walking the box items gives the analytes in list order, not in the order they were
            // checked.
            foreach (object item in analyteLBx.Items)
            {
                if (m_CheckedAnalytes.Contains(item.ToString()))
                    settings.Analytes.Add(item.ToString());
            }
            // Set in checkbox mode too; it is "" when the list is empty.
            settings.SingleAnalyte = FirstCheckedAnalyte();
            settings.Chart = templateChart;
            return settings;
        }
        #endregion

        #region Selectors
        private static void FillCombo(ComboBox combo, List<string> items)
        {
            // The earlier selection is kept if it is still offered, else the first item is taken;
            // an empty list leaves no selection. The SelectedIndexChanged this triggers reports
            // nothing, because callers have m_Updating set.
            string selected = combo.SelectedItem as string;
            combo.Items.Clear();
            foreach (string item in items)
                combo.Items.Add(item);

            if (selected != null && combo.Items.Contains(selected))
                combo.SelectedItem = selected;
            else if (combo.Items.Count > 0)
                combo.SelectedIndex = 0;
        }

        /// <summary>
        /// The first checked analyte in list order, else the first analyte, else "".
        /// </summary>
        private string FirstCheckedAnalyte()
        {
            foreach (object item in analyteLBx.Items)
            {
                if (m_CheckedAnalytes.Contains(item.ToString()))
                    return item.ToString();
            }
            if (analyteLBx.Items.Count > 0)
                return analyteLBx.Items[0].ToString();
            return "";
        }

        /// <summary>
        /// Leaves only this analyte checked.
        /// </summary>
        private void SetCheckedAnalytes(string analyte)
        {
            // The caller's flag is saved and restored, so a caller that had it set (UpdateView)
            // keeps it set.
            bool updating = m_Updating;
            m_Updating = true;
            m_CheckedAnalytes.Clear();
            m_CheckedAnalytes.Add(analyte);
            for (int i = 0; i < analyteLBx.Items.Count; i++)
                analyteLBx.SetItemChecked(i, analyteLBx.Items[i].ToString() == analyte);
            m_Updating = updating;
        }

        private void analyteLBx_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Checks set by code, such as SetItemChecked in SetCheckedAnalytes or in the loop
            // below, return here without reporting.
            if (m_Updating)
                return;

            // e.NewValue is the state the item is about to take; the box still shows the old
            // state.
            string analyte = analyteLBx.Items[e.Index].ToString();
            if (e.NewValue == CheckState.Checked)
            {
                if (m_IsAnalyteRadio)
                {
                    // The others are unchecked here; the clicked item is checked by the list
                    // itself once this handler returns.
                    m_Updating = true;
                    for (int i = 0; i < analyteLBx.Items.Count; i++)
                    {
                        if (i != e.Index && analyteLBx.GetItemChecked(i))
                            analyteLBx.SetItemChecked(i, false);
                    }
                    m_Updating = false;
                    // Clearing the list and then adding the clicked analyte below leaves exactly
                    // one checked.
                    m_CheckedAnalytes.Clear();
                }
                if (!m_CheckedAnalytes.Contains(analyte))
                    m_CheckedAnalytes.Add(analyte);
            }
            else
            {
                // A radio choice cannot be taken back, only moved to another analyte.
                if (m_IsAnalyteRadio)
                {
                    // Putting NewValue back to Checked keeps the item checked in the box, and
                    // nothing is reported.
                    e.NewValue = CheckState.Checked;
                    return;
                }
                m_CheckedAnalytes.Remove(analyte);
            }
            // Raised before the box applies the new state, which is why GetAppSettings reads
            // m_CheckedAnalytes.
            RaisePropertyChanged();
        }

        private void selector_Changed(object sender, EventArgs e)
        {
            // Both combos, the replicate box and the mini plate share this handler.
            if (!m_Updating)
                RaisePropertyChanged();
        }

        private void RaisePropertyChanged()
        {
            if (OnPropertyChanged != null)
                OnPropertyChanged(this, GetAppSettings());
        }
        #endregion

        #region Charts
        /// <summary>
        /// Shows these charts; charts shown before and not among them are disposed.
        /// </summary>
        private void ShowCharts(List<ChartControl> charts)
        {
            // The copy keeps m_Charts apart from the controller's list, which ResetPlate later
            // clears.
            List<ChartControl> shown = new List<ChartControl>(charts);
            chartPanel.SuspendLayout();
            foreach (ChartControl old in m_Charts)
            {
                // A chart passed in again stays in the panel and is not disposed; only dropped
                // charts are disposed.
                if (!shown.Contains(old))
                {
                    chartPanel.Controls.Remove(old);
                    old.Dispose();
                }
            }
            m_Charts = shown;
            foreach (ChartControl chart in m_Charts)
            {
                // Docking is turned off so that the SetBounds calls in LayoutCharts decide each
                // chart's size.
                chart.Dock = DockStyle.None;
                if (!chartPanel.Controls.Contains(chart))
                    chartPanel.Controls.Add(chart);
            }
            // Resetting the scroll first puts the first chart at the top and makes LayoutCharts
            // read an offset of zero.
            chartPanel.AutoScrollPosition = new Point(0, 0);
            LayoutCharts();
            chartPanel.ResumeLayout(true);

            if (OnChartsGenerated == null)
                return;
            Dictionary<string, ChartControl> named = new Dictionary<string, ChartControl>();
            for (int i = 0; i < m_Charts.Count; i++)
            {
                // The number prefix keeps the keys unique when titles repeat, e.g. "1. Count" and
                // "2. Count"; an untitled chart is named "Chart".
                string title = m_Charts[i].Titles.Count > 0 ? m_Charts[i].Titles[0].Text : "Chart";
                named.Add((i + 1) + ". " + title, m_Charts[i]);
            }
            OnChartsGenerated(this, named);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The template is never added to a panel, so it has to be disposed here; the shown
                // charts are panel children, which WinForms disposes with the control.
                templateChart.Dispose();
                m_Charts.Clear();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
