/*
 * Prepares a kinetics/affinity template for method creation. One method yields a settings object
 * for each distinct group. The other trims the template down to a single group and sets whether
 * that group's fits are performed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels.Template;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template
{
	public static class KineticsAffinityMethodCreatorMapper
	{
		public static IEnumerable<KineticsAffinityGroupTemplateModel> GetDistinctGroupSettings (KineticsAffinityTemplateModel templateModel)
		{
			if (templateModel == null) {
				throw new ArgumentNullException ("templateModel");
			}
			// Builds one group model per series, then removes duplicates with the group comparer.
			// ToList runs this eagerly, so a failing fit lookup in a constructor throws here and
			// not when the caller later enumerates the result.
			return templateModel.SeriesList.Select (s => new KineticsAffinityGroupTemplateModel (s)).Distinct (new GroupTemplateModelComparer<KineticsAffinityGroupTemplateModel>()).ToList ();
		}

		public static void PrepareMethod (KineticsAffinityTemplateModel templateModel, string groupId, bool isPerformFit)
		{
			if (templateModel == null) {
				throw new ArgumentNullException ("templateModel");
			}
			if (String.IsNullOrEmpty (groupId)) {
				return;
			}

			// Changes the passed template in place: every series whose group id differs, by
			// ordinal comparison, is removed. A null or empty groupId returns before this point
			// and leaves the list untouched.
			templateModel.SeriesList.RemoveAll (s => !String.Equals (s.GroupId, groupId, StringComparison.Ordinal));
			SeriesTemplateModel series = templateModel.SeriesList.FirstOrDefault ();

			if (series == null) {
				return;
			}

			// IsPerformFit is set only on the first remaining series. If several series share the
			// group id, the others keep their flags.
			series.FitCollection.ForEach (f => f.IsPerformFit = isPerformFit);
		}
	}
}
