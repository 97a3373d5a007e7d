/*
 * Reads a compound file opened read-only and hands out its named streams and substorages as text,
 * lines, bytes, key-value collections, event logs or XML fragments. The constructor opens the
 * storage once and keeps its stream and substorage tables; every getter looks a name up there and
 * returns null when it is absent. A substorage is returned wrapped in a new instance of this
 * class. Dispose releases every tabled stream and substorage and then the root storage, and only
 * on the first call.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Solrato.CompoundFile.IO;
using Solrato.Platform20.Common.Import.Parsers;

namespace Solrato.Platform20.Common.Import.Reader
{
    /// <summary>
    /// SolraTo file representing a collection of sensorgrams and curves from an instrument run. This file is typically
    /// exported from a SolraTo instrument.
    /// </summary>
    internal class BlrFileStorage : IBlrFileStorage, IDisposable
    {
        private CompoundFileStorage _storage;

        private GenericOrderedDictionary<string, CompoundFileStream> _streams;
        private GenericOrderedDictionary<string, CompoundFileStorage> _storages;
        private bool _disposed;

        #region Static members

        /// <summary>
        /// Ownership is handed to the caller: the locals are set to null after construction
        /// succeeds, so the finally block disposes them only when opening or construction throws.
        /// </summary>
        public static BlrFileStorage OpenBlrFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("Value cannot be null or empty.", "fileName");
            }

            BlrFileStorage file = null;
            CompoundFile.IO.CompoundFile storage = null;

            try
            {
                storage = CompoundFile.IO.CompoundFile.OpenCompoundFile(fileName, FileAccess.Read);
                file = new BlrFileStorage(storage);

                storage = null; //prevent Dispose from beeing called
                var result = file;
                file = null; //prevent Dispose from beeing called
                return result;
            }
            finally
            {
                storage?.Dispose();
                file?.Dispose();
            }
        }

        #endregion Static members

        #region Construction

        /// <summary>
        /// Opens the given storage and copies its stream and substorage tables once; later lookups
        /// use only these tables.
        /// </summary>
        public BlrFileStorage(CompoundFileStorage storage)
        {
            _storage = storage ?? throw new ArgumentNullException("storage");
            _storage.Open();
            _streams = storage.GetStreams();
            _storages = storage.GetSubStorages();
        }

        #endregion Construction

        #region IBlrFileStorage members


        public BlrFileKeyValueCollection GetKeyValueStream(string name)
        {
            if (!_streams.TryGetValue(name, out var stream))
            {
                return null;
            }

            return new BlrFileKeyValueCollection(stream.ReadAllLines(true));
        }

        public BlrFileEventLogCollection GetEventLogStream(string name)
        {
            if (!_streams.TryGetValue(name, out var stream))
            {
                return null;
            }

            return new BlrFileEventLogCollection(stream.ReadAllLines(true));
        }

        public byte[] GetBytes(string name)
        {
            if (!_streams.TryGetValue(name, out var stream))
            {
                return null;
            }

            return stream.ReadAll(true);
        }

        public string[] GetLines(string name)
        {
            if (!_streams.TryGetValue(name, out var stream))
            {
                return null;
            }

            return stream.ReadAllLines(true);
        }

        public string GetText(string name)
        {
            if (!_streams.TryGetValue(name, out var stream))
            {
                return null;
            }

            return stream.ReadAllText(true);
        }

        public XDocument GetXDocument(string name, string key)
        {
            if (!_streams.TryGetValue(name, out var stream))
            {
                return null;
            }

            return ParseXDocument(stream, key);
        }

        /// <summary>
        /// The substorage is wrapped in a new BlrFileStorage, whose constructor opens it again and
        /// builds its own tables.
        /// </summary>
        public IBlrFileStorage GetStorage(string name)
        {
            if (!_storages.TryGetValue(name, out var storage))
            {
                return null;
            }

            return new BlrFileStorage(storage);
        }
        #endregion IBlrFileStorage members


        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable Members

        #region Private members

        /// <summary>
        /// Finds the first element starting with &lt;string key="KEY" value=" and cuts through the
        /// next "/&gt;", wrapping it in &lt;x&gt;&lt;/x&gt; so it parses as one document, e.g.
        /// &lt;x&gt;&lt;string key="MethodRunFile" value="a"/&gt;&lt;/x&gt;. Empty text, a missing
        /// tag, a missing "/&gt;" or malformed XML all yield null.
        /// </summary>
        private static XDocument ParseXDocument(CompoundFileStream stream, string key)
        {
            var xml = stream.ReadAllText(true);

            if (string.IsNullOrEmpty(xml))
            {
                return null;
            }

            var tag = "<string key=\"" + key + "\" value=\"";

            var start = xml.IndexOf(tag, StringComparison.Ordinal);

            if (start < 0)
            {
                return null;
            }

            var end = xml.IndexOf("/>", start, StringComparison.Ordinal);

            if (end < 0)
            {
                return null;
            }

            var prolog = "<x>";
            var epilog = "</x>";

            var source = prolog + xml.Substring(start, end - start + "/>".Length) + epilog;

            try
            {
                return XDocument.Parse(source);
            }
            catch (XmlException)
            {
                return null;
            }
        }

        #endregion Private members

        #region IDisposable Members

        /// <summary>
        /// Repeated calls return at once via _disposed; streams, substorages and the root are
        /// disposed only when disposing is true, while the references are cleared in both cases.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // Dispose all streams in storage
                foreach (var stream in _streams.Values)
                {
                    stream.Dispose();
                }

                // Dispose all substorages
                foreach (var storage in _storages.Values)
                {
                    storage.Dispose();
                }

                // Dispose reference to storage
                _storage.Dispose();
            }

            // Set all references to null
            _streams = null;
            _storages = null;
            _storage = null;

            _disposed = true;
        }

        #endregion IDisposable Members
    }
}
