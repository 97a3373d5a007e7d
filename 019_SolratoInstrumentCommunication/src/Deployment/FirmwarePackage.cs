using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Text.RegularExpressions;


using Version = System.Version;

// ReSharper disable once CheckNamespace
namespace Solrato.InstrumentCommunication.Deployment
{
    /// <summary>
    /// Firmware package class
    /// </summary>
    public class FirmwarePackage : IDisposable
    {
        // Names for use inside the package
        private const string HeaderName = "/header.xml";

        /// <summary>
        /// Constant directory name for binaries
        /// </summary>
        public const string DirectoryNameBin = "Bin";

        /// <summary>
        /// Constant directory name for data files
        /// </summary>
        public const string DirectoryNameData = "Data";

        /// <summary>
        /// Constant directory name for temporary data files
        /// </summary>
        public const string DirectoryNameTemp = "Temp";

        /// <summary>
        /// Constant directory name for log files
        /// </summary>
        public const string DirectoryNameLog = "Log";

        /// <summary>
        /// Constant directory name for safe binaries
        /// </summary>
        public const string DirectoryNameSafeBin = "SafeBin";

        /// <summary>
        /// Constant directory name for modules
        /// </summary>
        public const string DirectoryNameModules = "Modules";

        /// <summary>
        /// Bin and Data can be neither renamed nor used as rename targets.
        /// </summary>
        private static readonly string[] ReservedDirectoryNames = { DirectoryNameBin, DirectoryNameData };

        // Constant names of some files (used when doing version verifcation)
        /// <summary>
        /// foundation.dll
        /// </summary>
        public const string FileNameFoundationDll = "Foundation.dll";

        /// <summary>
        /// instrument.exe
        /// </summary>
        public const string FileNameInstrumentExe = "Instrument.exe";

        /// <summary>
        /// CMaster.dll
        /// </summary>
        public const string FileNameCMasterDll = "CMaster.dll";

        /// <summary>
        /// Config.ini
        /// </summary>
        public const string FileNameConfigIni = "Config.ini";

        /// <summary>
        /// startup.seq
        /// </summary>
        public const string FileNameStartupSeq = "Startup.seq";

        /// <summary>
        /// package FileExtension
        /// </summary>
        public const string FirmwarePackageFileExtenstion = "fwp";

        /// <summary>
        /// Package file search wildcard
        /// </summary>
        public const string FirmwarePackageFileWildcardPattern = "*." + FirmwarePackageFileExtenstion;

        /// <summary>
        /// firwmare package
        /// </summary>
        private Package _package;

        /// <summary>
        /// name of the file this package is attached to
        /// </summary>
        /// <value></value>
        public string FileName { get; }

        /// <summary>
        /// Firmware Package header information
        /// </summary>
        public FirmwareHeader Header
        {
            get
            {
                // Only this property checks for a closed package. Other members use _package
                // directly and fail with a NullReferenceException after Close.
                if (_package == null)
                {
                    // ReSharper disable once NotResolvedInText
                    throw new ObjectDisposedException("FirmwarePackage");
                }
                return _metaData.Header;
            }
        }

        /// <summary>
        /// Is the header changed from the original information ?
        /// </summary>
        /// <value></value>
        public bool IsDirty
        {
            get
            {
                if (_isDirty)
                {
                    return true;
                }
                // Also dirty when the header object differs from the snapshot, even if no file was
                // added or removed.
                return !_originalHeader.IsEqual(_metaData.Header);
            }
            set
            {
                _isDirty = value;
                // Clearing the flag re-snapshots the header, so later header edits are detected
                // against the current state.
                if (value == false)
                {
                    _originalHeader = _metaData.Header.Clone();
                }
            }
        }

        /// <summary>
        /// Is the package attached to this object closed ?
        /// </summary>
        /// <returns></returns>
        public bool IsClosed()
        {
            return _package == null;
        }

        private bool _readOnlyMode;
    
        /// <summary>
        /// Is the package opened in readonly mode ? (Can if be modified)
        /// </summary>
        public bool IsReadOnly => _readOnlyMode;

        /// <summary>
        /// Is the product name supported by this package ?
        ///
        /// if the productname is not found it returns true else according to the result
        /// </summary>
        /// <param name="productName">productname to check</param>
        /// <returns>true if product name is supported.</returns>
        public bool IsProductNameSupported(string productName)
        {
            // on purpose an unspecified product name is accepted, it can not be determined
            if (string.IsNullOrWhiteSpace(productName))
            {
                return true;
            }

            // A blank product name is accepted because the product cannot be determined. Otherwise
            // the header name must match, ignoring case.
            return _metaData.Header.ProductName.Equals(productName, StringComparison.InvariantCultureIgnoreCase);
        }

