/*
 * Reads named sections out of an ELF file. Open creates a reader, opens the file and parses its
 * identification bytes and file header through TryOpen and ReadHeader. That parse records where
 * the section header table starts, how many entries it has, how large each entry is, and where the
 * header of the section-name string table sits. TryReadSection uses that state. It loads the
 * string table, then walks every section header and compares each name with ".bc." plus the
 * requested name. On a match it reads that section's bytes after a bounds check. The reader owns
 * the open stream until Dispose.
 */
using System;
using System.IO;
using System.Text;

// ReSharper disable InconsistentNaming

namespace Solrato.InstrumentCommunication.Deployment
{
    internal class ElfFileReader : IDisposable
    {
        private Stream _stream;
        private BitFormat _bitFormat;
        /// <summary>
        /// Absolute file position of the section header that describes the section-name string
        /// table. It is derived from the file header as shoff + shstrndx * shentsize.
        /// </summary>
        private long _stringTableHeaderOffset;
        private long _sectionOffset;
        private int _sectionCount;
        private int _sectionEntrySize;
        
        /// <summary>
        /// Selects the 32-bit or 64-bit layout used for every section header read after the file
        /// header.
        /// </summary>
        private enum BitFormat
        {
            BitFormat32 = 0,
            BitFormat64 = 1
        }

        /// <summary>
        /// Instances come only from the static Open methods, so the header state is set before
        /// TryReadSection can run.
        /// </summary>
        private ElfFileReader()
        {
        }

        /// <summary>
        /// Reads the rest of an ELF32 file header, which follows the 16 identification bytes, in
        /// its fixed field order. Fields that are not kept are still read so the stream advances
        /// past them. Only the section table location, entry size, count and string table index are
        /// stored.
        /// </summary>
        private ExitCode Read32BitHeader(BinaryReader reader)
        {
            this._bitFormat = BitFormat.BitFormat32;
            reader.ReadUInt16(); // type
            reader.ReadUInt16(); // machine
            reader.ReadUInt32(); // version
            reader.ReadUInt32(); // entry
            reader.ReadUInt32(); // phoff
            uint shOff = reader.ReadUInt32(); // shoff
            reader.ReadUInt32(); // flags
            reader.ReadUInt16(); // ehsize
            reader.ReadUInt16(); // phentsize
            reader.ReadUInt16(); // phnum
            ushort shEntSize = reader.ReadUInt16(); // shentsize
            ushort shNum = reader.ReadUInt16(); // shnum
            ushort shStrndx = reader.ReadUInt16(); // shstrndx

            // Rejects a header whose section table would end at or beyond UInt32.MaxValue and
            // leaves the section fields unset.
            if (shOff + shEntSize*shNum >= UInt32.MaxValue)
            {
                return new ExitCode(65000, 623u);
            }

            // For example, shoff 4096, shstrndx 27 and shentsize 40 give 4096 + 1080 = 5176.
            this._stringTableHeaderOffset = shOff + shStrndx*shEntSize;
            this._sectionOffset = shOff;
            this._sectionEntrySize = shEntSize;
            this._sectionCount = shNum;
            
            return ExitCode.NoError;
        }
        
        /// <summary>
        /// Same as Read32BitHeader, but entry, phoff and shoff are 8 bytes wide as in the ELF64
        /// layout.
        /// </summary>
        private ExitCode Read64BitHeader(BinaryReader reader)
        {
            this._bitFormat = BitFormat.BitFormat64;
            reader.ReadUInt16(); // type
            reader.ReadUInt16(); // machine
            reader.ReadUInt32(); // version
            reader.ReadUInt64(); // entry
            reader.ReadUInt64(); // phoff
            ulong shOff = reader.ReadUInt64(); // shoff
            reader.ReadUInt32(); // flags
            reader.ReadUInt16(); // ehsize
            reader.ReadUInt16(); // phentsize
            reader.ReadUInt16(); // phnum
            ushort shEntSize = reader.ReadUInt16(); // shentsize
            ushort shNum = reader.ReadUInt16(); // shnum
            ushort shStrndx = reader.ReadUInt16(); // shstrndx
            
            if (shOff + (ulong)shEntSize*shNum >= UInt32.MaxValue)
            {
                return new ExitCode(65000, 623u);
            }

            this._stringTableHeaderOffset = (long)shOff + shStrndx*shEntSize;
            this._sectionOffset = (long)shOff;
            this._sectionEntrySize = shEntSize;
            this._sectionCount = shNum;
            return ExitCode.NoError;
        }

