/*
 * Navigation used by signing screens to open an evaluation, its version history, or a procedure's
 * revision history, each by item Guid.
 */
using System;

namespace Solrato.Platform20.Common.GxP.ViewModels.ArtifactSignatures.Signing
{
    public interface ISigningNavigator
    {
        void NavigateToEvaluation(Guid itemId);
        void NavigateToEvaluationVersionHistory(Guid itemId);
        void NavigateToProcedureRevisionHistory(Guid itemId);
    }
}
