/*
 * Builds the group-level settings of one series template: its group id, its purpose, its
 * blank-subtraction settings and the fit settings it selects. These are the settings that must be
 * equal for every curve in a group. The purpose decides which fit settings are read. Affinity
 * settings and the affinity range are read only for Affinity or KineticsAffinity. Kinetics
 * settings are read only for Kinetics or KineticsAffinity. Whatever is not read stays null.
 * KineticsAffinityMethodCreatorMapper.GetDistinctGroupSettings builds one instance per series and
 * then removes duplicates.
 */
using System;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.BlankSubtraction.Template;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template
{
	/// <summary>
	/// Holds settings that belong to curve groups, i.e. which settings need to be the same for all curves in the group.
	/// </summary>
	public class KineticsAffinityGroupTemplateModel : IGroupTemplateModel
	{
		public String GroupId { get; private set; }
		public KineticsAffinityPurpose KineticsAffinityPurpose { get; private set; }
		public KineticsAffinityBlankSubtractionSettingsTemplateModel BlankSubtractionSettings { get; private set; }

		public Platform20.Evaluation.KineticsAffinityBusiness.FitModels.Template.FitSettingsTemplateModel SelectedAffinitySettingsModel { get; private set; }
		public AffinityRangeTemplateModel AffinityRange { get; private set; }

		public Platform20.Evaluation.KineticsAffinityBusiness.FitModels.Template.FitSettingsTemplateModel SelectedKineticsSettingsModel { get; private set; }


		public KineticsAffinityGroupTemplateModel (SeriesTemplateModel series)
		{
			if (series == null) {
				throw new ArgumentNullException ("series");
			}

			GroupId = series.GroupId;
			KineticsAffinityPurpose = series.KineticsAffinityPurpose;
			BlankSubtractionSettings = series.BlankSubtractionSettings;

			if (KineticsAffinityPurpose == KineticsAffinityPurpose.KineticsAffinity || KineticsAffinityPurpose == KineticsAffinityPurpose.Affinity) {
				// First throws InvalidOperationException when no affinity fit in FitCollection has
				// the selected identifier. The identifier match is ordinal, so case differences
				// count. Only the fit's Settings are kept, not the fit template itself.
				SelectedAffinitySettingsModel = series.FitCollection.First (s => s.Settings.FitPurpose == FitPurpose.Affinity && String.Equals(s.Settings.Identifier, series.SelectedAffinityFittingModelIdentifier, StringComparison.Ordinal)).Settings;
				AffinityRange = series.AffinityRange;
			}
				
			if (KineticsAffinityPurpose == KineticsAffinityPurpose.KineticsAffinity || KineticsAffinityPurpose == KineticsAffinityPurpose.Kinetics) {
				// Same lookup for kinetics. A purpose of KineticsAffinity runs both lookups, so
				// both selected identifiers must resolve or construction throws.
				SelectedKineticsSettingsModel = series.FitCollection.First (s => s.Settings.FitPurpose == FitPurpose.Kinetics && String.Equals(s.Settings.Identifier, series.SelectedKineticsFittingModelIdentifier, StringComparison.Ordinal)).Settings;
			}
		}
	}
}
