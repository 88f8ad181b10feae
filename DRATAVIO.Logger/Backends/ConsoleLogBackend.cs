using System;

namespace DRATAVIO.Logger.Backends
{
	/// <summary>
	/// Logging backend for writing log entries to the standard console output.
	/// </summary>
	public class ConsoleLogBackend : AbstractLogBackend
	{
		/// <summary>
		/// Gets a value indicating whether the backend is open: Always returns <c>true</c>, because all log-entries
		/// always go to the standard console output.
		/// </summary>
		/// <value>
		/// <c>true</c> if the backend is open; otherwise, <c>false</c>.
		/// </value>
		public override bool IsOpen
		{
			// Always open, so Log's Open/Close calls around each write change nothing here.
			get { return true; }
		}


		/// <summary>
		/// Writes the raw log message to the console output.
		/// </summary>
		public override void Write(string raw)
		{
			// A null message is skipped instead of being passed to Console.Write.
			if (null != raw)
			{
				Console.Write(raw);
			}
		}


		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
		/// </returns>
		public override int GetHashCode()
		{
			// All instances hash alike, so Log keeps only one console backend.
			return typeof (ConsoleLogBackend).GetHashCode();
		}
	}
}
