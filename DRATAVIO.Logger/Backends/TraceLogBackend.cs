using System;
using System.Diagnostics;
using System.Linq;

namespace DRATAVIO.Logger.Backends
{
	/// <summary>
	/// Log backend for writing log entries to the .NET trace system.
	/// </summary>
	/// <remarks>
	/// This implementation redirects every log entry to the .NET trace system using
	/// <see cref="System.Diagnostics.Trace.WriteLine(string)"/>.
	/// </remarks>
	public sealed class TraceLogBackend : AbstractLogBackend
	{
		/// <summary>
		/// Starts empty so that, while TRACELOG_DISABLED is set, the array is never null and its
		/// Length checks in WriteEntry still work.
		/// </summary>
		private readonly string[] _loggedLevels = new string[0];


		/// <summary>
		/// Initializes a new instance of the <see cref="TraceLogBackend"/> class.
		/// </summary>
		public TraceLogBackend()
		{
			if (!IsOpen)
			{
				return;
			}
			// A missing or empty variable leaves the list empty, so only Trace-level entries pass.
			string levels = Environment.GetEnvironmentVariable("TRACELOG_LEVELS");
			if (string.IsNullOrEmpty(levels))
			{
				return;
			}
			// Names are joined by '+', e.g. "info+Error" becomes {"INFO","ERROR"}; upper-casing
			// matches the upper-cased level names in WriteEntry.
			this._loggedLevels = levels.ToUpper().Split('+').Distinct().ToArray();
		}


		/// <summary>
		/// Gets a value indicating whether the backend is open: Checks, if the trace log backend is disabled by
		/// the disabled environment setting. Returns <c>false</c>, if the trace log backend is disabled; otherwise,
		/// <c>true</c>.
		/// </summary>
		/// <value>
		/// <c>true</c> if the backend is open; otherwise, <c>false</c>.
		/// </value>
		public override bool IsOpen
		{
			get
			{
				// Any value that is not empty disables the backend, "0" and "false" included. It
				// is read again on every call, so a change takes effect at once.
				return String.IsNullOrEmpty(Environment.GetEnvironmentVariable("TRACELOG_DISABLED"));
			}
		}


		/// <summary>
		/// Writes the log entry: every log entry is written to the .NET trace mechanism.
		/// </summary>
		public override void WriteEntry(LogEntry entry)
		{
			// Once the list is set, only the levels named in it pass.
			if (!this.IsOpen || 
				 (this._loggedLevels.Length > 0 && 
				  !this._loggedLevels.Contains(entry.LogLevel.ToString("G").ToUpper())))
			{
				return;
			}

			// With no list at all, only Trace-level entries are written.
			if (this._loggedLevels.Length == 0 && entry.LogLevel != LogLevel.Trace)
			{
				return;
			}

			// The category argument of Trace.WriteLine reads "LEVEL|CATEGORY", e.g.
			// "INFO|NETWORK"; the message goes out without LogFormatter's timestamp.
			Trace.WriteLine(entry.Message, string.Format("{0}|{1}", entry.LogLevel.ToString("G").ToUpper(), entry.Category.ToString("G").ToUpper()));
		}


		public override void Write(string raw)
		{
			if (!this.IsOpen)
			{
				return;
			}

			Trace.WriteLine(raw);
		}


		/// <summary>
		/// Every instance has the same hash code, so Log keeps at most one TraceLogBackend.
		/// </summary>
		public override int GetHashCode()
		{
			return typeof (TraceLogBackend).GetHashCode();
		}
	}
}
