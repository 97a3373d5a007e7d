/*
 * Says whether support for the reference subtraction mode depends on instrument type or is never
 * available.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.InstrumentConfiguration.Chip
{
    public enum ReferenceSubtractionModeSupport
    {
        DependsOnInstrumentType,
        AlwaysUnsupported,
    }
}