        ///<summary>
        /// Is this instrument type supported
        ///</summary>
        /// <remarks>
        /// If no instrument types are defines, none are supported.</remarks>
        /// <param name="instrumentType"></param>
        /// <returns></returns>
        public bool IsInstrumentTypeSupported(string instrumentType)
        {
            // An empty or missing type list supports nothing. Matching ignores case.
            if (_metaData.Header.InstrumentTypes == null)
            {
                return false;
            }
            foreach (string type in _metaData.Header.InstrumentTypes)
            {
                if (string.Equals(type, instrumentType, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        private FirmwareMetaDataManager _metaData = new FirmwareMetaDataManager();

        /// <summary>
        /// Fallback used when the header has no firmware type.
        /// </summary>
        private string DefaultFirmwareType()
        {
            if (_metaData.Header.IsSimulator)
            {
                return "Windows";
            }
            return "Kontron Atom 2010";
        }

        /// <summary>
        /// Is the firmwarepackage supporting this firmware tthe
        /// 
        /// if firmware type is an empty string it define kontron atom 2010 firmware type 
        /// </summary>
        /// <param name="firmwareType">firmware type to check</param>
        /// <returns>true if firmware is supported.</returns>
        public bool IsFirmwareTypeSupported(string firmwareType)
        {
            if (string.IsNullOrWhiteSpace(firmwareType))
            {
                firmwareType = "Kontron Atom 2010";
            }

            string containingFirmwareType = _metaData.Header.FirmwareType;
            if (string.IsNullOrWhiteSpace(containingFirmwareType))
            {
                containingFirmwareType = DefaultFirmwareType();
            }

            if (firmwareType.Equals(containingFirmwareType, StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            // Only after the direct comparison fails, the exact (case-sensitive) name "TI Sitara
            // AM5748" is treated as "E168". The second comparison then ignores case as before. An
            // empty request means "Kontron Atom 2010". A package with no firmware type in its
            // header counts as "Windows" if it is a simulator and "Kontron Atom 2010" otherwise.
            if (firmwareType.Equals("TI Sitara AM5748"))
            {
                firmwareType = "E168";
            }
            return firmwareType.Equals(containingFirmwareType, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Determines whether the [is directory name valid].
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>
        ///   <c>true</c> if [is directory name valid] [the specified name]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsDirectoryNameValid(string name)
        {
            return Regex.IsMatch(name, @"^\w+$");
        }

        /// <summary>
        /// Determines whether the specified name is file name valid.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>
        ///   <c>true</c> if the specified name is file name valid; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsFileNameValid(string name)
        {
            return Regex.IsMatch(name, @"^\w+(\.\w+)*$");
        }

        public static bool IsPathNameValid(string name)
        {
            // Allows at most one folder level. For example, "/Bin/Foundation.dll" and
            // "/Startup.seq" pass, but "/Bin/Sub/a.dll" and names with spaces or dashes fail.
            return Regex.IsMatch(name, @"^\/(\w+\/)?\w+(\.\w+)*$");
        }

        private bool _isDirty;

        /// <summary>
        /// Creates a new Package at the specified location.
        /// </summary>
        /// <param name="fileName">fileName to create</param>
        private FirmwarePackage(string fileName, FileMode mode, FileAccess access)
        {
            FileName = fileName;

            // Checked up front so that a missing file gives FWPFileNotFound instead of the generic
            // FailedToOpen.
            if (mode == FileMode.Open && !File.Exists(fileName))
            {
                throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.FirmwarePackageFWPFileNotFound, fileName);
            }
            try
            {
                // Readers share the file with other readers. A writer takes FileShare.None, so no
                // one can read a half-written archive.
                FileShare fileShare = FileShare.Read;

                // we are modifying, don't allow others to read it at the same time...
                if ((access & FileAccess.Write) == FileAccess.Write)
                {
                    fileShare = FileShare.None;
                }
                _package = Package.Open(fileName, mode, access, fileShare);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.FirmwarePackageProtected, ex);
            }
            catch (Exception ex2)
            {
                throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.FirmwarePackageFailedToOpen, ex2);
            }

            // Only an opened archive has a header to read. A created package keeps the empty
            // metadata from the field initializer, and Close writes it later.
            if (mode == FileMode.Open)
            {
                if (!TryGetFile(HeaderName, out var header))
                {
                    _package.Close();
                    _package = null;
                    throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.FirmwarePackageMissingHeader);
                }
                using (header)
                {
                    try
                    {
                        _metaData = FirmwareMetaDataManager.Deserialize(header.GetStream());
                    }
                    catch (Exception ex3)
                    {
                        _package.Close();
                        _package = null;
                        throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.FirmwarePackageFailedToLoadHeader, ex3);
                    }
                }
            }

            if (access == FileAccess.Read)
            {
                _readOnlyMode = true;
            }
            // The snapshot used by IsDirty. It is taken after any header has been loaded, so a
            // freshly opened package starts clean.
            _originalHeader = _metaData.Header.Clone();
        }

        private FirmwareHeader _originalHeader;

        /// <summary>
        /// Creates a new Package at the specified location.
        /// </summary>
        /// <param name="fileName">fileName to create</param>
        public static FirmwarePackage Create(string fileName)
        {
            return new FirmwarePackage(fileName, FileMode.Create, FileAccess.ReadWrite);
        }

        /// <summary>
        /// Opens a Package at the specified location.
        /// </summary>
        /// <param name="fileName">fileName to open</param>
        /// <param name="accessMode"></param>
        /// <returns></returns>
        public static FirmwarePackage Open(string fileName, FileAccess accessMode = FileAccess.Read)
        {
            return new FirmwarePackage(fileName, FileMode.Open, accessMode);
        }

        /// <summary>
        /// finalizer of the firmware package (just in case close it properly)
        /// </summary>
        ~FirmwarePackage()
        {
            // Exceptions are swallowed because a finalizer must not throw. Close may still try to
            // write the header here.
            try
            {
                Close();
            }
            // ReSharper disable once EmptyGeneralCatchClause
            catch
            {
            }
        }

        /// <summary>
        /// Gets the size of the files that will be deployed
        /// </summary>
        /// <param name="deployIds"></param>
        /// <returns></returns>
        public long GetDeploymentSize(string[] deployIds =  null)
        {
            return _metaData.GetDeploymentSize(deployIds);
        }

        /// <summary>
        /// ensure all paths are Uri paths (not backslashed).
        /// </summary>
        /// <param name="name"></param>
        private void AdjustUriPath(ref string name)
        {
            // Example: "Bin\Foundation.dll" becomes "/Bin/Foundation.dll". Part URIs and header
            // metadata keys both use this leading-slash form.
            if (name.IndexOf('\\') != -1)
            {
                name = name.Replace('\\', '/');
            }

            // if we do not start with a forward slash, prefix it
            if (!name.StartsWith("/"))
            {
                name = "/" + name;
            }
        }
    
        /// <summary>
        /// Adds a file to the package.
        /// </summary>
        /// <param name="sourceStream">stream to read</param>
        /// <param name="saveAsName">name to save the stream as in the package</param>
        /// <param name="contentType">contenttype</param>
        public void AddFile(Stream sourceStream, string saveAsName, string contentType = "application/octet-stream")
        {
            AdjustUriPath(ref saveAsName);

            if (!IsPathNameValid(saveAsName))
            {
                throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.FirmwarePackageInvalidPathName,
                    new ArgumentException($"Invalid file name in package \"{saveAsName}\", only alphanumerical characters are allowed, do not use spaces or any special characters"));
            }

            _isDirty = true;
            Uri partUri = new Uri(saveAsName, UriKind.Relative);
            // An existing part with the same name is replaced, so adding a file twice overwrites
            // it rather than failing.
            if (_package.PartExists(partUri))
            {
                _package.DeletePart(partUri);
            }
            PackagePart part = _package.CreatePart(partUri, contentType, CompressionOption.Normal);
            if (part == null)
            {
                throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.FailedToCreateFirmwarePackagePart, 
                    "Failed to CreatePart for \"" + saveAsName + "\"");
            }
            // Copies in 10 KiB chunks and updates the CRC and size from the same bytes that are
            // written. The last iteration reads zero bytes, which adds nothing. totalSize is an
            // int, so the recorded size only covers streams below 2 GiB.
            byte[] buffer = new byte[10 * 1024];

            var crc = new Crc();

            int totalSize = 0;
            // Disposing the reader also disposes sourceStream, so callers must not reuse the
            // stream after this call.
            using (var readableStream = new BinaryReader(sourceStream))
            {
                using (var writableStream = new BinaryWriter(part.GetStream()))
                {
                    int count;
                    do
                    {
                        count = readableStream.Read(buffer, 0, buffer.Length);
                        totalSize += count;
                        crc.Add(buffer, 0, count);
                        writableStream.Write(buffer, 0, count);
                    } while (count > 0);
                }
            }

            // Size and CRC are recorded under the normalized name. VerifyPackageFileCrc later
            // looks them up by part.Uri.OriginalString, and that lookup must find them.
            _metaData.AddFileMetaData(saveAsName, totalSize, crc.CrcValue);
        }

        public void AddFile(string fileNameOnDisk, string saveAsName, string contentType = "application/octet-stream")
        {
            using (var deployFile = new DeployFile(fileNameOnDisk))
            {
                AddFile(deployFile.GetStream(), saveAsName, contentType);
            }
        }

        /// <summary>
        /// verify the package file crc against the header information
        /// </summary>
        /// <param name="uriWithinPackage"></param>
        /// <param name="file"></param>
        /// <returns></returns>
        private void VerifyPackageFileCrc(Uri uriWithinPackage, PackageSubFile file)
        {
            // A part that has no header entry is marked Missing rather than Invalid. ValidateFile
            // rejects both states.
            if (_metaData.TryGetChecksum(uriWithinPackage.OriginalString, out uint crcFromHeader))
            {
                file.ChecksumState = crcFromHeader == file.Checksum ? ChecksumState.Valid : ChecksumState.Invalid;
            }
            else
            {
                file.ChecksumState = ChecksumState.Missing;
            }
        }

        /// <summary>
        /// Does a specified file part exist ? (non recursive) 
        /// </summary>
        /// <param name="name">resource name</param>
        /// <returns>true if name exist</returns>
        public bool FileExists(string name)
        {
            AdjustUriPath(ref name);
            return _package.PartExists(new Uri(name, UriKind.Relative));
        }

        /// <summary>
        /// Remove a specified file part from the package
        /// </summary>
        /// <param name="name">resource name</param>
        public void RemoveFile(string name)
        {
            AdjustUriPath(ref name);
            _isDirty = true;
            _package.DeletePart(new Uri(name, UriKind.Relative));
            _metaData.RemoveFileMetaData(name);
        }


        /// <summary>
        /// Remove all files in a specified directory and direcory.
        /// </summary>
        /// <param name="directory"></param>
        public void RemoveFiles(string directory)
        {
            AdjustUriPath(ref directory);

            // if we do not end with a forward slash, add it
            if (!directory.EndsWith("/"))
            {
                directory += "/";
            }

            // as it is the header file that we are browsing, we want to delete it AFTER we are done
            var filesToDelete = _package.GetParts().Where(p => p.Uri.OriginalString.StartsWith(directory, StringComparison.InvariantCultureIgnoreCase)).ToArray();
            // Runs back to front over the captured array. The header part is skipped so that a
            // directory removal can never drop the header.
            for (int index = filesToDelete.Length - 1; index >= 0; index--)
            {
                _isDirty = true;

                PackagePart part = filesToDelete[index];
                // The header name comparison is ordinal, while the prefix match above ignores
                // case.
                if (part.Uri.OriginalString.Equals(HeaderName))
                {
                    // do NOT delete the header file..
                    continue;
                }
                _metaData.RemoveFileMetaData(part.Uri.OriginalString);
                _package.DeletePart(part.Uri);
            }
        }

        /// <summary>
        /// Fill header firmware and product information from the file specified
        /// </summary>
        /// <param name="exeOrDllFile"></param>
        public void FillHeaderWithProductInformationFromFile(string exeOrDllFile)
        {
            ExeOrDllFileInfo fileInfo = ExeOrDllFileInfo.Load(exeOrDllFile);

            _metaData.Header.ProductVersion = fileInfo.ProductVersion;
            _metaData.Header.ProductName = fileInfo.ProductName;
            _metaData.Header.FirmwareType = fileInfo.FirmwareType;
            // The instrument type list is replaced by the product name alone. This assumes
            // InstrumentTypes is not null here.
            _metaData.Header.InstrumentTypes.Clear();
            _metaData.Header.InstrumentTypes.Add(fileInfo.ProductName);
            _metaData.Header.IsSimulator = fileInfo.IsSimulator;
        }

        /// <summary>
        /// try to get a file handle to a specified file part
        /// </summary>
        /// <param name="fileNameInPackage">resource name</param>
        /// <param name="returnedFile"></param>
        /// <returns>true if resource exists false otherwise</returns>
        public bool TryGetFile(string fileNameInPackage, out PackageSubFile returnedFile)
        {
            AdjustUriPath(ref fileNameInPackage);

            Uri name = new Uri(fileNameInPackage, UriKind.Relative);
            if (_package.PartExists(name))
            {
                PackagePart part = _package.GetPart(name);
                // The returned file name drops the leading slash, for example
                // "Bin/Foundation.dll".
                returnedFile = new PackageSubFile(fileNameInPackage.Substring(1),part);
                VerifyPackageFileCrc(part.Uri, returnedFile);
                return true;
            }
            returnedFile = null;
            return false;
        }

        /// <summary>
        /// Get all the files within a directory inside this package
        /// </summary>
        /// <param name="directory"></param>
        /// <returns></returns>
        public PackageSubFile[] GetFilesInDirectory(string directory)
        {
            var returnedFiles = new List<PackageSubFile>();
            AdjustUriPath(ref directory);

            // if we do not end with a forward slash, add it
            if (!directory.EndsWith("/"))
            {
                directory += "/";
            }

            // The result names are relative to the directory, for example "Foundation.dll" for
            // "/Bin/Foundation.dll". The names of files in subfolders keep the rest of their path.
            foreach (PackagePart part in _package.GetParts().Where(p => 
                p.Uri.OriginalString.StartsWith(directory, StringComparison.InvariantCultureIgnoreCase)))
            {
                if (part.Uri.OriginalString.Equals(HeaderName))
                {
                    // do not except the header
                    continue;
                }

                var file = new PackageSubFile(part.Uri.OriginalString.Substring(directory.Length), part);
                VerifyPackageFileCrc(part.Uri, file);
                returnedFiles.Add(file);
            }
            return returnedFiles.ToArray();
        }

        ///<summary>
        /// Get the files or directories within a directory in this package matching a wildcard expression
        ///</summary>
        /// <param name="directory"></param>
        /// <param name="wildcardName"></param>
        /// <returns></returns>
        public PackageSubFile[] GetMatchingFilesInDirectory(string directory, string wildcardName)
        {
            // The wildcard becomes an end-anchored regex: "*.dll" turns into ".*\.dll$". It is
            // matched against the full part path such as "/Bin/Foo.dll". There is no start anchor,
            // so "oo.dll" would also match that path.
            var regexString = new StringBuilder(Regex.Escape(wildcardName));
            regexString.Replace(@"\*", ".*");
            regexString.Replace(@"\?", ".");
            regexString.Append("$");
            Regex regex = new Regex(regexString.ToString(), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant | RegexOptions.Singleline);

            var returnedFiles = new List<PackageSubFile>();
            AdjustUriPath(ref directory);
            // if we do not end with a forward slash, add it
            if (!directory.EndsWith("/"))
            {
                directory += "/";
            }

            foreach (PackagePart part in _package.GetParts().Where
                (p => p.Uri.OriginalString.StartsWith(directory, StringComparison.InvariantCultureIgnoreCase)))
            {
                string fileNameInPackage = part.Uri.OriginalString;
                if (fileNameInPackage.Equals(HeaderName))
                {
                    continue;
                }

                if (!regex.IsMatch(fileNameInPackage))
                {
                    continue;
                }

                var file = new PackageSubFile(fileNameInPackage.Substring(directory.Length), part);
                VerifyPackageFileCrc(part.Uri, file);
                returnedFiles.Add(file);
            }
            return returnedFiles.ToArray();
        }

        /// <summary>
        /// Gets the binary files of the package.
        /// </summary>
        /// <returns>All binary files in package.</returns>
        public PackageSubFile[] GetBinaryFiles()
        {
            return GetFilesInDirectory($"/{DirectoryNameBin}/");
        }

        /// <summary>
        /// Gets the data files of the package matching the specified modules.
        /// </summary>
        /// <returns>All configuration files.</returns>
        public PackageSubFile[] GetDataFiles(string[] deployModules = null)
        {
            var returnedFiles = new List<PackageSubFile>();
            // A null module list is passed on as an empty array rather than null.
            if (deployModules == null)
            {
                deployModules = new string[0];
            }

            foreach (FileMetaDataItem fileMetaDataItem in _metaData.GetMatchingFileMetaDataList(deployModules))
            {
                Uri partUri = new Uri(fileMetaDataItem.Name, UriKind.Relative);
                // Every file listed in the header metadata must exist as a part. If one does not,
                // the whole call fails with HeaderFileMismatch.
                if (!_package.PartExists(partUri))
                {
                    throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.FirmwarePackageHeaderFileMismatch);
                }
                // The name after the last slash is kept, so files from different folders with the
                // same name produce identical names.
                int indexOfSlash = fileMetaDataItem.Name.LastIndexOf('/');
                string subName = fileMetaDataItem.Name.Substring(indexOfSlash + 1);

                PackagePart packagePart = _package.GetPart(partUri);
                var file = new PackageSubFile(subName, packagePart);
                VerifyPackageFileCrc(packagePart.Uri, file);
                returnedFiles.Add(file);
            }

            return returnedFiles.ToArray();
        }

