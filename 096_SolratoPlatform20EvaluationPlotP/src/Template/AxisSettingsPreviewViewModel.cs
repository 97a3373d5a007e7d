/*
 * Builds read-only preview sections that summarize an axis-settings template model for display.
 * Each section starts with a "Value" row naming the axis source. It then adds rows that depend on
 * that source: the report point name and response type, a variable name taken from the selected
 * column object, or, for the x-axis only, a distribution name. CreateSections yields the x, left y
 * and right y sections lazily in that order, so the model is read only when the caller enumerates.
 * A source outside the handled cases adds no rows beyond "Value".
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.Template;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels;
using GeneralVariableType = Solrato.Platform20.Evaluation.EvaluationManagement.Common.GeneralVariableType;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.Template
{
	internal class AxisSettingsPreviewViewModel : PropertyChangedNotifier
	{
		AxisSettingsTemplateModel Model { get; }

		public AxisSettingsPreviewViewModel(AxisSettingsTemplateModel model)
		{
			Model = model;
		}

		/// <summary>
		/// Iterator method: each section is built only as the caller enumerates, so it reflects the
		/// model's state at that moment rather than at the call.
		/// </summary>
		public IEnumerable<PreviewSection> CreateSections()
		{
			yield return CreateXAxis();
			yield return CreateLeftYAxis();
			yield return CreateRightYAxis();
		}

		public IEnumerable<PreviewSection> CreateChannelByChannelSections()
		{
			yield return CreateChannelByChannelSection();
		}

		PreviewSection CreateXAxis()
		{
			var section = new PreviewSection("x-axis", new PreviewRow("Value", ToString(Model.PlotBottomAxisSource)));
			// Only the x-axis switch has a Combined case. The y-axis sections show just the Value
			// row ("Distributed") for that source.
			switch (Model.PlotBottomAxisSource)
			{
				case AxisSource.ReportPoint:
					// "(None)" stands in for a missing report point. The response type row is
					// added either way.
					section.Add(
						new PreviewRow("Report point",
							Model.SelectedXReportPoint != null ? Model.SelectedXReportPoint.Name : "(None)"),
						new PreviewRow("Response type",
							Model.SelectedXResponseType.ToDisplayName())
					);
					break;
				case AxisSource.TableColumn:
					// The column id is passed as an object, and FindColumnName resolves it by its
					// runtime type.
					var columnName = FindColumnName(Model.SelectedXColumnId);
					AddVariableRow(section, columnName);
					break;
				case AxisSource.Combined:
					section.Add(new PreviewRow("Distributed", DistributionOrderViewModel.NameFor(Model.SelectedDistribution)));
					break;
			}

			return section;
		}

		PreviewSection CreateLeftYAxis()
		{
			var section = new PreviewSection("y-axis", new PreviewRow("Value", ToString(Model.PlotLeftAxisSource)));
			switch (Model.PlotLeftAxisSource)
			{
				case AxisSource.ReportPoint:
					section.Add(
						new PreviewRow("Report point",
							Model.SelectedLeftYReportPoint != null ? Model.SelectedLeftYReportPoint.Name : "(None)"),
						new PreviewRow("Response type",
							Model.SelectedLeftYResponseType.ToDisplayName())
					);
					break;
				case AxisSource.TableColumn:
					var columnName = FindColumnName(Model.SelectedLeftYColumnId);
					AddVariableRow(section, columnName);
					break;
			}
			return section;
		}

		PreviewSection CreateRightYAxis()
		{
			// When the right axis is off, the Value row reads "No" and the method returns before
			// the source is looked at.
			var section = new PreviewSection("Right y-axis", new PreviewRow("Value", Model.PlotRightYAxisColumn ? ToString(Model.PlotRightAxisSource) : "No"));
			if (!Model.PlotRightYAxisColumn)
			{
				return section;
			}

			switch (Model.PlotRightAxisSource)
			{
				case AxisSource.ReportPoint:
					section.Add(
						new PreviewRow("Report point",
							Model.SelectedRightYReportPoint != null ? Model.SelectedRightYReportPoint.Name : "(None)")
						, new PreviewRow("Response type",
							Model.SelectedRightYResponseType.ToDisplayName()));
					break;
				case AxisSource.TableColumn:
					var columnName = FindColumnName(Model.SelectedRightYColumnId);
					AddVariableRow(section, columnName);
					break;
			}

			return section;
		}

		PreviewSection CreateChannelByChannelSection()
		{
			var section = new PreviewSection("Channel vs channel", new PreviewRow("Value", ToString(Model.PlotChByChAxisSource)));
			switch (Model.PlotChByChAxisSource)
			{
				case AxisSource.ReportPoint:
					section.Add(
						new PreviewRow("Report point",
							Model.SelectedChByChReportPoint != null ? Model.SelectedChByChReportPoint.Name : "(None)"),
						new PreviewRow("Response type",
							Model.SelectedChByChResponseType.ToDisplayName()));
					break;
				case AxisSource.TableColumn:
					var columnName = FindColumnName(Model.SelectedChByChColumnId);
					AddVariableRow(section, columnName);
					break;
			}
			return section;
		}

		static void AddVariableRow(PreviewSection section, string column)
		{
			section.Add(new PreviewRow("Variable", column));
		}

		/// <summary>
		/// Turns a column source object into a display name by testing its runtime type in turn.
		/// Any other type, including null, yields an empty string, and the caller still adds a
		/// "Variable" row with that empty value.
		/// </summary>
		static string FindColumnName(object source)
		{
			if (source is GeneralVariableSourceEntity generalVariableSourceEntity)
			{
				// The entity's VariableType is mapped by enum member name onto the aliased
				// GeneralVariableType so its display name can be used.
				return EnumConverter.MapByName<GeneralVariableType>(generalVariableSourceEntity.VariableType).ToDisplayName();
			}
			if (source is FormulaPointSourceEntity formulaPointSourceEntity)
			{
				return formulaPointSourceEntity.Name;
			}
			if (source is InjectVariableSourceEntity injectVariableSourceEntity)
			{
				var injectStr = new InjectionTypeAndIndexModel(injectVariableSourceEntity.Inject).ToString();
				var standardIndexStr = EnumConverter.MapByNameFast<InjectVariableType>(injectVariableSourceEntity.InjectVariable).ToDisplayName();
				// The result is the injection type-and-index text and the variable's display name,
				// joined by a single space.
				return injectStr + " " + standardIndexStr;
			}
			return "";
		}

		/// <summary>
		/// Gives the label for the "Value" row. Combined reads "Distributed", matching the extra
		/// x-axis row, and an unlisted value gives an empty string.
		/// </summary>
		static string ToString(AxisSource axisSource)
		{
			switch (axisSource)
			{
				case AxisSource.ReportPoint:
					return "Report point";
				case AxisSource.TableColumn:
					return "Variable";
				case AxisSource.Combined:
					return "Distributed";
				default:
					return string.Empty;
			}
		}
	}
}