        /// <summary>
        /// Validates the first 16 bytes in a fixed order: the 0x7F 'E' 'L' 'F' magic, then data
        /// encoding 1 (little-endian, which matches BinaryReader), then version 1, and finally
        /// class 1 or 2 to choose the 32-bit or 64-bit header. Each failed check returns its own
        /// error ExitCode.
        /// </summary>
        private ExitCode ReadHeader(BinaryReader reader)
        {
            byte[] ident = reader.ReadBytes(16);
            if (ident[0] != 0x7F || ident[1] != 'E' || ident[2] != 'L' || ident[3] != 'F')
            {
                return new ExitCode(65000, 619u);
            }

            if (ident[5] != 1)
            {
                return new ExitCode(65000, 620u);
            }

            if (ident[6] != 1)
            {
                return new ExitCode(65000, 621u);
            }

            if (ident[4] == 1)
            {
                return this.Read32BitHeader(reader);
            }

            if (ident[4] == 2)
            {
                return this.Read64BitHeader(reader);
            }

            return new ExitCode(65000, 622u);
        }

        /// <summary>
        /// On a header error the stream stays open, and the caller disposes it. Only an exception
        /// thrown while reading closes the stream here.
        /// </summary>
        private bool TryOpen(string fileName, out ExitCode returnedExitCode)
        {
            try
            {
                this._stream = File.Open(fileName, FileMode.Open, FileAccess.Read);
            }
            catch (FileNotFoundException)
            {
                returnedExitCode = new ExitCode(65000, 625u);
                return false;
            }
            catch (IOException)
            {
                returnedExitCode = new ExitCode(65000, 626u);
                return false;
            }
            catch
            {
                returnedExitCode = new ExitCode(65000, 617u);
                return false;
            }

            try
            {
                // leaveOpen is true so disposing the reader does not close the stream that
                // TryReadSection reuses later.
                using (var reader = new BinaryReader(this._stream, Encoding.UTF8, true))
                {
                    ExitCode exitCode = this.ReadHeader(reader);

                    returnedExitCode = exitCode;
                    return !exitCode.IsError;
                }
            }
            catch
            {
                this._stream.Dispose();
                this._stream = null;
                returnedExitCode = new ExitCode(65000, 618u);
                return false;
            }
        }
        
        /// <summary>
        /// Returns null on failure, with the reason in returnedExitCode. The partly opened reader
        /// is disposed first.
        /// </summary>
        public static ElfFileReader Open(string fileName, out ExitCode returnedExitCode)
        {
            ElfFileReader reader = new ElfFileReader();
            if (reader.TryOpen(fileName, out returnedExitCode))
            {
                return reader;
            }

            reader.Dispose();
            return null;
        }

        /// <summary>
        /// Throwing variant: a failure is turned into an InstrumentCommunicationException whose
        /// code is the ExitCode's ErrorCode cast to InstrumentCommunicationExitCodes.
        /// </summary>
        public static ElfFileReader Open(string fileName)
        {
            ElfFileReader reader = new ElfFileReader();

            if (reader.TryOpen(fileName, out ExitCode exitCode))
            {
                return reader;
            }

            reader.Dispose();
            throw new InstrumentCommunicationException((InstrumentCommunicationExitCodes) exitCode.ErrorCode, exitCode);
        }

        /// <summary>
        /// One section header entry, read from the stream's current position. 32-bit fields are
        /// widened to the same uint and ulong properties, so callers never branch on the format.
        /// </summary>
        private class ElfSectionHeader
        {
            public uint name { get; private set; }
            public uint type { get; private set;  }
            public ulong flags { get; private set; }
            public ulong addr { get; private set; }
            public ulong offset { get; private set; }
            public ulong size { get; private set; }
            public uint link { get; private set; }
            public uint info { get; private set; }
            public ulong addralign { get; private set; }
            public ulong entsize { get; private set; }

            private void Load64BitHeader(BinaryReader reader)
            {
                this.name = reader.ReadUInt32();
                this.type = reader.ReadUInt32();
                this.flags = reader.ReadUInt64();
                this.addr = reader.ReadUInt64();
                this.offset = reader.ReadUInt64();
                this.size = reader.ReadUInt64();
                this.link = reader.ReadUInt32();
                this.info = reader.ReadUInt32();
                this.addralign =  reader.ReadUInt64();
                this.entsize = reader.ReadUInt64();
            }

            private void Load32BitHeader(BinaryReader reader)
            {
                this.name = reader.ReadUInt32();
                this.type = reader.ReadUInt32();
                this.flags = reader.ReadUInt32();
                this.addr = reader.ReadUInt32();
                this.offset = reader.ReadUInt32();
                this.size = reader.ReadUInt32();
                this.link = reader.ReadUInt32();
                this.info = reader.ReadUInt32();
                this.addralign =  reader.ReadUInt32();
                this.entsize = reader.ReadUInt32();
            }

