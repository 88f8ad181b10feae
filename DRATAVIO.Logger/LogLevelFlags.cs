using System;

namespace DRATAVIO.Logger
{
	/// <summary>
	/// Available log channels used by this logging helper.
	/// </summary>
	internal enum LogCategories
	{
		/// <summary>
		/// Logging for the log backends.
		/// </summary>
		Log
	}


	/// <summary>
	/// Valid log-levels for the logging helper class <see cref="Log"/>.
	/// </summary>
	public enum LogLevel
	{
		/// <summary>
		/// Trace-level logging events.
		/// </summary>
		Trace = 0,

		/// <summary>
		/// Debugging log entries.
		/// </summary>
		Debug = 1,

		/// <summary>
		/// Informational log entries.
		/// </summary>
		Info = 2,

		/// <summary>
		/// Warnings.
		/// </summary>
		Warning = 3,

		/// <summary>
		/// Errors.
		/// </summary>
		Error = 4,

		/// <summary>
		/// Fatal errors.
		/// </summary>
		Fatal = 5
	}


	/// <summary>
	/// Flags used to mask the available log levels.
	/// </summary>
	[Flags]
	public enum LogLevelFlag
	{
		/// <summary>
		/// Flag for no valid log level.
		/// </summary>
		Void = 0,

		/// <summary>
		/// Trace-level logging events.
		/// </summary>
		Trace = 1,

		/// <summary>
		/// Debugging log entries.
		/// </summary>
		Debug = 2,

		/// <summary>
		/// Informational log entries.
		/// </summary>
		Info = 4,

		/// <summary>
		/// Warnings.
		/// </summary>
		Warning = 8,

		/// <summary>
		/// Errors.
		/// </summary>
		Error = 16,

		/// <summary>
		/// Fatal errors.
		/// </summary>
		Fatal = 32
	}
}
