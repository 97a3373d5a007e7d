/*
 * Applies a template's selected report-point choice to an evaluation's choices. After checking its
 * arguments, it takes the template's first selected choice and confirms the evaluation offers that
 * type. It then marks only the matching type as selected. It returns true on success or when there
 * is nothing to apply; an unavailable type is logged and returns false, leaving the evaluation
 * unchanged.
 */
using System;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.ShowReportPointSettings.Template {
	internal static class ShowReportPointChoicesTemplateApplier {
		public static bool Apply( ShowReportPointChoicesTemplateModel templateModel, ShowReportPointChoicesModel evaluationModel, IEvaluationTemplateLogger logger ) {
			if ( templateModel == null ) {
				throw new ArgumentNullException( "templateModel" );
			}
			if ( evaluationModel == null ) {
				throw new ArgumentNullException( "evaluationModel" );
			}
			if ( logger == null ) {
				throw new ArgumentNullException( "logger" );
			}

			var templateChoice = templateModel.ReportPointModels.FirstOrDefault( r => r.IsSelected );
			if ( templateChoice == null ) {
				// A template with no selected choice leaves the evaluation's selection untouched
				// and still counts as success.
				return true;
			}

			if ( ! evaluationModel.ReportPointModels.Any( r => r.ShowReportPointChoiceType == templateChoice.ShowReportPointChoiceType ) ) {
				logger.Add( EvaluationTemplateMessageType.ReportPointOptionNotAvailable );
				return false;
			}

			// Each wrapper writes through to its entity, so this loop both clears the old stored
			// selection and sets the new one. Every entity of the matching type ends up selected.
			foreach ( var choice in evaluationModel.ReportPointModels ) {
				choice.IsSelected = choice.ShowReportPointChoiceType == templateChoice.ShowReportPointChoiceType;
			}

			return true;
		}
	}
}