            /// <summary>
            /// Reading leaves the stream just past the entry. The caller seeks to each entry's
            /// offset first, so it does not rely on that position.
            /// </summary>
            public ElfSectionHeader(Stream stream, BitFormat format)
            {
                using (var reader = new BinaryReader(stream, Encoding.UTF8, true))
                {
                    if (format == BitFormat.BitFormat64)
                    {
                        this.Load64BitHeader(reader);
                        return;
                    }
                    this.Load32BitHeader(reader);
                }
            }
        }
        
        /// <summary>
        /// Calling this after a failed Open or after TryOpen cleared the stream throws instead of
        /// returning false.
        /// </summary>
        public bool TryReadSection(string sectionName, out byte[] data)
        {
            if (this._stream == null)
            {
                throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.ElfFileNotOpen);
            }
            
            this._stream.Seek(this._stringTableHeaderOffset, SeekOrigin.Begin);
            ElfSectionHeader stringTableHeader = new ElfSectionHeader(this._stream, this._bitFormat);
            // A string table lying outside the file gives false rather than a read past the end.
            if (!this.IsWithinStream(stringTableHeader.offset, stringTableHeader.size))
            {
                data = null;
                return false;
            }
            this._stream.Seek((long) stringTableHeader.offset, SeekOrigin.Begin);

            byte[] stringTable;
            // The cast is safe only because IsWithinStream has already limited size to
            // int.MaxValue.
            int stringTableSize = (int) stringTableHeader.size;
            // ReSharper disable once NotAccessedVariable
            using (var reader = new BinaryReader(this._stream, Encoding.UTF8, true))
            {
                stringTable = reader.ReadBytes(stringTableSize);
            }
            // ReadBytes can return fewer bytes at end of stream, so later bounds checks use the
            // real length.
            stringTableSize = stringTable.Length;

            // Only sections whose names carry the ".bc." prefix are searched. For example,
            // "version" looks for ".bc.version".
            string strName = ".bc." + sectionName;
            byte[] bytes = Encoding.UTF8.GetBytes(strName);

            long offset = this._sectionOffset;
            for (int i = 0; i < this._sectionCount; ++i)
            {
                this._stream.Seek(offset, SeekOrigin.Begin);

                ElfSectionHeader header = new ElfSectionHeader(this._stream, this._bitFormat);

                // A name offset outside the string table cannot be compared, so the entry is
                // skipped.
                if (header.name >= stringTableSize)
                {
                    offset += _sectionEntrySize; // skip to the next section
                    continue;
                }

                uint strOffset = header.name;
    
                int strIndex = 0;
                while (strIndex < bytes.Length && strOffset + strIndex < stringTableSize)
                {
                    if (stringTable[strOffset + strIndex] != bytes[strIndex])
                    {
                        break;
                    }

                    ++strIndex;
                }

                // The match needs every byte of the wanted name, followed by a NUL in the table.
                // ".bc.versionX" stops at 'X' instead of 0, so it does not match ".bc.version".
                if (strOffset + strIndex < stringTableSize && stringTable[strOffset + strIndex] == 0 && strIndex == bytes.Length)
                {
                    if (!this.IsWithinStream(header.offset, header.size))
                    {
                        data = null;
                        return false;
                    }
                    // The section's data is copied into a new array sized from its header. The
                    // first matching section wins.
                    this._stream.Seek((long)header.offset, SeekOrigin.Begin);
                    data = new byte[header.size];
                    this._stream.Read(data, 0, (int)header.size);
                    return true;
                }
                
                // Entries are stepped by shentsize from the file header, not by the size of the
                // fields just read.
                offset += _sectionEntrySize; // skip to the next section
            }

            data = null;
            return false;
        }

        /// <summary>
        /// Checks that a region lies inside the stream without overflowing. The size is compared
        /// with length - offset only after offset &lt;= length has been established. It also keeps
        /// size within int.MaxValue for the int-based reads. With length 1000, offset 900 and size
        /// 200, 200 &gt; 100, so it returns false.
        /// </summary>
        private bool IsWithinStream(ulong offset, ulong size)
        {
            ulong length = (ulong) this._stream.Length;
            return offset <= length && size <= length - offset && size <= int.MaxValue;
        }

        /// <summary>
        /// Decodes the raw section bytes as UTF-8. Lookup and failure behave as in the byte
        /// overload.
        /// </summary>
        public bool TryReadSection(string sectionName, out string content)
        {
            if (!this.TryReadSection(sectionName, out byte[] data))
            {
                content = null;
                return false;
            }

            content = Encoding.UTF8.GetString(data);
            return true;
        }
        
        public void Dispose()
        {
            this._stream?.Dispose();
        }
    }
}
