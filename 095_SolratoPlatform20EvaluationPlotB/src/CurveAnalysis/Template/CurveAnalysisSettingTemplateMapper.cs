/*
 * Converts curve analysis setting templates to settings entities and back. The mode enum is
 * converted by member name, and each analysis sub-model goes through its own template mapper. The
 * two methods mirror each other field by field.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.Template
{
    public static class CurveAnalysisSettingTemplateMapper
    {
        /// <summary>
        /// MapByName requires the business and data mode enums to share member names; both
        /// sub-models are passed to their mappers as they are.
        /// </summary>
        public static CurveAnalysisSettingsEntity MapToEntity(CurveAnalysisSettingTemplateModel model) =>
            new CurveAnalysisSettingsEntity
            {
                CurveAnalysisMode = EnumConverter.MapByName<CurveAnalysisModeDal>(model.CurveAnalysisMode),
                PlaModel = PlaTemplateModelMapper.MapToEntity(model.PlaModel),
                Ec50Model = Ec50TemplateModelMapper.MapToEntity(model.Ec50Model)
            };

        public static CurveAnalysisSettingTemplateModel MapToModel(CurveAnalysisSettingsEntity entity) =>
            new CurveAnalysisSettingTemplateModel
            {
                CurveAnalysisMode = EnumConverter.MapByName<CurveAnalysisMode>(entity.CurveAnalysisMode),
                PlaModel = PlaTemplateModelMapper.MapToModel(entity.PlaModel),
                Ec50Model = Ec50TemplateModelMapper.MapToModel(entity.Ec50Model)
            };
    }
}
