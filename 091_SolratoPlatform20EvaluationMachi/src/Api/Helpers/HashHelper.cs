/*
 * Produces a lowercase hex MD5 digest for each training input from its binary serialization, so
 * inputs with equal labels and features get equal codes whatever their ids.
 */
namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Helpers
{
    using System.Collections.Generic;
    using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
    using Solrato.Platform20.Evaluation.MachineLearning.Api.Serializers;
    using System.Globalization;
    using System.Security.Cryptography;
    using System.Text;

    internal static class HashHelper
    {
        /// <summary>
        /// Lazy iterator: one MD5 instance is created at the first MoveNext and shared across all
        /// inputs, then disposed when enumeration ends or the enumerator is disposed.
        /// </summary>
        public static IEnumerable<string> Calculate(IEnumerable<ITrainInput> trainInputs)
        {
            using (var hashAlgorithm = MD5.Create())
            {
                foreach (var trainInput in trainInputs)
                {
                    yield return Calculate(hashAlgorithm, trainInput);
                }
            }
        }

        public static string Calculate(ITrainInput trainInput)
        {
            using (var hashAlgorithm = MD5.Create())
            {
                return Calculate(hashAlgorithm, trainInput);
            }
        }

        private static string Calculate(HashAlgorithm hashAlgorithm, ITrainInput trainInput)
        {
            // A null input yields a null hash instead of throwing.
            if (trainInput == null)
            {
                return null;
            }

            var serializedInput = TrainInputListBinarySerializer.Serialize(new[] { trainInput });

            var sb = new StringBuilder();
            foreach (var b in hashAlgorithm.ComputeHash(serializedInput))
            {
                // Two hex digits per byte turn the 16-byte digest into a 32-character string.
                sb.Append(b.ToString("x2", CultureInfo.InvariantCulture));
            }
            return sb.ToString();
        }
    }
}
