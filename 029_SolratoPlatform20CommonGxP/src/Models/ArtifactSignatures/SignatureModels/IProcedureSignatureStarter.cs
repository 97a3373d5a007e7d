/*
 * Contract for starting a procedure version's signature workflow with a start signature and
 * comment, reporting whether procedure signing is enabled, and refreshing context.
 */
using System;

namespace Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.SignatureModels
{
    public interface IProcedureSignatureStarter
    {
        void StartProcedureSignatureWorkflowAndApplyStartSignature(Guid procedureId, int procedureVersion, string signatureComment);
        bool IsProcedureSigningEnabled { get; }
        void RefreshContext();
    }
}
