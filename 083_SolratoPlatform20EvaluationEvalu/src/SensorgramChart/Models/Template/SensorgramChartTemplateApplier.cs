/*
 * Applies a sensorgram chart template to an evaluation's chart model by passing the alignments
 * part and the settings part to their own appliers with a shared logger.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments.Template;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Template
{
    public static class SensorgramChartTemplateApplier
    {
        /// <summary>
        /// Arguments are checked for null before any change. Alignments are applied before
        /// settings, so if the alignments applier throws, the settings stay untouched.
        /// </summary>
        public static void Apply(
            SensorgramChartTemplateModel templateModel,
            SensorgramChartModel evaluationModel,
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

            AlignmentsTemplateApplier.Apply(templateModel.AlignmentsModel, evaluationModel.AlignmentsModel, logger);
            SensorgramChartSettingsTemplateApplier.Apply(templateModel.SensorgramChartSettingsModel, evaluationModel.SensorgramChartSettingsModel, logger);
        }
    }
}
