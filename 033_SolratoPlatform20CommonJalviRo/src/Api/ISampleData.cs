/*
 * Sample series described by a sampling frequency, a first timestamp and a sample array.
 */
namespace Solrato.Platform20.Common.JalviRo.Api {
    public interface ISampleData {
        double SamplingFrequency { get; }
        double FirstSampleTimestamp { get; }
        double[] SamplesPoints { get; }
    }
}
