/*
 * Declares a provider that gives an evaluation's artifact status text from its id, version, draft
 * flag and GxP flag.
 */
using System;
using Solrato.Platform20.DAL.Data.Service;

namespace Solrato.Platform20.Evaluation.Services.Interfaces
{
    public interface IEvaluationArtifactStatusProvider
    {
        string ArtifactStatus(Guid evaluationId, int? versionNumber, bool isDraftVersion, bool isGxpEvaluation);
    }
}
