/*
 * Caches prerun results in a most-recently-used list keyed by an MD5 hex string of the buffer
 * position plus method text. Entries drop out by age during lookups or from the tail when the list
 * is full. Prerun and Clear lock on the instance, and callers always receive a Clone of the stored
 * data.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.MethodRun;

namespace Solrato.Platform20.Control.InstrumentManagement.Internals
{
    internal class PrerunCache
    {
        public delegate MdlMethodData PrerunFunction(string methodText, InitialPrerunState initialPrerunState);

        private readonly PrerunFunction _prerunFunction;
        private readonly int _maxCacheSize;
        private readonly TimeSpan _maxAge;

        private readonly LinkedList<PrerunCacheEntry> _cacheEntries = new LinkedList<PrerunCacheEntry>();

        public PrerunCache(PrerunFunction prerunFunction, int maxCacheSize, TimeSpan maxAge)
        {
            _prerunFunction = prerunFunction;
            _maxCacheSize = maxCacheSize;
            _maxAge = maxAge;
        }

        public int CurrentCacheSize => _cacheEntries.Count;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Security", "CA5351:Do Not Use Broken Cryptographic Algorithms",
            Justification = "Used only as internal cache hashcode. No security concerns.")]
        private static string ComputeMd5Hash(string text, InitialPrerunState initialPrerunState)
        {
            var stringToHash = new StringBuilder();

            // A null state hashes as 'A', so it matches a state whose BufferPosition is 'A'. Null
            // text is treated as empty.
            stringToHash.Append(initialPrerunState?.BufferPosition ?? 'A');
            stringToHash.Append(text ?? "");

            using (var md5 = MD5.Create())
            {
                var data = Encoding.Unicode.GetBytes(stringToHash.ToString());
                var hash = md5.ComputeHash(data);

                var hashStringBuilder = new StringBuilder();
                foreach (var b in hash)
                {
                    hashStringBuilder.Append(b.ToString("X2", NumberFormatInfo.InvariantInfo));
                }
                return hashStringBuilder.ToString();
            }
        }

        /// <summary>
        /// Walks from the front and removes expired entries it passes, but not those behind a
        /// match. A hit not already at the front is moved there, keeping the list ordered by last
        /// use.
        /// </summary>
        private MdlMethodData FetchFromCache(string md5Hash)
        {
            var maxOldTimestamp = DateTime.Now.Subtract(_maxAge);
            var first = true;
            for (var node = _cacheEntries.First; node != null;)
            {
                var next = node.Next;
                if (node.Value.Timestamp < maxOldTimestamp)
                {
                    _cacheEntries.Remove(node);
                }
                else if (node.Value.Md5Hash == md5Hash)
                {
                    if (!first)
                    {
                        _cacheEntries.Remove(node);
                        _cacheEntries.AddFirst(node);
                    }

                    return node.Value.MethodData;
                }

                first = false;
                node = next;
            }

            return null;
        }

        public void Clear()
        {
            lock (this)
            {
                _cacheEntries.Clear();
            }
        }

        public MdlMethodData Prerun(string methodText, InitialPrerunState initialPrerunState)
        {
            lock (this)
            {
                var owningMd5Hash = ComputeMd5Hash(methodText, initialPrerunState);
                var methodData = FetchFromCache(owningMd5Hash);
                if (methodData != null)
                {
                    // A clone is handed out so callers never hold the cached instance itself.
                    return (MdlMethodData) methodData.Clone();
                }

                methodData = _prerunFunction(methodText, initialPrerunState);
                // Evicts the least recently used tail entry before inserting. With a size of 3
                // holding C, B, A, adding D leaves D, C, B. The Count > 0 test means a size of 0
                // still keeps one entry.
                if (_cacheEntries.Count > 0 && _cacheEntries.Count >= _maxCacheSize)
                {
                    _cacheEntries.RemoveLast();
                }
                _cacheEntries.AddFirst(new PrerunCacheEntry(owningMd5Hash, methodData));
                return (MdlMethodData) methodData.Clone();
            }
        }

        private class PrerunCacheEntry
        {
            public string Md5Hash { get; }

            public MdlMethodData MethodData { get; }

            public DateTime Timestamp { get; }

            public PrerunCacheEntry(string md5Hash, MdlMethodData methodData)
            {
                Md5Hash = md5Hash;
                MethodData = methodData;
                // Local time from DateTime.Now, matching the cutoff computed in FetchFromCache.
                Timestamp = DateTime.Now;
            }
        }
    }
}
