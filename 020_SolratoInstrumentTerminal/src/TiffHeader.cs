/*
 * Mirrors TIFF binary structures. The first is an 8-byte header, packed with no padding, holding
 * the byte order ("II" is little-endian), magic number 42 and the first directory offset. The
 * second is a 12-byte directory entry.
 */
using System.Runtime.InteropServices;

namespace Solrato.InstrumentTerminal
{
   [StructLayout(LayoutKind.Sequential, Pack = 1)]
   public struct TiffHeader
   {
      public const ushort Tiff_LittleEndianByteOrder = 0x4949;
      public const ushort Tiff_MagicNumber = 0x002a;

      public ushort byteOrder;
      public ushort magicNumber;
      public uint offsetToImageFileDirectory;
   }

   [StructLayout(LayoutKind.Explicit)]
   public struct TiffImageFileDirectoryEntry
   {
      [FieldOffset(0)]
      public ushort tag;
      [FieldOffset(2)]
      public ushort dataType;
      [FieldOffset(4)]
      public uint count;
      /// <summary>
      /// Offset 8 can also be read as two ushorts, at offsets 8 and 10, for SHORT values.
      /// </summary>
      [FieldOffset(8)]
      public uint valueOrOffset;

      // OR

      [FieldOffset(8)]
      public ushort shortValue1;
      [FieldOffset(10)]
      public ushort shortValue2;

      public const ushort TiffTag_BitsPerSample = 258;
      public const ushort TiffTag_Photometric = 262;
      public const ushort TiffDataType_Short = 3;
      public const ushort TiffDataType_Long = 4;
   }

}
