/*
 * Represents one row of the EC50 settings table, holding a curve model for its cells and a group
 * model for its group name and selection. It also owns the header texts and the static mapping
 * from EC50 column types to them, which the column view models use for their headers. ModelUpdated
 * should be called after the underlying models change so that bound views refresh.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.BaseAndInterfaces;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.Ec50
{
    public class Ec50SettingsTableRowViewModel : PropertyChangedNotifier, ICurveAnalysisTableRowViewModel, IDynamicRowViewModel
    {
        private readonly CurveAnalysisGroupModelBase _groupModel;

        public static string GroupHeader { get; } = "Group";
        public static string CurveHeader { get; } = "Curve";
        public static string UpperAsymptoteHeader { get; } = "Upper asymptote";
        public static string Ec50Header { get; } = "EC50";
        public static string LowerAsymptoteHeader { get; } = "Lower asymptote";
        public static string HillCoefficientHeader { get; } = "Hill coeff";
        public static string Chi2Header { get; } = "Chi²";
        public static string FunctionHeader { get; } = "Function";
        public static string FitMessageHeader { get; } = "Fit message";

        public Ec50SettingsTableRowViewModel(CurveAnalysisCurveModelBase curveModel, CurveAnalysisGroupModelBase groupModel)
        {
            CurveModel = curveModel;
            _groupModel = groupModel;
        }

        /// <summary>
        /// Read from the group model on each access rather than stored in the row.
        /// </summary>
        public string GroupName => _groupModel.Name;

        public void ModelUpdated()
        {
            // Signals that every property changed rather than naming them one by one, so all
            // bindings re-read their values.
            RaiseAllPropertiesChanged();
        }

        public static string ColumnTypeToHeaderName(ICurveAnalysisColumn column)
        {
            // Any column that is not an EC50 settings column yields null instead of throwing.
            var ec50Column = column as Ec50SettingTableColumn;
            if (ec50Column == null) { return null; }

            switch (ec50Column.ColumnType)
            {
                case Ec50SettingsColumnType.GroupName:
                    return GroupHeader;
                case Ec50SettingsColumnType.SeriesName:
                    return CurveHeader;
                // Column type names differ from the headers they get: RelativePotency shows as
                // EC50, Rlo as the lower asymptote, Rhi as the upper asymptote, and A2 as the Hill
                // coefficient.
                case Ec50SettingsColumnType.RelativePotency:
                    return Ec50Header;
                case Ec50SettingsColumnType.Rlo:
                    return LowerAsymptoteHeader;
                case Ec50SettingsColumnType.Rhi:
                    return UpperAsymptoteHeader;
                case Ec50SettingsColumnType.A2:
                    return HillCoefficientHeader;
                case Ec50SettingsColumnType.Chi2:
                    return Chi2Header;
                case Ec50SettingsColumnType.Function:
                    return FunctionHeader;
                case Ec50SettingsColumnType.FitMessage:
                    return FitMessageHeader;
                // Column types not listed above also yield null.
                default:
                    return null;
            }
        }

        #region IDynamicRowViewModel members

        public bool IsSecondarySelected
        {
            // Selection is stored on the group, so every row built with the same group model
            // reports and changes the same flag.
            get { return _groupModel.IsSelected; }
            set { _groupModel.IsSelected = value; }
        }

        #endregion

        public CurveAnalysisCurveModelBase CurveModel { get; }
    }
}
