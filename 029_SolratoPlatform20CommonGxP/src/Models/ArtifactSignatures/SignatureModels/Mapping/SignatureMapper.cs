/*
 * Converts one applied signature between the DAL Signature entity and ReviewSignatureModel or
 * ApproveSignatureModel. The subtype is picked from SignatureType on the way in and from the
 * model's runtime type on the way out. The signer is translated through ISignatureUserProvider and
 * the decision through EnumConverter.MapByName, and SignaturesMapper supplies the parent entity.
 */
using System;
using Solrato.Platform20.Common.AssayManagement.Enums;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.SignatureModels.Mapping
{
    public class SignatureMapper
    {
        private readonly ISignatureUserProvider _userProvider;

        public SignatureMapper(ISignatureUserProvider userProvider)
        {
            _userProvider = userProvider ?? throw new ArgumentNullException(nameof(userProvider));
        }

        public SignatureModelBase MapToModel(Signature entity)
        {
            var model = CreateAppliedSignatureModel(entity.SignatureType, entity.Id);

            model.Purpose = entity.Purpose;
            model.Comment = entity.Comment;
            // Converted here with EnumConverter.MapByName; MapToEntity uses the same converter in
            // the reverse direction, from SignatureDecision to SignatureDecisionDal.
            model.Decision = EnumConverter.MapByName<SignatureDecision>(entity.SignatureDecision);
            model.SignatureDate = entity.SignatureDate;
            model.SignedByUser = _userProvider.GetSignatureUser(entity.SignedByUser);
            model.Comment = entity.Comment;
            return model;
        }

        public Signature MapToEntity(SignatureModelBase model, Signatures parentEntity)
        {
            // Any model that is not an ApproveSignatureModel is stored as Review.
            var signatureType = model is ApproveSignatureModel ? SignatureType.Approve : SignatureType.Review;
            return new Signature
            {
                Id = model.Id,
                Signatures = parentEntity,
                SignatureType = signatureType,
                Purpose = model.Purpose,
                Comment = model.Comment,
                SignatureDate = model.SignatureDate,
                SignedByUser = _userProvider.GetSolratoUser(model.SignedByUser),
                SignatureDecision = EnumConverter.MapByName<SignatureDecisionDal>(model.Decision)
            };
        }

        private static SignatureModelBase CreateAppliedSignatureModel(SignatureType signatureType, Guid id)
        {
            switch (signatureType)
            {
                case SignatureType.Review:
                    return new ReviewSignatureModel(id);
                case SignatureType.Approve:
                    return new ApproveSignatureModel(id);
                default:
                    // Other SignatureType values throw ArgumentOutOfRangeException.
                    throw new ArgumentOutOfRangeException(nameof(signatureType), signatureType, null);
            }
        }
    }
}
