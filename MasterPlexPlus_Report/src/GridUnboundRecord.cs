/*
 * Holds four strings for one record: a name, notes, a date-time kept as text and a file name, all
 * set by the constructor.
 */
using System;
namespace MasterPlexPlus_Report
{
	public class GridUnboundRecord
	{
		private string m_templateName;
		private string m_templateNotes;
		private string m_dateTime;
		private string m_fileName;
		public GridUnboundRecord( string name, string notes, string dateTime, string fileName )
		{
			m_templateName = name;
			m_templateNotes = notes;
			m_dateTime = dateTime;
			m_fileName = fileName;
		}

		public string Name
		{
			set { m_templateName = value; }
			get { return m_templateName; }
		}

		public string Notes
		{
			set { m_templateNotes = value; }
			get { return m_templateNotes; }
		}

		public string DateTime
		{
			set { m_dateTime = value; }
			get { return m_dateTime; }
		}

		/// <summary>
		/// Has no setter, so the file name stays fixed once the record is built.
		/// </summary>
		public string FileName
		{
			get { return m_fileName; }
		}
	}
}
