using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

using FactoryProduct;
using FactoryProduct.FenleLinData;

namespace MasterPlexPlus_EX.EXPreferences
{
    /// <summary>
    /// Edits the EX preferences. OK stores them (the user's file and the plate's preference set)
    /// and raises CMGlobals.OnUpdatePrefs, so every open EX window reloads them; OnSet reports the
    /// outlier choice: true to mark the wells beyond the threshold, false to clear every outlier.
    /// </summary>
    public partial class EXPreferencesDlg : XtraForm
    {
        private static readonly string[] ThresholdValueNames = new string[] { "MFI", "Normalized MFI", "Fold Change" };
        private static readonly string[] ThresholdOperators = new string[] { "<", ">" };

        private EXPreferencesData m_prefs;

        /// <summary>
        /// true: mark outliers by threshold; false: clear every outlier flag.
        /// </summary>
        public event Set OnSet;

        /// <summary>
        /// set is the first state of "mark the wells beyond the threshold as outliers".
        /// </summary>
        public EXPreferencesDlg(EXPreferencesData prefs, bool set)
        {
            InitializeComponent();

            m_prefs = prefs;
            ShowPrefs();
            setOutliersChk.Checked = set;
        }

        /// <summary>
        /// Puts the preferences into the editors.
        /// </summary>
        private void ShowPrefs()
        {
            int format = formatCbx.Properties.Items.IndexOf(m_prefs.FormatStr);
            if (format < 0)
                format = formatCbx.Properties.Items.Add(m_prefs.FormatStr);
            formatCbx.SelectedIndex = format;

            splitColorEdit.Color = m_prefs.SplitColor;
            intensityCbx.SelectedIndex = m_prefs.NumIntensity == 2 ? 1 : 0;
            intensityOneEdit.Color = m_prefs.IntensityOne;
            intensityTwoEdit.Color = m_prefs.IntensityTwo;

            bkgCbx.SelectedIndex = Math.Max(0, Math.Min(bkgCbx.Properties.Items.Count - 1, (int)m_prefs.BkgType));
            showThreshChk.Checked = m_prefs.ShowBelowThresh;

            int type = threshTypeCbx.Properties.Items.IndexOf(m_prefs.ThreshType);
            threshTypeCbx.SelectedIndex = type < 0 ? 0 : type;
            FillOperators();
            int op = threshOpCbx.Properties.Items.IndexOf(m_prefs.ThreshOp);
            threshOpCbx.SelectedIndex = op < 0 ? 0 : op;
            threshValueSpin.Value = (decimal)m_prefs.ThreshValue;

            UpdateEnabled();
        }

        /// <summary>
        /// Takes the editors' values into the preferences.
        /// </summary>
        private void ApplyToPrefs()
        {
            m_prefs.FormatStr = formatCbx.Text;
            m_prefs.SplitColor = splitColorEdit.Color;
            m_prefs.NumIntensity = intensityCbx.SelectedIndex == 1 ? 2 : 1;
            m_prefs.IntensityOne = intensityOneEdit.Color;
            m_prefs.IntensityTwo = intensityTwoEdit.Color;

            m_prefs.BkgType = (BackgroundType)bkgCbx.SelectedIndex;
            m_prefs.ShowBelowThresh = showThreshChk.Checked;
            m_prefs.ThreshType = threshTypeCbx.Text;
            m_prefs.ThreshOp = threshOpCbx.Text;
            m_prefs.ThreshValue = (double)threshValueSpin.Value;
        }

        /// <summary>
        /// An error range is taken of a value; the other threshold types compare with an
        /// operator.
        /// </summary>
        private void FillOperators()
        {
            string current = threshOpCbx.Text;
            threshOpCbx.Properties.Items.Clear();
            threshOpCbx.Properties.Items.AddRange(threshTypeCbx.Text == "Error Range" ? ThresholdValueNames : ThresholdOperators);
            int index = threshOpCbx.Properties.Items.IndexOf(current);
            threshOpCbx.SelectedIndex = index < 0 ? 0 : index;
            threshOpLbl.Text = threshTypeCbx.Text == "Error Range" ? "Range of" : "Operator";
            threshValueLbl.Text = threshTypeCbx.Text == "Error Range" ? "Standard deviations" : "Value";
        }

        private void UpdateEnabled()
        {
            intensityTwoEdit.Enabled = intensityCbx.SelectedIndex == 1;
            threshTypeCbx.Enabled = showThreshChk.Checked;
            threshOpCbx.Enabled = showThreshChk.Checked;
            threshValueSpin.Enabled = showThreshChk.Checked;
        }

        private void intensityCbx_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateEnabled();
        }

        private void showThreshChk_CheckedChanged(object sender, EventArgs e)
        {
            UpdateEnabled();
        }

        private void threshTypeCbx_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillOperators();
        }

        /// <summary>
        /// Stores the preferences and tells every open window; then marks the outliers when that
        /// was asked for.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            ApplyToPrefs();
            m_prefs.SavePreferences();

            if (CMGlobals.OnUpdatePrefs != null)
                CMGlobals.OnUpdatePrefs();

            if (setOutliersChk.Checked && OnSet != null)
                OnSet(this, true);

            DialogResult = DialogResult.OK;
            Close();
        }

        private void clearOutliersBtn_Click(object sender, EventArgs e)
        {
            if (OnSet != null)
                OnSet(this, false);
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
