/*
 * Keeps a local temporary copy of an instrument file, or of given text, for viewing in Notepad or
 * Excel. The text constructor writes the file directly. The instrument constructor reserves a
 * uniquely named temp file, connects an InstrumentLink and queues an upload. Its Ready handler
 * then either retries once through an instrument-side copy on exit code 903/100/32, or disposes
 * the link and opens Notepad. UploadFileFromInstrument does the same synchronously through
 * InstrumentRun. The finalizer disposes any link and deletes the temp file.
 */
using Solrato.InstrumentCommunication;
using Solrato.InstrumentCommunication.EventArgs;
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Solrato.InstrumentTerminal
{
    class Snapshot
    {
        /// <summary>
        /// Local path of the copy; the finalizer deletes it.
        /// </summary>
        public string _fileName;
        InstrumentLink _instrumentLink;
        /// <summary>
        /// Fallback script sent at most once; the Ready handler clears it after use, so a repeated
        /// 903 does not loop.
        /// </summary>
        string _retryCommands;

        public Snapshot(string text)
        {
            // GetTempFileName creates a unique empty file, which is then overwritten with the text
            // as UTF-16.
            _fileName = Path.GetTempFileName();
            StreamWriter writer = new StreamWriter(_fileName, false, Encoding.Unicode);
            writer.Write(text);
            writer.Close();
        }

        public Snapshot(InstrumentAddress address, string instrumentCommands, string instrumentFileName)
        {
            uint n = 0;
            // Tries the instrument file's own name in the temp folder first. On a clash it appends
            // "~" and a hex counter, so "Log.txt" becomes "Log~0.txt", then "Log~1.txt", and at
            // n=10 "Log~a.txt".
            _fileName = Path.Combine(Path.GetTempPath(), Path.GetFileName(instrumentFileName));
            while (File.Exists(_fileName))
            {
                StringBuilder sb = new StringBuilder(Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(instrumentFileName)));
                sb.Append("~");
                sb.Append(n.ToString("x"));
                sb.Append(Path.GetExtension(instrumentFileName));
                _fileName = sb.ToString();
                ++n;
            }
            // Creates and at once closes an empty file, reserving the chosen name before the
            // upload fills it.
            using (FileStream f = File.Create(_fileName)) ;

            _instrumentLink = new InstrumentLink();
            _instrumentLink.Ready += _instrumentLink_Ready;
            _instrumentLink.Connect(address);
            // Compares enum ordinals, so any state ordered below Online counts as not online.
            if ((int)_instrumentLink.ConnectionState < (int)ConnectionState.Online)
            {
                throw new Exception("Instrument is not online");
            }
            if (!string.IsNullOrEmpty(instrumentCommands))
            {
                _instrumentLink.QueueCommand(instrumentCommands);
            }
            // Builds UploadFile "instrument path" "local path" -t.
            StringBuilder builder = new StringBuilder("UploadFile \"");
            builder.Append(instrumentFileName);
            builder.Append("\" \"");
            builder.Append(_fileName);
            builder.Append("\" -t");
            _instrumentLink.QueueCommand(builder.ToString());

            // Fallback: copy the file with -o to %TEMP%Log.tmp on the instrument, upload that
            // copy, then delete it with -i. The three commands are joined by newlines and queued
            // as one.
            StringBuilder retryBuilder = new StringBuilder();
            string tempInstrumentFileName = @"%TEMP%Log.tmp";
            retryBuilder.AppendFormat("Copy -o \"{0}\" {1}\n", instrumentFileName, tempInstrumentFileName);
            retryBuilder.AppendFormat("UploadFile \"{0}\" \"{1}\" -t\n", tempInstrumentFileName, _fileName);
            retryBuilder.AppendFormat("Del -i \"{0}\"", tempInstrumentFileName);
            _retryCommands = retryBuilder.ToString();

        }

        /// <summary>
        /// A non-blank header is prefixed with a newline; a null or whitespace header adds nothing.
        /// For example "Run 1" yields "Run 1\n" followed by the file content.
        /// </summary>
        public static Snapshot UploadFileFromInstrument(InstrumentAddress address, string instrumentFileName, string headerLine = null)
        {
            if (string.IsNullOrWhiteSpace(headerLine))
            {
                headerLine = "";
            }
            else
            {
                headerLine += "\n";
            }
            using (InstrumentRun run = new InstrumentRun(address))
            {
                string fileContent;
                ExitCode exitCode;
                if (run.TryUploadTextFileFromInstrument(instrumentFileName, 60000, out exitCode, out fileContent))
                {
                    return new Snapshot(headerLine + fileContent);
                }
                else
                {
                    // Same exit-code triple as the asynchronous retry. The delete result is
                    // ignored, and only the second upload's exit code decides success. Otherwise
                    // the last exit code is thrown as InstrumentErrorException.
                    if (exitCode.Equals(903, 100, 32))
                    {
                        string tempInstrumentFileName = @"%TEMP%Log.tmp";
                        run.RunCommand(string.Format(CultureInfo.InvariantCulture, "Copy -o \"{0}\" {1}",
                            instrumentFileName, tempInstrumentFileName), 60000);
                        run.TryUploadTextFileFromInstrument(tempInstrumentFileName, 60000, out exitCode, out fileContent);
                        ExitCode delCommandExitCode;
                        run.TryRunCommand(string.Format("Del -i \"{0}\"", tempInstrumentFileName), 10000, out delCommandExitCode);
                        if (!exitCode.IsError)
                        {
                            return new Snapshot(headerLine + fileContent);
                        }
                    }
                    throw new InstrumentErrorException(exitCode);
                }
            }
        }

        /// <summary>
        /// Safe to repeat: after the first call the field is null and later calls return early.
        /// </summary>
        void DisposeInstrumentLink()
        {
            if (_instrumentLink == null)
            {
                return;
            }
            _instrumentLink.Ready -= _instrumentLink_Ready;
            _instrumentLink.Dispose();
            _instrumentLink = null;

        }
        /// <summary>
        /// Order matters. A lost connection disposes silently and opens nothing. A 903/100/32
        /// result with a script pending retries once and keeps the link. Any other result disposes
        /// the link, reports an error if there is one, and opens Notepad even after an error.
        /// </summary>
        private void _instrumentLink_Ready(object sender, ReadyEventArgs e)
        {
            if (e.ExitCode.IsConnectionLost)
            {
                DisposeInstrumentLink();
                return;
            }
            if (e.ExitCode.Equals(903, 100, 32) && !string.IsNullOrWhiteSpace(_retryCommands))
            {
                _instrumentLink.QueueCommand(_retryCommands);
                _retryCommands = null;
                return;
            }

            DisposeInstrumentLink();

            if (e.ExitCode.IsError)
            {
                MessageBox.Show("Error: " + e.ExitCode.ToString());
            }
            OpenInNotepad(null);
        }

        /// <summary>
        /// Runs on garbage collection; a failed delete, for example while the file is still open in
        /// an editor, is ignored.
        /// </summary>
        ~Snapshot()
        {
            DisposeInstrumentLink();

            if (!string.IsNullOrEmpty(_fileName))
            {
                try
                {
                    File.Delete(_fileName);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// False once the link is disposed, even if the upload never completed.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return _instrumentLink != null && _instrumentLink.IsBusy;
            }
        }

        public void OpenInNotepad(System.Windows.Forms.Form parent)
        {
            Utilities.StartNotepad(parent, _fileName);
        }

        public void OpenInExcel(System.Windows.Forms.Form parent)
        {
            Utilities.StartExcel(parent, _fileName);
        }
    }
}
