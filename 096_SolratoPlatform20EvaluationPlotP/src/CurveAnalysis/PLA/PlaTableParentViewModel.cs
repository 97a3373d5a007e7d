/*
 * Coordinates the three tables of a PLA view: the plot table, the PLA results table and the PLA
 * settings table. It passes itself to the two PLA tables so that their events come back here.
 * Boundary and curve requests go to the settings table. Changes reported here are forwarded to the
 * outer callback and used to refresh the other tables. Group selection changes refresh whichever
 * PLA table did not raise them, then the plot table, then the outer callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.BaseAndInterfaces;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.PLA
{
    public sealed class PlaTableParentViewModel
        : CurveAnalysisTableParentViewModelBase, IBoundaryLineViewModel, ICurveAnalysisTableCallback, ICurveAnalysisBoundaryCallback, ICurveAnalysisCalculatedCurvesDataProvider, IDisposable
    {
        private readonly IPlaTableParentCallback _callback;

        public PlotTableViewModel PlotTableViewModel { get; }
        public PlaResultsTableViewModel PlaResultsTableViewModel { get; }
        public PlaSettingsTableViewModel PlaSettingsTableViewModel { get; }

        #region Constructor

        public PlaTableParentViewModel(
            ICurveAnalysisSettingsTableModelFacade model,
            PlotTableViewModel plotTableViewModel,
            IPlaTableParentCallback callback, 
            ICurveAnalysisTableParentCallback curveAnalysisSelectionCallback, 
            IGxPFeature gxPFeature)
            : base(model, curveAnalysisSelectionCallback)
        {
            PlotTableViewModel = plotTableViewModel;
            _callback = callback;
            // Both PLA tables are created with this object as their callback; the settings table
            // receives it for two of its parameters.
            PlaResultsTableViewModel = new PlaResultsTableViewModel(model, this);
            PlaSettingsTableViewModel = new PlaSettingsTableViewModel(model, this, this, gxPFeature);
        }

        #endregion

        #region Methods

        public void Update()
        {
            PlaSettingsTableViewModel.Update();
            PlaResultsTableViewModel.Update();
        }

        public void ModelUpdated()
        {
            PlaSettingsTableViewModel.ModelUpdated();
            PlaResultsTableViewModel.ModelUpdated();
        }

        public List<IBoundaryViewModel> ActiveBoundaries(IEnumerable<CurveGroupModel> groups)
        {
            return PlaSettingsTableViewModel.ActiveBoundaries(groups);
        }

        /// <summary>
        /// Optional; when null, boundary changes made in the table skip the reference line
        /// connectors.
        /// </summary>
        public ReadOnlyCollection<IReferenceLineConnectorCallback> ReferenceLineConnectorCallback { get; set; }

        public List<IPlotCalculatedCurveData> ActiveCurves(IEnumerable<CurveGroupModel> groups)
        {
            return PlaSettingsTableViewModel.ActiveCurves(groups);
        }

        public void UpdateResultsTableData()
        {
            PlaResultsTableViewModel.Update();
        }

        public void CurveAnalysisBoundariesUpdatedFromChart()
        {
            // The outer callback is told first, then the results table runs its after-boundaries
            // update.
            _callback.CurveAnalysisBoundariesUpdatedFromChart();
            PlaResultsTableViewModel.UpdateAfterBoundariesChanged();
        }

        public void CurveAnalysisBoundariesUpdatedFromTable()
        {
            _callback.CurveAnalysisBoundariesUpdatedFromTable();
            PlaResultsTableViewModel.UpdateAfterBoundariesChanged();
            // Only changes made in the table reach the reference line connectors; changes from the
            // chart stop after the results table.
            if (ReferenceLineConnectorCallback == null)
            {
                return;
            }

            foreach (var callback in ReferenceLineConnectorCallback)
            {
                callback.UpdateAfterResponseChanged();
            }
        }

        public void UpdateAfterGroupSelectionChangedFromCurveAnalysisTable(CurveAnalysisTableBaseViewModel sender)
        {
            // Only the PLA table that did not send the change is updated: a change from results
            // updates settings, and any other sender updates results.
            if (sender is PlaResultsTableViewModel)
            {
                PlaSettingsTableViewModel.Update();
            }
            else
            {
                PlaResultsTableViewModel.Update();
            }

            PlotTableViewModel.GroupSelectionChanged();

            _callback.UpdateAfterGroupSelectionChangedFromCurveAnalysisTable(sender);
        }

        public void UpdateAfterNormalizationChanged()
        {
            // Normalization and relative potency changes go straight to the outer callback, with
            // no table refresh here.
            _callback.UpdateAfterNormalizationChanged();
        }

        public void UpdateAfterRelativePotencyChanged()
        {
            _callback.UpdateAfterRelativePotencyChanged();
        }

        public void Dispose()
        {
            PlaSettingsTableViewModel?.Dispose();
        }

        #endregion
    }
}
