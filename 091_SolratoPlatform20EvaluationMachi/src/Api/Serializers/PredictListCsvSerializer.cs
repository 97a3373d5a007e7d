/*
 * Builds an in-memory CSV table that pairs each prediction input with its prediction output.
 * Serialize checks its arguments and works out the label and feature column counts, then writes
 * the header once through WriteHeader. After that it writes one row per input through WriteLine,
 * looking up the matching output by key. WriteHeader and WriteLine must emit columns in the same
 * order so that each cell lands under its heading. The returned MemoryStream stays open after the
 * StreamWriter is disposed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using Solrato.Platform20.Evaluation.MachineLearning.Component.Helpers;

namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Serializers
{
    public sealed class PredictListCsvSerializer
    {
        /// <summary>
        /// Culture handed to CsvWriter; the parameterless constructor uses the invariant culture.
        /// </summary>
        private readonly CultureInfo _cultureInfo;

        public PredictListCsvSerializer()
            : this(CultureInfo.InvariantCulture)
        {
        }

        public PredictListCsvSerializer(CultureInfo cultureInfo)
        {
            _cultureInfo = cultureInfo;
        }

        public async Task<Stream> Serialize(
            IReadOnlyList<string> labelNames,
            IReadOnlyList<string> featureNames,
            IReadOnlyList<IPredictInput> predictInputs,
            IReadOnlyList<IPredictOutputWithHashCode> predictOutputs)
        {
            if (predictInputs == null)
            {
                throw new ArgumentNullException(nameof(predictInputs));
            }

            if (predictOutputs == null)
            {
                throw new ArgumentNullException(nameof(predictOutputs));
            }

            var stream = new MemoryStream();

            // With no inputs the stream comes back empty, without even a header row.
            if (!predictInputs.Any())
            {
                return stream;
            }

            // With no outputs the label dimension is 0, so neither label nor probability columns
            // are written.
            var predictedLabelDimension = predictOutputs.Any() ? predictOutputs.Unique(p => p.PredictedLabels.Count) : 0;
            var featureDimension = predictInputs.Unique(p => p.Features.Count);
            // The last argument is leaveOpen = true, so disposing the writer at the end of this
            // block flushes the text into the stream without closing the stream that is returned.
            using (var writer = new StreamWriter(stream, Encoding.UTF8, 1024, true))
            {
                var csvWriter = new CsvWriter(writer, _cultureInfo);
                await WriteHeader(csvWriter, labelNames, featureNames, predictedLabelDimension, featureDimension);

                // ToDictionary throws ArgumentException if two outputs share a key.
                var predictOutputDictionary = predictOutputs.ToDictionary(p => p.Key, p => p);
                foreach (var predictInput in predictInputs)
                {
                    // An input with no matching output leaves predictOutput null, and WriteLine
                    // then leaves its label, probability and hash cells empty.
                    predictOutputDictionary.TryGetValue(predictInput.Key, out var predictOutput);
                    await WriteLine(csvWriter, predictInput, predictOutput, predictedLabelDimension, featureDimension);
                }
            }

            return stream;
        }

        /// <summary>
        /// Each heading is an optional name plus a 1-based generic title. For example, with
        /// labelNames ["Risk"] and predictedLabelDimension 2, the label headings are "Risk Label1"
        /// and "Label2", followed by "Risk Probability1" and "Probability2".
        /// </summary>
        private static async Task WriteHeader(
            CsvWriter csvWriter,
            IReadOnlyList<string> labelNames,
            IReadOnlyList<string> featureNames,
            int predictedLabelDimension,
            int featureDimension)
        {
            await csvWriter.Write("Key");

            for (var i = 0; i < predictedLabelDimension; i++)
            {
                await csvWriter.WriteSeparator(true);
                // A missing or too-short name list falls back to the bare generic title for the
                // remaining columns.
                if (labelNames != null && i < labelNames.Count)
                {
                    await csvWriter.Write(labelNames[i]);
                    await csvWriter.Write(" ");
                }
                await csvWriter.Write("Label");
                await csvWriter.Write(1 + i);
            }

            for (var i = 0; i < predictedLabelDimension; i++)
            {
                await csvWriter.WriteSeparator(true);
                if (labelNames != null && i < labelNames.Count)
                {
                    await csvWriter.Write(labelNames[i]);
                    await csvWriter.Write(" ");
                }
                await csvWriter.Write("Probability");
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

            await csvWriter.WriteSeparator(true);
            await csvWriter.Write("Closest train input hash code");

            await csvWriter.WriteLine();
        }

        /// <summary>
        /// A separator is written before every cell even when the value is absent, so each row
        /// always has as many cells as the header.
        /// </summary>
        private static async Task WriteLine(
            CsvWriter csvWriter,
            IPredictInput predictInput,
            IPredictOutputWithHashCode predictOutput,
            int predictedLabelDimension,
            int featureDimension)
        {
            await csvWriter.Write(predictInput.Key.ToString());

            for (var i = 0; i < predictedLabelDimension; i++)
            {
                await csvWriter.WriteSeparator(true);
                if (predictOutput != null)
                {
                    await csvWriter.Write(predictOutput.PredictedLabels[i]);
                }
            }

            for (var i = 0; i < predictedLabelDimension; i++)
            {
                await csvWriter.WriteSeparator(true);
                if (predictOutput != null)
                {
                    await csvWriter.Write(predictOutput.Probabilities[i]);
                }
            }

            for (var i = 0; i < featureDimension; i++)
            {
                await csvWriter.WriteSeparator(true);
                await csvWriter.Write(predictInput.Features[i]);
            }

            await csvWriter.WriteSeparator(true);
            // The hash cell stays empty when there is no output or when it carries no hash.
            if (predictOutput?.ClosestTrainInputHashCode != null)
            {
                await csvWriter.Write(predictOutput.ClosestTrainInputHashCode);
            }

            await csvWriter.WriteLine();
        }
    }
}
