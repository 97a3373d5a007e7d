/*
 * Creates an empty, uniquely named file in the user's temp folder and deletes it again on Dispose
 * or finalization. Names come from a process-wide counter guarded by a lock. The internal
 * constructor can keep the creation stream open for writing, while the public one closes it at
 * once. Clone gives a new temp file with the same prefix and a copy of the contents.
 */
using System;
using System.IO;


namespace Solrato.InstrumentCommunication.Deployment
{
    /// <summary>
    /// Manage a temporary file, providing a safer mechanism to use them (automatic deletion etc)
    /// </summary>
    public class TempFile : IDisposable, ICloneable
    {
        public string FileName { get; private set; }
        internal FileStream OutputStream { get; private set; }
        public object Tag { get; set; }      

        /// <summary>
        /// Shared by all instances and changed only under _syncObject, so two threads never try the
        /// same name.
        /// </summary>
        private static ulong _uniqueId = 0;
        private static object _syncObject = new object();

        /// <summary>
        /// create a temporary file, with prefix
        /// </summary>
        /// <param name="prefix">a *nix style prefix</param>
        public TempFile(string prefix)
            : this(prefix, false)
        {
        }

        private string _prefix = "";
        internal TempFile(string prefix, bool keepSteamOpen)
        {
            _prefix = prefix;

            GenerateUniqueFileName(prefix);

            if(! keepSteamOpen)
                CloseOutputStream();
        }

        ~TempFile()
        {
            Dispose();
        }

        internal void CloseOutputStream()
        {
            lock (this)
            {
                if (OutputStream != null)
                {
                    OutputStream.Close();
                    OutputStream = null;
                }
            }
        }

        private void GenerateUniqueFileName(string prefix)
        {
            // The prefix becomes part of the file name, not a folder: prefix abc with counter 26
            // gives Fwabc1a.tmp in the temp folder.
            var path = Path.Combine(Path.GetTempPath(), @"Fw");
            path += prefix;
            Random rnd = null;

            lock (_syncObject)
            {
                string nextFileName = "";
                for (var i = 0; i < 1000; i ++)
                {
                    nextFileName = path;
                    nextFileName += _uniqueId.ToString(@"x");
                    nextFileName += ".tmp";

                    _uniqueId++;

                    //tentatively generate a file name that has not been used yet
                    if (File.Exists(nextFileName) == false)
                    {
                        //if unused, then create the file 
                        FileName = nextFileName;
                        OutputStream = File.Create(FileName);
                        return;
                    }

                    // When a name is taken, the counter jumps a further random 1 to 999, so the
                    // next try skips past a run of existing files; after 1000 tries it gives up.
                    if (rnd == null)
                        rnd = new Random();
                    _uniqueId += (ulong)rnd.Next(1, 1000);
                }

                throw new DeploymentException(
                    "Failed to generate temporary file name, failed after 1000 retries, final tried file name: " + (nextFileName ?? ""), 
                    InstrumentCommunicationExitCodes.FailedToGenerateTempFileName);
            }
        }

        /// <summary>
        /// clone a temp file
        /// </summary>
        /// <returns>clone a temp file</returns>
        public TempFile Clone()
        {
            var clone = new TempFile(_prefix, false);

            // Overwrite is needed because the clone's constructor has already created its empty
            // file.
            File.Copy(FileName, clone.FileName, true);
            return clone;
        }

        #region IDisposable Members

        public void Dispose()
        {
            CloseOutputStream();

            // FileName is blanked after a successful delete, so a second Dispose or the finalizer
            // does nothing. Read-only is cleared first because File.Delete refuses read-only
            // files. A failed delete is swallowed and finalization is not suppressed, so the
            // finalizer tries again.
            if (string.IsNullOrWhiteSpace(FileName) == false)
            {
                try
                {
                    var f = new FileInfo(FileName);
                    if (f.IsReadOnly)
                    {
                        var flags = f.Attributes & ~FileAttributes.ReadOnly;
                        File.SetAttributes(FileName, flags);
                    }
                    File.Delete(FileName);
                    FileName = "";
                    GC.SuppressFinalize(this);
                }
                catch
                {
                }
            }
        }

        #endregion

        object ICloneable.Clone()
        {
            return Clone();
        }

    }
}
