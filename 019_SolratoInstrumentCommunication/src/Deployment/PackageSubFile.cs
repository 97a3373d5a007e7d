using System;
using System.IO;
using System.IO.Packaging;

namespace Solrato.InstrumentCommunication.Deployment
{
    /// <summary>
    /// Wrapper for file stored inside a package file. To access content of files in a packge first obtain a instance of a PackageSubFile
    /// then call GetStrean() to read content into memory. 
    /// </summary>
    public class PackageSubFile : DeployFile, IDisposable
    {
        /// <summary>
        /// The part is kept so GetStream and Clone can read the content again later.
        /// </summary>
        PackagePart _packagePart;

        public override string FileNameOnDisk
        {
            get { throw new ArgumentException("Property: FileNameOnDisk is not supported for PackageSubFile objects"); }
        }

        public ChecksumState ChecksumState { get; internal set; }

        internal PackageSubFile(string fileNameToDeploy)
        {
            this.FileNameToDeploy = fileNameToDeploy;
            this.ChecksumState = ChecksumState.Undefined;
        }
        internal PackageSubFile(string fileNameToDeploy, PackagePart loadFromPart)
            : this(fileNameToDeploy)
        {
            // A leading '/' in the part name is removed from the deploy name.
            if (fileNameToDeploy.StartsWith("/"))
                this.FileNameToDeploy = fileNameToDeploy.Substring(1);
            Load(loadFromPart);
        }
        ~PackageSubFile()
        {
            Dispose();
        }

        /// <summary>
        /// Reads the whole part once to compute its size and CRC, so creating the object costs a
        /// full read of the file.
        /// </summary>
        internal void Load(PackagePart part)
        {
            this._packagePart = part;

            this.SizeInBytes = 0;

            // Read the file into memory to obtain the size
            using (var reader = part.GetStream(FileMode.Open, FileAccess.Read))
            {
                var buffer = new byte[4096];
                Int32 count;
                var crc = new Crc();
                while ((count = reader.Read(buffer, 0, buffer.Length)) > 0)
                {
                    crc.Add(buffer, 0, count);
                    SizeInBytes += count;
                }
                Checksum = crc.CrcValue;
            }
        }

        /// <summary>
        /// Gets a stream to the file on the package which can be used to
        /// read its content.
        /// </summary>
        /// <returns></returns>
        public override Stream GetStream()
        {
            return this._packagePart.GetStream();
        }

        /// <summary>
        /// Gets the version information of the file on the package.
        /// </summary>
        /// <returns></returns>
        public override ExeOrDllFileInfo GetVersionInfo()
        {
            //-- Version info can only be obtained from a file, I am sure it would be possible to get from the stream, but it is not trivial. This method would then still be slower than for a file on disk
            using (var temp = new TempFile("~GvI~", true))
            {
                using (var binReader = new BinaryReader(GetStream()))
                using (var binOutput = new BinaryWriter(temp.OutputStream))
                {
                    const int blockSize = 0x2800;//10 KB
                    var buffer = new byte[blockSize];
                    int bytesRead;
                    do
                    {
                        bytesRead = binReader.Read(buffer, 0, buffer.Length);
						if (bytesRead > 0)
                            binOutput.Write(buffer, 0, bytesRead);
                    } while (bytesRead > 0);
                }
                return ExeOrDllFileInfo.Load(temp.FileName);
            }
        }

        /// <summary>
        /// The clone re-reads the part to get its size and checksum again; ChecksumState starts
        /// over as Undefined.
        /// </summary>
        public PackageSubFile Clone()
        {
            return new PackageSubFile(FileNameToDeploy, _packagePart);
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
