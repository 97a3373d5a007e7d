/*
 * Wraps an instrument diagnostics source so that its downloaded files come back as sub reports.
 * CollectDiagnosticsFiles pulls the raw files and turns each one into a sub report whose name is
 * rewritten under the optional root directory. It then folds entries whose rewritten names match
 * into a single entry. Prefetch and cancel calls pass straight through to the wrapped source. The
 * static helpers keep no state and can be used on their own.
 */
using Solrato.Platform20.Common.ErrorReport;
using Solrato.Platform20.Control.Interfaces.InstrumentDiagnostics;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Solrato.Platform20.Control.Adapters
{
    /// <summary>
    /// Adapter to convert download instrument files to a general sub report format
    /// </summary>
    public class InstrumentDiagnosticsAdapter : IInstrumentDiagnosticsCollector
    {
        private readonly IInstrumentDiagnostics _instrumentDiagnostics;
        private readonly string? _useRootDirectory;

        public InstrumentDiagnosticsAdapter(string instrumentType, string instrumentId, IInstrumentDiagnostics instrumentDiagnostics, string? useRootDirectory)
        {
            InstrumentType = instrumentType;
            InstrumentId = instrumentId;

            _instrumentDiagnostics = instrumentDiagnostics;
            _useRootDirectory = useRootDirectory;
        }
        
        public string InstrumentType { get; }

        public string InstrumentId { get; }

        public void StartPrefetchingDiagnosticsFiles()
        {
            _instrumentDiagnostics.StartPrefetchingDiagnosticsFiles();
        }

        /// <summary>
        /// Strips up to two leading slashes or backslashes plus an optional FlashDisk folder,
        /// ignoring case, then switches every slash to a backslash and puts the root in front.
        /// Example: "/FlashDisk/logs/a.txt" with root "C:\Diag" becomes "logs\a.txt" and then
        /// "C:\Diag\logs\a.txt". With a null root the relative name is returned as it is.
        /// </summary>
        public static string MangleInstrumentFileName(string fileName, string? useRootDirectory)
        {
            // remove all leading windows-like slashes and FlashDisk
            fileName = Regex.Replace(fileName, @"^[\\/]{0,2}(FlashDisk[\\/])?", "", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            fileName = fileName.Replace('/', '\\');
            // make path relative to use root
            return Path.Combine(useRootDirectory ?? "", fileName);
        }

        public static SubReport DiagnosticsFileToSubReport(InstrumentDiagnosticsFile diagnosticsFile, string? useRootDirectory)
        {
            var fileName = MangleInstrumentFileName(diagnosticsFile.FileName, useRootDirectory);
            if (diagnosticsFile.IsBinary)
            {
                return new SubReport(fileName, diagnosticsFile.BinaryContent!);
            }

            return new SubReport(fileName, diagnosticsFile.TextContent!);
        }

        /// <summary>
        /// Keeps the first sub report of each name, with names compared ignoring case, in input
        /// order. The text of any later report with the same name is appended to that first one
        /// after a blank line, which changes the first object's Content in place. Example: "A.log"
        /// holding "x" followed by "a.log" holding "y" gives one "A.log" holding x, two newlines,
        /// then y. A name clash that involves any binary report throws.
        /// </summary>
        public static List<SubReport> MergeSubReportsWithSameNames(IEnumerable<SubReport> subReports)
        {
            // merge files with same filenames (keys files should do that)
            var dictionary = new Dictionary<string, SubReport>(StringComparer.OrdinalIgnoreCase);
            var uniqueSubReports = new List<SubReport>();

            foreach (var subReport in subReports)
            {
                if (dictionary.TryGetValue(subReport.FileName, out var otherSubReport))
                {
                    if (otherSubReport.IsBinary || subReport.IsBinary)
                    {
                        throw new InvalidOperationException(FormattableString.Invariant($"Cannot merge binary files with name: {otherSubReport.FileName}"));
                    }

                    otherSubReport.Content += Environment.NewLine + Environment.NewLine;
                    otherSubReport.Content += subReport.Content;
                }
                else
                {
                    dictionary.Add(subReport.FileName, subReport);
                    uniqueSubReports.Add(subReport);
                }
            }

            return uniqueSubReports;
        }

        public static IEnumerable<SubReport> DiagnosticsFilesToSubReports(IEnumerable<InstrumentDiagnosticsFile> diagnosticsFiles, string? useRootDirectory)
        {
            // Select is deferred, so each file is converted only when the result is enumerated,
            // which here happens in the merge step.
            return diagnosticsFiles.Select(f => DiagnosticsFileToSubReport(f, useRootDirectory));
        }

        public IReadOnlyList<SubReport> CollectDiagnosticsFiles()
        {
            return MergeSubReportsWithSameNames(DiagnosticsFilesToSubReports(_instrumentDiagnostics.CollectDiagnosticsFiles(), _useRootDirectory));
        }

        public void CancelCollectionAndClear()
        {
            _instrumentDiagnostics.CancelCollectionAndClear();
        }
    }
}
