/*
 * Adds one file's raw bytes to a report under a chosen name; both paths must be non-null.
 */
using System;
using System.IO;

namespace Solrato.Platform20.Common.ErrorReport
{
    public class FileReportCollector : IReportCollector
    {
        public FileReportCollector(string sourceFilePath, string intraReportPath)
        {
            SourceFilePath = sourceFilePath ?? throw new ArgumentNullException(nameof(sourceFilePath));
            IntraReportPath = intraReportPath ?? throw new ArgumentNullException(nameof(intraReportPath));
        }

        public string SourceFilePath { get; }
        public string IntraReportPath { get; }

        public void Collect(Report report)
        {
            // Read as bytes, so the sub-report is binary; a missing file throws here, and
            // LogCollector catches and logs that.
            var fileData = File.ReadAllBytes(SourceFilePath);
            var subreport = new SubReport(IntraReportPath, fileData);
            report.Add(subreport);
        }
    }
}
