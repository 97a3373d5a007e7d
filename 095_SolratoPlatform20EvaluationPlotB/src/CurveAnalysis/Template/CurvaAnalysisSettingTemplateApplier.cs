/*
 * Applies a curve analysis setting template to an evaluation by mapping the template to a settings
 * entity and handing that entity to the evaluation model. Null arguments throw. A template missing
 * either the PLA or the EC50 sub-model leaves the evaluation unchanged. True is returned whenever
 * nothing throws.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.Template
{
    public static class CurvaAnalysisSettingTemplateApplier
    {
        public static bool Apply(CurveAnalysisSettingTemplateModel templateModel, CurveAnalysisSettingsModel evaluationModel, IEvaluationTemplateLogger logger)
        {
            if (templateModel == null)
                throw new ArgumentNullException(nameof(templateModel));

            if (evaluationModel == null)
                throw new ArgumentNullException(nameof(evaluationModel));

            if (logger == null)
                throw new ArgumentNullException(nameof(logger));

            // Both sub-models must be present because the mapper converts both of them.
            if (templateModel.PlaModel == null || templateModel.Ec50Model == null)
                return true;

            var entity = CurveAnalysisSettingTemplateMapper.MapToEntity(templateModel);
            evaluationModel.ApplyEntity(entity);
            return true;
        }
    }
}
