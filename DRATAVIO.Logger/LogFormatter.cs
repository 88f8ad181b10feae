using System;
using System.Diagnostics;

namespace DRATAVIO.Logger
{
	/// <summary>
	/// Log formatter: <see cref="LogEntry"/> objects are serialized to raw log messages applying a predefined set 
	/// of formatting rules.
	/// </summary>
	internal static class LogFormatter
	{
		/// <summary>
		/// The last field is ten-thousandths of a second, written after a colon instead of a dot.
		/// </summary>
		private const string TIMESTAMP_FORMAT = "yyyy/MM/dd HH:mm:ss:ffff";


		/// <summary>
		/// Formats the specified log entry: assembles all log entry data to a log raw log message.
		/// </summary>
		/// <remarks>
		/// This method formats log entries into the following scheme:
		/// <br>
		/// <c>[LOGLEVEL DATE-TIME] COMPONENT: Message [EXCEPTION_INFO]</c>
		/// </br>
		/// </remarks>
		/// <returns>The raw log message.</returns>
		/// <param name="entry">The log entry.</param>
		public static string Format(LogEntry entry)
		{
			// A null entry becomes an empty string instead of an exception.
			if (entry == null)
			{
				return String.Empty;
			}

            // E.g. "[INFO  2024/01/02 03:04:05:0600] UI:  Started " followed by a newline; note
            // the double space after the colon and the trailing space.
            return "[" + 
                    FormatLogLevel(entry.LogLevel) + 
                " " +
                    entry.TimeStamp.ToString(TIMESTAMP_FORMAT) + 
                "]" + 
                    " " + entry.Category.ToString("G").ToUpper() + ": " +
                    " " +
                    entry.Message + 
                    " " +
                Environment.NewLine +
                FormatException(entry.Exception);

        }


		/// <summary>
		/// Formats exception data.
		/// </summary>
		private static string FormatException(Exception ex)
		{
			if (ex == null)
			{
				return string.Empty;
			}

		    // Inner exceptions are added recursively, each with its own type, message and stack
		    // trace.
		    return Environment.NewLine +
                    "\tException (" + ex.GetType() + "): " + ex.Message + Environment.NewLine +
                    ex.StackTrace +
               FormatException(ex.InnerException) + Environment.NewLine;
		}

		private static string FormatLogLevel(LogLevel level)
		{
			switch (level)
			{
				case LogLevel.Trace:
					return "TRACE";
				case LogLevel.Debug:
					return "DEBUG";
				case LogLevel.Info:
					// INFO and WARN get a trailing space so that every level label is five
					// characters wide.
					return "INFO ";
				case LogLevel.Warning:
					return "WARN ";
				case LogLevel.Error:
					return "ERROR";
				case LogLevel.Fatal:
					return "FATAL";
				default:
					return string.Empty;
			}
		}
	}
}
