/*
 * Appends log text to a file through a StreamWriter that Open creates once and a forced Close
 * releases; Write needs that writer and flushes each piece.
 */
using System.IO;

namespace DRATAVIO.Logger.Backends
{
    public class FileLogBackend : AbstractLogBackend
    {
        private StreamWriter _writer;

        public FileLogBackend(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; private set; }

        public override bool IsOpen
        {
            // False after the stream is closed.
            get { return _writer != null && _writer.BaseStream.CanWrite; }
        }

        public override void Open()
        {
            if (_writer == null)
            {
                // Append mode keeps existing content and creates a missing file.
                _writer = new StreamWriter(new FileStream(FileName, FileMode.Append, FileAccess.Write));
            }
        }

        public override void Close()
        {
            Close(false);
        }

        public void Close(bool force)
        {
            if (force && _writer != null)
            {
                try
                {
                    _writer.Flush();
                    _writer.Close();
                    _writer.Dispose();
                }
                finally
                {
                    // Only a forced close gets here; clearing in finally lets a later Open build a
                    // fresh writer even if flushing throws.
                    _writer = null;
                }
            }
        }

        public override void Write(string raw)
        {
            if (!string.IsNullOrEmpty(raw))
            {
                _writer.Write(raw);
                _writer.Flush();
            }
        }

        public override int GetHashCode()
        {
            // Backends on the same file name hash alike.
            return typeof (FileLogBackend).GetHashCode() ^ FileName.GetHashCode();
        }
    }
}
