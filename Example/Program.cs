using System;
using System.Diagnostics;
using DRATAVIO.Logger;
using DRATAVIO.Logger.Backends;

namespace Example
{
	/// <summary>
	/// The example's own log categories.
	/// </summary>
	internal enum Area
	{
		Network,
		Storage
	}


	/// <summary>
	/// Writes entries at each level in two categories to every kind of backend.
	/// </summary>
	internal static class Program
	{
		/// <summary>
		/// Arguments: the path of the log file and the path of the appending log file, which only
		/// takes the Storage category.
		/// </summary>
		private static void Main(string[] args)
		{
			Trace.Listeners.Add(new ConsoleTraceListener());

			Log.AddBackend(new ConsoleLogBackend());
			Log.AddBackend(new FileLogBackend(args[0]));
			Log.AddBackend(new AppendingFileLogBackend(args[1], Area.Storage.ToString()));
			Log.AddBackend(new TraceLogBackend());
			Log.AddBackend(new DebugAssertLogBackend());
			Log.MinimalLogLevel = LogLevel.Trace;

			foreach (Area area in Enum.GetValues(typeof (Area)))
			{
				Log.Trace(area, "Trace in {0}", area);
				Log.Debug(area, "Debug in {0}", area);
				Log.Info(area, "Info in {0}", area);
				Log.Warn(area, "Warning in {0}", area);
				Log.Error(new InvalidOperationException("Failed", new TimeoutException("Too slow")), area, "Error in {0}", area);
				Log.Fatal(area, "Fatal in {0}", area);
			}
		}
	}
}
