using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using DRATAVIO.Logger.Backends;

namespace DRATAVIO.Logger
{
	/// <summary>
	/// Provides logging services. This class is thread-safe providing synchronized access to the log backends internally.
	/// </summary>
	/// <remarks>
	/// <para>This logging mechanism uses log-entries for capturing logging data and log-backends for distributing
	/// this logging information to its detinations.<br/>
	/// The distribution of entries to the log backends can be controlled by several different means: In the code using
	/// the logging functionalitiy, log categories can be used to gropu logging entries e.g. by active software components.
	/// In the consuming code, at runtime, environment variables can be used to filter out certain log categories of the log
	/// entries that go to the log backends. The log backends, which are used to distribute log entries to different target,
	/// a message console window, a log file or a database, can optionally filter out certain log categories. The final attempt
	/// to suppress unwanted log entries can be found in specifying the minimal log level. Only log entries, which are reported
	/// above a specific log level will make it to the log backends, others will filtered out immediately by the logging
	/// interface implementation itself.</para>
	/// <para>Here's a small example:
	/// <code>
	/// // setting the minimal log level:
	/// Log.MinimalLogLevel = LogLevel.Info;
	/// 
	/// // writing a log entry if the minimal log level <c>INFO</c> is observed:
	/// Log.Info(LogChannel.Common, "Opened channel {0} LOG, waiting {1} Core seconds!", channel.Type, core.Speed);
	/// </code>
	/// </para>
	/// <para>
	/// This log implementation provides different logging methods for each different log level. Here they are in ascending order:
	/// <list type="number">
	/// <item><term><see cref="Log.Trace()"/></term></item>
	/// <item><term><see cref="Log.Debug(Enum, string, Object[])"/></term></item>
	/// <item><term><see cref="Log.Info(Enum, string, Object[])"/></term></item>
	/// <item><term><see cref="Log.Warn(Enum, string, Object[])"/></term></item>
	/// <item><term><see cref="Log.Error(Enum, string, Object[])"/></term></item>
	/// <item><term><see cref="Log.Fatal(Enum, string, Object[])"/></term></item>
	/// </list>
	/// </para>
	/// <para>
	/// This log implementation uses certain environment variables for controlling the logging behaviour.
	/// <list type="table">
	/// <listheader>
	/// <term>Environment variable</term>
	/// <description>Description</description>
	/// </listheader>
	/// <item>
	/// <term><c>LOGCATEGORIES</c></term>
	/// <description>Semicolon-separated list of log categories: either list those categories that
	/// should be reported or prepend a minus sign to categories you'd like to suppress!</description>
	/// </item>
	/// <item>
	/// <term><c>TRACELOG_DISABLED</c></term>
	/// <description>The existence of this environment variable will cause the <see cref="TraceLogBackend"/> to
	/// be disabled; its <see cref="ILogBackend.IsOpen"/> property will return <c>false</c> then.</description>
	/// </item>
	/// <item>
	/// <term><c>TRACELOG_LEVELS</c></term>
	/// <description>Specifies, which log-levels are to be reported via the <see cref="TraceLogBackend"/>. If
	/// this environment variable is not set, only events of log-level TRACE are reported.</description>
	/// </item>
	/// </list> 
	/// </para>	
	/// </remarks>
	public static class Log
	{
		/// <summary>
		/// Also serves as the lock object for adding, removing and iterating backends.
		/// </summary>
		private static readonly List<ILogBackend> _logBackends = new List<ILogBackend>();
		private static readonly HashSet<string> _allowedCategories = new HashSet<string>();
		private static readonly HashSet<string> _ignoredCategories = new HashSet<string>();
		private static bool _logAllCategories;
		private static bool _logNoCategories;
		/// <summary>
		/// Entries below Info are dropped by default until MinimalLogLevel is lowered.
		/// </summary>
		private static LogLevel _minimalLogLevel = LogLevel.Info;

		/// <summary>
		/// Gets a readonly list of local log backends. This list can be accessed directly, it is not being copied on each access.
		/// </summary>
		public static readonly ReadOnlyCollection<ILogBackend> LogBackends =
			new ReadOnlyCollection<ILogBackend>(_logBackends);

