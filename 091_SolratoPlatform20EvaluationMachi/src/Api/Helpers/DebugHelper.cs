/*
 * Exports training or prediction data as a timestamped CSV file in a model's folder, and does so
 * only when the caller's export flag is set. Each public overload builds a CSV stream with the
 * matching serializer under the current culture. Both then hand that stream to the private writer,
 * which creates the folder if needed and copies the stream into a new file.
 */
namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Helpers
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Api.Serializers;
    using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
    using System.Globalization;
    using System.IO;

    public static class DebugHelper
    {
        public static async Task Serialize(bool autoExportTrainPredict,
                                           string modelName,
                                           string subClassifierName,
                                           IReadOnlyList<string> labelNames,
                                           IReadOnlyList<string> featureNames,
                                           IReadOnlyList<ITrainInputWithId> trainInputs)
        {
            if (!autoExportTrainPredict)
            {
                return;
            }

            // Files written under the current culture can only be read back by a serializer built
            // with the same culture, since reading splits on its list separator and parses numbers
            // with it.
            var serializer = new TrainInputListCsvSerializer(CultureInfo.CurrentCulture);

            // Yields one hex digest per input, in input order, for the hash code column; ToList
            // runs the lazy hash iterator to the end.
            var hashCodes = HashHelper.Calculate(trainInputs).ToList();

            var stream = await serializer.SerializeWithIdColumns(labelNames, featureNames, trainInputs.ToList(), hashCodes);

            await Serialize(modelName, subClassifierName, stream);
        }

        public static async Task Serialize(bool autoExportTrainPredict,
                                           string modelName,
                                           string subClassifierName,
                                           IReadOnlyList<string> labelNames,
                                           IReadOnlyList<string> featureNames,
                                           IEnumerable<IPredictInput> predictInputs,
                                           IEnumerable<IPredictOutputWithHashCode> predictOutputs)
        {
            if (!autoExportTrainPredict)
            {
                return;
            }

            var serializer = new PredictListCsvSerializer(CultureInfo.CurrentCulture);

            var stream = await serializer.Serialize(labelNames, featureNames, predictInputs.ToList(), predictOutputs.ToList());

            await Serialize(modelName, subClassifierName, stream);
        }

        private static async Task Serialize(string modelName, string subClassifierName, Stream stream)
        {
            var directoryName = DirectoryHelper.CreateDirectoryName(modelName);

            Directory.CreateDirectory(directoryName);

            // The local timestamp down to milliseconds keeps repeated exports of the same
            // sub-classifier apart, since FileMode.Create would overwrite a file of the same name.
            var fileName = Path.Combine(directoryName, $"{subClassifierName} {System.DateTimeOffset.Now:yyyy-MM-dd HH-mm-ss-fff}.csv");

            // The serializers leave the memory stream at its end after writing, so without
            // rewinding the copy would produce an empty file.
            stream.Position = 0;

            using (var file = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                await stream.CopyToAsync(file);
            }
        }
    }
}
