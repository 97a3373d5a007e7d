/*
 * Wraps a COM structured-storage IStorage and keeps two case-insensitive ordered caches of
 * wrappers, one for its child streams and one for its child storages. RefreshStreamsAndStorages
 * fills the caches by enumerating the COM storage. The create, open, delete and rename members
 * first make sure a cache is filled, then call the COM storage and update the cache to match.
 * Close releases the cached children before the wrapped interface and runs from Dispose or the
 * finalizer. A small EventArgs type carries the data of a rename done through a tree view.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.InteropServices;

namespace Solrato.CompoundFile.IO
{
    public abstract class CompoundFileStorage : IDisposable
    {
        /// <summary>
        /// Keyed by element name and compared case-insensitively with the invariant culture, so
        /// "Data" and "DATA" share one entry. Entries keep the order they were added in.
        /// </summary>
        protected GenericOrderedDictionary<string, CompoundFileStream> streams;
        protected GenericOrderedDictionary<string, CompoundFileStorage> subStorages;

        /// <summary>
        /// The storage that created this one through the child constructors; the code here only
        /// passes it on and never reads it.
        /// </summary>
        public CompoundFileStorage Parent { get; protected set; }

        /// <summary>
        /// The wrapped instance of storage
        /// </summary>
        public IStorage Instance { get; protected set; }

        /// <summary>
        /// Storage name
        /// </summary>
        public string Name { get; protected set; }

        /// <summary>
        /// Status of the storage
        /// </summary>
        public bool IsOpen { get; protected set; }

        /// <summary>
        /// Opening mode
        /// </summary>
        public FileAccess Access { get; protected set; }

        /// <summary>
        /// Derived classes set Instance and IsOpen here. DeleteElement and RenameElement call it
        /// before they touch Instance.
        /// </summary>
        abstract public void Open();

        public CompoundFileStorage()
        {
            this.streams = new GenericOrderedDictionary<string, CompoundFileStream>(StringComparer.InvariantCultureIgnoreCase);
            this.subStorages = new GenericOrderedDictionary<string, CompoundFileStorage>(StringComparer.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Metodo detector y liberador de memoria al finalizar la clase. 
        /// </summary>
        ~CompoundFileStorage()
        {
            // Runs only when Dispose did not suppress finalization; Close returns at once if the
            // storage is already closed.
            this.Close();
        }

        /// <summary>
        /// Returns the live cache, not a copy, so changes the caller makes to it also change what
        /// this storage tracks.
        /// </summary>
        public GenericOrderedDictionary<string, CompoundFileStorage> GetSubStorages()
        {
            RefreshStreamsAndStorages();
            return this.subStorages;
        }

        /// <summary>
        /// Unlike GetSubStorages, this hands out a copy, so the caller can add or remove entries
        /// without changing the internal stream cache.
        /// </summary>
        public GenericOrderedDictionary<string, CompoundFileStream> GetStreams()
        {
            RefreshStreamsAndStorages();
            GenericOrderedDictionary<string, CompoundFileStream> streams = new GenericOrderedDictionary<string, CompoundFileStream>(this.streams.Count);
            foreach (KeyValuePair<string, CompoundFileStream> item in this.streams)
            {
                streams.Add(item.Key, item.Value);
            }
            return streams;
        }

        /// <summary>
        /// Only adds wrappers for names not already cached and never removes entries. Elements
        /// deleted by other code stay listed until DeleteElement removes them, and wrappers already
        /// in the cache keep their identity.
        /// </summary>
        private void RefreshStreamsAndStorages()
        {
            // Update entries in storage
            System.Runtime.InteropServices.ComTypes.STATSTG element;
            // The Stat result only seeds the one-slot buffer that Next overwrites; its contents
            // are never read.
            this.Instance.Stat(out element, 0);

            IEnumSTATSTG enumStg;
            this.Instance.EnumElements(0, IntPtr.Zero, 0, out enumStg);
            System.Runtime.InteropServices.ComTypes.STATSTG[] buffer = new System.Runtime.InteropServices.ComTypes.STATSTG[1] { element };
            uint fetched;
            // Next returns 0 (S_OK) only while it fetched the one element asked for; at the end of
            // the enumeration it returns S_FALSE and the loop stops.
            while (enumStg.Next(1, buffer, out fetched) == 0)
            {
                element = buffer[0];
                // Storage
                if (element.type == (int)STGTY.STGTY_STORAGE)
                {
                    if (!this.subStorages.ContainsKey(element.pwcsName))
                    {
                        // New child wrappers get this storage's Access mode, not the mode the
                        // element may later be opened with.
                        this.subStorages.Add(element.pwcsName, new ChildStorage(this, element.pwcsName, Access));
                    }
                }
                // Stream
                else if (element.type == (int)STGTY.STGTY_STREAM)
                {
                    if (!this.streams.ContainsKey(element.pwcsName))
                    {
                        this.streams.Add(element.pwcsName, new CompoundFileStream(this, element.pwcsName, Access));

                    }
                }
            }
            // Releases the enumerator right away rather than leaving it to the garbage collector,
            // so it does not hold on to the storage.
            Marshal.ReleaseComObject(enumStg);
        }

        /// <summary>
        /// Enumerates only when the stream cache is empty. Once it holds one entry, elements that
        /// other code adds are not picked up by StreamExists or the create and open paths.
        /// </summary>
        private void RefreshStreamsIfNeeded()
        {
            if (this.streams.Count == 0)
            {
                RefreshStreamsAndStorages();
            }
        }

        private void RefreshStoragesIfNeeded()
        {
            if (this.subStorages.Count == 0)
            {
                RefreshStreamsAndStorages();
            }
        }

        /// <summary>
        /// A null, empty or whitespace name throws ArgumentNullException before any COM call.
        /// </summary>
        public CompoundFileStorage CreateSubStorage(string name)
        {
            if (String.IsNullOrWhiteSpace(name))
                throw new ArgumentNullException("name");

            try
            {
                // Fills the cache before adding the new entry. If the cache held only the new
                // storage, the "if needed" check would later see it as non-empty and never list
                // the storages already in the file.
                RefreshStoragesIfNeeded();

                IStorage storage = null;

                // No create flag is passed, so the COM call fails if an element with this name
                // already exists. That COMException becomes the exception built by
                // Utils.ExceptionFactory.
                this.Instance.CreateStorage(name, (uint)(STGM.READWRITE | STGM.SHARE_EXCLUSIVE), 0, 0, out storage);
                var result = new ChildStorage(this, storage, name, FileAccess.ReadWrite);
                this.subStorages.Add(result.Name, result);
                Utils.DumpInterface(this.Name, true, storage);
                return result;
            }
            catch (COMException comException)
            {
                throw Utils.ExceptionFactory(name, comException);
            }
        }

        public CompoundFileStream CreateStream(string name)
        {
            if (String.IsNullOrWhiteSpace(name))
                throw new ArgumentNullException("name");

            try
            {
                RefreshStreamsIfNeeded();

                IStream stream = null;
                // Same flags as CreateSubStorage: exclusive read/write access, failing on an
                // existing name.
                this.Instance.CreateStream(name, (uint)(STGM.READWRITE | STGM.SHARE_EXCLUSIVE), 0, 0, out stream);
                var result = new CompoundFileStream(this, stream, name);
                this.streams.Add(result.Name, result);
                Utils.DumpInterface(this.Name, true, stream);
                return result;
            }
            catch (COMException comException)
            {
                throw Utils.ExceptionFactory(name, comException);
            }
        }

        /// <summary>
        /// Tries twice. If the first open fails, it forces a full collection and waits for
        /// finalizers, so that unreachable wrappers still holding exclusive access close through
        /// their finalizers, then tries again. A second failure is rethrown. The loop ends only by
        /// return or throw.
        /// </summary>
        public ChildStorage OpenSubStorage(string name, FileAccess access)
        {
            if (String.IsNullOrWhiteSpace(name))
                throw new ArgumentNullException("name");

            // retry logic
            for (int retry = 0; true; retry++)
            {
                try
                {
                    IStorage storage;
                    this.Instance.OpenStorage(name, null, (uint)(STGM.SHARE_EXCLUSIVE | Utils.FileAccessToStgm(access)), IntPtr.Zero, 0, out storage);
                    Utils.DumpInterface(name, true, storage);
                    var result = new ChildStorage(this, storage, name, access);
                    // Called after the open succeeds, so a failed open leaves the cache as it was.
                    RefreshStoragesIfNeeded();
                    // Uses the indexer rather than Add, so any cached wrapper for this name is
                    // replaced by the newly opened one.
                    this.subStorages[name] = result;
                    return result;
                }
                catch (COMException comException)
                {
                    if (retry == 0)
                    {
                        // clean all
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                    }
                    else
                    {
                        throw Utils.ExceptionFactory(name, comException);
                    }
                }
            };
        }

        public ChildStorage OpenSubStorage(string name)
        {
            return OpenSubStorage(name, this.Access);
        }

        /// <summary>
        /// Same two-try open as OpenSubStorage, but the name is not checked before it reaches the
        /// COM call.
        /// </summary>
        public CompoundFileStream OpenStream(string name, FileAccess access)
        {
            // retry logic
            for (int retry = 0; true; retry++)
            {
                try
                {
                    IStream stream;
                    this.Instance.OpenStream(name, IntPtr.Zero, (uint)(STGM.SHARE_EXCLUSIVE | Utils.FileAccessToStgm(access)), 0, out stream);
                    Utils.DumpInterface(name, true, stream);
                    var compoundStream = new CompoundFileStream(this, stream, name);
                    RefreshStreamsIfNeeded();
                    this.streams[name] = compoundStream;
                    return compoundStream;
                }
                catch (COMException comException)
                {
                    if (retry == 0)
                    {
                        // clean all
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                    }
                    else
                    {
                        throw Utils.ExceptionFactory(name, comException);
                    }
                }
            };
        }

        public CompoundFileStream OpenStream(string name)
        {
            return OpenStream(name, this.Access);
        }

        public void DeleteSubStorage(string storageName)
        {
            this.DeleteElement(storageName, STGTY.STGTY_STORAGE);
        }

        public void DeleteStream(string streamName)
        {
            this.DeleteElement(streamName, STGTY.STGTY_STREAM);
        }

        /// <summary>
        /// The removed wrapper is dropped from the cache without being closed. A name absent from
        /// the cache is still passed to DestroyElement, so a missing element shows up as the
        /// wrapped COMException.
        /// </summary>
        protected void DeleteElement(string elementName, STGTY type)
        {
            this.Open();
            try
            {
                RefreshStreamsAndStorages();
                if (type == STGTY.STGTY_STREAM)
                {
                    this.Instance.DestroyElement(elementName);
                    if (this.streams.ContainsKey(elementName))
                    {
                        this.streams.Remove(elementName);
                    }
                }
                else if (type == STGTY.STGTY_STORAGE)
                {
                    this.Instance.DestroyElement(elementName);
                    if (this.subStorages.ContainsKey(elementName))
                    {
                        this.subStorages.Remove(elementName);
                    }
                }
            }
            catch (COMException comException)
            {
                throw Utils.ExceptionFactory(elementName, comException);
            }
        }

        public void RenameStorage(string oldName, string newName)
        {
            this.RenameElement(oldName, newName, STGTY.STGTY_STORAGE);
        }

        public void RenameStream(string oldName, string newName)
        {
            this.RenameElement(oldName, newName, STGTY.STGTY_STREAM);
        }

        protected void RenameElement(string oldName, string newName, STGTY type)
        {
            // Compound file element names allow at most 31 characters. A whitespace-only or
            // over-long name is rejected before any COM call.
            if (newName == null || newName.Trim() == "" || newName.Length > 31)
            {
                throw new ArgumentException("Name must contain 1 to 31 characters.");
            }

            // This is an ordinal, case-sensitive check, so a rename that only changes letter case
            // still goes ahead, even though the cache treats both names as one key.
            if (oldName.Equals(newName))
                return;

            Open();
            try
            {
                RefreshStreamsAndStorages();

                // stream
                if (type == STGTY.STGTY_STREAM)
                {
                    CompoundFileStream freshenedStream;
                    // The cached wrapper is closed first so its COM interface is released before
                    // the element is renamed.
                    if (this.streams.TryGetValue(oldName, out freshenedStream))
                        freshenedStream.Close();

                    this.Instance.RenameElement(oldName, newName);
                    // Removing and reinserting at the same index keeps the renamed entry in its
                    // place, so enumeration order is unchanged. The same wrapper object, now
                    // closed, is stored under the new key.
                    int idx = streams.IndexOfKey(oldName);
                    freshenedStream = streams[idx];
                    freshenedStream.Name = newName;
                    streams.RemoveAt(idx);
                    streams.Insert(idx, newName, freshenedStream);
                }
                // storage
                else if (type == STGTY.STGTY_STORAGE)
                {
                    CompoundFileStorage freshenedStorage;
                    if (this.subStorages.TryGetValue(oldName, out freshenedStorage))
                        freshenedStorage.Close();

                    this.Instance.RenameElement(oldName, newName);
                    int idx = subStorages.IndexOfKey(oldName);
                    freshenedStorage = subStorages[idx];
                    freshenedStorage.Name = newName;
                    subStorages.RemoveAt(idx);
                    subStorages.Insert(idx, newName, freshenedStorage);
                }
            }
            catch (COMException comException)
            {
                // The message names both the old and the new name, because either one may have
                // caused the failure.
                throw Utils.ExceptionFactory(String.Format("Rename \"{0}\" to \"{1}\" failure", oldName, newName), comException);
            }
        }

        /// <summary>
        /// Checks only the cache and enumerates only when it is empty, so the answer can lag behind
        /// changes made outside this wrapper.
        /// </summary>
        public bool StreamExists(string name)
        {
            this.RefreshStreamsIfNeeded();
            return this.streams.ContainsKey(name);
        }

        public bool StorageExists(string name)
        {
            this.RefreshStoragesIfNeeded();
            return this.subStorages.ContainsKey(name);
        }

        /// <summary>
        /// Overwrites an existing stream through a read/write open, otherwise creates it. Either
        /// way the stream wrapper is disposed when writing ends.
        /// </summary>
        public void SaveStream(string name, string content)
        {
            if (StreamExists(name))
            {
                using (var stream = this.OpenStream(name, FileAccess.ReadWrite))
                {
                    stream.WriteAllText(content);
                }
            }
            else
            {
                using (CompoundFileStream stream = this.CreateStream(name))
                {
                    stream.WriteAllText(content);
                }
            }
        }

        /// <summary>
        /// Opens the stream read-only for this call only; a missing stream surfaces as the
        /// exception from OpenStream.
        /// </summary>
        public string LoadStream(string name)
        {
            using (var stream = this.OpenStream(name, FileAccess.Read))
            {
                return stream.ReadAllText();
            }
        }

        /// <summary>
        /// Children are closed before FinalReleaseComObject, so their interfaces are released while
        /// the parent storage still exists. IsOpen is cleared even when Instance was already null.
        /// </summary>
        public virtual void Close()
        {
            if (!this.IsOpen)
                return;

            if (Instance != null)
            {
                foreach (CompoundFileStorage storage in this.subStorages.Values)
                {
                    storage.Close();
                }
                foreach (CompoundFileStream stream in this.streams.Values)
                {
                    stream.Close();
                }
                Utils.DumpInterface(Name, false, this.Instance);
                Marshal.FinalReleaseComObject(this.Instance);
                this.Instance = null;
            }
                
            this.IsOpen = false;
        }

        /// <summary>
        /// Suppresses finalization only while open. On an already closed object it does nothing,
        /// and the finalizer later calls Close, which returns at once.
        /// </summary>
        public void Dispose()
        {
            if (!this.IsOpen)
                return;

            GC.SuppressFinalize(this);
            this.Close();
        }
    }
    /// <summary>
    /// Holds one rename done through the user interface: the element's path, its old and new names,
    /// and the tree view item and text box involved.
    /// </summary>
    public class RenameEventArgs : EventArgs
    {
        public string Path { get; set; }
        public string OldName { get; set; }
        public string NewName { get; set; }
        public TreeViewItem Item { get; set; }
        public TextBox TextBox { get; set; }
        public RenameEventArgs() : base() { }
    }
}
