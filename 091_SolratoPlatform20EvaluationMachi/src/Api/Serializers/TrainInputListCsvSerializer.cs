/*
 * Writes training inputs as UTF-8 CSV text into a memory stream and reads them back, splitting
 * columns on the culture's list separator and parsing features with its number format. Each header
 * is an optional name, a space, then Label or Feature with a 1-based number. RunId and PointId may
 * come first and a Hash code column may come last. Reading maps headers to positions by their last
 * word, so names are ignored on load and recovered separately by DeserializeNames. Serialize
 * leaves the stream at its end, so readers rewind it first.
 */
namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Serializers
{
    using Solrato.Platform20.Evaluation.MachineLearning.Api.Factories;
    using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
    using Solrato.Platform20.Evaluation.MachineLearning.Component.DataStructures;
    using Solrato.Platform20.Evaluation.MachineLearning.Component.Helpers;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;

    public sealed class TrainInputListCsvSerializer
    {
        /// <summary>
        /// Culture used for the separator, number parsing and header numbers; the parameterless
        /// constructor picks the invariant culture, whose list separator is a comma.
        /// </summary>
        private readonly CultureInfo _cultureInfo;

        public TrainInputListCsvSerializer()
            : this(CultureInfo.InvariantCulture)
        {
        }

        public TrainInputListCsvSerializer(CultureInfo cultureInfo)
        {
            _cultureInfo = cultureInfo;
        }

        public async Task<Stream> Serialize(IReadOnlyList<ITrainInput> trainInputs)
        {
            // Wraps plain inputs in an adapter so one writer path serves both forms; no id
            // columns, names or hashes are written.
            return await Serialize(null, null,
                                   trainInputs.Select(t => new TrainInputWithIdAdapter(t)).ToList(),
                                   null,
                                   false);
        }

        public async Task<Stream> SerializeWithIdColumns(IReadOnlyList<ITrainInputWithId> trainInputs)
        {
            return await Serialize(null, null, trainInputs, null, true);
        }

        public async Task<Stream> SerializeWithIdColumns(IReadOnlyList<string> labelNames,
                                                         IReadOnlyList<string> featureNames,
                                                         IReadOnlyList<ITrainInputWithId> trainInputs,
                                                         IReadOnlyList<string> hashCodes)
        {
            return await Serialize(labelNames, featureNames, trainInputs, hashCodes, true);
        }

        private async Task<Stream> Serialize(IReadOnlyList<string> labelNames,
                                             IReadOnlyList<string> featureNames,
                                             IReadOnlyList<ITrainInputWithId> trainInputs,
                                             IReadOnlyList<string> hashCodes,
                                             bool writeIdColumns)
        {
            if (trainInputs == null)
            {
                throw new ArgumentNullException(nameof(trainInputs));
            }

            var stream = new MemoryStream();

            // With no inputs the stream stays empty, with no header, and Deserialize reads it back
            // as an empty list.
            if (!trainInputs.Any())
            {
                return stream;
            }

            // The dimensions come from the whole list through Unique, and every row is written
            // with these same counts.
            var labelDimension = trainInputs.Unique(p => p.Labels.Count);
            var featureDimension = trainInputs.Unique(p => p.Features.Count);

            // leaveOpen keeps the memory stream usable after the writer is disposed, and disposing
            // the writer flushes the buffered text into it.
            using (var writer = new StreamWriter(stream, Encoding.UTF8, bufferSize: 1024, leaveOpen: true))
            {
                var csvWriter = new CsvWriter(writer, _cultureInfo);

                await WriteHeader(csvWriter, labelNames, featureNames, hashCodes, labelDimension, featureDimension, writeIdColumns);

                for (var i = 0; i < trainInputs.Count; i++)
                {
                    // When given, hashCodes is indexed in step with trainInputs, so it needs at
                    // least as many entries.
                    await WriteLine(csvWriter, trainInputs[i], hashCodes?[i], labelDimension, featureDimension, writeIdColumns);
                }
            }

            return stream;
        }

        private static async Task WriteHeader(CsvWriter csvWriter,
                                              IReadOnlyList<string> labelNames,
                                              IReadOnlyList<string> featureNames,
                                              IReadOnlyList<string> hashCodes,
                                              int labelDimension,
                                              int featureDimension,
                                              bool writeIdColumns)
        {
            if (writeIdColumns)
            {
                await csvWriter.Write("RunId");
                await csvWriter.WriteSeparator(true);
                await csvWriter.Write("PointId");
            }

            for (var i = 0; i < labelDimension; i++)
            {
                // The flag is false only for the first label column when no id columns come before
                // it, so no row starts with a separator.
                await csvWriter.WriteSeparator(writeIdColumns || i > 0);
                // A missing or short name list just drops the name prefix; for example, names
                // ["Age"] with two labels give "Age Label1" and "Label2".
                if (labelNames != null && i < labelNames.Count)
                {
                    await csvWriter.Write(labelNames[i]);
                    await csvWriter.Write(" ");
                }
                await csvWriter.Write("Label");
                await csvWriter.Write(1 + i);
            }

            for (var i = 0; i < featureDimension; i++)
            {
                await csvWriter.WriteSeparator(true);
                if (featureNames != null && i < featureNames.Count)
                {
                    await csvWriter.Write(featureNames[i]);
                    await csvWriter.Write(" ");
                }
                await csvWriter.Write("Feature");
                await csvWriter.Write(1 + i);
            }

            // The header gets the hash column whenever a list is given, while WriteLine adds the
            // cell only for a non-empty code.
            if (hashCodes != null)
            {
                await csvWriter.WriteSeparator(true);
                await csvWriter.Write("Hash code");
            }

            await csvWriter.WriteLine();
        }

        private static async Task WriteLine(CsvWriter csvWriter,
                                            ITrainInputWithId trainInput,
                                            string hashCode,
                                            int labelDimension,
                                            int featureDimension,
                                            bool writeIdColumns)
        {
            if (writeIdColumns)
            {
                await csvWriter.Write(trainInput.RunId);
                await csvWriter.WriteSeparator(true);
                await csvWriter.Write(trainInput.PointId);
            }

            for (var i = 0; i < labelDimension; i++)
            {
                await csvWriter.WriteSeparator(writeIdColumns || i > 0);
                await csvWriter.Write(trainInput.Labels[i]);
            }

            for (var i = 0; i < featureDimension; i++)
            {
                await csvWriter.WriteSeparator(true);
                await csvWriter.Write(trainInput.Features[i]);
            }

            if (!string.IsNullOrEmpty(hashCode))
            {
                await csvWriter.WriteSeparator(true);
                await csvWriter.Write(hashCode);
            }

            await csvWriter.WriteLine();
        }

        public async Task<IReadOnlyList<ITrainInput>> Deserialize(Stream stream)
        {
            return await Deserialize(stream, false, int.MaxValue);
        }

        public async Task<IReadOnlyList<ITrainInput>> Deserialize(Stream stream, int lineCount)
        {
            return await Deserialize(stream, false, lineCount);
        }

        public async Task<IReadOnlyList<ITrainInputWithId>> DeserializeWithIdColumns(Stream stream)
        {
            return await Deserialize(stream, true, int.MaxValue);
        }

        public async Task<IReadOnlyList<ITrainInputWithId>> DeserializeWithIdColumns(Stream stream, int lineCount)
        {
            return await Deserialize(stream, true, lineCount);
        }

        private async Task<IReadOnlyList<ITrainInputWithId>> Deserialize(Stream stream, bool readIdColumns, int lineCount)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            var trainInputs = new List<ITrainInputWithId>();

            // An empty stream returns before anything is read or rewound.
            if (stream.Length == 0)
            {
                return trainInputs;
            }

            // Rewinds so that a stream just written by Serialize can be read directly.
            stream.Position = 0;

            // Only the first character of the list separator is used for splitting.
            var separator = _cultureInfo.TextInfo.ListSeparator.FirstOrDefault();

            // The reader is created without leaveOpen, so disposing it closes the caller's stream.
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                var line = await reader.ReadLineAsync();

                if (line == null)
                {
                    return trainInputs;
                }

                // Each header is keyed by its last word, so "Age Label1" becomes Label1.
                // ToDictionary throws if two headers reduce to the same key, such as two columns
                // both ending in Label1.
                var columnMap =
                    line.Split(separator).Select((h, i) => new { Header = TrimHeader(h), Index = i })
                        .ToDictionary(p => p.Header, p => p.Index, StringComparer.Ordinal);

                // lineCount limits data rows, not counting the header; the count check follows the
                // read, so one more line is read before the loop stops.
                while ((line = await reader.ReadLineAsync()) != null && trainInputs.Count < lineCount)
                {
                    var columns = line.Split(separator).Select(c => c.Trim()).ToList();

                    // With id columns requested, the RunId and PointId headers must exist or the
                    // dictionary lookup throws.
                    trainInputs.Add(
                        TrainInputWithIdFactory.Create(
                            readIdColumns ? columns[columnMap["RunId"]] : null,
                            readIdColumns ? columns[columnMap["PointId"]] : null,
                            ParseLabels(columnMap, columns).ToList(),
                            ParseFeatures(columnMap, columns).ToList()));
                }
            }

            return trainInputs;
        }

        private static string TrimHeader(string header)
        {
            // "Hash code" reduces to "code", which no lookup asks for.
            var i = header.LastIndexOf(' ');
            if (i >= 0)
            {
                header = header.Substring(1 + i);
            }
            return header.Trim();
        }

        private IEnumerable<bool> ParseLabels(IReadOnlyDictionary<string, int> columnMap, IReadOnlyList<string> columns)
        {
            var labelNumber = 1;
            // Reads Label1, Label2 and so on until a number has no column, so a gap ends the list
            // and any later labels are dropped.
            while (columnMap.TryGetValue("Label" + labelNumber.ToString(_cultureInfo), out var index))
            {
                // bool.Parse accepts True or False in any letter case and throws on anything else,
                // so an empty cell aborts the whole read.
                yield return bool.Parse(columns[index]);

                labelNumber++;
            }
        }

        private IEnumerable<float> ParseFeatures(IReadOnlyDictionary<string, int> columnMap, IReadOnlyList<string> columns)
        {
            var featureNumber = 1;
            while (columnMap.TryGetValue("Feature" + featureNumber.ToString(_cultureInfo), out var index))
            {
                // Parsed with the serializer's culture, so the file must be read with the culture
                // it was written under.
                yield return float.Parse(columns[index], NumberStyles.Float, _cultureInfo);

                featureNumber++;
            }
        }

        public (IReadOnlyList<string> LabelNames, IReadOnlyList<string> FeatureNames) DeserializeNames(Stream stream)
        {
            return DeserializeNames(stream, false);
        }

        public (IReadOnlyList<string> LabelNames, IReadOnlyList<string> FeatureNames) DeserializeNames(Stream stream,
                                                                                                       bool leaveOpen)
        {
            // Without leaveOpen, the stream is closed once the header has been read.
            var line = ReadFirstLine(stream, leaveOpen);

            var separator = _cultureInfo.TextInfo.ListSeparator.FirstOrDefault();

            var labelNames = new List<string>();
            var featureNames = new List<string>();

            // A null first line, as from an empty stream, yields two empty lists.
            foreach (var header in line?.Split(separator) ?? Array.Empty<string>())
            {
                var i = header.LastIndexOf(' ');
                // Headers with no space, like the bare Label1 written when no names were given, or
                // headers ending in a space, yield no name.
                if (i >= 0 && i != header.Length - 1)
                {
                    var name = header.Substring(0, i);
                    var suffix = header.Substring(i + 1);
                    // Names are kept in column order; "Hash code" and the id columns match neither
                    // pattern.
                    if (Regex.IsMatch(suffix, @"Label(\d+)$"))
                    {
                        labelNames.Add(name);
                    }
                    else if (Regex.IsMatch(suffix, @"Feature(\d+)$"))
                    {
                        featureNames.Add(name);
                    }
                }
            }

            return (labelNames, featureNames);
        }

        private static string ReadFirstLine(Stream stream, bool leaveOpen)
        {
            // Reading always starts at the beginning, wherever the caller left the stream.
            stream.Position = 0;

            using (var reader = new StreamReader(stream, Encoding.UTF8, detectEncodingFromByteOrderMarks: true, bufferSize: 1024, leaveOpen: leaveOpen))
            {
                return reader.ReadLine();
            }
        }
    }
}