        /// <summary>
        /// Lists the directories.
        /// </summary>
        /// <returns>A list of directories.</returns>
        public List<string> GetDirectories()
        {
            var returnedFiles = new List<string>();
            var dirList = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            foreach (PackagePart part in _package.GetParts())
            {
                // Only the first path segment counts as a directory, and parts at the root are
                // skipped. Duplicates are removed ignoring case, and the first spelling seen is
                // kept.
                string fileNameInPackage = part.Uri.OriginalString.Substring(1);
                int indexOfSlash = fileNameInPackage.IndexOf('/');
                if (indexOfSlash == -1)
                {
                    continue;
                }
                string dir = fileNameInPackage.Substring(0, indexOfSlash);
                if (!dirList.ContainsKey(dir))
                {
                    dirList[dir] = dir;
                    returnedFiles.Add(dir);
                }
            }
            return returnedFiles;
        }

        /// <summary>
        /// Tries to rename a directory.
        /// </summary>
        /// <param name="originalName">The original name.</param>
        /// <param name="newName">The new name.</param>
        /// <returns>True if directory could be renamed.</returns>
        public bool TryRenameDirectory(string originalName, string newName)
        {
            // don't accept overwrite of reserved names or new names already in use.
            if (ReservedDirectoryNames.Contains(originalName, StringComparer.InvariantCultureIgnoreCase))
            {
                return false;
            }
            if (ReservedDirectoryNames.Contains(newName, StringComparer.InvariantCultureIgnoreCase))
            {
                return false;
            }

            if (!IsDirectoryNameValid(newName))
            {
                return false;
            }

            List<string> directories = GetDirectories();
            // This lookup is case-sensitive, while the reserved-name and new-name checks ignore
            // case.
            if (!directories.Contains(originalName))
            {
                return false;
            }
            if (directories.Contains(newName, StringComparer.InvariantCultureIgnoreCase))
            {
                return false;
            }

            // start by copying all files to the new directory
            foreach (var file in GetFilesInDirectory(originalName))
            {
                AddFile(
                    file.GetStream(),
                    string.Format(CultureInfo.InvariantCulture, "/{0}/{1}", newName, file.FileNameToDeploy));
            }

            // then delete the directory (including files)
            RemoveFiles(originalName);
            return true;
        }

