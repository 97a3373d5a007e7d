/*
 * Signature configuration set for regulated procedure versions; the mappers pair it with
 * ArtifactType.RegulatedProcedureVersion, and CreateWithNewId gives it a generated Id and an empty
 * SignatureConfigs list.
 */
using System;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration
{
    public class ProcedureSignaturesConfigModel : SignaturesConfigModelBase
    {
        
        public static ProcedureSignaturesConfigModel CreateWithNewId()
        {
            return new ProcedureSignaturesConfigModel();
        }

        private ProcedureSignaturesConfigModel()
        {
        }
        public ProcedureSignaturesConfigModel(Guid id) : base(id)
        {
        }
    }
}
