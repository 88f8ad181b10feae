using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;

namespace DRATAVIO.Logger.Backends
{
	/// <summary>
	/// A log backend appending log entries to a file.
	/// </summary>
	public class AppendingFileLogBackend : AbstractLogBackend
	{
		/// <summary>
		/// One lock guards opening, closing, writing and the lazy category list, so appends from
		/// several threads do not interleave in the file.
		/// </summary>
		private readonly object _lock = new object();
		/// <summary>
		/// Null means every category is logged; the constructor leaves it null when it gets no
		/// categories.
		/// </summary>
		private readonly string[] _logCategories;
		/// <summary>
		/// Created without a BOM flag, so appended text carries no byte order mark in front of each
		/// write.
		/// </summary>
		private readonly Encoding _utf8 = new UTF8Encoding();
		private bool _isOpen;
		/// <summary>
		/// Computed once in the constructor from FileName and categories, which never change
		/// afterwards, so equality in Log stays stable.
		/// </summary>
		private readonly int _hashCode;
		private ReadOnlyCollection<string> _roLogCategories;


		/// <summary>
		/// Gets the name of the log file when opened.
		/// </summary>
		/// <value>The name of the file.</value>
		public string FileName
		{
			get;
			private set;
		}


		/// <summary>
		/// Gets the log categories this log backend listens to: if <c>null</c> or empty,
		/// every log category is logged.
		/// </summary>
		/// <value>The log categories this backend logs; empty, if all categories are logged.</value>
		public ReadOnlyCollection<string> LogCategories
		{
			get
			{
                // The read-only wrapper is built on first access; with no categories it wraps an
                // empty array, so callers never get null.
                lock (_lock)
				    return this._roLogCategories ?? (this._roLogCategories = new ReadOnlyCollection<string>(this._logCategories ?? new string[] {}));
			}
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="AppendingFileLogBackend"/> class.
		/// </summary>
		/// <remarks>
		/// This constructor creates a log backend that logs allevents. To specifiy allowed log
		/// categories, use the <see cref="AppendingFileLogBackend.AppendingFileLogBackend(string, string[])"/> constructor.
		/// </remarks>
		/// <param name="fileName">Name of the file, to which the log-files are written.</param>
		public AppendingFileLogBackend(string fileName)
		{
			this.FileName = fileName;
			this._hashCode = this.CalculateHashCode();
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="AppendingFileLogBackend"/> class.
		/// </summary>
		/// <remarks>
		/// This constructor creates a log backend that only logs entries for the specified log
		/// categories - all other log entries are discarded.
		/// </remarks>
		/// <param name="fileName">Name of the file, to which the log-files are written.</param>
		/// <param name="categories">Return a list of all categories this log backend logs: categories this
		/// log backend logs.</param>
		public AppendingFileLogBackend(string fileName, params string[] categories)
		{
			this.FileName = fileName;
			// A null or empty categories array leaves _logCategories null, so the backend logs all
			// categories, as the one-argument constructor does.
			if (categories != null && categories.Length > 0)
			{
				// Checks every element, since a single null or empty name could never match a
				// category.
				if (categories.Any(string.IsNullOrEmpty))
				{
					throw new ArgumentException("The list of categories cannot contain null or empty entries!", "categories");
				}
				_logCategories = categories;
			}
			this._hashCode = this.CalculateHashCode();
		}


		/// <summary>
		/// Gets a value indicating whether the backend is open: Returns <c>true</c>, if the backend is open, i.e. logging can continue
		/// to the file specified; otherwise, <c>false</c>.
		/// </summary>
		/// <value>
		/// <c>true</c> if the backend is open; otherwise, <c>false</c>.
		/// </value>
		public override bool IsOpen
		{
			get { return this._isOpen; }
		}


		/// <summary>
		/// Opens this log backend: controls access to the log file.
		/// </summary>
		public override void Open()
		{
			lock (this._lock)
			{
				try
				{
					// Opening and at once closing checks that the file can be appended to and
					// creates it if it is missing. No handle is kept between writes.
					File.Open(this.FileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite).Close();
					this._isOpen = true;
				}
				catch
				{
					// A failed open does not throw; the backend just stays closed, so later Write
					// calls are dropped.
					this._isOpen = false;
				}
			}
		}


		/// <summary>
		/// Closes the log backend file.
		/// </summary>
		public override void Close()
		{
			lock (this._lock)
			{
				this._isOpen = false;
			}
        }


		/// <summary>
		/// Writes the raw log message to the log backend file.
		/// </summary>
		public override void Write(string raw)
		{
			lock (this._lock)
			{
				if (!this._isOpen)
				{
					return;
				}

				FileStream stream = null;
				try
				{
					// The file is opened again for every write; ReadWrite sharing lets other
					// readers and writers keep the file open meanwhile.
					stream = File.Open(this.FileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
					byte[] data = this._utf8.GetBytes(raw);
					stream.Write(data, 0, data.Length);
					stream.Flush();
					stream.Close();
				}
				catch
				{
					// Errors while writing are swallowed so logging never throws into the caller;
					// the entry is lost.
					if (stream != null) 
					{
						stream.Close();						
					}
				}
			}
		}


		/// <summary>
		/// Writes the log entry: if this backend is configured to log certain categories, filters out log entries with different 
		/// categories.
		/// </summary>
		/// <remarks>
		/// If this backend is configured to log all categories (<see cref="LogCategories"/> is <c>null</c>),
		/// the base-implementation of this method is called; otherwise only log entries with categories contained in
		/// the <see cref="LogCategories"/> are put to the log file.
		/// </remarks>
		public override void WriteEntry(LogEntry entry)
		{
			// Category names are compared to Enum.ToString() ignoring case, e.g. "network" matches
			// Network.
			if (this._logCategories != null &&
				 !this._logCategories.Any(l => l.Equals(entry.Category.ToString(), StringComparison.InvariantCultureIgnoreCase)))
			{
				return;
			}

			base.WriteEntry(entry);
		}


		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
		/// </returns>
		public override int GetHashCode()
		{
			return this._hashCode;
		}


		private int CalculateHashCode()
		{
			if (this._logCategories == null)
			{
				// The type, the file name and the joined categories are XORed, so two backends
				// with the same file and the same category list in the same order count as
				// duplicates.
				return typeof (AppendingFileLogBackend).GetHashCode() ^ this.FileName.GetHashCode();
			}
			else
			{
				return typeof (AppendingFileLogBackend).GetHashCode() ^ this.FileName.GetHashCode() ^
				       string.Join("|", this._logCategories).GetHashCode();
			}
		}
	}
}