        /// <summary>
        /// Get all the files within this package
        /// </summary>
        /// <returns></returns>
        public PackageSubFile[] GetAllFiles()
        {
            var returnedFiles = new List<PackageSubFile>();
            foreach (PackagePart part in _package.GetParts())
            {
                if (part.Uri.OriginalString.Equals(HeaderName))
                {
                    // do not except the header
                    continue;
                }

                // The name here keeps the leading slash, unlike TryGetFile and
                // GetFilesInDirectory.
                var fil = new PackageSubFile(part.Uri.OriginalString, part);
                VerifyPackageFileCrc(part.Uri, fil);
                returnedFiles.Add(fil);
            }

            return returnedFiles.ToArray();
        }

        /// <summary>
        /// Closes the package object.
        /// </summary>
        public void Close()
        {
            if (_package != null)
            {
                try
                {
                    // no need to save anything if opened in readonly mode...
                    if (_readOnlyMode == false)
                    {
                        // Save header
                        using (MemoryStream memoryStream = new MemoryStream())
                        {
                            _metaData.Serialize(memoryStream);
                            memoryStream.Seek(0, SeekOrigin.Begin);
                            // The header is serialized and written back on every close that is not
                            // read-only, even when nothing changed. This also runs from the
                            // finalizer. A read-only package never writes, so opening with
                            // FileAccess.Read leaves the file untouched.
                            AddFile(memoryStream, HeaderName, "text/xml");
                        }
                    }
                }
                finally
                {
                    // The package is always closed and released, even if saving the header throws.
                    // A second Close does nothing.
                    _package.Close();
                    _package = null;
                }
            }
        }

