using System.Diagnostics;
using DRATAVIO.Logger.Extensions;

namespace DRATAVIO.Logger.Backends
{
	/// <summary>
	/// Log backend for writing log entries as assertions to debug output.
	/// </summary>
	/// <remarks>
	/// Debug assertions exist only in builds that define DEBUG; in other builds the backend reports
	/// itself as closed and does not write any output.
	/// </remarks>
	public class DebugAssertLogBackend : AbstractLogBackend
	{
		/// <summary>
		/// Controls, which log levels are forwarded as assertions.
		/// </summary>
		public LogLevelFlag AssertLogLevels
		{
			get;
			set;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="DebugAssertLogBackend"/> class.
		/// </summary>
		/// <remarks>
		/// By default, only fatal errors are submitted as assertions.
		/// </remarks>
		public DebugAssertLogBackend()
		{
			// LogLevelFlag is a bit mask, so further levels can be combined with this one, e.g.
			// Fatal | Error.
			AssertLogLevels = LogLevelFlag.Fatal;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="DebugAssertLogBackend"/> class.
		/// </summary>
		/// <remarks>
		/// The specified log levels are submitted as assertions.
		/// </remarks>
		public DebugAssertLogBackend(LogLevelFlag assertLogLevels)
		{
			AssertLogLevels = assertLogLevels;
		}


		/// <summary>
		/// Gets a value indicating whether the backend is open: <c>true</c> where the build defines DEBUG.
		/// </summary>
		/// <value>
		/// <c>true</c> if the backend is open; otherwise, <c>false</c>.
		/// </value>
		public override bool IsOpen
		{
#if DEBUG
			get { return true; }
#else
			get { return false; }
#endif
		}


		/// <summary>
		/// This method does nothing. Reimplementing the AbstractlogBackend's WriteEntry()-method instead.
		/// </summary>
		public override void Write(string raw)
		{
			
		}


		/// <summary>
		/// Writes the log entry: log it as an assertion.
		/// </summary>
		[DebuggerStepThrough]
		public override void WriteEntry(LogEntry entry)
		{
			if (IsOpen && (AssertLogLevels & entry.LogLevel.AsFlag()) != LogLevelFlag.Void)
			{
				Debug.Fail(LogFormatter.Format(entry));
			}
		}


		/// <summary>
		/// Every instance has the same hash code, so Log keeps at most one DebugAssertLogBackend.
		/// </summary>
		public override int GetHashCode()
		{
			return typeof (DebugAssertLogBackend).GetHashCode();
		}
	}
}
