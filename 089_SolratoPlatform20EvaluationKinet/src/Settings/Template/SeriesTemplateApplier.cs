/*
 * Applies a series template to a live series model. The purpose is set first. Blank subtraction is
 * then applied and the model recomputes it. Only after that are the selected fit models applied.
 * The template's purpose picks which fits are applied: affinity with its range, kinetics, or both
 * for KineticsAffinity. A fit that is not picked, and its selected identifier, stay as they were
 * on the model.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.BlankSubtraction.Template;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels.Template;
using System.Linq;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template
{
	internal static class SeriesTemplateApplier
	{
		public static void Apply (SeriesTemplateModel templateModel, SeriesModel evaluationModel, IEvaluationTemplateLogger logger)
		{
			if (templateModel == null) {
				throw new ArgumentNullException ("templateModel");
			}
			if (evaluationModel == null) {
				throw new ArgumentNullException ("evaluationModel");
			}
			if (logger == null) {
				throw new ArgumentNullException ("logger");
			}

			evaluationModel.KineticsAffinityPurpose = templateModel.KineticsAffinityPurpose;


			KineticsAffinityBlankSubtractionSettingsTemplateApplier.Apply (templateModel.BlankSubtractionSettings, evaluationModel.BlankSubtractionSettings, logger);
			// Recomputes blank subtraction from the settings just applied, before any fit settings
			// are touched.
			evaluationModel.UpdateBlankSubtraction ();

			ApplySettingsForSelectedFitModelsTo (templateModel, evaluationModel, logger);
		}

		private static void ApplySettingsForSelectedFitModelsTo (SeriesTemplateModel templateModel, SeriesModel evaluationModel, IEvaluationTemplateLogger logger)
		{
			// Any other purpose value applies no fit settings at all.
			if (templateModel.KineticsAffinityPurpose == KineticsAffinityPurpose.KineticsAffinity || templateModel.KineticsAffinityPurpose == KineticsAffinityPurpose.Affinity) {
				ApplyAffinity(templateModel, evaluationModel, logger);
			}

			if (templateModel.KineticsAffinityPurpose == KineticsAffinityPurpose.KineticsAffinity || templateModel.KineticsAffinityPurpose == KineticsAffinityPurpose.Kinetics) {
				ApplyKinetics (templateModel, evaluationModel, logger);
			}
		}

		private static void ApplyAffinity (SeriesTemplateModel templateModel, SeriesModel evaluationModel, IEvaluationTemplateLogger logger)
		{
			// The identifier is written to the model before the lookup. If no affinity fit with
			// that identifier exists (ordinal match), First throws InvalidOperationException after
			// this write.
			evaluationModel.SelectedAffinityFittingModelIdentifier = templateModel.SelectedAffinityFittingModelIdentifier;
			FitTemplateApplier.Apply (templateModel.FitCollection.First (s => s.Settings.FitPurpose == FitPurpose.Affinity && String.Equals (s.Settings.Identifier, templateModel.SelectedAffinityFittingModelIdentifier, StringComparison.Ordinal)), evaluationModel.CurrentFitModelAffinity, logger);
			AffinityRangeTemplateApplier.Apply (templateModel.AffinityRange, evaluationModel.AffinityRange);
		}

		private static void ApplyKinetics (SeriesTemplateModel templateModel, SeriesModel evaluationModel, IEvaluationTemplateLogger logger)
		{
			evaluationModel.SelectedKineticsFittingModelIdentifier = templateModel.SelectedKineticsFittingModelIdentifier;
			// Same order, lookup and failure as for affinity. The found kinetics fit is applied to
			// CurrentFitModelKinetics.
			FitTemplateApplier.Apply (templateModel.FitCollection.First (s => s.Settings.FitPurpose == FitPurpose.Kinetics && String.Equals (s.Settings.Identifier, templateModel.SelectedKineticsFittingModelIdentifier, StringComparison.Ordinal)), evaluationModel.CurrentFitModelKinetics, logger);
		}
	}
}