        /// <summary>
        /// Validate all files within a package
        /// </summary>
        /// <param name="file"></param>
        /// <param name="path"></param>
        /// <param name="returnedExitCode"></param>
        /// <param name="returnedMessage"></param>
        /// <returns></returns>
        private bool ValidateFile(PackageSubFile file, string path, ref ExitCode returnedExitCode, ref string returnedMessage)
        {
            // Verify the file CRC
            switch (file.ChecksumState)
            {
                case ChecksumState.Invalid:
                    returnedMessage = string.Format(CultureInfo.InvariantCulture, "Invalid checksum detected for {0}{1}", path, file.FileNameToDeploy);
                    returnedExitCode.SetInstrumentCommunicationErrorCode(InstrumentCommunicationExitCodes.FirmwarePackageInvalidCRC);
                    return false;
                case ChecksumState.Missing:
                    returnedMessage = string.Format(CultureInfo.InvariantCulture, "Missing checksum detected for {0}{1}", path, file.FileNameToDeploy);
                    returnedExitCode.SetInstrumentCommunicationErrorCode(InstrumentCommunicationExitCodes.FirmwarePackageMissingCRC);
                    return false;
                case ChecksumState.Undefined:
                    returnedMessage = string.Format(CultureInfo.InvariantCulture, "Undefined checksum detected for {0}{1}", path, file.FileNameToDeploy);
                    returnedExitCode.SetInstrumentCommunicationErrorCode(InstrumentCommunicationExitCodes.FirmwarePackageUndefinedCRC);
                    return false;
                case ChecksumState.Valid:
                    // all is fine just as expected...
                    break;
                default:
                    returnedMessage = string.Format(CultureInfo.InvariantCulture, "Unknown checksum error detected for {0}{1}", path, file.FileNameToDeploy);
                    returnedExitCode.SetInstrumentCommunicationErrorCode(InstrumentCommunicationExitCodes.FirmwarePackageUnknownCRCError);
                    return false;
            }
            return true;
        }