		/// <summary>
		/// Gets or sets the minimal log level. This value controls, which log-entries are to be captured
		/// by the logging implementation.
		/// </summary>
		/// <value>The minimal log level.</value>
		public static LogLevel MinimalLogLevel
		{
			get { return _minimalLogLevel; }
			set
			{
				// Rejects casts of undefined numbers, since the level methods compare levels by
				// their numeric order.
				if (!Enum.IsDefined(typeof (LogLevel), value))
				{
					throw new ArgumentOutOfRangeException("value");
				}

				_minimalLogLevel = value;
			}
		}


		/// <summary>
		/// The environment is read once, when the class is first used; later changes to
		/// LOGCATEGORIES have no effect.
		/// </summary>
		static Log()
		{
			ReadEnvironmentSettings();
		}


		/// <summary>
		/// Adds a log backend to the logging helper.
		/// </summary>
		/// <remarks>
		/// Log backends can be added at any time, no matter whether or not your application already
		/// contains log entries. Duplicated log bckends are being recognized thus adding a log backend
		/// twice does not add it twice to the list.
		/// </remarks>
		/// <param name="backend">The backend.</param>
		/// <exception cref="System.ArgumentNullException">
		/// Thrown, if an empty log backend reference has been passed as a parameter to the method.
		/// </exception>
		public static void AddBackend(ILogBackend backend)
		{
			if (backend == null)
			{
				throw new ArgumentNullException("backend");
			}

			lock (_logBackends)
			{
				// Contains uses the backend's Equals, which for AbstractLogBackend compares hash
				// codes.
				if (!_logBackends.Contains(backend))
				{
					_logBackends.Add(backend);
				}
			}
		}


		/// <summary>
		/// Removes a log backend from the logging helper.
		/// </summary>
		/// <remarks>
		/// Log backends can be removed at any time, no matter whether or not your application already
		/// contains log entries.
		/// </remarks>
		/// <param name="backend">The backend.</param>
		/// <exception cref="System.ArgumentNullException">
		/// Thrown, if an empty log backend reference has been passed as a parameter to the method.
		/// </exception>
		public static void RemoveBackend(ILogBackend backend)
		{
			if (backend == null)
			{
				throw new ArgumentNullException("backend");
			}

			lock (_logBackends)
			{
				_logBackends.Remove(backend);
			}
		}


		/// <summary>
		/// Ignores a certain log category. Even if there's a log category white list,
		/// log entries of a certain category are ignored.
		/// </summary>
		/// <remarks>
		/// This is an additional filter to limit the logging output. Normally there are
		/// two ways to limit logging, either log all entries or do not log entries of a
		/// certain category. By ignoring a category, log entries of a certain category can be
		/// suppressed similar to black-listing a log category.
		/// 
		/// To clear the ignored categories blacklist, all ignored categories have to be
		/// explicitly unignored. See method <see cref="UnignoreCategory(Enum)"/>.
		/// </remarks>
		/// <param name="category">The log category, which log entries are to be ignored.</param>
		public static void IgnoreCategory(Enum category)
		{
			// Names are stored upper-cased, so they match IsCategoryAllowed's lookup of
			// ToString("G").ToUpper().
			lock (_ignoredCategories)
			{
				string categoryString = category.ToString("G").ToUpper();
				if (!_ignoredCategories.Contains(categoryString))
				{
					_ignoredCategories.Add(categoryString);
				}
			}
		}


		/// <summary>
		/// Restores a log category making log entries of a certain category to be logged again.
		/// </summary>
		/// <param name="category">The former ignored log category, which is to be restored:
		/// its logging will be enabled again.</param>
		public static void UnignoreCategory(Enum category)
		{
			lock(_ignoredCategories)
			{
				string categoryString = category.ToString("G").ToUpper();
				if (_ignoredCategories.Contains(categoryString))
				{
					_ignoredCategories.Remove(categoryString);
				}
			}
		}

		/// <summary>
		/// Writes a log entry.
		/// </summary>
		/// <remarks>
		/// The method is private, because all other log methods delegate
		/// to this single method must be public.
		/// </remarks>
		[DebuggerStepThrough]
		private static void WriteLog(LogLevel level)
		{
			// The parameterless trace entry is logged under the internal Log category with an
			// empty message.
			WriteLog(level, LogCategories.Log, null, null, null);
		}


