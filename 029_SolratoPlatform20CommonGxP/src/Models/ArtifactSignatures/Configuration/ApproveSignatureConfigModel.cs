/*
 * Approve signature configuration type; CreateWithNewId builds one whose Id comes from the base
 * class's SequentialGuidGenerator, while the Guid constructor restores a stored Id.
 */
using System;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration
{
    public class ApproveSignatureConfigModel : SignatureConfigModelBase
    {

        public static ApproveSignatureConfigModel CreateWithNewId()
        {
            return new ApproveSignatureConfigModel();
        }

        private ApproveSignatureConfigModel()
        {
        }
        public ApproveSignatureConfigModel(Guid id) : base(id)
        {
        }
    }
}