        /// <summary>
        /// SimulatorOrRealInstrumentString
        /// </summary>
        /// <param name="isSimulator"></param>
        /// <returns>SimulatorOrRealInstrumentString</returns>
        private string SimulatorOrRealInstrumentString(bool isSimulator)
        {
            if (isSimulator)
            {
                return "simulator";
            }
            return "real instrument";
        }

        /// <summary>
        /// Verifies the specified package.
        /// </summary>
        /// <param name="performVersionCheck">if set to <c>true</c> [perform version check].</param>
        /// <param name="performSignatureCheck">if set to <c>true</c> [perform signature check].</param>
        /// <param name="returnedExitCode">The resulting exit code.</param>
        /// <param name="returnedMessage">The resulting error message</param>
        /// <returns>Returns <c>true</c>if the package was valid, else <c>false</c>.</returns>
        public bool ValidatePackage(bool performVersionCheck, bool performSignatureCheck, out ExitCode returnedExitCode, out string returnedMessage)
        {
            returnedExitCode = default(ExitCode);
            returnedMessage = "";

            // first verify that we contain the correct binaries
            string directory = $"/{DirectoryNameBin}/";
            PackageSubFile[] files = GetFilesInDirectory(directory);

            string[] requiredBinaries = { FileNameFoundationDll, FileNameInstrumentExe, FileNameCMasterDll };
            ExeOrDllFileInfo firmwareTypeExeOrDllFileInfo = null;
            string firmwareTypeExeOrDllFileName = null;

            bool isLinuxPackage = false;

            // now verify that all required binaries are included
            foreach (string requiredFileName in requiredBinaries)
            {
                bool thisFileExist = false;
                foreach (PackageSubFile file in files)
                {
                    if (!file.FileNameToDeploy.Equals(requiredFileName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        continue;
                    }

                    thisFileExist = true;
                    if (firmwareTypeExeOrDllFileInfo != null)
                    {
                        // we already have instrument firmware type, no need to verify more...
                        break;
                    }

                    // verify that it contains a version resource
                    firmwareTypeExeOrDllFileInfo = file.GetVersionInfo();
                    firmwareTypeExeOrDllFileName = requiredFileName;
                    isLinuxPackage = firmwareTypeExeOrDllFileInfo.IsLinux;
                    if (!firmwareTypeExeOrDllFileInfo.IsValid)
                    {
                        returnedMessage = string.Format(
                            CultureInfo.InvariantCulture,
                            "The file {0} does not include the required version resource.",
                            requiredFileName);
                        returnedExitCode.SetInstrumentCommunicationErrorCode(InstrumentCommunicationExitCodes.FirmwarePackageMissingVersionResource);
                        return false;
                    }
                    break;
                }
                if (!thisFileExist)
                {
                    returnedMessage = string.Format(
                        CultureInfo.InvariantCulture,
                        "The file {0} is required, but it is not included in the package.",
                        requiredFileName);
                    returnedExitCode.SetInstrumentCommunicationErrorCode(InstrumentCommunicationExitCodes.FirmwarePackageMissingRequiredFile);
                    return false;
                }
            }

            if (firmwareTypeExeOrDllFileInfo == null)
            {
                // this should not be possible...
                returnedMessage = "Foundation.dll is required, but it is not included in the package.";
                returnedExitCode.SetInstrumentCommunicationErrorCode(InstrumentCommunicationExitCodes.FirmwarePackageMissingRequiredFile);
                return false;
            }

            // Matches names such as "FPGA_main.bit" ignoring case, with or without a leading path
            // separator. At most one such file is allowed in Bin, and it must load through
            // FpgaBitFile.TryLoad.
            var fpgaFileRegex = new Regex(@"(^|\\|/)FPGA.*\.bit$", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

            string foundFpgaBitFile = null;

            // These stay false and "" when performVersionCheck is off. They are only compared
            // inside later performVersionCheck blocks, so their defaults never cause a failure.
            bool isSimulator = false;
            string firmwareType = "";
            if (performVersionCheck)
            {
                isSimulator = firmwareTypeExeOrDllFileInfo.IsSimulator;
                firmwareType = firmwareTypeExeOrDllFileInfo.FirmwareType;
            }

            var signatureFileMap = new Dictionary<string, string>(StringComparer.Ordinal);
            var deployFilesCollection = new List<string>();

            // now verify all the rest files that are not config files	
            foreach (PackageSubFile file in files)
            {
                if (!ValidateFile(file, directory, ref returnedExitCode, ref returnedMessage))
                {
                    return false;
                }

                // These suffix checks are case-sensitive, so ".SIG" is treated as a file that
                // needs a signature.
                if (file.FileNameToDeploy.EndsWith(".sig") ||
                    file.FileNameToDeploy.EndsWith(".asc"))
                {
                    signatureFileMap[file.FileNameToDeploy] = file.FileNameToDeploy;
                }
                else
                {
                    deployFilesCollection.Add(file.FileNameToDeploy);
                }

                if (fpgaFileRegex.IsMatch(file.FileNameToDeploy))
                {
                    if (!string.IsNullOrWhiteSpace(foundFpgaBitFile))
                    {
                        // more than one fpga bit file detected, that is not ok
                        returnedMessage = string.Format(
                            CultureInfo.InvariantCulture,
                            "More than one FPGA bit file detected, \"{0}\" and \"{1}\". Only one bit file is allowed.",
                            foundFpgaBitFile, file.FileNameToDeploy);
                        returnedExitCode.SetInstrumentCommunicationErrorCode(InstrumentCommunicationExitCodes.FirmwarePackageMoreThanOneFPGABitFile);
                        return false;
                    }
                    foundFpgaBitFile = file.FileNameToDeploy;

                    // verify that we can load the fpga bit file
                    if (!FpgaBitFile.TryLoad(file.GetStream(), file.FileNameToDeploy, out FpgaBitFile bitFile, out DeploymentException loadBitError))
                    {
                        returnedMessage = string.Format(
                            CultureInfo.InvariantCulture,
                            "Failed to load FPGA bit file \"{0}\".\n {1}",
                            foundFpgaBitFile, loadBitError.ToString());
                        returnedExitCode.SetInstrumentCommunicationErrorCode(InstrumentCommunicationExitCodes.FirmwarePackageFailedToLoadFPGABitFile);
                        return false;
                    }
                }
                if (file.FileNameToDeploy.EndsWith(".exe", StringComparison.InvariantCultureIgnoreCase) ||
                    file.FileNameToDeploy.EndsWith(".dll", StringComparison.InvariantCultureIgnoreCase))
                {
                    if (performVersionCheck)
                    {
                        ExeOrDllFileInfo currentFileInfo = file.GetVersionInfo();
                        if (!currentFileInfo.IsValid)
                        {
                            returnedMessage = string.Format(
                                CultureInfo.InvariantCulture,
                                "The binary file {0} does not have a proper version resource.",
                                file.FileNameToDeploy);
                            returnedExitCode.SetInstrumentCommunicationErrorCode(InstrumentCommunicationExitCodes.FirmwarePackageMissingVersionResource);
                            return false;
                        }

                        // verify that we are intended for the same product and the same version
                        if (string.Equals(currentFileInfo.CompanyName, firmwareTypeExeOrDllFileInfo.CompanyName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (!string.Equals(currentFileInfo.ProductName, firmwareTypeExeOrDllFileInfo.ProductName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                returnedMessage = string.Format(
                                    CultureInfo.InvariantCulture,
                                    "Files intended for different products in the same package. The file {0} is intended for {1} but {2} is intended for {3}.",
                                    file.FileNameToDeploy, currentFileInfo.ProductName, firmwareTypeExeOrDllFileName, firmwareTypeExeOrDllFileInfo.ProductName);
                                returnedExitCode.SetInstrumentCommunicationErrorCode(InstrumentCommunicationExitCodes.FirmwarePackageProductNameMismatch);
                                return false;
                            }
                            if (!string.Equals(currentFileInfo.ProductVersion, firmwareTypeExeOrDllFileInfo.ProductVersion))
                            {
                                returnedMessage = string.Format(
                                    CultureInfo.InvariantCulture,
                                    "Files intended for different product versions in same package. The file {0} is built for product version {1} but {2} is built for product version {3}.",
                                    file.FileNameToDeploy, currentFileInfo.ProductVersion, firmwareTypeExeOrDllFileName, firmwareTypeExeOrDllFileInfo.ProductVersion);
                                returnedExitCode.SetInstrumentCommunicationErrorCode(InstrumentCommunicationExitCodes.FirmwarePackageProductVersionMismatch);
                                return false;
                            }
                            if (currentFileInfo.IsSimulator != isSimulator)
                            {
                                returnedMessage = string.Format(
                                    CultureInfo.InvariantCulture,
                                    "Simulator and real instrument files mixed in same package. The file {0} is intended for a {1} but {2} is intended for a {3}.",
                                    file.FileNameToDeploy, SimulatorOrRealInstrumentString(currentFileInfo.IsSimulator),
                                    firmwareTypeExeOrDllFileName, SimulatorOrRealInstrumentString(isSimulator));
                                returnedExitCode.SetInstrumentCommunicationErrorCode(InstrumentCommunicationExitCodes.FirmwarePackageSimulatorFilesMixup);
                                return false;
                            }
                            if (!string.Equals(currentFileInfo.FirmwareType, firmwareType))
                            {
                                returnedMessage = string.Format(
                                    CultureInfo.InvariantCulture,
                                    "Files intended for different firmware types in same package. The file {0} is built for firmware type \"{1}\" but {2} is built for firmware type \"{3}\".",
                                    file.FileNameToDeploy, currentFileInfo.FirmwareType, firmwareTypeExeOrDllFileName, firmwareType);
                                returnedExitCode.SetInstrumentCommunicationErrorCode(InstrumentCommunicationExitCodes.FirmwarePackageFirmwareTypeFilesMixup);
                                return false;
                            }
                        }
                    }
                }
            }

            if (performSignatureCheck && isLinuxPackage)
            {
                int signaturesNotFoundLimit = 0;
                var missingSignatures = new StringBuilder();
                foreach (var fileName in deployFilesCollection)
                {
                    if (!(signatureFileMap.ContainsKey($"{fileName}.sig") ||
                        signatureFileMap.ContainsKey($"{fileName}.asc")))
                    {
                        if (++signaturesNotFoundLimit > 4)
                        {
                            missingSignatures.Append(", ...");
                            break;
                        }
                        if (missingSignatures.Length > 0)
                        {
                            missingSignatures.Append(", ");
                        }
                        missingSignatures.AppendFormat(
                            CultureInfo.InvariantCulture,
                            "{0}.sig",
                            fileName);
                    }
                }
                if (missingSignatures.Length > 0)
                {
                    returnedMessage = string.Format(
                        CultureInfo.InvariantCulture,
                        "Unsigned binary files are not accepted. The following signature file(s) are missing: {0}",
                        missingSignatures);
                    returnedExitCode.SetInstrumentCommunicationErrorCode(
                        InstrumentCommunicationExitCodes.FirmwarePackageMissingSignatureFile);
                    return false;
                }
            }

            // get a full list of all directories besides the BINARY directory
            List<string> directories = GetDirectories();
            // Bin was fully validated above, so it is dropped here. The other directories only get
            // checksum and Config.ini checks.
            var indexOfBinDirectory = directories.FindIndex(p => p.Equals(DirectoryNameBin, StringComparison.InvariantCultureIgnoreCase));
            if (indexOfBinDirectory != -1)
            {
                // remove it as we have already verified it...
                directories.RemoveAt(indexOfBinDirectory);
            }

            // now validate all remaining directories...
            foreach (string binDirectory in directories)
            {
                directory = $"/{binDirectory}/";
                files = GetFilesInDirectory(directory);

                // now verify all the rest files that are not config files	
                foreach (PackageSubFile file in files)
                {
                    if (!ValidateFile(file, directory, ref returnedExitCode, ref returnedMessage))
                    {
                        return false;
                    }

                    // verify that we do not contain a Config.ini
                    if (FileNameConfigIni.Equals(file.FileNameToDeploy, StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (!Header.IsSimulator)
                        {
                            returnedMessage = string.Format(
                                CultureInfo.InvariantCulture,
                                "The firmware package contains a copy of the instrument configuration file ({0}). The instrument configuration file must never be included in firmware packages as it will overwrite the original configuration.",
                                FileNameConfigIni);
                            returnedExitCode.SetInstrumentCommunicationErrorCode(InstrumentCommunicationExitCodes.FirmwarePackageIncludesConfigFile);
                            return false;
                        }
                    }
                }
            }

            if (performVersionCheck)
            {
                // verify that the product specified in the header matches the one...
                if (_metaData.Header.IsSimulator != isSimulator)
                {
                    if (_metaData.Header.IsSimulator)
                    {
                        returnedMessage = @"The header indicates that this packet is for simulator use but it contains files that can only be used on a real instrument.";
                        returnedExitCode.SetInstrumentCommunicationErrorCode(InstrumentCommunicationExitCodes.FirmwarePackageSimulatorHeaderMixup);
                    }
                    else
                    {
                        returnedMessage = @"The header indicates that this packet is for use with a real instrument use but it contains simulator files.";
                        returnedExitCode.SetInstrumentCommunicationErrorCode(InstrumentCommunicationExitCodes.FirmwarePackageNonSimulatorHeaderMixup);
                    }
                    return false;
                }

                // A firmware type mismatch between header and binaries is ignored for simulator
                // headers. The comparison is ordinal.
                if (!string.Equals(_metaData.Header.FirmwareType, firmwareType) && !_metaData.Header.IsSimulator)
                {
                    returnedMessage = string.Format(
                        CultureInfo.InvariantCulture,
                        "The firmware type defined in the header ({0}) does not match the firmware type of the included files ({1}).",
                        _metaData.Header.FirmwareType ?? "", firmwareType);
                    returnedExitCode.SetInstrumentCommunicationErrorCode(InstrumentCommunicationExitCodes.FirmwarePackageFirmwareTypeHeaderMixup);
                    return false;
                }

                string firmwareVersion = firmwareTypeExeOrDllFileInfo.ProductVersion;

                if (!string.Equals(_metaData.Header.ProductVersion, firmwareVersion))
                {
                    returnedMessage = string.Format(
                        CultureInfo.InvariantCulture,
                        "Invalid product version in header. Header version {0} does not match {1} version {2}.",
                        _metaData.Header.ProductVersion, firmwareTypeExeOrDllFileName, firmwareVersion);
                    returnedExitCode.SetInstrumentCommunicationErrorCode(InstrumentCommunicationExitCodes.FirmwarePackageProductVersionInHeader);
                    return false;
                }

                if (!string.Equals(_metaData.Header.ProductName, firmwareTypeExeOrDllFileInfo.ProductName, StringComparison.InvariantCultureIgnoreCase))
                {
                    returnedMessage = string.Format(
                        CultureInfo.InvariantCulture,
                        "The product name in the header ({0}) does not match the product name that {1} is built for ({2}).",
                        _metaData.Header.ProductName, firmwareTypeExeOrDllFileName, firmwareTypeExeOrDllFileInfo.ProductName);
                    returnedExitCode.SetInstrumentCommunicationErrorCode(InstrumentCommunicationExitCodes.FirmwarePackageProductNameInHeader);
                    return false;
                }
            }

            // the header must name at least one instrument type
            string instrumentTypes = "";
            // All types are joined and trimmed, so a list holding only blank entries also fails.
            if (_metaData.Header.InstrumentTypes != null)
            {
                instrumentTypes = string.Join("", _metaData.Header.InstrumentTypes);
            }
            instrumentTypes = instrumentTypes.Trim();
            if (instrumentTypes.Length == 0)
            {
                returnedMessage = "The header does not specify any instrument types where this firmware can be used.";
                returnedExitCode.SetInstrumentCommunicationErrorCode(InstrumentCommunicationExitCodes.FirmwarePackageNotValidForAnyInstrument);
                return false;
            }

            // all is well.
            return true;

        }

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        /// <filterpriority>2</filterpriority>
        public void Dispose()
        {
            Close();
            // Close has already run, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
