/*
 * Immutable value holding three chip capabilities, all fixed at construction: whether the
 * immobilization date includes a time, which reference flow cells are supported, and whether
 * reference subtraction mode is available.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.InstrumentConfiguration.Chip
{
    internal readonly struct ChipConfiguration
    {
        public ChipConfiguration(bool immobilizationDateHasTime, short[] supportedReferenceFlowCells, bool isReferenceSubtractionModeSupported)
        {
            ImmobilizationDateHasTime = immobilizationDateHasTime;
            SupportedReferenceFlowCells = supportedReferenceFlowCells;
            IsReferenceSubtractionModeSupported = isReferenceSubtractionModeSupported;
        }

        public bool ImmobilizationDateHasTime { get; }

        public short[] SupportedReferenceFlowCells { get; }

        public bool IsReferenceSubtractionModeSupported { get; }
    }
}
