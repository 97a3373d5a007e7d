/*
 * Keeps the choice between the plot table and the settings table in the facade model and turns it
 * into two flags. Each tab change is written to the model, both flags are re-announced, and the
 * selection callback is told.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis
{
    public class CurveAnalysisTableParentViewModelBase : PropertyChangedNotifier
	{
		private readonly ICurveAnalysisSettingsTableModelFacade _model;
		private readonly ICurveAnalysisTableParentCallback _curveAnalysisSelectionCallback;

		public int SelectedTab
		{
			get => (int) _model.SelectedTableTab;
			// There is no equality check, so assigning the same tab still notifies.
			set
			{
				_model.SelectedTableTab = (CurveAnalysisTabType)value;
				RaisePropertyChanged(() => IsPlotTableSelected);
				RaisePropertyChanged(() => IsSettingTableSelected);
				_curveAnalysisSelectionCallback.SelectedTableChanged();
			}
		}
		
		/// <summary>
		/// With no model the plot table counts as selected; the null test runs first, so
		/// SelectedTab is never read from a null model.
		/// </summary>
		public bool IsPlotTableSelected => _model == null || SelectedTab == (int) CurveAnalysisTabType.PlotTable;
		public bool IsSettingTableSelected => _model != null && SelectedTab == (int) CurveAnalysisTabType.SettingsTable;

		public CurveAnalysisTableParentViewModelBase(ICurveAnalysisSettingsTableModelFacade model, ICurveAnalysisTableParentCallback curveAnalysisSelectionCallback)
		{
			_model = model;
			_curveAnalysisSelectionCallback = curveAnalysisSelectionCallback;
		}
	}
}
