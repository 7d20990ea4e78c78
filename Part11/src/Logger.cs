/*
 * Writes audit records through one log4net logger as single comma-separated lines. Each public
 * method passes the record on only when the plugin's shared m_enabled flag is set and log4net has
 * that level enabled, so no text is built otherwise. GetString does the flattening for all five
 * levels.
 */
using System.Reflection;

using log4net;
using log4net.Appender;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace Part11
{
	/// <summary>
	/// Summary description for Logger.
	/// </summary>
	internal class Logger
	{
		#region log methods

		public static void LogDebug(Part11.Log.LogRecord record)
		{
			if (Part11Plugin.m_enabled && log.IsDebugEnabled)
			{
				log.Debug(GetString(record));
			}
		}

		public static void LogInfo(Part11.Log.LogRecord record)
		{
			if (Part11Plugin.m_enabled && log.IsInfoEnabled)
			{
				log.Info(GetString(record));
			}
		}

		public static void LogWarn(Part11.Log.LogRecord record)
		{
			if (Part11Plugin.m_enabled && log.IsWarnEnabled)
			{
				log.Warn(GetString(record));
			}
		}

		public static void LogError(Part11.Log.LogRecord record)
		{
			if (Part11Plugin.m_enabled && log.IsErrorEnabled)
			{
				log.Error(GetString(record));
			}
		}

		public static void LogFatal(Part11.Log.LogRecord record)
		{
			if (Part11Plugin.m_enabled && log.IsFatalEnabled)
			{
				log.Fatal(GetString(record));
			}
		}

		#endregion log methods

		#region private and protected members

		private static string GetString(Part11.Log.LogRecord record)
		{
			char cr = (char) 0x0d;
			char lf = (char) 0x0a;

			string comment = record.Comment;
			// CR and LF in the comment become literal backslash-letter text (each verbatim string
			// holds two backslashes), so a multi-line comment still makes one log line; the other
			// fields are appended unchanged.
			comment = comment.Replace(cr.ToString(), @"\\r");
			comment = comment.Replace(lf.ToString(), @"\\n");
			
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// Fields follow a fixed order, UserID first and the escaped comment last, giving seven
			// comma-separated values.
			sb.Append(record.UserID);
			sb.Append("," + record.Message);
			sb.Append("," + record.Application);
			sb.Append("," + record.FileName);
			sb.Append("," + record.RawFileName);
			sb.Append("," + record.Signed.ToString());
			sb.Append("," + comment);
			return sb.ToString();
		}

		private static readonly  log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		#endregion private and protected members

	
	}
}
