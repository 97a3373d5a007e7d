/*
 * Wraps one curve analysis group as a row of the PLA settings table, forwarding its selection and
 * name to the group model. It also maps between settings column types and their header texts in
 * both directions. Both mappings use the same header constants, so changing a header text keeps
 * them in step. ModelUpdated raises change for every property so bindings re-read the model.
 */
using System;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.BaseAndInterfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.PLA
{
	public class PlaSettingsTableRowViewModel : ValidatingViewModel, ICurveAnalysisTableRowViewModel, IDynamicRowViewModel
	{
		public CurveAnalysisGroupModelBase Model { get; }
		public bool IsSecondarySelected
		{
			get => Model.IsSelected;
			set => Model.IsSelected = value;
		}

		public string GroupName => Model.Name;

		#region Constants
		public const string GroupHeader = "Group";
		public const string HighHeader = "High";
		public const string LowHeader = "Low";
		public const string HighPercantageHeader = "High (%)";
		public const string LowPercantageHeader = "Low (%)";
		public const string FitMessageHeader = "Fit message";
		#endregion

		public PlaSettingsTableRowViewModel(CurveAnalysisGroupModelBase model)
		{
			Model = model;
		}

		/// <summary>
		/// Reverse of ColumnTypeToHeaderName, and the match is exact and case-sensitive. For
		/// example, "High (%)" gives HighPercent, while "high (%)" throws ArgumentException, as do
		/// null and any other unknown name.
		/// </summary>
		public static PlaSettingsColumnType FindColumnTypeFromName(string name)
		{
			switch (name)
			{
				case GroupHeader:
					return PlaSettingsColumnType.GroupName;
				case HighHeader:
					return PlaSettingsColumnType.High;
				case LowHeader:
					return PlaSettingsColumnType.Low;
				case HighPercantageHeader:
					return PlaSettingsColumnType.HighPercent;
				case LowPercantageHeader:
					return PlaSettingsColumnType.LowPercent;
				case FitMessageHeader:
					return PlaSettingsColumnType.FitMessage;
				default:
					throw new ArgumentException("Missing type in PLA settings");
            }
		}

		public static string ColumnTypeToHeaderName(ICurveAnalysisColumn column)
		{
			// Non-settings columns and unknown types give null, which FindColumnTypeFromName would
			// reject.
			if (!(column is PlaSettingTableColumn plaColumn)) return null;

			switch (plaColumn.ColumnType)
			{
				case PlaSettingsColumnType.GroupName:
					return GroupHeader;
				case PlaSettingsColumnType.High:
					return HighHeader;
				case PlaSettingsColumnType.Low:
					return LowHeader;
				case PlaSettingsColumnType.HighPercent:
					return HighPercantageHeader;
				case PlaSettingsColumnType.LowPercent:
					return LowPercantageHeader;
				case PlaSettingsColumnType.FitMessage:
					return FitMessageHeader;
				default:
					return null;
			}
		}

		public void ModelUpdated()
		{
			RaiseAllPropertiesChanged();
		}
	}
}
