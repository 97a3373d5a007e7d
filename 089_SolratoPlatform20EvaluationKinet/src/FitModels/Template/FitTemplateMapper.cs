/*
 * Maps a fit between entity and template model. Settings go through the settings mapper in both
 * directions.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels.Template
{
    internal static class FitTemplateMapper
    {
        public static FitTemplateModel MapToModel(FitEntity entity)
        {
            return new FitTemplateModel
            {
                Settings = FitSettingsTemplateMapper.MapToModel(entity.Settings),
                IsPerformFit = entity.Results != null && entity.Results.IsValid
            };
        }

        public static FitEntity MapToEntity(FitTemplateModel model)
        {
            return new FitEntity
            {
                Settings = FitSettingsTemplateMapper.MapToEntity(model.Settings),

                Results = new FitResultsEntity
                {
                    IsValid = model.IsPerformFit
                }
            };
        }
    }
}
