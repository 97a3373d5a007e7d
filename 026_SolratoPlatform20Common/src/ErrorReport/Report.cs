using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Common.Logging;

namespace Solrato.Platform20.Common.ErrorReport
{
    /// <summary>
    /// Sub-reports are keyed by file name, which is also their path inside the zip package.
    /// </summary>
    public class Report
    {
        private readonly ILogger _logger;

        internal Report()
        {
            _logger = LogManager.Instance.GetLogger(GetType());
        }

        private readonly Dictionary<string, SubReport> _subReports = new Dictionary<string, SubReport>();

        public void Add(SubReport subReport)
        {
            if (subReport == null)
            {
                throw new ArgumentNullException(nameof(subReport));
            }
            // Dictionary.Add throws ArgumentException on a duplicate file name; callers remove the
            // old entry first when replacing.
            _subReports.Add(subReport.FileName, subReport);
        }

        public bool Remove(string subReportName)
        {
            return _subReports.Remove(subReportName);
        }

        public bool Contains(string subReportName)
        {
            return _subReports.ContainsKey(subReportName);
        }

        /// <summary>
        ///     A report contains a list of subreports. This method will create a zip package
        ///     with all of these subreports as individual files in that zip package.
        /// </summary>
        /// <param name="fileName">the full path name where the file should be created</param>
        public void SaveAsZip(string fileName)
        {
            // FileMode.Create overwrites an existing file at the target path.
            using (var package = Package.Open(fileName, FileMode.Create))
            {
                foreach (var subReport in _subReports.Values)
                {
                    var path = new Uri(subReport.FileName, UriKind.Relative);
                    // CreatePartUri turns the relative name into a package part URI; names with
                    // characters a part URI disallows make this throw and abort the save.
                    var uri = PackUriHelper.CreatePartUri(path);
                    var part = package.CreatePart(uri, subReport.IsBinary ? "application/octet-stream" : "text/plain", CompressionOption.Maximum);
                    if (part != null)
                    {
                        CopyStream(subReport, part.GetStream());
                    }
                    else
                    {
                        _logger.Error("Failed to create zip file from error report: package part is null.");
                    }
                }
            }
        }

        /// <summary>
        ///     Copy from one stream to another while adding the subReport stream to the target stream.
        /// </summary>
        /// <param name="subReport">subReport to write to the target stream</param>
        /// <param name="target">the target stream</param>
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "Disposing any of the streams multiple times does not have any side effects")]
        private static void CopyStream(SubReport subReport, Stream target)
        {
            var buffer = new byte[4096];

            // Text content is written as UTF-16 (Encoding.Unicode); binary content is copied byte
            // for byte.
            using (var source = new MemoryStream(subReport.IsBinary ? subReport.BinaryContent : Encoding.Unicode.GetBytes(subReport.Content)))
            {
                int numberOfBytesRead;
                while ((numberOfBytesRead = source.Read(buffer, 0, 4096)) > 0)
                {
                    target.Write(buffer, 0, numberOfBytesRead);
                }
            }
        }
    }
}
