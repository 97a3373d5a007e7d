/*
 * Returns an evaluation's artifact status as text, or null.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public interface IEvaluationMetaDataArtifactStatusProvider
    {
        string? ArtifactStatus();
    }
}
