using System.Collections.Generic;
using Solrato.Platform20.Common.AssayManagement.Interfaces;
using Solrato.Platform20.DAL.Entity.Version.Current.RunDataEntities.AssayManagement.Runs;
using SignatureType = Solrato.Platform20.Common.AssayManagement.Interfaces.SignatureType;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public interface IAppliedSignaturesProvider
    {
        /// <summary>
        /// Signatures applied to the evaluation.
        /// </summary>
        IEnumerable<AppliedSignature> GetAppliedSignatures();
    }
}
