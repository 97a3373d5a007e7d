/*
 * Holds the tuning values for aim-for pulse dosing and ligand volume limits, fixed once a
 * constructor has run because every property is get-only. There are four ways to build one: with
 * explicit pulse values, with a few explicit limits over built-in defaults, from Settings.Default
 * alone, or from Settings.Default plus two explicit overfill volumes.
 */
using Solrato.Platform20.Control.Immobilization.Properties;

namespace Solrato.Platform20.Control.Immobilization.Models.AimFor
{
    public class AimForConfiguration
    {
        public int MaxPulseCount { get; }

        public int AcceptedTargetLevelDifference { get; }

        public double MaxPulseVolumeIncreaseFactor { get; }

        public int MinPulseVolume { get; }

        public int MaxPulseVolume { get; }

        public int PulseOverfillVolume { get; }

        public int FirstPulseOverfillVolume { get; }

        public double SafetyFactor { get; }

        public double MinTargetLevelFactor { get; }

        public int MaxLigandVolume { get; }

        /// <summary>
        /// Takes the pulse values from the caller but fixes MinTargetLevelFactor at 0.75 and
        /// MaxLigandVolume at 100, and FirstPulseOverfillVolume falls back to 1 when omitted.
        /// </summary>
        public AimForConfiguration(int acceptedTargetLevelDifference, double maxPulseVolumeIncreaseFactor, int maxPulseCount, int minPulseVolume, int maxPulseVolume, int pulseOverfillVolume, double safetyFactor, int firstPulseOverfillVolume = 1)
        {
            this.AcceptedTargetLevelDifference = acceptedTargetLevelDifference;
            this.MaxPulseVolumeIncreaseFactor = maxPulseVolumeIncreaseFactor;
            this.MaxPulseCount = maxPulseCount;
            this.MinPulseVolume = minPulseVolume;
            this.MaxPulseVolume = maxPulseVolume;
            this.PulseOverfillVolume = pulseOverfillVolume;
            this.FirstPulseOverfillVolume = firstPulseOverfillVolume;
            this.SafetyFactor = safetyFactor;
            this.MinTargetLevelFactor = 0.75;
            this.MaxLigandVolume = 100;
        }

        /// <summary>
        /// Only the pulse volume ceiling, ligand volume cap, minimum target factor and safety
        /// factor come from the caller. The rest are fixed here: no accepted level difference, an
        /// increase factor of 1.0, at most 20 pulses, a minimum pulse volume of 1 and an overfill
        /// of 1.
        /// </summary>
        public AimForConfiguration(int maxPulseVolume, int maxLigandVolume, double minTargetLevelFactor, double safetyFactor)
        {
            this.AcceptedTargetLevelDifference = 0;
            this.MaxPulseVolumeIncreaseFactor = 1.0;
            this.MaxPulseCount = 20;
            this.MinPulseVolume = 1;
            this.MaxPulseVolume = maxPulseVolume;
            this.PulseOverfillVolume = 1;
            this.SafetyFactor = safetyFactor;
            this.MinTargetLevelFactor = minTargetLevelFactor;
            this.MaxLigandVolume = maxLigandVolume;
        }

        /// <summary>
        /// Runs the Settings-based constructor first, which loads every value except the two
        /// overfill volumes, and then sets those two from the arguments.
        /// </summary>
        public AimForConfiguration(int firstPulseOverfillVolume, int pulseOverfillVolume) : this()
        {
            this.PulseOverfillVolume = pulseOverfillVolume;
            this.FirstPulseOverfillVolume = firstPulseOverfillVolume;
        }

        public AimForConfiguration()
        {
            this.AcceptedTargetLevelDifference = Settings.Default.AcceptedTargetLevelDifference;
            this.MaxPulseVolumeIncreaseFactor = Settings.Default.MaxPulseVolumeIncreaseFactor;
            this.MaxPulseCount = Settings.Default.MaxPulseCount;
            this.MinPulseVolume = Settings.Default.MinPulseVolume;
            this.MaxPulseVolume = Settings.Default.MaxPulseVolume;
            this.SafetyFactor = Settings.Default.SafetyFactor;
            this.MinTargetLevelFactor = Settings.Default.MinTargetLevelFactor;
            this.MaxLigandVolume = Settings.Default.MaxLigandVolume;
        }
    }
}
