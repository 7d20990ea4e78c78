using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FactoryProduct;
using FactoryProduct.FenleLinData;

namespace MasterPlexPlus_AQ
{
    /// <summary>
    /// Edits the preferences of a QT or ReaderFit window: the settings page (background, number format, cell
    /// colours, auto-fill, auto-calculation, best-fit rule, EC values) and the threshold page (the
    /// wells to flag as outliers). Apply and OK store the values in the preferences, save them and
    /// raise CMGlobals.OnUpdatePrefs, so every open window reloads them. On the threshold page,
    /// Set Outliers applies the values first and then raises OnSet with true; Clear Outliers
    /// raises OnSet with false.
    /// </summary>
    public partial class AQPreferencesDlg : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// The outlier buttons: true flags the wells outside the threshold, false clears every
        /// outlier flag.
        /// </summary>
        public event Set OnSet;

        AQPreferencesData m_prefs;
        string[] m_errorRangeOps;

        #region "Constructors"
        /// <summary>
        /// auto true opens the dialog on the threshold page; false on the settings page.
        /// </summary>
        public AQPreferencesDlg(AQPreferencesData prefs, bool auto)
            : this(prefs, auto, new string[] { "MFI", "Concentration", "Count", "Error Range" }, new string[] { "MFI", "Concentration" })
        {
        }

        /// <summary>
        /// threshTypes are the data types the window's threshold check compares
        /// (CheckWellThreshold); errorRangeOps the values an "Error Range" compares.
        /// </summary>
        protected AQPreferencesDlg(AQPreferencesData prefs, bool auto, string[] threshTypes, string[] errorRangeOps)
        {
            InitializeComponent();
            m_prefs = prefs;
            m_errorRangeOps = errorRangeOps;

            bkgTypeCBx.Properties.Items.AddRange(new string[] { "Average", "Maximum", "Minimum" });
            formatCBx.Properties.Items.AddRange(new string[] { "F0", "F1", "F2", "F3", "F4", "F5", "E2" });
            bestFitCBx.Properties.Items.AddRange(new string[] { "Lowest error", "Highest R-squared", "Best recovery" });
            threshTypeCBx.Properties.Items.AddRange(threshTypes);

            if (m_prefs != null)
                ShowValues();
            mainTabCtl.SelectedTabPage = auto ? thresholdTabPage : settingsTabPage;
        }
        #endregion

        #region "Values"
        private void ShowValues()
        {
            bkgTypeCBx.SelectedIndex = (int)m_prefs.BkgType;
            // A format that is not in the list is added, so the one in use is kept.
            if (!formatCBx.Properties.Items.Contains(m_prefs.FormatStr))
                formatCBx.Properties.Items.Add(m_prefs.FormatStr);
            formatCBx.SelectedItem = m_prefs.FormatStr;
            splitColorEdit.Color = m_prefs.SplitColor;
            intensityRGrp.SelectedIndex = (m_prefs.NumIntensity == 1) ? 0 : 1;
            intensityOneEdit.Color = m_prefs.IntensityOne;
            intensityTwoEdit.Color = m_prefs.IntensityTwo;
            autoFillChkEdit.Checked = m_prefs.ShowAutoFill;
            autoCalcChkEdit.Checked = m_prefs.AutoCalc;
            bestFitCBx.SelectedIndex = (m_prefs.BestFit >= 0 && m_prefs.BestFit < bestFitCBx.Properties.Items.Count) ? m_prefs.BestFit : 0;
            List<string> ecs = new List<string>();
            foreach (double ec in m_prefs.ECList)
                ecs.Add(ec.ToString(CultureInfo.CurrentCulture));
            ecListEdit.Text = string.Join("; ", ecs.ToArray());

            showThreshChkEdit.Checked = m_prefs.ShowBelowThresh;
            // A data type that is not listed (a plate of another kind) is added so it stays selected.
            if (!threshTypeCBx.Properties.Items.Contains(m_prefs.ThreshType))
                threshTypeCBx.Properties.Items.Add(m_prefs.ThreshType);
            threshTypeCBx.SelectedItem = m_prefs.ThreshType;
            FillThreshOps();
            threshOpCBx.SelectedItem = m_prefs.ThreshOp;
            threshValueEdit.Text = m_prefs.ThreshValue.ToString(CultureInfo.CurrentCulture);
            UpdateThreshControls();
        }

