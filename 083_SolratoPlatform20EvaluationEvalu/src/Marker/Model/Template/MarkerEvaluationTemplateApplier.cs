/*
 * Replaces the curve marker definitions of a marker manager with those of a template. All
 * arguments are checked before any change is made. The existing curve marker definitions are
 * removed inside one Begin/Commit edit bracket, and that removal is committed before the
 * template's definitions are applied one by one through MarkerDefinitionEvaluationTemplateApplier
 * with the same logger.
 */
using System;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Manager;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerDefinitions;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerDefinitions.Template;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model.Template
{
    public static class MarkerEvaluationTemplateApplier
    {
        public static void Apply(MarkerEvaluationTemplateModel templateModel, MarkerManager evaluationMarkerManager, IEvaluationTemplateLogger logger)
        {
            if (templateModel == null) { throw new ArgumentNullException(nameof(templateModel)); }
            if (evaluationMarkerManager == null) { throw new ArgumentNullException(nameof(evaluationMarkerManager)); }
            if (logger == null) { throw new ArgumentNullException(nameof(logger)); }

            evaluationMarkerManager.BeginDefinitionsEdits();
            evaluationMarkerManager.RemoveAllCurveMarkerDefinitions();
            evaluationMarkerManager.CommitDefinitionsEdits();

            // Definitions of any other MarkerDefinitionType in the template are skipped.
            foreach (var markerDefinition in templateModel.MarkerDefinitions.Where(e => e.MarkerDefinitionType == MarkerDefinitionType.CurveMarker))
            {
                MarkerDefinitionEvaluationTemplateApplier.Apply(markerDefinition, evaluationMarkerManager, logger);
            }
        }
    }
}
