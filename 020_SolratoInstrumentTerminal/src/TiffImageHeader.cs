using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Solrato.InstrumentTerminal
{
    public partial class TiffImage
    {
        /// <summary>
        /// Creates the 8-bit buffer once the whole 16-bit header has arrived: the header is copied
        /// and its directory entries changed to 8 bits per sample, and to the photometric
        /// interpretation chosen by the invert setting (checked: 0 is white, unchecked: 0 is black,
        /// indeterminate: as sent). Only little-endian TIFF headers are accepted. The header is
        /// copied, not converted, so sample conversion starts after it.
        /// </summary>
        private bool TryCreate8BitsPerSampleHeader()
        {
            if (_data == null || HeaderBytes < Marshal.SizeOf(typeof(TiffHeader)) || _offset < HeaderBytes)
            {
                return false;
            }

            byte[] data = new byte[HeaderBytes + NumberOfPoints];
            Array.Copy(_data, data, HeaderBytes);

            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                IntPtr start = handle.AddrOfPinnedObject();
                TiffHeader header = (TiffHeader)Marshal.PtrToStructure(start, typeof(TiffHeader));
                if (header.byteOrder != TiffHeader.Tiff_LittleEndianByteOrder || header.magicNumber != TiffHeader.Tiff_MagicNumber ||
                    header.offsetToImageFileDirectory + 2 > HeaderBytes)
                {
                    return false;
                }

                int entrySize = Marshal.SizeOf(typeof(TiffImageFileDirectoryEntry));
                int entryOffset = (int)header.offsetToImageFileDirectory + 2;
                int entryCount = BitConverter.ToUInt16(data, (int)header.offsetToImageFileDirectory);
                CheckState invert = Properties.Settings.Default.InvertPictureState;
                for (int i = 0; i < entryCount && entryOffset + entrySize <= HeaderBytes; i++, entryOffset += entrySize)
                {
                    IntPtr entryPointer = IntPtr.Add(start, entryOffset);
                    TiffImageFileDirectoryEntry entry = (TiffImageFileDirectoryEntry)Marshal.PtrToStructure(entryPointer, typeof(TiffImageFileDirectoryEntry));
                    if (entry.dataType != TiffImageFileDirectoryEntry.TiffDataType_Short)
                    {
                        continue;
                    }
                    if (entry.tag == TiffImageFileDirectoryEntry.TiffTag_BitsPerSample)
                    {
                        entry.shortValue1 = 8;
                    }
                    else if (entry.tag == TiffImageFileDirectoryEntry.TiffTag_Photometric && invert != CheckState.Indeterminate)
                    {
                        entry.shortValue1 = (ushort)(invert == CheckState.Checked ? 0 : 1);
                    }
                    Marshal.StructureToPtr(entry, entryPointer, false);
                }
            }
            finally
            {
                handle.Free();
            }

            _8bitData = data;
            if (_updateFromOffset < HeaderBytes)
            {
                _updateFromOffset = (int)HeaderBytes;
            }
            return true;
        }
    }
}
