/*
 * Provides the base for report readers, whose CollectData fills Data, labelled by FileName and
 * ProviderType. It also holds shared helpers for HTML report sections, size conversions, registry
 * access and choosing the newer of two files.
 */
namespace Solrato.Platform20.Common.ErrorReport
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using Microsoft.Win32;

    public abstract class Reader:IReportInformationProvider
    {
        public abstract void CollectData();

        protected Reader()
        {
            FileName = "Default";
        }

        public string FileName { get; protected set; }
        public string Data { get; internal set; }
        public TypeOfProvider ProviderType { get; protected set; }
    }

    internal static class Utils
    {
        /// <summary>
        /// Builds one HTML section: an anchor named after the reader as a jump target, a link back
        /// to '#top', then an ordered list where each key is emphasised and followed by its values,
        /// each ending in a line break. Keys and values are inserted as given.
        /// </summary>
        public static string ResultsToHtml(string readerName, IDictionary<string, IEnumerable<string>> results)
        {
            var element = new StringBuilder();
            element.Append("<a name='" + readerName + "'><h2>" + readerName + "</h2></a>");
            element.Append("<a href='#top'>&lt;&lt; Back to top</a>");
            element.Append("<ol>");
            foreach (var item in results)
            { 
              element.Append("<li><p><em>" + item.Key + "</em> "); 
              foreach(var value in item.Value)
              {
                  element.Append( value + "<br />");
              }
                element.Append("</p></li>");
            }                
            element.Append("</ol>");
            return element.ToString();
        }

        /// <summary>
        /// The division runs in single precision and is then widened to double; e.g. 2147483648
        /// bytes gives 2.0.
        /// </summary>
        public static double BytesToGigabytes(long bytes)
        {
            return bytes / 1024f / 1024f / 1024f;
        }

        /// <summary>
        /// The argument is treated as kilobytes despite its name, so only two divisions are needed;
        /// e.g. 1048576 gives 1.0.
        /// </summary>
        public static double KilobytesToGigabytes(long bytes)
        {
            return bytes / 1024f / 1024f;
        }

        public static RegistryKey OpenSolratoSubKey()
        {
            // The registry view follows the OS bitness, so a 32-bit process on 64-bit Windows
            // still reads the 64-bit hive. OpenSubKey returns null when the subkey is absent, and
            // the returned key is left to the caller.
            return RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, (Environment.Is64BitOperatingSystem) ? RegistryView.Registry64 : RegistryView.Registry32).OpenSubKey(@"Software\Solrato");
        }

        public static string GetMostRecentlyChangedFile(string file1, string file2)
        {
            if (file1 == null)
                return file2;
            if (file2 == null)
                return file1;
            // A null argument yields the other one; equal write times return file1.
            return (DateTime.Compare(File.GetLastWriteTime(file1), File.GetLastWriteTime(file2)) >= 0) ? file1 : file2;
        }
    }
}
