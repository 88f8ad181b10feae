/*
 * Tests the static Log class, whose backends, minimal level and ignored categories are shared by
 * every test; test parallelization is therefore disabled for the assembly. Each test's constructor
 * clears the backends and installs a MemoryBackend at Trace level, and Dispose clears them again.
 * MemoryBackend records entries and formatted text, and MemoryListener records what Trace and the
 * debug assertions write. CategoryProbe logs from a separate AppDomain so that LOGCATEGORIES is
 * read there afresh.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using DRATAVIO.Logger;
using DRATAVIO.Logger.Backends;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Categories under test; their names appear upper-cased in the formatted lines, as STORAGE or
	/// DISPLAY.
	/// </summary>
	internal enum Area
	{
		Network,
		Storage,
		Display
	}


	/// <summary>
	/// Keeps the entries and the formatted text that Log hands to it.
	/// </summary>
	internal class MemoryBackend : AbstractLogBackend
	{
		/// <summary>
		/// Entries in the order Log handed them over, while Text concatenates every piece of
		/// formatted output.
		/// </summary>
		public readonly List<LogEntry> Entries = new List<LogEntry>();
		public string Text = "";

		public override bool IsOpen
		{
			get { return true; }
		}

		public override void Write(string raw)
		{
			this.Text += raw;
		}

		/// <summary>
		/// The base class then formats the entry into the text that reaches Write, which the
		/// formatting tests read from Text.
		/// </summary>
		public override void WriteEntry(LogEntry entry)
		{
			this.Entries.Add(entry);
			base.WriteEntry(entry);
		}

		/// <summary>
		/// Identity hash code, so every MemoryBackend is distinct; Log adds backends with equal
		/// hash codes only once, as BackendsWithTheSameHashCodeAreAddedOnce shows.
		/// </summary>
		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}
	}


	/// <summary>
	/// Keeps what the trace and the debug assertions write.
	/// </summary>
	internal class MemoryListener : TraceListener
	{
		public readonly List<string> Lines = new List<string>();

		public override void Write(string message)
		{
			this.Lines.Add(message);
		}

		public override void WriteLine(string message)
		{
			this.Lines.Add(message);
		}

		/// <summary>
		/// The "FAIL " prefix tells assertion failures apart from ordinary trace lines.
		/// </summary>
		public override void Fail(string message)
		{
			this.Lines.Add("FAIL " + message);
		}
	}


	/// <summary>
	/// Logs one entry in each category in a fresh AppDomain, where Log reads LOGCATEGORIES anew.
	/// </summary>
	public class CategoryProbe : MarshalByRefObject
	{
		/// <summary>
		/// Runs inside the new domain, so its Log starts from that domain's own static state; it
		/// returns the logged categories comma-joined in enum order, for example "Network,Display".
		/// </summary>
		public string Run()
		{
			var memory = new MemoryBackend();
			Log.AddBackend(memory);
			foreach (Area area in Enum.GetValues(typeof (Area)))
			{
				Log.Info(area, "entry");
			}
			return string.Join(",", memory.Entries.Select(e => e.Category.ToString()));
		}
	}


	public class LogTests : IDisposable
	{
		private readonly MemoryBackend _memory = new MemoryBackend();

		/// <summary>
		/// The list is copied with ToList before removing, so the loop does not enumerate a
		/// collection it changes.
		/// </summary>
		public LogTests()
		{
			foreach (ILogBackend backend in Log.LogBackends.ToList())
			{
				Log.RemoveBackend(backend);
			}
			Log.AddBackend(this._memory);
			Log.MinimalLogLevel = LogLevel.Trace;
		}

		public void Dispose()
		{
			foreach (ILogBackend backend in Log.LogBackends.ToList())
			{
				Log.RemoveBackend(backend);
			}
			// Leaves the shared Log with no backends and level Info for whichever test runs next.
			Log.MinimalLogLevel = LogLevel.Info;
		}

		private string[] Levels()
		{
			return this._memory.Entries.Select(e => e.LogLevel.ToString()).ToArray();
		}

		[Fact]
		public void EachLevelIsLoggedWithArgumentsAndExceptions()
		{
			var ex = new InvalidOperationException("outer", new TimeoutException("inner"));
			// A call with no arguments still logs a Trace entry with an empty message, the first
			// expected item below.
			Log.Trace();
			Log.Trace(Area.Network, "t{0}", 1);
			Log.Debug(Area.Network, "d{0}", 2);
			Log.Info(Area.Network, "i{0}", 3);
			Log.Warn(Area.Network, "w{0}", 4);
			Log.Warn(ex, Area.Network, "w{0}", 5);
			Log.Error(Area.Network, "e{0}", 6);
			Log.Error(ex, Area.Network, "e{0}", 7);
			Log.Fatal(Area.Network, "f{0}", 8);
			Log.Fatal(ex, Area.Network, "f{0}", 9);

			// The Warn calls produce LogLevel.Warning.
			Assert.Equal(new[] { "Trace", "Trace", "Debug", "Info", "Warning", "Warning", "Error", "Error", "Fatal", "Fatal" }, this.Levels());
			Assert.Equal(new[] { "", "t1", "d2", "i3", "w4", "w5", "e6", "e7", "f8", "f9" }, this._memory.Entries.Select(e => e.Message));
			// Entry 9 is the last Fatal call, which keeps the very exception instance passed in.
			Assert.Same(ex, this._memory.Entries[9].Exception);
			Assert.Null(this._memory.Entries[8].Exception);
			// A message without arguments is not formatted.
			Log.Info(Area.Network, "{braces}");
			Assert.Equal("{braces}", this._memory.Entries.Last().Message);
		}

		[Fact]
		public void FormattedLineCarriesTheExceptionAndItsInnerException()
		{
			Log.Error(new InvalidOperationException("outer", new TimeoutException("inner")), Area.Storage, "Lost {0}", "disk");

			string[] lines = this._memory.Text.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
			// The line holds the upper-case level, a timestamp, the upper-cased category, two
			// spaces and the message with a trailing space; each exception in the inner chain
			// follows on its own tab-indented line with its type's full name.
			Assert.Matches(@"^\[ERROR \d{4}/\d\d/\d\d \d\d:\d\d:\d\d:\d{4}\] STORAGE:  Lost disk $", lines[0]);
			Assert.Equal("\tException (System.InvalidOperationException): outer", lines[1]);
			Assert.Equal("\tException (System.TimeoutException): inner", lines[2]);
		}

		[Fact]
		public void MinimalLogLevelDropsLowerLevelsAndRejectsUndefinedOnes()
		{
			// Warning drops Trace, Debug and Info.
			Log.MinimalLogLevel = LogLevel.Warning;
			Log.Trace();
			Log.Debug(Area.Network, "d");
			Log.Info(Area.Network, "i");
			Log.Warn(Area.Network, "w");
			Log.Error(Area.Network, "e");
			Log.Fatal(Area.Network, "f");

			Assert.Equal(new[] { "Warning", "Error", "Fatal" }, this.Levels());
			// An undefined level value is rejected and the previous level stays in force.
			Assert.Throws<ArgumentOutOfRangeException>(() => Log.MinimalLogLevel = (LogLevel) 6);
			Assert.Equal(LogLevel.Warning, Log.MinimalLogLevel);
		}

		[Fact]
		public void IgnoredCategoryIsDroppedUntilUnignored()
		{
			// Ignoring affects only Storage; Network keeps logging meanwhile.
			Log.IgnoreCategory(Area.Storage);
			Log.Info(Area.Storage, "dropped");
			Log.Info(Area.Network, "kept");
			Log.UnignoreCategory(Area.Storage);
			Log.Info(Area.Storage, "kept again");

			Assert.Equal(new[] { "kept", "kept again" }, this._memory.Entries.Select(e => e.Message));
		}

		/// <summary>
		/// The cases show the asserted rules: names match without regard to case, ALL and NONE
		/// select every or no category, and -Storage logs Network and Display while
		/// -Storage;Display logs only Display.
		/// </summary>
		[Theory]
		[InlineData("ALL", "Network,Storage,Display")]
		[InlineData("none", "")]
		[InlineData("storage", "Storage")]
		[InlineData("+Storage;Display", "Storage,Display")]
		[InlineData("-Storage", "Network,Display")]
		[InlineData("-Storage;Display", "Display")]
		[InlineData("-Storage;", "Network,Display")]
		[InlineData("ALL;NONE", "")]
		public void LogCategoriesVariableSelectsTheCategories(string setting, string logged)
		{
			// Set before the domain is created, because only a fresh domain's Log reads the
			// variable; this domain's Log has already been set up.
			Environment.SetEnvironmentVariable("LOGCATEGORIES", setting);
			// The same setup information lets the new domain load this test assembly and the
			// logger.
			AppDomain domain = AppDomain.CreateDomain(setting, null, AppDomain.CurrentDomain.SetupInformation);
			try
			{
				var probe = (CategoryProbe) domain.CreateInstanceAndUnwrap(typeof (CategoryProbe).Assembly.FullName, typeof (CategoryProbe).FullName);
				Assert.Equal(logged, probe.Run());
			}
			finally
			{
				// Unloading the domain and clearing the variable in finally keeps the setting out
				// of later tests.
				AppDomain.Unload(domain);
				Environment.SetEnvironmentVariable("LOGCATEGORIES", null);
			}
		}

		[Fact]
		public void BackendsWithTheSameHashCodeAreAddedOnce()
		{
			string path = Path.GetTempFileName();
			Log.AddBackend(new FileLogBackend(path));
			Log.AddBackend(new FileLogBackend(path));
			Log.AddBackend(new AppendingFileLogBackend(path, "Network"));
			Log.AddBackend(new AppendingFileLogBackend(path, "Network"));
			Log.AddBackend(new AppendingFileLogBackend(path, "Storage"));
			Log.AddBackend(new TraceLogBackend());
			Log.AddBackend(new TraceLogBackend());
			Log.AddBackend(new DebugAssertLogBackend());
			Log.AddBackend(new DebugAssertLogBackend(LogLevelFlag.Error));

			// Counting the memory backend from the constructor, the nine additions leave six
			// backends.
			Assert.Equal(6, Log.LogBackends.Count);
			// A new instance equal to the Storage backend removes the one already added, so
			// removal also matches by hash code.
			Log.RemoveBackend(new AppendingFileLogBackend(path, "Storage"));
			Assert.Equal(5, Log.LogBackends.Count);
			Assert.Throws<ArgumentNullException>(() => Log.AddBackend(null));
			File.Delete(path);
		}

		[Fact]
		public void ConsoleBackendIsAddedWhenNoneIsThere()
		{
			// With no backend left, the next log call adds a ConsoleLogBackend on its own.
			Log.RemoveBackend(this._memory);
			TextWriter console = Console.Out;
			var output = new StringWriter();
			// Console output is redirected to capture the line and restored in finally so later
			// tests write to the real console.
			Console.SetOut(output);
			try
			{
				Log.Warn(Area.Display, "to the console {0}", 1);
			}
			finally
			{
				Console.SetOut(console);
			}

			Assert.IsType<ConsoleLogBackend>(Assert.Single(Log.LogBackends));
			// The level is padded to a fixed width, so WARN is followed by two spaces.
			Assert.Matches(@"^\[WARN  .*\] DISPLAY:  to the console 1 \r?\n$", output.ToString());
		}

		[Fact]
		public void FileBackendWritesEveryEntry()
		{
			string path = Path.GetTempFileName();
			var file = new FileLogBackend(path);
			Log.AddBackend(file);
			Log.Info(Area.Network, "first");
			Log.Error(Area.Storage, "second");
			// The backend is closed before the file is read back.
			file.Close(true);

			string[] lines = File.ReadAllLines(path);
			File.Delete(path);
			Assert.Equal(2, lines.Length);
			Assert.EndsWith("NETWORK:  first ", lines[0]);
			Assert.EndsWith("STORAGE:  second ", lines[1]);
		}

		[Fact]
		public void AppendingFileBackendWritesOnlyItsCategories()
		{
			string path = Path.GetTempFileName();
			// Existing content must survive, since this backend appends rather than truncating.
			File.WriteAllText(path, "kept\n");
			// Category names are matched without regard to case, so Network entries are skipped.
			Log.AddBackend(new AppendingFileLogBackend(path, "storage", "DISPLAY"));
			Log.Info(Area.Network, "network");
			Log.Info(Area.Storage, "storage");
			Log.Info(Area.Display, "display");

			string[] lines = File.ReadAllLines(path);
			File.Delete(path);
			Assert.Equal("kept", lines[0]);
			Assert.Equal(3, lines.Length);
			Assert.EndsWith("STORAGE:  storage ", lines[1]);
			Assert.EndsWith("DISPLAY:  display ", lines[2]);
			// An empty or null category name is rejected when the backend is built.
			Assert.Throws<ArgumentException>(() => new AppendingFileLogBackend(path, "Storage", ""));
			Assert.Throws<ArgumentException>(() => new AppendingFileLogBackend(path, "Storage", null));
		}

		[Fact]
		public void TraceBackendFollowsTraceLogLevelsAndTraceLogDisabled()
		{
			var listener = new MemoryListener();
			Trace.Listeners.Add(listener);
			try
			{
				// TRACELOG_LEVELS is read when a backend is built: onlyTrace, built with the
				// variable unset, writes Trace only, and infoAndError writes Info and Error.
				var onlyTrace = new TraceLogBackend();
				Environment.SetEnvironmentVariable("TRACELOG_LEVELS", "info+Error");
				var infoAndError = new TraceLogBackend();
				Environment.SetEnvironmentVariable("TRACELOG_LEVELS", null);

				foreach (TraceLogBackend backend in new[] { onlyTrace, infoAndError })
				{
					// Trace backends have equal hash codes, so the previous one is removed first;
					// adding without removing would keep the earlier backend.
					Log.RemoveBackend(backend);
					Log.AddBackend(backend);
					Log.Trace(Area.Network, "t");
					Log.Info(Area.Network, "i");
					Log.Warn(Area.Network, "w");
					Log.Error(Area.Network, "e");
				}
				// TRACELOG_DISABLED is checked at write time, so the error logged next reaches no
				// listener.
				Environment.SetEnvironmentVariable("TRACELOG_DISABLED", "1");
				Log.Error(Area.Network, "disabled");
			}
			finally
			{
				Environment.SetEnvironmentVariable("TRACELOG_DISABLED", null);
				Trace.Listeners.Remove(listener);
			}

			// Warning is written by neither backend, and nothing is written while tracing is
			// disabled.
			Assert.Equal(new[] { "TRACE|NETWORK: t", "INFO|NETWORK: i", "ERROR|NETWORK: e" }, listener.Lines);
		}

		[Fact]
		public void DebugAssertBackendFailsForItsLevels()
		{
			var listener = new MemoryListener();
			Trace.Listeners.Add(listener);
			try
			{
				// The flags choose which levels fail a debug assertion; Warning is not among them.
				Log.AddBackend(new DebugAssertLogBackend(LogLevelFlag.Error | LogLevelFlag.Fatal));
				Log.Warn(Area.Display, "w");
				Log.Error(Area.Display, "e");
				Log.Fatal(Area.Display, "f");
				// A fresh default instance removes the Error and Fatal backend through equal hash
				// codes; the default one then does not fail on Error.
				Log.RemoveBackend(new DebugAssertLogBackend());
				Log.AddBackend(new DebugAssertLogBackend());
				Log.Error(Area.Display, "not fatal");
			}
			finally
			{
				Trace.Listeners.Remove(listener);
			}

			// Only the Error and Fatal entries of the first backend failed.
			Assert.Equal(2, listener.Lines.Count);
			Assert.Matches(@"^FAIL \[ERROR .*\] DISPLAY:  e ", listener.Lines[0]);
			Assert.Matches(@"^FAIL \[FATAL .*\] DISPLAY:  f ", listener.Lines[1]);
		}
	}
}
