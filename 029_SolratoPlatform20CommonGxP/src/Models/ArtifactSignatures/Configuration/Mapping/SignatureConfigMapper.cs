/*
 * Converts single signature configurations between the DAL SignatureConfig entity and the model
 * subtypes, translating each authorized user both ways through ISignatureUserProvider. The
 * signature kind travels as SignatureType on the entity and as the concrete model class on the
 * model side. SignaturesConfigMapper calls this per child and supplies the list position and the
 * parent entity.
 */
using System;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration.Mapping
{
    public class SignatureConfigMapper
    {
        private readonly ISignatureUserProvider _userProvider;

        public SignatureConfigMapper(ISignatureUserProvider userProvider)
        {
            _userProvider = userProvider ?? throw new ArgumentNullException(nameof(userProvider));
        }

        public SignatureConfigModelBase MapToModel(SignatureConfig entity)
        {
            var model = CreateSignatureConfigModel(entity.SignatureType, entity.Id);

            model.Purpose = entity.Purpose;
            model.AuthorizedUsers = entity.AuthorizedUsers.Select(u => _userProvider.GetSignatureUser(u) ).ToList();

            return model;
        }

        public SignatureConfig MapToEntity(SignatureConfigModelBase model, int orderIndex = 0, SignaturesConfig parentEntity = null)
        {
            // Any model that is not an ApproveSignatureConfigModel is stored as Review.
            var signatureType = model is ApproveSignatureConfigModel ? SignatureType.Approve : SignatureType.Review;
            return new SignatureConfig
            {
                Id = model.Id,
                SignatureType = signatureType,
                SignaturesConfig = parentEntity,
                Purpose = model.Purpose,
                OrderIndex = orderIndex,
                AuthorizedUsers = model.AuthorizedUsers?.Select(u => _userProvider.GetSolratoUser(u)).ToList()
            };
        }

        private static SignatureConfigModelBase CreateSignatureConfigModel(SignatureType signatureType, Guid id)
        {
            switch (signatureType)
            {
                case SignatureType.Review:
                    return new ReviewSignatureConfigModel(id);
                case SignatureType.Approve:
                    return new ApproveSignatureConfigModel(id);
                default:
                    // Entity values other than Review and Approve throw rather than producing a
                    // model.
                    throw new ArgumentOutOfRangeException(nameof(signatureType), signatureType, null);
            }

        }
    }
}
