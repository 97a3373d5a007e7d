/*
 * Converts fit settings between the stored entity and the template model. Name and identifier are
 * copied, the fit purpose enum is mapped by member name, and each template parameter item goes
 * through the item mapper. Only the entity-to-model direction then checks for a constant-Rmax fit
 * model and blanks its Rmax start value expression.
 */
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters.Template;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels.Template
{
    internal static class FitSettingsTemplateMapper
    {
        /// <summary>
        /// The parameters are added to the list that the model's constructor creates. The Rmax step
        /// must run after that, because it searches this list.
        /// </summary>
        public static FitSettingsTemplateModel MapToModel(FitSettingsEntity entity)
        {
            var fitSettingsTempatee = new FitSettingsTemplateModel
            {
                Name = entity.Name,
                FitPurpose = EnumConverter.MapByName<FitPurpose>(entity.FitPurpose),
                Identifier = entity.Identifier
            };

            fitSettingsTempatee.TemplateParameters.AddRange(
                entity.TemplateParameters.Items.Select(TemplateParameterItemTemplateMapper.MapToModel));

            // Runs after the parameters are filled in, so the Rmax parameter can be found.
            ClearConstantRmax(fitSettingsTempatee);

            return fitSettingsTempatee;
        }

        /// <summary>
        /// Builds a new parameter collection entity whose Items list holds each mapped parameter in
        /// the model's order.
        /// </summary>
        public static FitSettingsEntity MapToEntity(FitSettingsTemplateModel model)
        {
            return new FitSettingsEntity
            {
                Name = model.Name,
                FitPurpose = EnumConverter.MapByName<FitPurposeDal>(model.FitPurpose),
                Identifier = model.Identifier,

                TemplateParameters = new TemplateParameterCollectionEntity
                {
                    Items = model.TemplateParameters.Select(TemplateParameterItemTemplateMapper.MapToEntity).ToList()
                }
            };
        }

        private static void ClearConstantRmax(FitSettingsTemplateModel model)
        {
            if (!ConstantRmaxModelHandler.CheckIsConstantRmaxFitModel(model.Identifier))
            {
                return;
            }

            // Name matching is ordinal and case-sensitive. If no parameter named exactly "Rmax"
            // exists, First throws InvalidOperationException.
            model.TemplateParameters.First(p => string.Equals(p.Name, "Rmax", System.StringComparison.Ordinal)).StartValueExpression = string.Empty;
        }
    }
}
