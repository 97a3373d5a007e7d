/*
 * Converts the signatures applied to one artifact version between the DAL Signatures entity and
 * EvaluationSignaturesModel or ProcedureSignaturesModel. The subtype is chosen by ArtifactType in
 * one direction and by runtime type in the other. The artifact Id and the optional version number
 * are carried across, and each applied signature goes through SignatureMapper.
 */
using System;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.SignatureModels.Mapping
{
    public class SignaturesMapper
    {
        /// <summary>
        /// Public so callers can map single signatures with the same user provider.
        /// </summary>
        public SignatureMapper SignatureMapper { get; }

        public SignaturesMapper(SignatureMapper signatureMapper)
        {
            SignatureMapper = signatureMapper;
        }

        public SignaturesModelBase MapToModel(DAL.Entity.Models.Signatures entity)
        {
            var model = CreateSignaturesModel(entity.Id, entity.ArtifactType, entity.ArtifactId, entity.ArtifactVersionNumber);

            model.AppliedSignatures = entity.AppliedSignatures.Select(SignatureMapper.MapToModel).ToList();
            return model;
        }

        public DAL.Entity.Models.Signatures MapToEntity(SignaturesModelBase model)
        {
            var artifactType = GetArtifactType(model);
            // The entity is built before its AppliedSignatures so that each mapped signature can
            // point back to it as its parent.
            var entity = new DAL.Entity.Models.Signatures
            {
                Id = model.Id,
                ArtifactType = artifactType,
                ArtifactId = model.ArtifactId,
                ArtifactVersionNumber = model.ArtifactVersionNumber
            };
            entity.AppliedSignatures = model.AppliedSignatures.Select(s => SignatureMapper.MapToEntity(s, entity)).ToList();

            return entity;
        }

        private SignaturesModelBase CreateSignaturesModel(Guid id, ArtifactType artifactType, Guid artifactId, int? artifactVersionNumber)
        {
            switch (artifactType)
            {
                case ArtifactType.EvaluationVersion:
                    return new EvaluationSignaturesModel(id, artifactId, artifactVersionNumber);
                case ArtifactType.RegulatedProcedureVersion:
                    return new ProcedureSignaturesModel(id, artifactId, artifactVersionNumber);
                default:
                    throw new ArgumentOutOfRangeException(nameof(artifactType), artifactType, null);
            }
        }

        private static ArtifactType GetArtifactType(SignaturesModelBase model)
        {
            if (model is EvaluationSignaturesModel)
            {
                return ArtifactType.EvaluationVersion;
            }
            if (model is ProcedureSignaturesModel)
            {
                return ArtifactType.RegulatedProcedureVersion;
            }

            // Any other model subtype throws ArgumentOutOfRangeException.
            throw new ArgumentOutOfRangeException(nameof(model), model, null);
        }
    }
}
