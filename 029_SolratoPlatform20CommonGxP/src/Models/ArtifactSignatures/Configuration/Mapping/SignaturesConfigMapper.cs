/*
 * Converts a whole signature configuration set between the DAL SignaturesConfig entity and
 * EvaluationSignaturesConfigModel or ProcedureSignaturesConfigModel. The subtype is chosen by
 * ArtifactType in one direction and by the model's runtime type in the other. Each child
 * configuration goes through the injected SignatureConfigMapper, so user translation happens
 * there.
 */
using System;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration.Mapping
{
    public class SignaturesConfigMapper
    {
        private readonly SignatureConfigMapper _signatureConfigMapper;

        public SignaturesConfigMapper(SignatureConfigMapper signatureConfigMapper)
        {
            _signatureConfigMapper = signatureConfigMapper;
        }

        public SignaturesConfigModelBase MapToModel(SignaturesConfig entity)
        {
            var model = CreateArtifactSignatureConfigModel(entity.ArtifactType, entity.Id);

            model.IsEnabled = entity.IsEnabled;
            // Children are mapped in the order the entity collection enumerates them; OrderIndex
            // is not read here.
            model.SignatureConfigs = entity.SignatureConfigs.Select(_signatureConfigMapper.MapToModel).ToList();

            return model;
        }

        public SignaturesConfig MapToEntity(SignaturesConfigModelBase model)
        {
            var artifactType = GetArtifactType(model);
            var entity = new SignaturesConfig
            {
                Id = model.Id,
                ArtifactType = artifactType,
                IsEnabled = model.IsEnabled,
                SignatureConfigs = new System.Collections.Generic.List<SignatureConfig>()
            };

            // Each child gets its list position as OrderIndex and a reference to the new parent
            // entity, so [Review, Approve] becomes OrderIndex 0 and 1. The parent entity has to
            // exist before this loop so that each child can refer to it.
            for (var i = 0; i < model.SignatureConfigs.Count; i++)
            {
                entity.SignatureConfigs.Add(_signatureConfigMapper.MapToEntity(model.SignatureConfigs[i], i, entity));
            }

            return entity;
        }

        private static SignaturesConfigModelBase CreateArtifactSignatureConfigModel(ArtifactType artifactType, Guid id)
        {
            switch (artifactType)
            {
                case ArtifactType.EvaluationVersion:
                    return new EvaluationSignaturesConfigModel(id);
                case ArtifactType.RegulatedProcedureVersion:
                    return new ProcedureSignaturesConfigModel(id);
                default:
                    throw new ArgumentOutOfRangeException(nameof(artifactType), artifactType, null);
            }
        }

        private static ArtifactType GetArtifactType(SignaturesConfigModelBase model)
        {
            if (model is EvaluationSignaturesConfigModel)
            {
                return ArtifactType.EvaluationVersion;
            }
            if (model is ProcedureSignaturesConfigModel)
            {
                return ArtifactType.RegulatedProcedureVersion;
            }

            // Any other model subtype throws ArgumentOutOfRangeException.
            throw new ArgumentOutOfRangeException(nameof(model), model, null);
        }
    }
}
