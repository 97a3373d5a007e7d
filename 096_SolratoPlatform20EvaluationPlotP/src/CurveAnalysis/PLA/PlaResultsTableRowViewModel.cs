/*
 * Wraps one curve analysis result as a table row, forwarding its texts and selection straight to
 * the result model, and holds the header texts for the PLA results columns. The two static
 * mappings turn a results column into its main and minor header, and
 * PlaResultsTableColumnViewModel calls both when it is built. ModelUpdated raises change for every
 * property so bindings re-read the model after it changes.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.BaseAndInterfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.PLA
{
	public class PlaResultsTableRowViewModel : PropertyChangedNotifier, ICurveAnalysisTableRowViewModel, IDynamicRowViewModel
	{
		public CurveAnalysisResultModelBase Model { get; }
		/// <summary>
		/// Row selection is stored on the result model rather than here, so any row view model
		/// built over the same model sees the same selection.
		/// </summary>
		public bool IsSecondarySelected
		{
			get => Model.IsSelected;
			set => Model.IsSelected = value;
		}

		public string GroupName => Model.GroupName;
		public string Control => Model.ControlName;
		public string Sample => Model.NonControlName;
		public string FitMessage => Model.FitMessage;

		#region Constants

		public const string GroupHeader = "Group";
		public const string ControlHeader = "Control";
		public const string SampleHeader = "Sample";

		public const string RelativePotencyHeader = "Relative potency";
		/// <summary>
		/// The confidence interval is split into a low column and a high column under this one
		/// caption; the low and high constants below are their minor headers.
		/// </summary>
		public const string RelativePotencyConfidenceIntervalHeader = "95% confidence";
		public const string RelativePotencyConfidenceIntervalMinorLowHeader = "low";
		public const string RelativePotencyConfidenceIntervalMinorHighHeader = "high";

		public const string CommonSlopeHeader = "Common slope";
		public const string CommonR2Header = "Common R²";
		public const string ControlSlopeHeader = "Control slope";
		public const string SampleSlopeHeader = "Sample slope";
		public const string ControlR2Header = "Control R²";
		public const string SampleR2Header = "Sample R²";
		public const string SlopeRatioHeader = "Slope ratio S/C";

		public const string FitMessageHeader = "Fit message";

		#endregion

		public PlaResultsTableRowViewModel(CurveAnalysisResultModelBase model)
		{
			Model = model;
		}

		public static string ColumnTypeToHeaderName(ICurveAnalysisColumn column)
		{
			// Any column that is not a PLA results column, or has an unknown type, maps to null.
			if (!(column is PlaResultTableColumn plaColumn)) return null;

			switch (plaColumn.ColumnType)
			{
				case PlaResultsColumnType.GroupName:
					return GroupHeader;
				case PlaResultsColumnType.Control:
					return ControlHeader;
				case PlaResultsColumnType.Sample:
					return SampleHeader;
				case PlaResultsColumnType.RelativePotency:
					return RelativePotencyHeader;
				case PlaResultsColumnType.ConfidenceIntervalLow:
					return RelativePotencyConfidenceIntervalHeader;
				// The high bound gets an empty main header, so the caption appears only over the
				// low column; the minor headers tell the two columns apart.
				case PlaResultsColumnType.ConfidenceIntervalHigh:
					return string.Empty;
				case PlaResultsColumnType.CommonSlope:
					return CommonSlopeHeader;
				case PlaResultsColumnType.CommonR2:
					return CommonR2Header;
				case PlaResultsColumnType.ControlSlope:
					return ControlSlopeHeader;
				case PlaResultsColumnType.SampleSlope:
					return SampleSlopeHeader;
				case PlaResultsColumnType.ControlR2:
					return ControlR2Header;
				case PlaResultsColumnType.SampleR2:
					return SampleR2Header;
				case PlaResultsColumnType.SlopeRatio:
					return SlopeRatioHeader;
				case PlaResultsColumnType.FitMessage:
					return FitMessageHeader;
				default:
					return null;
			}
		}

		public static string MinorColumnTypeToHeaderName(ICurveAnalysisColumn column)
		{
			// Only the two confidence interval columns have a minor header; every other type and
			// any non-PLA column gives null.
			if (!(column is PlaResultTableColumn plaColumn)) return null;

			switch (plaColumn.ColumnType)
			{
				case PlaResultsColumnType.GroupName:
				case PlaResultsColumnType.Control:
				case PlaResultsColumnType.Sample:
				case PlaResultsColumnType.RelativePotency:
					return null;
				case PlaResultsColumnType.ConfidenceIntervalLow:
					return RelativePotencyConfidenceIntervalMinorLowHeader;
				case PlaResultsColumnType.ConfidenceIntervalHigh:
					return RelativePotencyConfidenceIntervalMinorHighHeader;
				case PlaResultsColumnType.CommonSlope:
				case PlaResultsColumnType.CommonR2:
				case PlaResultsColumnType.ControlSlope:
				case PlaResultsColumnType.SampleSlope:
				case PlaResultsColumnType.ControlR2:
				case PlaResultsColumnType.SampleR2:
				case PlaResultsColumnType.SlopeRatio:
				case PlaResultsColumnType.FitMessage:
					return null;
				default:
					return null;
			}
		}

		/// <summary>
		/// No single property is named, so every bound value is refreshed.
		/// </summary>
		public void ModelUpdated()
		{
			RaiseAllPropertiesChanged();
		}
	}
}
