/*
 * Describes one file to deploy, with its name on the target, size and checksum. The public
 * constructor reads these from the file on disk once. Streams and version info are opened later
 * from the same path. Derived types use the protected constructor and virtual members to supply
 * their own source. FileMetaDataItem holds a name, size and CRC triple.
 */
namespace Solrato.InstrumentCommunication.Deployment
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;

  public class FileMetaDataItem
  {
    public string Name;
    public long Size;
    public uint Crc;

    public FileMetaDataItem(string name, long size, uint crc)
    {
      Name = name;
      Size = size;
      this.Crc = crc;
    }

    public FileMetaDataItem()
    {
      this.Name = "";
      this.Size = 0L;
      this.Crc = 0;
    }
  }

  public class DeployFile : IDisposable
  {
    public virtual string FileNameOnDisk { get; private set; }

    public string FileNameToDeploy { get; protected set; }

    public long SizeInBytes { get; internal set; }

    public uint Checksum { get; internal set; }

    public object Tag { get; set; }

    public DeployFile(string fileNameOnDisk)
    {
      this.FileNameOnDisk = fileNameOnDisk;
      this.FileNameToDeploy = Path.GetFileName(fileNameOnDisk);
      // Checksum and size are captured once here, so later edits to the disk file are not
      // reflected in these properties.
      this.Checksum = Crc.GetFileCrc(fileNameOnDisk);
      FileInfo fileInfo = new FileInfo(fileNameOnDisk);
      this.SizeInBytes = fileInfo.Length;
    }

    /// <summary>
    /// Leaves all properties at their defaults; derived types set them and can override the virtual
    /// FileNameOnDisk.
    /// </summary>
    protected DeployFile()
    {
    }

    public virtual Stream GetStream()
    {
      // The caller owns and must dispose the returned stream; FileShare.Read still lets other
      // readers open the file.
      return new FileStream(this.FileNameOnDisk, FileMode.Open, FileAccess.Read, FileShare.Read);
    }

    public virtual ExeOrDllFileInfo GetVersionInfo()
    {
      return ExeOrDllFileInfo.Load(this.FileNameOnDisk);
    }

    internal static long GetTotalSizeOfFiles(IEnumerable<DeployFile> list)
    {
      // Sums the cached sizes without touching the disk; an empty list gives 0.
      return list.Sum(file => file.SizeInBytes);
    }

    public virtual void Dispose()
    {
    }
  }
}
