namespace DRATAVIO.Logger.Backends
{
	/// <summary>
	/// A log backend mechanism is responsible for writing log entries somewhere, i.e. in a
	/// database, a text file or display them via the console or a window.
	/// </summary>
	/// <remarks>
	/// <para>In the code logging entries are normally recorded by log-categories. Those log-categories
	/// are used to group e.g. log-entries from active code-parts. A log-category can be used to identify
	/// the software-component which records certain log-entries.</para>
	/// <para>A log-backend in a concrete implementation is the instance where log-entries finally will 
	/// be logged to, e.g. a log file, a database, the standard Trace.Writeline() method of the .NET framework
	/// or some console which offers debugging services.</para>
	/// </remarks>
    // ReSharper disable InconsistentNaming
    public interface ILogBackend
	{
		/// <summary>
		/// Gets a value indicating whether the backend is open: Returns <c>true</c>, if the backend is open,
		/// i.e. log-entries can be recorded by this backend. If <c>false</c> this backend will not record log-entries
		/// and is ignored by the logging mechanism.
		/// </summary>
		/// <value>
		/// <c>true</c> if the backend is open; otherwise, <c>false</c>.
		/// </value>
		bool IsOpen
		{
			// Log does not read this; the backends check it themselves before writing.
			get;
		}


		/// <summary>
		/// Writes an entry to the log: assigns a raw log message to the backend. Various implementation will either
		/// log it to a file or a displaying control or they will implement routing to a database.
		/// </summary>
		/// <param name="raw">The raw log message to be written to the log-backend.</param>
		void Write(string raw);


		/// <summary>
		/// Opens this log backend.
		/// </summary>
		void Open();

		/// <summary>
		/// Closes this log backend.
		/// </summary>
		void Close();

		/// <summary>
		/// Writes a log entry. How this entry will be formatted depends on the concrete log backend implementation.
		/// </summary>
		/// <param name="entry">The log entry.</param>
		void WriteEntry(LogEntry entry);
	}
    // ReSharper restore InconsistentNaming
}
