/*
 * Review signature configuration type; SignaturesConfigModelBase.AddReviewSignatureConfig creates
 * these through CreateWithNewId, and the mappers store every non-Approve config as
 * SignatureType.Review.
 */
using System;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration
{
    public class ReviewSignatureConfigModel : SignatureConfigModelBase
    {
        public static ReviewSignatureConfigModel CreateWithNewId()
        {
            return new ReviewSignatureConfigModel();
        }

        private ReviewSignatureConfigModel()
        {
        }

        public ReviewSignatureConfigModel(Guid id) : base(id)
        {
        }
    }
}
