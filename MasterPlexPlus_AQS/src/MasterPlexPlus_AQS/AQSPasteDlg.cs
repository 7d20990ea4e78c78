/*
 * Asks which kind of data to paste: all four buttons share one click handler that stores the
 * clicked button's Tag as PasteType and closes with OK.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraNavBar;
using DevExpress.XtraTreeList.Nodes;
using FactoryProduct.FenleLinData;
using MasterPlexPlus_UIControls;

namespace MasterPlexPlus_AQS
{
	public partial class AQSPasteDlg : DevExpress.XtraEditors.XtraForm
	{
		/// <summary>
		/// Stays "sample" if the dialog closes without a button click.
		/// </summary>
		string m_PasteType = "sample";
		FenleLinPlateType m_platetype;

		#region "Constructors"
		public AQSPasteDlg()
		{
			InitializeComponent();
		}
		#endregion

		#region "Buttons"
		private void bnPasteSampleName_Click(object sender, EventArgs e)
		{
			m_PasteType = ((SimpleButton)sender).Tag.ToString();
			this.DialogResult = DialogResult.OK;
		}

		private void AQSPasteDlg_Load(object sender, EventArgs e)
		{
			// PlateType must be set before showing, since it enables the response-values button
			// only for raw-data plates.
			bnPasteRawValues.Enabled = PlateType == FenleLinPlateType.RawData;
		}
		#endregion

		#region "Properties"
		public FenleLinPlateType PlateType
		{
			private get { return m_platetype; }
			set { m_platetype = value; }
		}

		public string PasteType
		{
			get { return m_PasteType; }
		}
		#endregion
	}
}
