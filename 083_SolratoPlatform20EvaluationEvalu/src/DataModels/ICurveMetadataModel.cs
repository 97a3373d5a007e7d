
/*
 * Metadata of a curve: its published version, run metadata and origin.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public interface ICurveMetadataModel
    {
        PublishedVersionModel PublishedVersionModel { get; }
        RunMetadataModel RunMetadataModel { get; }
        CurveOrigin CurveOrigin { get; }
    }
}
