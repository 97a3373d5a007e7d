/*
 * Wraps one curve analysis result model as a row of the EC50 results grid and supplies the header
 * text for that grid's columns. The two static mappers turn a column's Ec50ResultsColumnType into
 * a main header and a minor header. For the confidence interval, the main header sits only on the
 * low column, the high column gets an empty main header, and the minor headers read "low" and
 * "high". The row stores nothing but the model, and its properties read the model live.
 * ModelUpdated must therefore be called after the model changes so that bindings read the new
 * values.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.BaseAndInterfaces;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.Ec50
{
    public class Ec50ResultsTableRowViewModel : PropertyChangedNotifier, ICurveAnalysisTableRowViewModel
    {
        public CurveAnalysisResultModelBase Model { get; }
        public const string GroupHeader = "Group";
        public const string ControlHeader = "Control";
        public const string SampleHeader = "Sample";
        public const string RelativePotencyHeader = "Relative potency";
        public const string RelativePotencyMinorHeader = "%";
        public const string RelativePotencyConfidenceIntervalHeader = "95% confidence";
        public const string RelativePotencyConfidenceIntervalMinorLowHeader = "low";
        public const string RelativePotencyConfidenceIntervalMinorHighHeader = "high";
        public const string FitMessageHeader = "Fit message";

        /// <summary>
        /// Returns null for a column that is not an Ec50ResultTableColumn and for any column type
        /// not listed below.
        /// </summary>
        public static string ColumnTypeToHeaderName(ICurveAnalysisColumn column)
        {
            if (!(column is Ec50ResultTableColumn typedColumn))
            {
                return null;
            }
            switch (typedColumn.ColumnType)
            {
                case Ec50ResultsColumnType.GroupName:
                    return GroupHeader;
                case Ec50ResultsColumnType.ControlName:
                    return ControlHeader;
                case Ec50ResultsColumnType.NonControlName:
                    return SampleHeader;
                case Ec50ResultsColumnType.RelativePotency:
                    return RelativePotencyHeader;
                case Ec50ResultsColumnType.ConfidenceIntervalLow:
                    return RelativePotencyConfidenceIntervalHeader;
                // The high bound gets an empty string rather than null, since its main heading is
                // already on the low column.
                case Ec50ResultsColumnType.ConfidenceIntervalHigh:
                    return string.Empty;
                case Ec50ResultsColumnType.FitMessage:
                    return FitMessageHeader;
                default:
                    return null;
            }
        }
        /// <summary>
        /// Only the relative potency and confidence interval columns get a minor header; every
        /// other case, including a non-EC50 column, yields null.
        /// </summary>
        public static string MinorColumnTypeToHeaderName(ICurveAnalysisColumn column, RelativePotencyType modelRelativePotencyType)
        {
            if (!(column is Ec50ResultTableColumn typedColumn))
            {
                return null;
            }
            switch (typedColumn.ColumnType)
            {
                case Ec50ResultsColumnType.GroupName:
                case Ec50ResultsColumnType.ControlName:
                case Ec50ResultsColumnType.NonControlName:
                    return null;
                case Ec50ResultsColumnType.RelativePotency:
                    // For example, under FactorPercent the relative potency column shows "%"
                    // beneath "Relative potency"; under any other potency type it has no minor
                    // header.
                    return modelRelativePotencyType == RelativePotencyType.FactorPercent ? RelativePotencyMinorHeader : null;
                case Ec50ResultsColumnType.ConfidenceIntervalLow:
                    return RelativePotencyConfidenceIntervalMinorLowHeader;
                case Ec50ResultsColumnType.ConfidenceIntervalHigh:
                    return RelativePotencyConfidenceIntervalMinorHighHeader;
                case Ec50ResultsColumnType.FitMessage:
                    return null;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Selection is held on the model, so the setter writes straight through to it and raises
        /// no change notification from the row.
        /// </summary>
        public bool IsSecondarySelected
        {
            get
            {
                return Model.IsSelected;
            }
            set
            {
                Model.IsSelected = value;
            }
        }

        public string GroupName
        {
            get { return Model.GroupName; }
        }
        
        public string Control
        {
            get { return Model.ControlName; }
        }

        public string Sample
        {
            get { return Model.NonControlName; }
        }

        public string FitMessage
        {
            get { return Model.FitMessage; }
        }

        public Ec50ResultsTableRowViewModel(CurveAnalysisResultModelBase model)
        {
            Model = model;
        }

        /// <summary>
        /// A single notification for all properties is enough here, because each getter reads the
        /// model directly and no row state has to be refreshed.
        /// </summary>
        public void ModelUpdated()
        {
            RaiseAllPropertiesChanged();
        }
    }
}
