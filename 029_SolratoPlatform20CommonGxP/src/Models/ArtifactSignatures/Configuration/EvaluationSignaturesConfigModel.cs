/*
 * Signature configuration set for evaluation versions; the mappers pair it with
 * ArtifactType.EvaluationVersion by type test, and CreateWithNewId gives it a generated Id and an
 * empty SignatureConfigs list.
 */
using System;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration
{
    public class EvaluationSignaturesConfigModel : SignaturesConfigModelBase
    {

        public static EvaluationSignaturesConfigModel CreateWithNewId()
        {
            return new EvaluationSignaturesConfigModel();
        }

        private EvaluationSignaturesConfigModel()
        {
        }
        public EvaluationSignaturesConfigModel(Guid id) : base(id)
        {
        }
    }
}
