/*
 * Parses an FPGA bit file into its tagged header fields and raw bitstream. When the 'a' field
 * holds a "UserID=0x..." entry, a Version is derived from it. The file-path constructor and the
 * static TryLoad both run the same parser, TryLoadInternal. The constructor throws the resulting
 * DeploymentException, while TryLoad returns it with false and a null object. Multi-byte lengths
 * in the file are big-endian and pass through SwapByteOrder before use.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Solrato.InstrumentCommunication.Deployment
{
    internal class FpgaBitFile
    {
        ushort _headerLength;
        byte[] _headerField;
        ushort _nextLength;
        byte[] _aField;
        byte[] _bField;
        byte[] _cField;
        byte[] _dField;
        /// <summary>
        /// Raw image bytes after the 'e' tag; null until loaded, which ImageLength reports as 0.
        /// </summary>
        byte[] _bitStream;


        public string FileName { get; private set; }
        public Version Version { get; private set; }

        public int ImageLength
        {
            get
            {
                if (_bitStream == null) return 0;
                return _bitStream.Length;
            }
        }

        /// <summary>
        /// Get an estimated flash time in seconds.
        /// </summary>
        /// <remarks>
        /// The flashtime depends on device temperature and can vary dramatically.
        /// </remarks>
        public int EstimatedFlashTime
        {
            get 
            {
                double safetyMargin = 1;
                double oscFrequency = 40; // in MHz
                const double maxDataRate = 1.484404e+06;

                // Grows linearly with the image size. For example, 1,000,000 bytes gives 40 /
                // 1.484404e6 * 1e6 ≈ 26.95; adding the margin gives 27.95, which rounds up to 28
                // seconds.
                return (int)Math.Ceiling(oscFrequency / maxDataRate * this.ImageLength + safetyMargin);
            }
        }

        /// <summary>
        /// Called by TryLoad; TryLoadInternal then replaces this Version.
        /// </summary>
        FpgaBitFile()
        {
            Version = new Version(0, 0);
        }

        public FpgaBitFile(string fileName)
        {
            // The file is opened read-only; a missing path throws when the stream is opened.
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                using (var reader = new BinaryReader(stream))
                {
                    DeploymentException de;
                    if (!TryLoadInternal(reader, out de))
                        throw de;
                    this.FileName = fileName;
                }
        }



        #region Extraordinary

        /// <summary>
        /// BinaryReader reads little-endian, but these fields are stored big-endian.
        /// NetworkToHostOrder reverses the bytes on a little-endian host and leaves them unchanged
        /// on a big-endian one.
        /// </summary>
        internal static ushort SwapByteOrder(ushort word)
        {
            return (ushort)System.Net.IPAddress.NetworkToHostOrder((short)word);
        }
        internal static UInt32 SwapByteOrder(UInt32 dword)
        {
            return (UInt32)System.Net.IPAddress.NetworkToHostOrder((int)dword);
        }
        #endregion

        /// <summary>
        /// Reads one tag byte, a big-endian 16-bit length and that many bytes. A wrong tag sets de
        /// and returns false without reading further.
        /// </summary>
        bool TryLoadField(BinaryReader reader, char expectedTag, out byte[] fieldData, ref DeploymentException de)
        {
            var tag = reader.ReadByte();
            if (tag != expectedTag)
            {
                fieldData = null;
                de = new DeploymentException(string.Format("FPGABitFile: Missing tag '{0}'", expectedTag),
                                                InstrumentCommunicationExitCodes.FPGABitFileCorrupted);
                return false;
            }
            var fieldLength = SwapByteOrder(reader.ReadUInt16());
            fieldData = reader.ReadBytes(fieldLength);
            return true;
        }

        /// <summary>
        /// This function assumes that the tag has been read
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="de"></param>
        /// <returns></returns>
        bool TryLoadInternal(BinaryReader reader, out DeploymentException de)
        {
            de = null;
            try
            {
                // Reset to 0.0, so a file without a UserID entry ends up with version 0.0.
                this.Version = new Version();
                // Reads in this order: a 16-bit header length and the header bytes, a 16-bit
                // value, tagged fields 'a' to 'd', then tag 'e' with a 32-bit bitstream length.
                this._headerLength = SwapByteOrder(reader.ReadUInt16());
                this._headerField = reader.ReadBytes(_headerLength);
                this._nextLength = SwapByteOrder(reader.ReadUInt16());
                if (!TryLoadField(reader, 'a', out _aField, ref de))
                    return false;
                if (!TryLoadField(reader, 'b', out _bField, ref de))
                    return false;
                if (!TryLoadField(reader, 'c', out _cField, ref de))
                    return false;
                if (!TryLoadField(reader, 'd', out _dField, ref de))
                    return false;
                var tag = reader.ReadByte(); // 'e'
                if (tag != 'e')
                {
                    de = new DeploymentException("FPGABitFile: Missing tag 'e'", InstrumentCommunicationExitCodes.FPGABitFileCorrupted);
                    return false;
                }

                var bitStreamLength = SwapByteOrder(reader.ReadUInt32());
                this._bitStream = reader.ReadBytes((int)bitStreamLength);
                // ReadBytes returns fewer bytes at end of stream instead of throwing, so a
                // truncated bitstream is caught by comparing lengths.
                if (this._bitStream.Length != (int)bitStreamLength)
                {
                    de = new DeploymentException("FPGABitFile: Bitstream shorter than declared length", InstrumentCommunicationExitCodes.FPGABitFileCorrupted);
                    return false;
                }

                //-- Decode the _aField
                var design = Encoding.ASCII.GetString(_aField);
                Regex regex = new Regex("UserID=0x([0-9A-Fa-f]+)", RegexOptions.Compiled|RegexOptions.IgnoreCase|RegexOptions.CultureInvariant);
                var match = regex.Match(design);
                if (match.Success)
                {
                    var userID = UInt32.Parse(match.Groups[1].Value, NumberStyles.HexNumber, NumberFormatInfo.InvariantInfo);
                    // UserID splits into 8, 12 and 12 bits. For example, 0x0102A345 gives major
                    // 0x01 = 1, minor 0x02A = 42 and build 0x345 = 837.
                    this.Version = new Version(
                        (int)((userID & 0xFF000000) >> 24), //-- version
                        (int)((userID & 0x00FFF000) >> 12), //-- revision
                        (int)(userID & 0x00000FFF) //-- BCD
                        );
                }
                return true;
            }
            catch (Exception ex)
            { 
                // A read past the end, such as EndOfStreamException from ReadByte or ReadUInt16,
                // becomes a corrupted-file DeploymentException carrying the full exception text.
                // So does a hex value too large for UInt32.
                de = new DeploymentException(ex.ToString(), InstrumentCommunicationExitCodes.FPGABitFileCorrupted);
                return false;
            }
        }

        public static bool TryLoad(Stream stream, string associatedFileName, out FpgaBitFile bitFile, out DeploymentException de)
        {
            // Disposing the BinaryReader also closes the caller's stream, whether the load
            // succeeds or fails.
            using (var reader = new BinaryReader(stream))
            {
                bitFile = new FpgaBitFile();
                if (bitFile.TryLoadInternal(reader, out de))
                {
                    bitFile.FileName = associatedFileName;
                    return true;
                }
            }
            bitFile = null;
            return false;
        }
    }
}
