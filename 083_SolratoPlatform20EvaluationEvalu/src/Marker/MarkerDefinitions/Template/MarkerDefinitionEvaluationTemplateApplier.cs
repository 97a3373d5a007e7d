/*
 * Applies a marker definition template to a MarkerManager by adding one definition built from the
 * template's name and description. The add is wrapped in a
 * BeginDefinitionsEdits/CommitDefinitionsEdits pair. All three arguments must be non-null, or
 * ArgumentNullException is thrown before the manager is touched.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Manager;
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerDefinitions.Template
{
	internal static class MarkerDefinitionEvaluationTemplateApplier
	{
		public static void Apply( 
			MarkerDefinitionEvaluationTemplateModel templateModel,
			MarkerManager evaluationMarkerManager,
			IEvaluationTemplateLogger logger )
		{
			if ( templateModel == null )
			{
				throw new ArgumentNullException( nameof( templateModel ) );
			}
			if ( evaluationMarkerManager == null )
			{
				throw new ArgumentNullException( nameof( evaluationMarkerManager ) );
			}
			if ( logger == null )
			{
				throw new ArgumentNullException( nameof( logger ) );
			}

			evaluationMarkerManager.BeginDefinitionsEdits();
			evaluationMarkerManager.AddMarkerDefinition( templateModel.Name, templateModel.Description );
			evaluationMarkerManager.CommitDefinitionsEdits();
		}
	}
}
