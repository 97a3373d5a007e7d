/*
 * Holds a firmware package's metadata: one header plus a list of per-file entries with name, size
 * and CRC, read and written as XML through XmlSerializer. Entries are looked up by name
 * case-insensitively, so adding an existing name updates its size and CRC instead of adding a
 * second entry. Size queries sum either all entries or only those a deployment selects: every
 * entry under /Bin/ plus the files chosen for the requested module folders and the Data folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Solrato.InstrumentCommunication.Deployment
{
    public class FirmwareMetaDataManager
    {
        public FirmwareHeader Header { get; set; }
        public List<FileMetaDataItem> FileMetaDataList { get; set; }

        public FirmwareMetaDataManager()
        {
            Header = new FirmwareHeader();
            FileMetaDataList = new List<FileMetaDataItem>();
        }

        public void Serialize(Stream outputStream)
        {
            //-- Use blank namespaces to remove unnecessary clutter from the generated XML
            var specialNamespace = new XmlSerializerNamespaces(new[] { new System.Xml.XmlQualifiedName("") });

            // Deserialize builds an identical serializer, so any change to the extra types here
            // must be made there too.
            var serializer = new XmlSerializer(typeof(FirmwareMetaDataManager),
                                               new[] { typeof(FirmwareHeader), typeof(List<FileMetaDataItem>) });

            serializer.Serialize(outputStream, this, specialNamespace);
        }

        public static FirmwareMetaDataManager Deserialize(Stream inputStream)
        {
            var serializer = new XmlSerializer(typeof(FirmwareMetaDataManager),
                                               new[] { typeof(FirmwareHeader), typeof(List<FileMetaDataItem>) });

            return (FirmwareMetaDataManager)serializer.Deserialize(inputStream);
        }
        public static FirmwareMetaDataManager Deserialize(string fileName)
        {
            using (var fileStream = File.OpenRead(fileName))
            {
                return Deserialize(fileStream);
            }
        }

        /// <summary>
        /// Matching is case-insensitive, so "/Bin/A.dll" updates an existing "/bin/a.dll" entry,
        /// which keeps its original spelling.
        /// </summary>
        public void AddFileMetaData(string fileName, long size, uint crc)
        {
            FileMetaDataItem item = FileMetaDataList.Find(p => p.Name.Equals(fileName, StringComparison.InvariantCultureIgnoreCase));
            if (item != null)
            {
                item.Size = size;
                item.Crc = crc;
                return;
            }
            else
                FileMetaDataList.Add(new FileMetaDataItem(fileName, size, crc));
        }

        public uint GetChecksum(string fileName)
        {
            FileMetaDataItem item = FileMetaDataList.Find(p => p.Name.Equals(fileName, StringComparison.InvariantCultureIgnoreCase));
            // Throws a plain Exception when no entry matches. TryGetChecksum is the non-throwing
            // form and reports 0 with false.
            if (item == null)
                throw new Exception(string.Format("Cannot find checksum for file: {0}", fileName));
            else
                return item.Crc;
        }

        public bool TryGetChecksum(string fileName, out uint crc)
        {
            FileMetaDataItem item = FileMetaDataList.Find(p => p.Name.Equals(fileName, StringComparison.InvariantCultureIgnoreCase));
            if (item != null)
            {
                crc = item.Crc;
                return true;
            }
            crc = 0;
            return false;
        }

        /// <summary>
        /// Sums every entry regardless of folder; GetDeploymentSize counts only what a deployment
        /// selects.
        /// </summary>
        public long GetTotalFileSize()
        {
            long totalSize = 0;
            foreach (var p in FileMetaDataList)
            {
                totalSize += p.Size;
            }
            return totalSize;
        }

        public List<FileMetaDataItem> GetMatchingFileMetaDataList(string[] deployModules)
        {
            var matchedList = new List<FileMetaDataItem>();
            var addedSet = new Dictionary<string, FileMetaDataItem>(StringComparer.InvariantCultureIgnoreCase);
            var fileSubfolderList = new List<string>();
            if (deployModules != null)
                fileSubfolderList.AddRange(deployModules);
            // Data is appended last, so module folders are searched before it. With null modules
            // only Data is searched.
            fileSubfolderList.Add("Data");

            foreach (var fileSubfolder in fileSubfolderList)
            {
                // Blank names and names FirmwarePackage rejects are skipped without any report.
                if (string.IsNullOrWhiteSpace(fileSubfolder) || !FirmwarePackage.IsDirectoryNameValid(fileSubfolder))
                    continue;

                string fileSubfolderAndSlashes = string.Format("/{0}/", fileSubfolder);

                foreach (var p in FileMetaDataList)
                {
                    if (p.Name.StartsWith(fileSubfolderAndSlashes, StringComparison.InvariantCultureIgnoreCase))
                    {
                        int separatorIndex = p.Name.LastIndexOf('/');
                        string fileNameOnly = p.Name.Substring(separatorIndex + 1);

                        // Deduplication is by bare file name across folders, so the first folder
                        // wins. For example, with modules ["ModA"], "/ModA/cfg.xml" is kept and
                        // "/Data/cfg.xml" is dropped.
                        if (!addedSet.ContainsKey(fileNameOnly))
                        {
                            addedSet.Add(fileNameOnly, p);
                            matchedList.Add(p);
                        }
                    }
                }
            }
            return matchedList;
        }

        public long GetDeploymentSize(string[] deployIds)
        {
            long totalSize = 0;
            // The prefix check is case-insensitive, so entries stored as "/bin/..." are counted
            // too.
            string binFolderAndSlashes = string.Format("/{0}/", "Bin");
            foreach (var p in FileMetaDataList)
            {
                if (p.Name.StartsWith(binFolderAndSlashes, StringComparison.InvariantCultureIgnoreCase))
                    totalSize += p.Size;
            }
            foreach (var p in GetMatchingFileMetaDataList(deployIds))
            {
                totalSize += p.Size;
            }
            return totalSize;
        }

        /// <summary>
        /// Removes at most one entry, the first case-insensitive match; unknown names are ignored.
        /// </summary>
        internal void RemoveFileMetaData(string fileName)
        {
            FileMetaDataItem item = FileMetaDataList.Find(p => p.Name.Equals(fileName, StringComparison.InvariantCultureIgnoreCase));
            if (item != null)
                FileMetaDataList.Remove(item);
        }
    }
}
