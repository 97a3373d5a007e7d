/*
 * Imports predefined prediction models from a zip stream into the database, and separately
 * rewrites a zip of evaluation methods so that two method entries point at model ids taken from a
 * models zip. Import rewinds the injected stream and wraps each archive entry in ImportData.
 * ImportData takes a GUID from the entry name and hands over the entry's bytes on request.
 * UpdatePredefinedMethodsFile looks up one id per model name, then copies the methods zip into a
 * sibling file. On the way it swaps the model id inside the matching entries. Model names and
 * method names are paired by position, so both arrays must keep the same order.
 */
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.SecurityManagement.Authentication;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Solrato.Platform20.Evaluation.Services
{
    public sealed class MachineLearningForPredefinedPredictionModelsDataManager : IMachineLearningForPredefinedPredictionModelsDataManager
    {
        private readonly Stream _stream;
        private readonly ILogger _logger;
        private readonly ISecurityHandler _securityHandler;

        public MachineLearningForPredefinedPredictionModelsDataManager(Stream stream, ISecurityHandler securityHandler, ILogHandler logHandler)
        {
            _stream = stream;
            _securityHandler = securityHandler;
            _logger = logHandler.GetLogger(GetType());
        }

        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "ZipArchive leaves the stream open.")]
        public void Import()
        {
            // Rewinds the injected stream so every call reads the archive from its start, whatever
            // an earlier reader left behind.
            _stream.Position = 0;

            // leaveOpen is true, so _stream stays open after the archive is disposed and Import
            // can run again on it.
            using (ZipArchive archive = new ZipArchive(_stream, ZipArchiveMode.Read, true, Encoding.UTF8))
            using (ImportExportFasterService importService = new ImportExportFasterService(_securityHandler.DatabaseConnectionString, false))
            {
                // Select is lazy, so each ImportData, and its GUID parse, is built only as the
                // loop reaches it. A bad entry name therefore throws after earlier entries were
                // already imported.
                IEnumerable<ImportData> items = archive.Entries.Select(e => new ImportData(e));

                foreach (ImportData item in items)
                {
                    bool result = importService.ImportPredefinedPredictionModel(item);
                    // A failed import is only logged, not thrown, so the remaining entries are
                    // still processed.
                    _logger.Info(item.Id.ToString() + ": " + (result ? "Imported" : "Not imported"));
                }
            }
        }

        public void UpdatePredefinedMethodsFile(string methodsFileName, string modelsFileName)
        {
            // Position i here must match method i below, because modelIds[index] is looked up with
            // the method's index.
            string[] modelNames = { "Solrato pretrained model for fragment binding level screen (copy)", "Solrato pretrained model for fragment affinity screen (copy)" };
            IReadOnlyCollection<string> modelEntryNames = ReadEntryNames(modelsFileName);
            List<string> modelIds = modelNames.Select(n => GetModelId(modelEntryNames, n)).ToList();

            string[] methodNames = { "4#&Binding screen/1#&Fragment/03 Fragment binding level screen using intelligent analysis – Evaluation method.xml", "5#&Kinetics &#47; affinity/1#&Fragment/02 Fragment affinity screen using intelligent analysis - Evaluation method.xml" };
            ReplacePredictionModelIds(methodsFileName, methodNames, modelIds);
        }

        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "ZipArchive leaves the stream open.")]
        private static IReadOnlyCollection<string> ReadEntryNames(string fileName)
        {
            using (FileStream systemStream = File.OpenRead(fileName))
            using (ZipArchive archive = new ZipArchive(systemStream, ZipArchiveMode.Read, true, Encoding.UTF8))
            {
                return archive.Entries.Select(e => e.Name).ToList();
            }
        }

        /// <summary>
        /// Single throws unless exactly one entry name contains the model name. The id is the text
        /// after the last space, so "abc def" gives "def". A name with no space is returned whole,
        /// since -1 + 1 = 0.
        /// </summary>
        private static string GetModelId(IEnumerable<string> entryNames, string modelName)
        {
            string name = entryNames.Single(n => n.Contains(modelName));
            return name.Substring(name.LastIndexOf(' ') + 1);
        }

        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "ZipArchive leaves the stream open.")]
        private static void ReplacePredictionModelIds(string methodsFileName, IList<string> methodNames, IReadOnlyList<string> modelIds)
        {
            // Writes next to the source with " - new" before the extension, so "methods.zip"
            // becomes "methods - new.zip".
            string newFileName = Path.Combine(Path.GetDirectoryName(methodsFileName) ?? string.Empty, Path.GetFileNameWithoutExtension(methodsFileName) + " - new" + Path.GetExtension(methodsFileName));

            // File.OpenWrite does not truncate an existing file, so the old output is deleted
            // first to avoid trailing bytes from a longer earlier run.
            File.Delete(newFileName);
            using (FileStream oldSystemStream = File.OpenRead(methodsFileName))
            using (FileStream newSystemStream = File.OpenWrite(newFileName))
            using (ZipArchive oldArchive = new ZipArchive(oldSystemStream, ZipArchiveMode.Read, true, Encoding.UTF8))
            using (ZipArchive newArchive = new ZipArchive(newSystemStream, ZipArchiveMode.Create, true, Encoding.UTF8))
            {
                foreach (ZipArchiveEntry oldEntry in oldArchive.Entries)
                {
                    // Every entry is recreated under its full path. Only entries named in
                    // methodNames are rewritten, and all others are byte copies.
                    ZipArchiveEntry newEntry = newArchive.CreateEntry(oldEntry.FullName);

                    using (Stream oldStream = oldEntry.Open())
                    using (Stream newStream = newEntry.Open())
                    {
                        // Matching is by exact, case-sensitive FullName, which includes the folder
                        // part of the entry path.
                        int index = methodNames.IndexOf(oldEntry.FullName);
                        if (index < 0)
                        {
                            oldStream.CopyTo(newStream);
                            continue;
                        }

                        using (Stream resultStream = CreateEntryStreamWithNewModelId(oldStream, modelIds[index]))
                        {
                            resultStream.CopyTo(newStream);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The entry is an outer XML whose MethodContent text is itself an XML document. The inner
        /// document is parsed, its model id is replaced, and it is stored back as text. The outer
        /// document is then serialized to a new stream that the caller must dispose.
        /// </summary>
        private static Stream CreateEntryStreamWithNewModelId(Stream oldStream, string predictionModelId)
        {
            string xml;
            using (StreamReader reader = new StreamReader(oldStream, Encoding.UTF32))
            {
                xml = reader.ReadToEnd();
            }

            XDocument outerXDocument;
            using (MemoryStream memoryStream = new MemoryStream(Encoding.Unicode.GetBytes(xml)))
            {
                memoryStream.Flush();
                memoryStream.Position = 0;

                outerXDocument = XDocument.Load(memoryStream);
            }

            XElement outerXElement = outerXDocument.Root;
            // The null-conditional only covers a missing root. Single throws if the root lacks
            // exactly one such child, or that child lacks exactly one MethodContent.
            XElement outerXValueElement = outerXElement?.Elements().Single(e => e.Name.LocalName == "PredefinedEvaluationMethodFileEntity").Elements().Single(e => e.Name.LocalName == "MethodContent");
            if (outerXValueElement == null)
                throw new InvalidOperationException("Method content not found.");

            XDocument innerXDocument = XDocument.Parse(outerXValueElement.Value);
            // Exactly one settings element must have UseMachineLearning true. Casting a missing
            // UseMachineLearning element to bool throws, so each settings element must have one.
            XElement trainedModelGuidElement = innerXDocument.Descendants("MachineLearningSettingsEntity").Single(e => (bool)e.Element("UseMachineLearning"));
            // ModelApplicationGuid is used when present, otherwise PredictionModelId.
            XElement oldGuidXElement = trainedModelGuidElement.Element("ModelApplicationGuid") ?? trainedModelGuidElement.Element("PredictionModelId");
            if (oldGuidXElement == null)
                throw new InvalidOperationException("Prediction model id not found.");
            oldGuidXElement.Value = predictionModelId;
            // Assigning Value stores the inner XML as escaped text, matching how it was read.
            outerXValueElement.Value = innerXDocument.ToString(SaveOptions.DisableFormatting);

            // CloseOutput false keeps resultMemoryStream open after the writer is disposed, so it
            // can be rewound and returned. The output has no declaration and no indentation.
            XmlWriterSettings settings = new XmlWriterSettings { Encoding = Encoding.UTF32, CloseOutput = false, Indent = false, OmitXmlDeclaration = true };
            MemoryStream resultMemoryStream = new MemoryStream();
            using (XmlWriter writer = XmlWriter.Create(resultMemoryStream, settings))
            {
                outerXDocument.Save(writer);
            }
            // Rewound so the caller's CopyTo reads from the first byte.
            resultMemoryStream.Position = 0;

            return resultMemoryStream;
        }

        private sealed class ImportData : IPredefinedPredictionModelImportData
        {
            private readonly ZipArchiveEntry _entry;

            public Guid Id { get; }

            public ImportData(ZipArchiveEntry entry)
            {
                _entry = entry;
                // Format "D" needs 32 hex digits with hyphens after the last space, such as "Model
                // 12345678-1234-1234-1234-123456789abc". Anything else throws FormatException.
                Id = Guid.ParseExact(_entry.Name.Substring(_entry.Name.LastIndexOf(' ') + 1), "D");
            }

            /// <summary>
            /// Opens the entry anew on each call and returns its full contents. It only works while
            /// the owning archive in Import is still undisposed.
            /// </summary>
            public byte[] FetchData()
            {
                using (Stream inStream = _entry.Open())
                using (MemoryStream outStream = new MemoryStream())
                {
                    inStream.CopyTo(outStream);
                    return outStream.ToArray();
                }
            }
        }
    }
}
