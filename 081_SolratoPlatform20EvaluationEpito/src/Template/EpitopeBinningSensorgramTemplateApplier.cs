using System;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Template;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template
{
    /// <summary>
    /// Contains methods for applying template to epitope binning sensorgram model.
    /// </summary>
    public static class EpitopeBinningSensorgramTemplateApplier
    {
        /// <summary>
        /// Applies the given epitope binning sensorgram template model into epitope binning sensorgram model.
        /// </summary>
        /// <param name="templateModel"> Template model that needs to be applied. </param>
        /// <param name="evaluationModel"> The epitope binning sensorgram model that needs to be applied. </param>
        /// <param name="logger"> The logger. </param>
        /// <returns> Result of the applying. </returns>
        public static bool Apply(EpitopeBinningTemplateSensorgramModel templateModel, IEpitopeBinningSensorgramModel evaluationModel, IEvaluationTemplateLogger logger)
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
            // Chart settings go first, then the alignments from the same chart model, and the
            // groups last.
            SensorgramChartTemplateApplier.Apply(templateModel.SensorgramChartModel, evaluationModel.SensorgramChartModel, logger);

            EpitopeBinningAlignmentsTemplateApplier.Apply(templateModel.SensorgramChartModel.AlignmentsModel, evaluationModel.AlignmentsModel, logger);

            // The groups go through the entity form because ApplyTemplateGroupsEntity takes an
            // entity.
            var sensorgramEntity = EpitopeBinningSensorgramTemplateMapper.MapToEntity(templateModel);

            evaluationModel.ApplyTemplateGroupsEntity(sensorgramEntity);
            // Always returns true; failures surface as exceptions from the calls above.
            return true;
        }
    }
}
