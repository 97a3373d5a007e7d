using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Binning;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template
{
    /// <summary>
    /// Contains methods for mapping epitope binning bin settings template model to entity and vice versa.
    /// </summary>
    public static class EpitopeBinningBinSettingsTemplateMapper
    {
        /// <summary>
        /// Maps epitope binning bin settings entity to the epitope binning bin settings template model.
        /// </summary>
        /// <param name="entity"> Entity to map to the epitope binning template model. </param>
        /// <returns> Result of the mapping. </returns>
        public static EpitopeBinningBinSettingsTemplateModel MapToModel(EpitopeBinningBinSettingsEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            // Both values are converted by enum member name, so the business and DAL enums must
            // keep matching names.
            return new EpitopeBinningBinSettingsTemplateModel
            {
                BinAcceptanceCriteria =
                    EnumConverter.MapByNameFast
                                     <Binning.EpitopeBinningBinAcceptanceCriteria>(entity.BinAcceptanceCriteria),
                UncertainHandling =
                    EnumConverter.MapByNameFast<EpitopeBinningTreatUncertainAsOption>
                                      (entity.UncertainHandling)
            };
        }

        /// <summary>
        /// Maps an epitope binning template model to the epitope binning bin settings entity.
        /// </summary>
        /// <param name="model"> Model to map to the epitope binning bin settings entity. </param>
        /// <returns> Result of mapping. </returns>
        public static EpitopeBinningBinSettingsEntity MapToEntity(EpitopeBinningBinSettingsTemplateModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            // The full namespace is needed because a business enum shares the
            // EpitopeBinningBinAcceptanceCriteria name with the DAL enum.
            return new EpitopeBinningBinSettingsEntity()
            {
                BinAcceptanceCriteria =
                    EnumConverter.MapByNameFast
                                     <DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning.EpitopeBinningBinAcceptanceCriteria>(
                                      model.BinAcceptanceCriteria),
                UncertainHandling =
                    EnumConverter.MapByNameFast<EpitopeBinningTreatUncertainAsOptionDal>(
                                      model.UncertainHandling)
            };
        }
    }
}
