/*
 * Builds caption strings for the sample, blank, residual, reference and affinity charts from one
 * series. Each entry point resolves the series, with the selection overloads using LastSelected.
 * It gathers an optional fixed label, the series name from SeriesNameForCaption and, where
 * relevant, a fit model name, and JoinCaption then drops the empty parts and joins the rest. A
 * null series or a missing or invalid fit only removes parts, so a caption can shrink to its label
 * alone or to an empty string.
 */
using System.Collections.Generic;

using JetBrains.Annotations;
using System.Linq;
using System.Text;

using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
	internal static class CaptionFactory
	{
		/// <summary>
		/// Used both by JoinCaption and inside SeriesNameForCaption, so the concentration and
		/// ligand within the series name are split by the same "; " as the other caption parts.
		/// </summary>
		internal const string DisplayTextSeparator = "; ";

		internal static string CreateSamplesSystemCaption(SeriesModelSelection seriesSelection, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
		{
			return CreateSamplesSystemCaption(seriesSelection.LastSelected, variableAndResponseInjectionProvider);
		}

		internal static string CreateSamplesSystemCaption(SeriesModel series, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
		{
			var captionParts = new List<string>()
			{
				SeriesNameForCaption(series, variableAndResponseInjectionProvider),
				KineticsModelName(series),
			};

			return JoinCaption(captionParts);
		}

		internal static string CreateBlankSystemCaption(SeriesModelSelection seriesSelection, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
		{
			var series = seriesSelection.LastSelected;

			// With a null LastSelected the series name is empty and the caption is just "Blank".
			var captionParts = new List<string>()
			{
				"Blank",
				SeriesNameForCaption(series, variableAndResponseInjectionProvider),
			};

			return JoinCaption(captionParts);
		}

		internal static string CreateResidualSystemCaption(SeriesModelSelection seriesSelection, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
		{
			var series = seriesSelection.LastSelected;

			// Residual captions also carry the kinetics model name, so a series whose name part is
			// A and whose kinetics fit results are invalid gives "Residuals; A".
			var captionParts = new List<string>()
			{
				"Residuals",
				SeriesNameForCaption(series, variableAndResponseInjectionProvider),
				KineticsModelName(series),
			};

			return JoinCaption(captionParts);
		}

		internal static string CreateReferenceSystemCaption(SeriesModelSelection seriesSelection, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
		{
			var series = seriesSelection.LastSelected;

			var captionParts = new List<string>()
			{
				"References",
				SeriesNameForCaption(series, variableAndResponseInjectionProvider),
				KineticsModelName(series),
			};

			return JoinCaption(captionParts);
		}

		internal static string CreateAffinitySystemCaption(SeriesModelSelection seriesSelection, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
		{
			return CreateAffinitySystemCaption(seriesSelection.LastSelected, variableAndResponseInjectionProvider);
		}

		internal static string CreateAffinitySystemCaption(SeriesModel series, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
		{
			var captionParts = new List<string>()
			{
				SeriesNameForCaption(series, variableAndResponseInjectionProvider),
				AffinityModelName(series),
			};

			return JoinCaption(captionParts);
		}

		/// <summary>
		/// Returns a name only when every check passes in turn: the series is present, an affinity
		/// fit exists, the current affinity fit model is not null, and its results are valid. Any
		/// failure gives an empty part, which JoinCaption drops.
		/// </summary>
		private static string AffinityModelName(SeriesModel series)
		{
			if (series == null)
			{
				return string.Empty;
			}

			if (!series.FitExistsAffinity)
			{
				return string.Empty;
			}

			var model = series.CurrentFitModelAffinity;
			if (model == null)
			{
				return string.Empty;
			}

			if (!model.Results.IsValid)
			{
				return string.Empty;
			}

			return model.Settings.Name;
		}

		/// <summary>
		/// Same gate as AffinityModelName but applied to the kinetics fit, so a fit whose results
		/// are not valid never puts its name into a caption.
		/// </summary>
		private static string KineticsModelName(SeriesModel series)
		{
			if (series == null)
			{
				return string.Empty;
			}

			if (!series.FitExistsKinetics)
			{
				return string.Empty;
			}

			var fit = series.CurrentFitModelKinetics;
			if (fit == null)
			{
				return string.Empty;
			}

			if (!fit.Results.IsValid)
			{
				return string.Empty;
			}

			return fit.Settings.Name;
		}

		private static string JoinCaption(IEnumerable<string> parts)
		{
			// Null and empty parts are filtered out before joining, so no leading, trailing or
			// doubled separators appear; when every part is empty the result is an empty string.
			return string.Join(DisplayTextSeparator, parts.Where(s => !string.IsNullOrEmpty(s)));
		}

		/// <summary>
		/// Name of series used for caption, containing analyte concentration and ligand name
		/// </summary>
		private static string SeriesNameForCaption(SeriesModel series, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
		{
			if (series == null)
			{
				return string.Empty;
			}

			var captionBuilder = new StringBuilder();

			// always start with analyte concentration
			var analyteConcentration = series.GetDistinctCurveValue(
				c => variableAndResponseInjectionProvider.ResponseInjection(c.Injections).SolutionFromTypePatternConcatenateSubInjections());
			// Each value is appended only when it is non-empty, and the ligand gets a separator
			// only if a concentration was written first, giving "conc; ligand", "conc", "ligand"
			// or "".
			if (!string.IsNullOrEmpty(analyteConcentration))
			{
				if (captionBuilder.Length > 0)
				{
					captionBuilder.Append(CaptionFactory.DisplayTextSeparator);
				}

				captionBuilder.Append(analyteConcentration);
			}

			var ligandName = series.GetDistinctCurveValue(c => variableAndResponseInjectionProvider.LigandNameOfSelectedResponseInjection(c.LigandModel));
			if (!string.IsNullOrEmpty(ligandName))
			{
				if (captionBuilder.Length > 0)
				{
					captionBuilder.Append(CaptionFactory.DisplayTextSeparator);
				}

				captionBuilder.Append(ligandName);
			}

			return captionBuilder.ToString();
		}
	}
}
