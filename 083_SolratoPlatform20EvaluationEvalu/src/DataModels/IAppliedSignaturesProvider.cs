/*
 * Returns the applied signatures as a sequence of AppliedSignature values from assay management.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.AssayManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public interface IAppliedSignaturesProvider
    {
        IEnumerable<AppliedSignature> GetAppliedSignatures();
    }
}
