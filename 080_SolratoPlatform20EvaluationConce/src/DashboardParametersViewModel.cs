/*
 * Dashboard element that shows the fit parameter table of a concentration model. A new table view
 * model is built on every read of ConcentrationParameterTable from the calibration curves of all
 * groups. Linear regression calibration gets a linear fit table, and any other expression type
 * gets a four-parameter table. UpdateGroups and ExcludeUpdated only raise a change notification,
 * so bound views read the property again and get a table built from the current model.
 */
using System.Linq;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.FitParameters;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Common.Help;


namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public class DashboardParametersViewModel : DashboardElementContentViewModelBase
    {
        public ConcentrationModel Model { get; set; }

        public object ConcentrationParameterTable
        {
            get
            {
                var curves = Model.Groups.SelectMany(g => g.CalibrationCurves);
                if (Model.CalibrationExpressionType == CalibrationExpressionType.LinearRegression)
                    return new LinearFitTableViewModel(curves, Model.BestChannelNormalizationMode);
                return new FourParameterFitTableViewModel(curves, Model.BestChannelNormalizationMode);
            }
        }

        public DashboardParametersViewModel(DashboardElementGuiStateModel guiState, ConcentrationModel
            model, string evalItemName, IHelpManager help)
            : base(guiState, DashboardDisplayNames.DisplayName(guiState.Identifier), evalItemName, help)
        {
            Model = model;
        }

        public void UpdateGroups()
        {
            RaisePropertyChanged(() => ConcentrationParameterTable);
        }

        public void ExcludeUpdated()
        {
            RaisePropertyChanged(() => ConcentrationParameterTable);
        }
    }
}