		/// <summary>
		/// Writes a log entry.
		/// </summary>
		/// <remarks>
		/// The method is private, because all other log methods delegate
		/// to this single method must be public.
		/// </remarks>
		[DebuggerStepThrough]
		private static void WriteLog(LogLevel level, Enum category, string message, Object[] args, Exception ex)
		{
			// Category filtering comes first, so a filtered entry never triggers the default
			// console backend.
			if (!IsCategoryAllowed(category))
			{
				return;
			}
			
			// Checked again under the lock so two threads cannot both add a console backend;
			// AddBackend takes the same lock again, which the Monitor allows.
			if (_logBackends.Count == 0)
			{
				lock (_logBackends)
				{
					if (_logBackends.Count == 0)
					{
						AddBackend(new ConsoleLogBackend());
					}
				}
			}

			LogEntry entry = new LogEntry
			                 {
			                 	Exception = ex,
			                 	LogLevel = level,
			                 	TimeStamp = DateTime.Now,
			                 	Category = category
			                 };

			if (message != null)
			{
				// Without args the message is not passed to string.Format, so literal braces in it
				// need no escaping.
				if (args == null || args.Length == 0)
				{
					entry.Message = message;
				}
				else
				{
					// A format string whose placeholders do not match args throws FormatException
					// to the caller.
					entry.Message = string.Format(message, args);
				}
			}
			else
			{
				entry.Message = String.Empty;
			}

			// Doing looking as remove or add log backends should not invalidate 
			// the implicit iteration of the log backends
			lock (_logBackends)
			{
				// Every backend is opened and closed around each entry; Close in finally runs even
				// when WriteEntry throws, and that exception then ends the loop for the remaining
				// backends.
				foreach (ILogBackend backend in _logBackends)
				{
					try
					{
						backend.Open();
						backend.WriteEntry(entry);
					}
					finally
					{
						backend.Close();
					}
				}
			}
		}

		private static void ReadEnvironmentSettings()
		{
			string settings = Environment.GetEnvironmentVariable("LOGCATEGORIES");

			if (!string.IsNullOrEmpty(settings))
			{
				// E.g. "-NET;UI" ignores NET, allows UI and, as the later item, leaves
				// _logAllCategories false, so only UI is logged.
				// Empty items, e.g. after a trailing semicolon, name no category and are skipped.
				string[] categories = settings.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
				foreach (string category in categories)
				{
					string categoryName = category.ToUpper();
					if (categoryName.Equals("ALL"))
					{
						_logAllCategories = true;
					}
					else if (categoryName.Equals("NONE"))
					{
						_logNoCategories = true;
					}
					else
					{
						// A leading minus ignores the category and switches to logging all other
						// categories, unless a later plain item switches back.
						if (category.StartsWith("-"))
						{
							categoryName = categoryName.Substring(1);
							if (!_ignoredCategories.Contains(categoryName))
							{
								_ignoredCategories.Add(categoryName);
							}
							_logAllCategories = true;
						}
						else
						{
							categoryName = categoryName.StartsWith("+") ? categoryName.Substring(1) : categoryName;
							if (!_allowedCategories.Contains(categoryName))
							{
								_allowedCategories.Add(categoryName);
							}
							_logAllCategories = false;
						}
					}
				}
			}
			else
			{
				// With no variable set, every category is logged.
				_logAllCategories = true;
			}
		}


		private static bool IsCategoryAllowed(Enum category)
		{
			// NONE wins over every other setting in the list.
			if (_logNoCategories)
			{
				return false;
			}
			string categoryString = category.ToString("G").ToUpper();
			// IgnoreCategory and UnignoreCategory change the ignore list under this lock.
			lock (_ignoredCategories)
			{
				if (_logAllCategories)
				{
					// The ignore list also applies when everything else is logged.
					return _ignoredCategories.Count == 0 || !_ignoredCategories.Contains(categoryString);
				}
				else
				{
					return _allowedCategories.Contains(categoryString) && 
						(_ignoredCategories.Count == 0 || !_ignoredCategories.Contains(categoryString));
				}
			}
		}


		/// <summary>
		/// Writes an entry with log level <see cref="LogLevel.Trace"/>.
		/// </summary>
		[DebuggerStepThrough]
		public static void Trace()
		{
			// Levels are compared by their numeric values, Trace = 0 up to Fatal = 5.
			if (MinimalLogLevel <= LogLevel.Trace)
			{
				WriteLog(LogLevel.Trace);
			}
		}


