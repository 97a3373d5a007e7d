/*
 * Reports build and version details of the running assembly for an about message.
 * GetLinkerTimestamp opens the assembly file, follows the PE header pointer to the COFF file
 * header, copies it into _IMAGE_FILE_HEADER and converts its timestamp to local time.
 * AssemblyFileVersion and AssemblyTitle read assembly attributes and fall back to the file name.
 * GetAboutMessage combines these with a firmware version and an address supplied by the caller.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Solrato.InstrumentCommunication;

namespace InstrumentSimulator
{
    /// <summary>
    /// Some assembly level version information.
    /// </summary>
    public class VersionInformation
    {
        #region GetLinkerTimestamp
        /// <summary>
        /// Gets the timestamp of the assembly when it was created.
        /// </summary>
        public static DateTime GetLinkerTimestamp()
        {
            var location = Assembly.GetExecutingAssembly().Location;
            // When no file exists at the location, the result is default(DateTime), which
            // GetAboutMessage prints as 01-Jan-0001.
            if (!File.Exists(location))
                return new DateTime();

            // Sized to hold both the 4-byte offset read and the whole header struct; the struct's
            // fields add up to 20 bytes, so the buffer is 20 bytes.
            var buffer = new byte[Math.Max(Marshal.SizeOf(typeof(_IMAGE_FILE_HEADER)), 4)];
            using (var fileStream = new FileStream(location, FileMode.Open, FileAccess.Read))
            {
                // In a PE file, offset 0x3C of the DOS header holds the file offset of the PE
                // signature; its 4 bytes land in the start of the buffer.
                fileStream.Position = 0x3C;
                fileStream.Read(buffer, 0, 4);
                fileStream.Position = BitConverter.ToUInt32(buffer, 0); // COFF header offset
                fileStream.Read(buffer, 0, 4); // "PE\0\0"
                // The file header follows the 4-byte signature directly, so these 20 bytes are
                // exactly _IMAGE_FILE_HEADER.
                fileStream.Read(buffer, 0, buffer.Length);
            }

            // Pinning keeps the buffer at a fixed address while PtrToStructure copies from it; the
            // finally block releases the handle even if the copy throws.
            var pinnedBuffer = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                var coffHeader = (_IMAGE_FILE_HEADER)Marshal.PtrToStructure(
                    pinnedBuffer.AddrOfPinnedObject(), typeof(_IMAGE_FILE_HEADER));

                // TimeDateStamp counts seconds since 1970-01-01; for example, 86400 seconds
                // becomes 1970-01-02, which is then shifted to local time. The uint is widened to
                // long before the multiply, so it cannot overflow.
                return TimeZone.CurrentTimeZone.ToLocalTime(
                    new DateTime(1970, 1, 1) + new TimeSpan(coffHeader.TimeDateStamp * TimeSpan.TicksPerSecond));
            }
            finally
            {
                pinnedBuffer.Free();
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
        [StructLayout(LayoutKind.Sequential)]
        private struct _IMAGE_FILE_HEADER
        {
            /// <summary>
            /// Field order and sizes must match the on-disk header with sequential layout;
            /// TimeDateStamp sits at byte offset 4 of the 20-byte block.
            /// </summary>
            public ushort Machine;
            public ushort NumberOfSections;
            public uint TimeDateStamp;
            public uint PointerToSymbolTable;
            public uint NumberOfSymbols;
            public ushort SizeOfOptionalHeader;
            public ushort Characteristics;
        }
        #endregion

        public static string AssemblyFileVersion
        {
            get
            {
                // Get all file version attributes on this assembly
                var attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);
                if (attributes.Length > 0)
                {
                    var fileVersionAttribute = (AssemblyFileVersionAttribute)attributes[0];
                    // An empty version string counts as missing and leads to the file-name
                    // fallback below.
                    if (fileVersionAttribute.Version != "")
                        return fileVersionAttribute.Version;
                }
                // The fallback is the file name of the assembly's CodeBase, so a CodeBase ending
                // in Sim.exe gives Sim.
                return Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        public static string AssemblyTitle
        {
            get
            {
                // Get all title attributes
                var attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                if (attributes.Length > 0)
                {
                    var titleAttribute = (AssemblyTitleAttribute)attributes[0];
                    if (titleAttribute.Title != "")
                        return titleAttribute.Title;
                }
                // Uses the same file-name fallback as AssemblyFileVersion when the title is
                // missing or empty.
                return Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        public static string GetAboutMessage(string firmwareVersion, InstrumentAddress address)
        {
            var messageBuilder = new System.Text.StringBuilder();
            messageBuilder.AppendFormat(CultureInfo.InvariantCulture, "Version:\t\t{0}\r\n", VersionInformation.AssemblyFileVersion);
            // The date pattern is applied with the current culture, so the month abbreviation
            // follows the user's language.
            messageBuilder.AppendFormat(CultureInfo.InvariantCulture, "Build Date:\t{0}\r\n", VersionInformation.GetLinkerTimestamp().ToString("dd-MMM-yyyy"));
            messageBuilder.AppendFormat(CultureInfo.InvariantCulture, "Firmware:\t{0}\r\n", firmwareVersion);
            messageBuilder.Append("\r\n");
            messageBuilder.AppendFormat(CultureInfo.InvariantCulture, "Address:\t\t{0}\r\n", address);

            return messageBuilder.ToString();
        }
    }
}
