/*
 * Per-series template settings. They hold the group id, the purpose, the identifiers of the
 * selected affinity and kinetics fits, the affinity range, the blank-subtraction settings, and the
 * fit templates in which those identifiers are looked up.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.BlankSubtraction.Template;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels.Template;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template
{
	public class SeriesTemplateModel
	{
		public String GroupId { get; set; }
		public String SelectedAffinityFittingModelIdentifier { get; set; }
		public String SelectedKineticsFittingModelIdentifier { get; set; }
		public KineticsAffinityPurpose KineticsAffinityPurpose { get; set; }
		public AffinityRangeTemplateModel AffinityRange { get; set; }
		public KineticsAffinityBlankSubtractionSettingsTemplateModel BlankSubtractionSettings { get; set; }
		/// <summary>
		/// Created empty by the constructor and never replaced. SeriesTemplateApplier and the group
		/// model find the selected fit here by purpose and ordinal identifier, and throw when none
		/// matches.
		/// </summary>
		public List<FitTemplateModel> FitCollection { get; private set; }


		public SeriesTemplateModel ()
		{
			FitCollection = new List<FitTemplateModel>();
		}
	}
}
