using System;

namespace DRATAVIO.Logger.Backends
{
	/// <summary>
	/// A log backend mechanism is responsible for writing log entries somewhere, i.e. in a
	/// database, a text file or display them via the console or a window.
	/// </summary>
	public abstract class AbstractLogBackend : ILogBackend
	{
		/// <summary>
		/// Gets a value indicating whether the backend is open.
		/// </summary>
		public abstract bool IsOpen  { get; }


		/// <summary>
		/// Writes an entry to the log.
		/// </summary>
		public abstract void Write(string raw);


		/// <summary>
		/// Opens this log backend.
		/// </summary>
		public virtual void Open()
		{
            // overwrite this in your implementations...
		}


		/// <summary>
		/// Closes this log backend.
		/// </summary>
		public virtual void Close()
		{
            // overwrite this in your implementations...
		}

		/// <summary>
		/// Null entries are skipped here, so subclasses that call this base never pass null to
		/// Write; an entry that is not null always goes through LogFormatter.
		/// </summary>
		public virtual void WriteEntry(LogEntry entry)
		{
			if (entry != null)
			{
				this.Write(LogFormatter.Format(entry));
			}	
		}

        /// <summary>
        /// Two backends count as equal when their hash codes match, so Log.AddBackend ignores a
        /// second backend whose hash code is the same as one already added.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            return obj.GetHashCode() == this.GetHashCode();
        }

        /// <summary>
        /// Every backend added to Log must override this, because List.Contains in AddBackend calls
        /// Equals, which calls GetHashCode.
        /// </summary>
        public override int GetHashCode()
        {
            throw new NotImplementedException("This method should be overriden by each subclass.");
        }
	}
}