        /// <summary>
        /// Writes the values into the preferences and saves them. Returns false, with a message,
        /// when a number cannot be read; nothing is changed then.
        /// </summary>
        private bool StoreValues()
        {
            double threshValue;
            if (!double.TryParse(threshValueEdit.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out threshValue))
            {
                XtraMessageBox.Show("The threshold value must be a number.", "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                mainTabCtl.SelectedTabPage = thresholdTabPage;
                return false;
            }
            List<double> ecs = new List<double>();
            foreach (string s in ecListEdit.Text.Split(new char[] { ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                double ec;
                if (!double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out ec) || ec <= 0 || ec >= 100)
                {
                    XtraMessageBox.Show("Each EC value must be a number between 0 and 100.", "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    mainTabCtl.SelectedTabPage = settingsTabPage;
                    return false;
                }
                if (!ecs.Contains(ec))
                    ecs.Add(ec);
            }

            m_prefs.BkgType = (BackgroundType)bkgTypeCBx.SelectedIndex;
            m_prefs.FormatStr = formatCBx.EditValue.ToString();
            m_prefs.SplitColor = splitColorEdit.Color;
            m_prefs.NumIntensity = intensityRGrp.SelectedIndex + 1;
            m_prefs.IntensityOne = intensityOneEdit.Color;
            m_prefs.IntensityTwo = (m_prefs.NumIntensity == 1) ? Color.Empty : intensityTwoEdit.Color;
            m_prefs.ShowAutoFill = autoFillChkEdit.Checked;
            m_prefs.AutoCalc = autoCalcChkEdit.Checked;
            m_prefs.BestFit = bestFitCBx.SelectedIndex;
            m_prefs.ECList = ecs;

            m_prefs.ShowBelowThresh = showThreshChkEdit.Checked;
            m_prefs.ThreshType = threshTypeCBx.EditValue.ToString();
            m_prefs.ThreshOp = (threshOpCBx.SelectedItem == null) ? string.Empty : threshOpCBx.SelectedItem.ToString();
            m_prefs.ThreshValue = threshValue;

            m_prefs.SavePreferences();
            if (CMGlobals.OnUpdatePrefs != null)
                CMGlobals.OnUpdatePrefs();
            return true;
        }

        /// <summary>
        /// "Error Range" compares a well with the mean and SD of its group in the chosen values;
        /// every other data type is compared with the threshold by the chosen sign.
        /// </summary>
        private void FillThreshOps()
        {
            threshOpCBx.Properties.Items.Clear();
            if ("Error Range".Equals(threshTypeCBx.EditValue))
                threshOpCBx.Properties.Items.AddRange(m_errorRangeOps);
            else
                threshOpCBx.Properties.Items.AddRange(new string[] { "<", ">" });
            threshOpCBx.SelectedIndex = 0;
        }

        private void UpdateThreshControls()
        {
            bool show = showThreshChkEdit.Checked;
            threshTypeCBx.Enabled = show;
            threshOpCBx.Enabled = show;
            threshValueEdit.Enabled = show;
            threshValueLbl.Text = "Error Range".Equals(threshTypeCBx.EditValue) ? "Number of SD:" : "Threshold value:";
            intensityTwoEdit.Enabled = (intensityRGrp.SelectedIndex == 1);
        }
        #endregion

        #region "Buttons"
        private void okBtn_Click(object sender, EventArgs e)
        {
            if (StoreValues())
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void applyBtn_Click(object sender, EventArgs e)
        {
            StoreValues();
        }

        private void setOutliersBtn_Click(object sender, EventArgs e)
        {
            // The window flags the wells by the stored threshold, so the values on the page are
            // stored first.
            if (StoreValues() && OnSet != null)
                OnSet(this, true);
        }

        private void clearOutliersBtn_Click(object sender, EventArgs e)
        {
            if (OnSet != null)
                OnSet(this, false);
        }

        private void threshTypeCBx_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillThreshOps();
            UpdateThreshControls();
        }

        private void showThreshChkEdit_CheckedChanged(object sender, EventArgs e)
        {
            UpdateThreshControls();
        }

        private void intensityRGrp_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateThreshControls();
        }
        #endregion
    }
}
