/*
 * Converts training inputs to a compact binary form and back. A 12-byte header holds three
 * little-endian 32-bit integers: sample count, label dimension and feature dimension. Each sample
 * then takes one byte per label and four bytes per float feature. The first input fixes both
 * dimensions, and every other input must match them. The hash helper fingerprints single inputs
 * through this form.
 */
namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Serializers
{
    using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
    using Solrato.Platform20.Evaluation.MachineLearning.Component.DataStructures;
    using System;
    using System.Collections.Generic;

    public static class TrainInputListBinarySerializer
    {
        public static byte[] Serialize(IReadOnlyList<ITrainInput> trainInputs)
        {
            if (trainInputs == null)
            {
                return null;
            }

            var count = trainInputs.Count;

            if (count == 0)
            {
                // An empty list gives an empty array with no header, and Deserialize returns an
                // empty list for it.
                return Array.Empty<byte>();
            }

            if (!BitConverter.IsLittleEndian)
                throw new InvalidOperationException("Byte order not supported.");

            var trainInput = trainInputs[0];

            var labelDimension = trainInput.Labels.Count;
            var featureDimension = trainInput.Features.Count;

            // For example, 2 samples with 3 labels and 4 features need 12 + (3 + 16) * 2 = 50
            // bytes.
            var byteArray = new byte[12 + (labelDimension + 4 * featureDimension) * count];
            var index = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(count), 0, byteArray, index, sizeof(int));
            index += sizeof(int);

            Buffer.BlockCopy(BitConverter.GetBytes(labelDimension), 0, byteArray, index, sizeof(int));
            index += sizeof(int);

            Buffer.BlockCopy(BitConverter.GetBytes(featureDimension), 0, byteArray, index, sizeof(int));
            index += sizeof(int);

            for (var i = 0; i < count; i++)
            {
                var t = trainInputs[i];

                if (t.Labels.Count != labelDimension
                    || t.Features.Count != featureDimension)
                {
                    throw new InvalidOperationException("Invalid counts.");
                }

                for (var j = 0; j < labelDimension; j++)
                {
                    // The new array is zero-filled, so a false label needs no write and only the
                    // index moves on.
                    if (t.Labels[j])
                    {
                        byteArray[index] = 1;
                    }
                    ++index;
                }

                for (var j = 0; j < featureDimension; j++)
                {
                    Buffer.BlockCopy(BitConverter.GetBytes(t.Features[j]), 0, byteArray, index, sizeof(float));
                    index += sizeof(float);
                }
            }

            return byteArray;
        }

        public static IReadOnlyList<ITrainInput> Deserialize(byte[] byteArray)
        {
            if (byteArray == null)
            {
                return null;
            }

            if (byteArray.Length == 0)
            {
                return Array.Empty<ITrainInput>();
            }

            if (!BitConverter.IsLittleEndian)
            {
                throw new InvalidOperationException("Byte order not supported.");
            }

            // The array is too short to hold the three header integers.
            if (byteArray.Length < 12)
            {
                throw new InvalidOperationException("Invalid byte array.");
            }

            var index = 0;
            var count = BitConverter.ToInt32(byteArray, index);
            index += sizeof(int);
            var labelDimension = BitConverter.ToInt32(byteArray, index);
            index += sizeof(int);
            var featureDimension = BitConverter.ToInt32(byteArray, index);
            index += sizeof(int);

            // Computed as a long so that multiplying it by count below cannot overflow an int.
            var sampleSize = labelDimension + 4L * featureDimension;
            // Rejects negative header values, a zero-sized sample with a positive count, and any
            // length other than exactly header plus count samples. Dividing first keeps count
            // times sampleSize within range before the exact-length test.
            if (count < 0 || labelDimension < 0 || featureDimension < 0
                || (count > 0 && (sampleSize == 0 || count > (byteArray.Length - 12) / sampleSize))
                || byteArray.Length != 12 + sampleSize * count)
            {
                throw new InvalidOperationException("Invalid byte array.");
            }

            var trainInputs = new ITrainInput[count];
            for (var i = 0; i < count; i++)
            {
                var labels = new bool[labelDimension];
                for (var j = 0; j < labelDimension; j++)
                {
                    // Only the byte value 1 reads as true; every other value, not just zero, reads
                    // as false.
                    if (byteArray[index] == 1)
                    {
                        labels[j] = true;
                    }
                    ++index;
                }

                var features = new float[featureDimension];
                for (var j = 0; j < featureDimension; j++)
                {
                    features[j] = BitConverter.ToSingle(byteArray, index);
                    index += sizeof(float);
                }

                trainInputs[i] = new TrainInput(labels, features);
            }

            return trainInputs;
        }
    }
}
