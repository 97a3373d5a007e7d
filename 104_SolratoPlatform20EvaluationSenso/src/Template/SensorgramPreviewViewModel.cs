/*
 * Shows a sensorgram template as a preview item in the evaluation-method list. The constructor
 * validates the template and builds the whole preview table once from its settings: general flags,
 * dashboard order, columns, sorting, injections, filter, grouping, thumbnails, chart, alignments
 * and subtraction. It then turns that table into data-grid rows through the supplied factory. Rows
 * is computed only there and is never rebuilt by this class. HasOptions is simply the inverse of
 * the read-only flag.
 */
using System;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels.Template;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models.GuiState;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models.Template;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.Template
{
	public class SensorgramPreviewViewModel : EvaluationMethodItemViewModel, IPreviewTableViewModel
	{
		private SensorgramTemplateModel Model { get; }

		public System.Collections.Generic.IEnumerable<IPreviewDataGridRow> Rows { get; }

		public override bool HasOptions
		{
			get { return !IsReadOnly; }
		}

		private bool IsReadOnly { get; }

		/// <summary>
		/// C# evaluates the base arguments left to right, so PassThroughNonNull runs first. A null
		/// model therefore throws ArgumentNullException before model.Name is read and before the
		/// base constructor runs.
		/// </summary>
		public SensorgramPreviewViewModel(SensorgramTemplateModel model, Action isIncludedChangedAction, bool isReadOnly, PreviewDataGridRowsFactory previewDataGridRowsFactory, IEvaluationMethodItemViewModelCallback callback) : base(PassThroughNonNull(model).Id, model.Name, MethodItemType.Sensorgram, null, isIncludedChangedAction, callback)
		{
            // Model must be assigned before Rows, because CreateTable reads every section from
            // Model. IsReadOnly is used only by HasOptions, so it can be set afterwards.
            Model = model;
			Rows = previewDataGridRowsFactory.CreateDataGridRows(CreateTable());
			IsReadOnly = isReadOnly;
		}

		private static SensorgramTemplateModel PassThroughNonNull(SensorgramTemplateModel model)
		{
			if (model == null)
			{
				throw new ArgumentNullException("model");
			}
			return model;
		}

		private PreviewTable CreateTable()
		{
			// The title gets " (Shown first)" only for an active template; for example, an active
			// template named "Kinetics" gives "Kinetics (Shown first)". Sections appear in
			// argument order. The column list and the sorting order each come from a separate
			// ColumnsPreviewViewModel over the same columns model.
			return new PreviewTable(Model.Name + (Model.IsActive ? " (Shown first)" : string.Empty),
				new PreviewSection("General settings",
					new PreviewRow("Show excluded data", Model.GuiState.IsExcludedDataShown),
					new PreviewRow("Show curve markers", Model.GuiState.IsCurveMarkersShown),
					new PreviewRow("Grouping mode", ToText(Model.GroupingMode)),
					new PreviewRow("Settings visible", Model.GuiState.IsSettingsVisible)),
				DashboardPreviewSectionFactory.CreateSection(SensorgramGuiStateModel.DefaultOrderDashboardIdentifiers(), Model.GuiState.DashboardElementGuiStates, new DashboardDisplayNames()),
				new ColumnsPreviewViewModel(Model.ColumnsModel).CreateSection(),
				new ColumnsPreviewViewModel(Model.ColumnsModel).CreateSortingSection(),
				new VariableAndResponseInjectionsPreviewViewModel(Model.VariableAndResponseInjections, true).CreateSection(),
				new CurveFilterPreviewViewModel(Model.CurveFilterModel).CreateSection(),
				new GroupingPreviewViewModel(Model.GroupingModel, Model.VariableAndResponseInjections).CreateSection(),
				new ThumbnailSettingsPreviewViewModel(Model.ThumbnailSettings, null).CreateSection(),
				new SensorgramChartSettingsPreviewViewModel(Model.SensorgramChartModel.SensorgramChartSettingsModel, "Sensorgram graph", true, false).CreateSection(),
				new AlignmentsPreviewViewModel(Model.SensorgramChartModel.AlignmentsModel).CreateSection(),
				new CurveSubtractionPreviewViewModel(Model.CurveSubtractionModel).CreateSection());
		}

		/// <summary>
		/// Any grouping mode outside these four cases throws ArgumentException. Because CreateTable
		/// calls this from the constructor, a template with such a mode cannot be previewed at all.
		/// </summary>
		private static string ToText(SensorgramCurveGroupingMode groupingMode)
		{
			switch (groupingMode)
			{
				case SensorgramCurveGroupingMode.Channel:
					return "Channel";
				case SensorgramCurveGroupingMode.Cycle:
					return "Cycle";
				case SensorgramCurveGroupingMode.None:
					return "No grouping";
				case SensorgramCurveGroupingMode.Custom:
					return "Custom";
				default:
					throw new ArgumentException("Mode not supported.", "groupingMode");
			}
		}
	}
}
