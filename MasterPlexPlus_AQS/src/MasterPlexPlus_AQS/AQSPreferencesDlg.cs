using MasterPlexPlus_AQ;

namespace MasterPlexPlus_AQS
{
	/// <summary>
	/// The preferences dialog of a plate window, with the data types of this product's threshold
	/// check (CheckWellThreshold), whose "Error Range" compares response or calculated values.
	/// </summary>
	public class AQSPreferencesDlg : AQPreferencesDlg
	{
		/// <summary>
		/// The outlier buttons: true flags the wells outside the threshold, false clears every
		/// outlier flag.
		/// </summary>
		public new event Set OnSet;

		/// <summary>
		/// ioSet true opens the dialog on the threshold page; false on the settings page.
		/// </summary>
		public AQSPreferencesDlg(AQPreferencesData prefs, bool ioSet)
			: base(prefs, ioSet, new string[] { AQSStrings.GetMFI(false), AQSStrings.Concentration, "Count", "Error Range" },
				new string[] { "Response Values", "Calculated Values" })
		{
			base.OnSet += (sender, set) => { if (OnSet != null) OnSet(sender, set); };
		}
	}
}
