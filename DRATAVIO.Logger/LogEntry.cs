using System;

namespace DRATAVIO.Logger
{
	/// <summary>
	/// This class contains all data of a log entry.
	/// </summary>
	public class LogEntry
	{
		/// <summary>
		/// Gets the log entry timestamp: marks the time, the log entry has been created.
		/// </summary>
		/// <value>The log entry timestamp.</value>
		/// 
		public DateTime TimeStamp
		{
			get;
			// The setters are protected internal, so only this assembly or a subclass can fill an
			// entry; Log builds every entry in WriteLog.
			protected internal set;
		}


		/// <summary>
		/// Gets the log level of the entry.
		/// </summary>
		/// <value>The log level.</value>
		/// 
		public LogLevel LogLevel
		{
			get;
			protected internal set;
		}


		/// <summary>
		/// Gets the message of the log entry.
		/// </summary>
		/// <value>The log entry message.</value>
		/// 
		public string Message
		{
			get;
			protected internal set;
		}


		/// <summary>
		/// Gets the log entry category.
		/// </summary>
		/// <value>The log entry category.</value>
		/// 
		public Enum Category
		{
			// Any enum type can serve as a category; filters compare it by its upper-cased "G"
			// name, so members of different enums with the same name are treated as one category.
			get;
			protected internal set;
		}


		
		/// <summary>
		/// Gets the exception that has been captured while performing the log action.
		/// </summary>
		/// <value>The associated exception.</value>
		/// 
		public Exception Exception
		{
			get;
			protected internal set;
		}
	}
}
