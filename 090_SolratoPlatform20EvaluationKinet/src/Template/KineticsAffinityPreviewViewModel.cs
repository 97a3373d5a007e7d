/*
 * Presents a kinetics and affinity evaluation template as a method item together with a preview
 * table of its settings. The constructor checks the model for null inside the base constructor
 * arguments, maps its default purpose to a method item type and takes the perform-fit default from
 * the model's series. It then builds the full preview table once and turns it into grid rows
 * through the supplied factory. CreateTable assembles sections in a fixed order: general settings,
 * dashboard, chart, injection, filter, grouping and thumbnail sections, then result table columns,
 * Rmax adjustment and machine learning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.GuiState;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.OnOffRateMap;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ResultsTable;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.Template
{
	public partial class KineticsAffinityPreviewViewModel : EvaluationMethodItemViewModel, IPreviewTableViewModel
	{
		private KineticsAffinityTemplateModel Model { get; }

		public IEnumerable<IPreviewDataGridRow> Rows { get; }

		/// <summary>
		/// Options are offered only when the preview is not read-only.
		/// </summary>
		public override bool HasOptions => !IsReadOnly;

		private bool IsReadOnly { get; }

		/// <summary>
		/// PassThroughNonNull runs first among the base arguments, so a null model throws
		/// ArgumentNullException before model.Name or model.DefaultPurpose are read.
		/// </summary>
		public KineticsAffinityPreviewViewModel(
			KineticsAffinityTemplateModel model,
			IReadOnlyCollection<EvaluationMethodGroupViewModel> groups,
			Action isIncludedChangedAction,
			bool isReadOnly,
			PreviewDataGridRowsFactory previewDataGridRowsFactory,
			IEvaluationMethodItemViewModelCallback callback)
			: base(
				PassThroughNonNull(model).Id,
				model.Name,
				ConvertToMethodItemType(model.DefaultPurpose),
				groups,
				isIncludedChangedAction,
				"Perform fit directly if possible",
				CheckIsPerformFit(model),
				callback)
		{
			// Model must be set before CreateTable below, because every section builder reads it;
			// IsReadOnly only feeds HasOptions, so it can be set afterwards.
			Model = model;

			Rows = previewDataGridRowsFactory.CreateDataGridRows(CreateTable());
			IsReadOnly = isReadOnly;
		}

		/// <summary>
		/// Maps each of the three purposes one to one; any other value throws, which makes
		/// construction fail for an unknown purpose.
		/// </summary>
		private static MethodItemType ConvertToMethodItemType(KineticsAffinityPurpose purpose)
		{
			switch (purpose)
			{
				case KineticsAffinityPurpose.KineticsAffinity:
					return MethodItemType.KineticsAffinity;
				case KineticsAffinityPurpose.Kinetics:
					return MethodItemType.Kinetics;
				case KineticsAffinityPurpose.Affinity:
					return MethodItemType.Affinity;
				default:
					throw new ArgumentOutOfRangeException(nameof(purpose), purpose, null);
			}
		}

		/// <summary>
		/// True when at least one fit of any series has IsPerformFit set; an empty series list or
		/// empty fit collections give false.
		/// </summary>
		private static bool CheckIsPerformFit(KineticsAffinityTemplateModel model)
		{
			return model.SeriesList.Any(s => s.FitCollection.Any(m => m.IsPerformFit));
		}

		/// <summary>
		/// Returns the model unchanged so the null check can sit inside the base constructor's
		/// argument list.
		/// </summary>
		private static KineticsAffinityTemplateModel PassThroughNonNull(KineticsAffinityTemplateModel model)
		{
			if (model == null)
			{
				throw new ArgumentNullException(nameof(model));
			}

			return model;
		}

		private PreviewTable CreateTable()
		{
			// The title gets a suffix for the active template, e.g. a model named "Std" that is
			// active is shown as "Std (Shown first)".
			var previewTable = new PreviewTable(
				Model.Name + (Model.IsActive ? " (Shown first)" : string.Empty),
				new PreviewSection(
					"General settings",
					new PreviewRow("Default purpose", ToText(Model.DefaultPurpose)),
					new PreviewRow("Show excluded data", Model.GuiState.IsExcludedDataShown),
					new PreviewRow("Show curve markers", Model.GuiState.IsCurveMarkersShown),
					new PreviewRow("Show rejected", Model.ShowRejected),
					new PreviewRow("Show acceptance state", Model.VisibleAcceptanceState.ToString()),
					new PreviewRow("Grouping mode", Model.GroupingMode.ToString()),
					new PreviewRow("Show affinity range for all series", Model.IsAffinityRangeVisible),
					new PreviewRow("On-off rate & KD color by", ToText(Model.OnOffRate.SelectedColorByChoice)),
					new PreviewRow("Settings visible", Model.GuiState.IsSettingsVisible)),
				DashboardPreviewSectionFactory.CreateSection(
					KineticsGuiStateModel.DefaultOrderDashboardIdentifiers(),
					Model.GuiState.DashboardElementGuiStates,
					new DashboardDisplayNames()),
				CreateOnOffRateChartSection(),
				CreateKdRateChartSection(),
				new VariableAndResponseInjectionsPreviewViewModel(Model.VariableAndResponseInjections, true).CreateSection(),
				new CurveFilterPreviewViewModel(Model.CurveFilter).CreateSection(),
				new GroupingPreviewViewModel(Model.Grouping, Model.VariableAndResponseInjections).CreateSection(),
				new ThumbnailSettingsPreviewViewModel(Model.ThumbnailSettings, BuildExtraRows()).CreateSection(),
				CreateSamplesChartSection(),
				CreateAffinityChartSection(),
				CreateBlanksChartSection(),
				CreateResidualsChartSection(),
				CreateReferenceChartSection());

			// The section is added to the table first and filled afterwards; it gets one row per
			// chosen column in the model's order, and only formula columns carry detail text.
			var resultTableColumnsSection = new PreviewSection("Result table columns");
			previewTable.Add(resultTableColumnsSection);
			foreach (var column in Model.ResultTable.ChosenColumns)
			{
				resultTableColumnsSection.Add(new PreviewRow(ToText(column), ToDetailedText(column)));
			}

			var reportPointAdjustmentSection = new PreviewSection("Adjust Rmax for ligand decay");
			previewTable.Add(reportPointAdjustmentSection);
			reportPointAdjustmentSection.Add(new PreviewRow("Perform adjustment", Model.AdjustmentForControl.UseAdjustments));
			// Per-channel rows appear only when adjustment is on. The "Row" entry labels the pairs
			// below it, and each key and value is prefixed with two spaces so it reads as indented
			// under that entry.
			if (Model.AdjustmentForControl.UseAdjustments)
			{
				reportPointAdjustmentSection.Add(new PreviewRow("Row", "Report point, positive control fit"));
				foreach (var item in Model.AdjustmentForControl.TableRows)
				{
					// The channel number is formatted with the current culture.
					var key = "  Channel " + item.Channel.ToString(System.Globalization.CultureInfo.CurrentCulture) + ", flow cell " + item.FlowCell.ToDisplayName();
					var value = "  " + item.SelectedReportPoint + ", " + AdjustmentForControlFitType.AsString(item.SelectedPositiveFit);
					reportPointAdjustmentSection.Add(new PreviewRow(key, value));
				}
			}

			previewTable.Add(new MachineLearningSettingsPreviewViewModel(Model.MachineLearningSettings, "Quality prediction").CreateSection());
			return previewTable;
		}

		/// <summary>
		/// Copies only the rows of the caption section into a new section, dropping the caption
		/// section's own title, then appends the data labels row.
		/// </summary>
		private PreviewSection CreateOnOffRateChartSection()
		{
			var section = new PreviewSection("On-off chart");
			foreach (var row in new ChartCaptionPreviewViewModel(Model.OnOffRate.KineticsChartCaption, string.Empty, true).CreateSection().Rows)
			{
				section.Add(row);
			}

			section.Add(new PreviewRow("Data labels", DataLabelsViewModel.FindDataLabelsText(Model.OnOffRate.KineticsDataLabels.SelectedDataLabelSource)));
			return section;
		}

		/// <summary>
		/// Same shape as the on-off section, but it uses the affinity caption and affinity data
		/// labels held in the on-off rate settings.
		/// </summary>
		private PreviewSection CreateKdRateChartSection()
		{
			var section = new PreviewSection("KD chart");
			foreach (var row in new ChartCaptionPreviewViewModel(Model.OnOffRate.AffinityChartCaption, string.Empty, true).CreateSection().Rows)
			{
				section.Add(row);
			}

			section.Add(new PreviewRow("Data labels", DataLabelsViewModel.FindDataLabelsText(Model.OnOffRate.AffinityDataLabels.SelectedDataLabelSource)));
			return section;
		}

		/// <summary>
		/// Starts from the chart settings section and appends the caption rows to it; the blanks,
		/// residuals and references sections follow the same pattern.
		/// </summary>
		private PreviewSection CreateSamplesChartSection()
		{
			var section = new ChartSettingsPreviewViewModel(Model.SamplesChartSettings, "Samples graph").CreateSection();
			foreach (var row in new ChartCaptionPreviewViewModel(Model.SamplesChartCaption, string.Empty, true).CreateSection().Rows)
			{
				section.Add(row);
			}

			return section;
		}

		/// <summary>
		/// Like the other graph sections, but three affinity-specific rows follow the caption rows.
		/// </summary>
		private PreviewSection CreateAffinityChartSection()
		{
			var section = new ChartSettingsPreviewViewModel(Model.AffinityChartSettings, "Affinity graph").CreateSection();
			foreach (var row in new ChartCaptionPreviewViewModel(Model.AffinityChartCaption, string.Empty, true).CreateSection().Rows)
			{
				section.Add(row);
			}

			section.Add(new PreviewRow("Show line(s) for KD", Model.IsSteadyStateAffinityLineShown));
			section.Add(new PreviewRow("Show guiding curves", Model.ShowRmaxExpectedAndExtraCurves));
			section.Add(new PreviewRow("Extrapolate curves", Model.ExtrapolateAffinityCurves));
			return section;
		}

		private PreviewSection CreateBlanksChartSection()
		{
			var section = new ChartSettingsPreviewViewModel(Model.BlanksChartSettings, "Blanks graph").CreateSection();
			foreach (var row in new ChartCaptionPreviewViewModel(Model.BlanksChartCaption, string.Empty, true).CreateSection().Rows)
			{
				section.Add(row);
			}

			return section;
		}

		private PreviewSection CreateResidualsChartSection()
		{
			var section = new ChartSettingsPreviewViewModel(Model.ResidualsChartSettings, "Residuals graph").CreateSection();
			foreach (var row in new ChartCaptionPreviewViewModel(Model.ResidualsChartCaption, string.Empty, true).CreateSection().Rows)
			{
				section.Add(row);
			}

			return section;
		}

		private PreviewSection CreateReferenceChartSection()
		{
			var section = new ChartSettingsPreviewViewModel(Model.ReferenceChartSettings, "References graph").CreateSection();
			foreach (var row in new ChartCaptionPreviewViewModel(Model.ReferenceChartCaption, string.Empty, true).CreateSection().Rows)
			{
				section.Add(row);
			}

			return section;
		}

		/// <summary>
		/// As an iterator this yields rows only when it is enumerated, so the thumbnail values are
		/// read from Model at that point, not when BuildExtraRows is called.
		/// </summary>
		private IEnumerable<PreviewRow> BuildExtraRows()
		{
			yield return new PreviewRow("Thumbnail type", Model.ThumbnailSettings.ThumbnailType.ToString());
			yield return new PreviewRow("Use log X axis in affinity plots", Model.ThumbnailSettings.AffinityXLogAxisSettings.IsLogarithmicScale);
			yield return new PreviewRow("Show line(s) for KD", Model.ThumbnailSettings.IsSteadyStateAffinityLineShown);
			yield return new PreviewRow("Show guiding curves", Model.ThumbnailSettings.ShowRmaxExpectedAndExtraCurves);
			yield return new PreviewRow("Extrapolate curves", Model.ThumbnailSettings.ExtrapolateAffinityCurves);
			yield return new PreviewRow("Show quality control symbol", Model.ThumbnailSettings.IsQualityControlSymbolShown);
		}

		/// <summary>
		/// Unlike ConvertToMethodItemType, an unknown purpose gives an empty string instead of
		/// throwing.
		/// </summary>
		internal static string ToText(KineticsAffinityPurpose defaultPurpose)
		{
			switch (defaultPurpose)
			{
				case KineticsAffinityPurpose.KineticsAffinity:
					return "Kinetics and affinity";
				case KineticsAffinityPurpose.Kinetics:
					return "Kinetics";
				case KineticsAffinityPurpose.Affinity:
					return "Affinity";
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Tests the column against each known type in a fixed order and uses the first match. For
		/// a fit parameter column the column type picks the format, e.g. model "M" with parameter
		/// "ka" as Tvalue gives "M, T(ka)". A fit parameter column with any other column type falls
		/// through to the remaining checks.
		/// </summary>
		private static string ToText(IResultTableColumn column)
		{
			if (column == null)
			{
				throw new ArgumentNullException(nameof(column));
			}

			var fitModelParameterColumn = column as FitModelParameterColumn;
			if (fitModelParameterColumn != null)
			{
				switch (fitModelParameterColumn.ColumnType)
				{
					case Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters.FittedParameterType.Value:
						return fitModelParameterColumn.ModelName + ", " + fitModelParameterColumn.Parameter;
					case Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters.FittedParameterType.Tvalue:
						return fitModelParameterColumn.ModelName + ", T(" + fitModelParameterColumn.Parameter + ")";
					case Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters.FittedParameterType.StandardError:
						return fitModelParameterColumn.ModelName + ", SE(" + fitModelParameterColumn.Parameter + ")";
				}
			}

			var uValueColumn = column as UValueColumn;
			if (uValueColumn != null)
			{
				return uValueColumn.ModelName + ", U-value";
			}

			var generalResultColumn = column as GeneralResultColumn;
			if (generalResultColumn != null)
			{
				return generalResultColumn.ColumnType.ToString();
			}

			var qualityResultColumn = column as QualityResultColumn;
			if (qualityResultColumn != null)
			{
				return qualityResultColumn.ColumnType.ToString();
			}

			var machineLearningResultColumn = column as MachineLearningResultColumn;
			if (machineLearningResultColumn != null)
			{
				return ResultTableColumnDisplayStrings.ColumnName(machineLearningResultColumn);
			}

			var injectColumn = column as InjectColumn;
			if (injectColumn != null)
			{
				// If Inject is null the ?. yields null, which concatenates as empty, so the text
				// then starts with a space; the user-defined variable branch below behaves the
				// same way.
				return injectColumn.InjectVariableSource.Inject?.ToString() + " " + Solrato.Platform20.Evaluation.EvaluationManagement.Common.EnumDisplayNames.ToDisplayName(injectColumn.InjectVariableSource.InjectVariable);
			}

			var userDefinedVariableColumn = column as UserDefinedVariableColumn;
			if (userDefinedVariableColumn != null)
			{
				return userDefinedVariableColumn.UserDefinedVariableSource.InjectionTypeAndIndexModel?.ToString() + " " + userDefinedVariableColumn.UserDefinedVariableSource.Name;
			}

			var formulaColumn = column as Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ColumnCalculator.FormulaColumn;
			if (formulaColumn != null)
			{
				return formulaColumn.Name;
			}

			// Any column type not handled above throws, so a new column type needs its own branch
			// here or building the preview fails.
			throw new InvalidOperationException("unknown column type " + column.GetType());
		}

		/// <summary>
		/// Only formula columns get detail text; every other column, including null (the as cast
		/// gives null), yields an empty string.
		/// </summary>
		private static string ToDetailedText(IResultTableColumn column)
		{
			var formulaColumn = column as Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ColumnCalculator.FormulaColumn;
			if (formulaColumn != null)
			{
				return Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels.CurveSourceTemplateModelDisplayNames.FormulaDetailString(formulaColumn.Formula, formulaColumn.FormulaVariableNames);
			}

			return string.Empty;
		}
	}
}
