/*
 * Carries a volume value, the allowed minimum and maximum, and the problem that validation found.
 * IsInvalid is true for every problem type other than None. All values are fixed at construction,
 * since the setters are private.
 */
namespace Solrato.Platform20.Common.Validation
{
    public class VolumeValidationResult
    {
        public double Volume { get; private set; }

        public int MinVolume { get; private set; }

        public int MaxVolume { get; private set; }

        public VolumeValidationResult(double volume, VolumeValidationProblemType volumeValidationProblemType, int minVolume, int maxVolume)
        {
            Volume = volume;
            VolumeValidationProblemType = volumeValidationProblemType;
            MinVolume = minVolume;
            MaxVolume = maxVolume;
        }

        public bool IsInvalid => VolumeValidationProblemType != VolumeValidationProblemType.None;

        public VolumeValidationProblemType VolumeValidationProblemType { get; private set; }
    }
}
