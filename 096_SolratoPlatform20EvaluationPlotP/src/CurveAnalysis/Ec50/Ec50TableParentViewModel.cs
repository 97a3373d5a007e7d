/*
 * Coordinates the EC50 results and settings tables, which share one model and use this object as
 * their callback. A selection change reported by one table rebuilds the other table, refreshes the
 * plot table and is then passed up to the parent callback; normalization and relative potency
 * changes are only passed up. Update and ModelUpdated fan out to both tables, and ActiveCurves is
 * answered by the settings table.
 */
using System.Collections.Generic;

using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.Chart;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.BaseAndInterfaces;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.Ec50
{
    public class Ec50TableParentViewModel :
        CurveAnalysisTableParentViewModelBase,
        ICurveAnalysisTableCallback,
        ICurveAnalysisCalculatedCurvesDataProvider
    {
        private readonly IEc50TableParentCallback _callback;

        public PlotTableViewModel PlotTableViewModel { get; }

        public Ec50ResultsTableViewModel Ec50ResultsTableViewModel { get; }

        public Ec50SettingsTableViewModel Ec50SettingsTableViewModel { get; }

        public Ec50TableParentViewModel(
            ICurveAnalysisSettingsTableModelFacade model,
            PlotTableViewModel plotTableViewModel,
            IEc50TableParentCallback callback,
            ICurveAnalysisTableParentCallback curveAnalysisSelectionCallback)
            : base(model, curveAnalysisSelectionCallback)
        {
            // PlotTableViewModel and _callback are assigned before the tables are created, since
            // each table receives this object as its callback.
            PlotTableViewModel = plotTableViewModel;
            _callback = callback;
            Ec50ResultsTableViewModel = new Ec50ResultsTableViewModel(model, this);
            Ec50SettingsTableViewModel = new Ec50SettingsTableViewModel(model, this);
        }

        public void Update()
        {
            Ec50ResultsTableViewModel.Update();
            Ec50SettingsTableViewModel.Update();
        }

        public void ModelUpdated()
        {
            Ec50ResultsTableViewModel.ModelUpdated();
            Ec50SettingsTableViewModel.ModelUpdated();
        }

        public List<IPlotCalculatedCurveData> ActiveCurves(IEnumerable<CurveGroupModel> groups)
        {
            return Ec50SettingsTableViewModel.ActiveCurves(groups);
        }

        public void UpdateAfterGroupSelectionChangedFromCurveAnalysisTable(CurveAnalysisTableBaseViewModel sender)
        {
            // The table that raised the change already holds the new selection, so only the other
            // one is rebuilt through Update, which recreates its rows and columns before
            // refreshing.
            if (sender is Ec50ResultsTableViewModel)
            {
                Ec50SettingsTableViewModel.Update();
            }
            else
            {
                Ec50ResultsTableViewModel.Update();
            }

            // The plot table is refreshed before the parent callback runs, so the parent sees both
            // tables and the plot already updated.
            PlotTableViewModel.GroupSelectionChanged();

            // call up the chain
            _callback.UpdateAfterGroupSelectionChangedFromCurveAnalysisTable(sender);
        }

        public void UpdateAfterNormalizationChanged()
        {
            _callback.UpdateAfterNormalizationChanged();
        }

        public void UpdateAfterRelativePotencyChanged()
        {
            _callback.UpdateAfterRelativePotencyChanged();
        }
    }
}