		/// <summary>
		/// Writes an entry with log level <see cref="LogLevel.Trace"/> if the specified
		/// condition is <c>true</c>.
		/// </summary>
		[DebuggerStepThrough]
		public static void TraceIf(bool condition)
		{
			if (condition && MinimalLogLevel <= LogLevel.Trace)
			{
				WriteLog(LogLevel.Trace);
			}
		}


		/// <summary>
		/// Writes an entry with log level <see cref="LogLevel.Trace"/> and the specified log category,
		/// message and message parameters.
		/// </summary>
		public static void Trace(Enum category, string message, params object[] args)
		{
			if (MinimalLogLevel <= LogLevel.Trace)
			{
				WriteLog(LogLevel.Trace, category, message, args, null);
			}
		}


		/// <summary>
		/// Writes an entry with log level <see cref="LogLevel.Trace"/> and the specified log category,
		/// message and message parameters if the specified condition evaluates to <c>true</c>.
		/// </summary>
		public static void TraceIf(bool condition, Enum category, string message, params object[] args)
		{
			if (condition && MinimalLogLevel <= LogLevel.Trace)
			{
				WriteLog(LogLevel.Trace, category, message, args, null);
			}
		}


		/// <summary>
		/// Writes an entry with log level <see cref="LogLevel.Debug"/>, the specified log category,
		/// message and message parameters.
		/// </summary>
		public static void Debug(Enum category, string message, params object[] args)
		{
			if (MinimalLogLevel <= LogLevel.Debug)
			{
				WriteLog(LogLevel.Debug, category, message, args, null);
			}
		}


		/// <summary>
		/// Writes an entry with log level <see cref="LogLevel.Info"/>, the specified log category,
		/// message and message parameters.
		/// </summary>
		// ReSharper disable InconsistentNaming
		public static void Info(Enum category, string message, params object[] args)
		{
			if (MinimalLogLevel <= LogLevel.Info)
			{
				WriteLog(LogLevel.Info, category, message, args, null);
			}
		}
        // ReSharper restore InconsistentNaming


		/// <summary>
		/// Writes an entry with log level <see cref="LogLevel.Warning"/>, the specified log category,
		/// message and message parameters.
		/// </summary>
		// ReSharper disable InconsistentNaming
		public static void Warn(Enum category, string message, params object[] args)
		{
			if (MinimalLogLevel <= LogLevel.Warning)
			{
				WriteLog(LogLevel.Warning, category, message, args, null);
			}
		}
        // ReSharper restore InconsistentNaming
        

        /// <summary>
		/// Writes an entry with log level <see cref="LogLevel.Warning"/>, the specified log category,
		/// message and message parameters.
		/// </summary>
		// ReSharper disable InconsistentNaming
		public static void Warn(Exception ex, Enum category, string message, params object[] args)
		{
			if (MinimalLogLevel <= LogLevel.Warning)
			{
				WriteLog(LogLevel.Warning, category, message, args, ex);
			}
		}
        // ReSharper restore InconsistentNaming


		/// <summary>
		/// Writes an entry with log level <see cref="LogLevel.Error"/>, the specified log category,
		/// message and message parameters.
		/// </summary>
		public static void Error(Enum category, string message, params object[] args)
		{
			if (MinimalLogLevel <= LogLevel.Error)
			{
				WriteLog(LogLevel.Error, category, message, args, null);
			}
		}


		/// <summary>
		/// Writes an entry with log level <see cref="LogLevel.Error"/>, the specified log category,
		/// message and message parameters.
		/// </summary>
		public static void Error(Exception ex, Enum category, string message, params object[] args)
		{
			if (MinimalLogLevel <= LogLevel.Error)
			{
				WriteLog(LogLevel.Error, category, message, args, ex);
			}
		}


		/// <summary>
		/// Writes an entry with log level <see cref="LogLevel.Fatal"/>, the specified log category,
		/// message and message parameters.
		/// </summary>
		public static void Fatal(Enum category, string message, params object[] args)
		{
			if (MinimalLogLevel <= LogLevel.Fatal)
			{
				WriteLog(LogLevel.Fatal, category, message, args, null);
			}
		}


		/// <summary>
		/// Writes an entry with log level <see cref="LogLevel.Fatal"/>, the specified log category,
		/// message and message parameters.
		/// </summary>
		public static void Fatal(Exception ex, Enum category, string message, params object[] args)
		{
			if (MinimalLogLevel <= LogLevel.Fatal)
			{
				WriteLog(LogLevel.Fatal, category, message, args, ex);
			}
		}
	}
}
