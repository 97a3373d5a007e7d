using System;
using System.IO;
using System.Text;

namespace Solrato.InstrumentCommunication
{
   /// <summary>
   /// Helper class to create and compare CRCs.
   /// </summary>
   public class Crc
   {
      /// <summary>
      /// Standard CRC-32 generator polynomial in normal (non-reflected) form. The table is built in
      /// reflected form, so together with the 0xffffffff start value and the final XOR, the result
      /// matches the common CRC-32.
      /// </summary>
      private const uint CRCPOLYNOMIAL = 0x04C11DB7;
      private static uint[] myTable;
      /// <summary>
      /// Running register, starting at all ones. CrcValue applies the final XOR, so an empty input
      /// gives 0.
      /// </summary>
      private uint myCrcValue = 0xffffffff;

      /// <summary>
      /// Gets the current CRC value
      /// </summary>
      public uint CrcValue { get { return myCrcValue ^ 0xffffffff; } }


      /// <summary>CRC initialization
      /// Normal initialization
      /// </summary>
      public Crc() { }


      /// <summary>Add the contents of a file by name</summary>
      public Crc(string fileName) { Add(fileName); }


      /// <summary>Add all contents of an array</summary>
      public Crc(byte[] bytes) { Add(bytes); }


      /// <summary>
      /// Clear a found CRC and start it over
      /// </summary>
      public void Clear()
      {
         myCrcValue = 0xffffffff;
      }


      /// <summary>
      /// Create a CRC for a file contents.
      /// </summary>
      /// <param name="fileName"></param>
      /// <returns></returns>
      public static uint GetFileCrc(string fileName)
      {
         var crc = new Crc(fileName);
         return crc.CrcValue;
      }


      /// <summary>
      /// Create a CRC for all file contents, collecting multiple files can be used for firmware updates.
      /// </summary>
      public static uint GetMultipleFileCrc(string path, string searchPattern)
      {
         var crc = new Crc();
         // Directory.GetFiles gives no guaranteed order, so the names are sorted first to make the
         // combined CRC repeatable for the same set of files.
         var files = Directory.GetFiles(path, searchPattern); // sorted to get a consistent CRC
         Array.Sort(files);
         foreach (string s in files)
         {
            crc.Add(s);
         }
         return crc.CrcValue;
      }


      /// <summary>Collapse a byte</summary>
      internal static uint CrcByteSwapper(uint refVal, int byteVal)
      {
         // Reverses the lowest byteVal bits of refVal. For example, with byteVal 8, input 0x01
         // gives 0x80, and 0x03 gives 0xC0.
         uint retMask = 0;
         for (uint i = 1; i < (byteVal + 1); i++)
         {
            if ((refVal & 0x1) == 0x1) retMask |= ((uint)1 << (int)(byteVal - i));
            refVal >>= 1;
         }
         return retMask;
      }


      /// <summary>Create the lookup table</summary>
      static Crc()
      {
         myTable = new uint[0x100];
         for (uint i = 0; i < 0x100; i++)
         {
            // Each entry is built MSB-first: the byte is reflected and placed in the top 8 bits,
            // shifted through 8 polynomial steps, and the 32-bit result is reflected again. This
            // gives the table for the LSB-first update used in Add.
            myTable[i] = CrcByteSwapper(i, 8);
            myTable[i] <<= 24;
            for (uint j = 0; j < 8; j++)
            {
               uint shifted = myTable[i] << 1;
               if ((myTable[i] & 0x80000000) == 0x80000000)
               {
                  myTable[i] = shifted ^ CRCPOLYNOMIAL;
               } else
               {
                  myTable[i] = shifted ^ 0x00000000;
               }
            }
            myTable[i] = CrcByteSwapper(myTable[i], 32);
         }
      }


      /// <summary>Add the incoming stream</summary>
      public void Add(Stream stream)
      {
         // Reads in 40 KB blocks until Read returns 0, then continues the existing register, so
         // several Add calls chain into one CRC.
         byte[] buffer = new byte[0xA000];
         while (true)
         {
            int i = stream.Read(buffer, 0, buffer.Length);
            if (i <= 0) break;
            for (int j = 0; j < i; j++)
            {
               var b = buffer[j];
               myCrcValue = (myCrcValue >> 8) ^ myTable[((myCrcValue & 0xff) ^ b)];
            }
         }
      }


      /// <summary>Add the named file</summary>
      public void Add(string fileName)
      {
         using (var fStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
         {
            Add(fStream);
         }
      }


      /// <summary>
      /// Add a single character to the CRC
      /// </summary>
      /// <param name="character"></param>
      public void Add(char character)
      {
         // BitConverter gives the 2 bytes of the UTF-16 code unit in machine byte order, which is
         // little-endian on Windows. The result therefore differs from hashing the same text
         // through an Encoding.
         var bytes = BitConverter.GetBytes(character);
         foreach (var b in bytes)
         {
            myCrcValue = (myCrcValue >> 8) ^ myTable[((myCrcValue & 0xff) ^ b)];
         }
      }


      /// <summary>
      /// Add a text file, character by character
      /// </summary>
      /// <param name="reader"></param>
      public void Add(TextReader reader)
      {
         var i = reader.Read();
         while (i != -1)
         {
            Add((char)i);
            i = reader.Read();
         }
      }


      /// <summary>
      /// Add a data buffer to the CRC
      /// </summary>
      /// <param name="bytes"></param>
      public void Add(byte[] bytes)
      {
         foreach (var b in bytes)
         {
            myCrcValue = (myCrcValue >> 8) ^ myTable[((myCrcValue & 0xff) ^ b)];
         }
      }


      /// <summary>
      /// Add part of data buffer to the CRC
      /// </summary>
      /// <param name="bytes">Data buffer</param>
      /// <param name="offset">Index to start at in data buffer</param>
      /// <param name="numberOfBytes">Amount of bytes to add</param>
      public void Add(byte[] bytes, int offset, int numberOfBytes)
      {
         // An empty buffer always throws here, even when numberOfBytes is 0, because offset 0 is
         // not smaller than length 0.
         if (offset < 0 || offset >= bytes.Length) throw new ArgumentOutOfRangeException(nameof(offset));
         if (numberOfBytes == 0) return;
         if (numberOfBytes < 0 || numberOfBytes + offset > bytes.Length) throw new ArgumentOutOfRangeException(nameof(numberOfBytes));
         for (int i = offset; i < offset + numberOfBytes; i++)
         {
            myCrcValue = (myCrcValue >> 8) ^ myTable[((myCrcValue & 0xff) ^ bytes[i])];
         }
      }


      /// <summary>
      /// Add a string of a certain encoding to the CRC
      /// </summary>
      /// <param name="data"></param>
      /// <param name="useEncoding"></param>
      public void Add(string data, Encoding useEncoding)
      {
         // The same text gives different CRCs under different encodings, so both sides must use
         // the same encoding.
         byte[] bytes = useEncoding.GetBytes(data);
         Add(bytes);
      }
   }
}
