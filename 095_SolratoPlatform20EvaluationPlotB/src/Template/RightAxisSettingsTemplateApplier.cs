/*
 * Copies the right axis template onto an axis scale model. It sets the logarithmic flag, the
 * autoscale flag and a scale range built from MinScale and MaxScale; a null argument throws.
 */
using System;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.Template
{
    public static class RightAxisSettingsTemplateApplier
    {
        #region static methods

        public static void Apply(RightAxisSettingsTemplateModel templateModel, IAxisScaleModel evaluationModel,
            IEvaluationTemplateLogger logger)
        {
            if (templateModel == null)
            {
                throw new ArgumentNullException(nameof(templateModel));
            }

            if (evaluationModel == null)
            {
                throw new ArgumentNullException(nameof(evaluationModel));
            }

            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            evaluationModel.IsLogarithmic = templateModel.IsLogarithmic;
            evaluationModel.IsAutoScale = templateModel.IsAutoscale;
            // The scale is replaced with a new range from MinScale to MaxScale even when autoscale
            // is set. No check is made that min is below max.
            evaluationModel.Scale = new FloatRange(templateModel.MinScale, templateModel.MaxScale);
        }

        #endregion
    }
}
