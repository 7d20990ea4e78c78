/*
 * Holds one row of an operation permission grid: a level and an operation name fixed at
 * construction, plus Allow and SignatureRequired flags that can be changed afterward.
 */
namespace Part11
{
	/// <summary>
	/// Summary description for OperationGridRecord.
	/// </summary>
	internal class OperationGridRecord
	{
		/// <summary>
		/// Arguments are stored exactly as given, with no check for null or empty strings.
		/// </summary>
		public OperationGridRecord(string level, string name, bool bAllow, bool sigreqd)
		{
			m_Level = level;
			m_OperationName = name;
			m_Allow = bAllow;
			m_SigRequired = sigreqd;

		}

		public string Level
		{
			get { return m_Level; }
		}

		public string OperationName
		{
			get { return m_OperationName; }
		}

		public bool Allow
		{
			get { return m_Allow; }
			set	{ m_Allow = value; }
		}

		public bool SignatureRequired
		{
			get { return m_SigRequired; }
			set	{ m_SigRequired = value; }
		}

		private string m_Level;
		private string m_OperationName;
		private bool m_Allow;
		private bool m_SigRequired;
	}
}
