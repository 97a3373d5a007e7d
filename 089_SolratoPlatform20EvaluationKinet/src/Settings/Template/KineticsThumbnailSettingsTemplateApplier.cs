/*
 * Applies kinetics thumbnail settings from a template to an evaluation model. All three arguments
 * must be non-null. The shared thumbnail applier runs first on the same two objects, then the
 * thumbnail type and kinetics display flags are copied, and finally the affinity X log axis
 * settings are applied through their own applier.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template
{
    internal static class KineticsThumbnailSettingsTemplateApplier
    {
        public static void Apply(KineticsThumbnailSettingsTemplateModel templateModel, KineticsThumbnailSettingsModel evaluationModel, IEvaluationTemplateLogger logger)
        {
            #region Checking arguments

            if (templateModel == null)
                throw new ArgumentNullException("templateModel");

            if (evaluationModel == null)
                throw new ArgumentNullException("evaluationModel");

            if (logger == null)
                throw new ArgumentNullException("logger");

            #endregion

            // The two kinetics objects are passed as they are, so they must also be accepted as
            // the general thumbnail template and model types.
            ThumbnailSettingsTemplateApplier.Apply(templateModel, evaluationModel, logger);

            evaluationModel.ThumbnailType = templateModel.ThumbnailType;
            evaluationModel.IsSteadyStateAffinityLineShown = templateModel.IsSteadyStateAffinityLineShown;
            evaluationModel.IsQualityControlSymbolShown = templateModel.IsQualityControlSymbolShown;
            evaluationModel.ExtrapolateAffinityCurves = templateModel.ExtrapolateAffinityCurves;
            // The kinetics template applier can still clear this flag afterwards when the expected
            // Rmax cannot be calculated.
            evaluationModel.ShowRmaxExpectedAndExtraCurves = templateModel.ShowRmaxExpectedAndExtraCurves;
            ThumbnailLogAxisSettingsTemplateApplier.Apply(templateModel.AffinityXLogAxisSettings, evaluationModel.AffinityXLogAxisSettings, logger);            
        }
    }
}
