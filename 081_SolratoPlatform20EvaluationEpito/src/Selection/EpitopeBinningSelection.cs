/*
 * Keeps one selection of curve keys for epitope binning and keeps the curve table and the heat map
 * in step with it. Every change goes through SetSelection, whether it comes from the table event,
 * a heat map rectangle, the self-vs-self commands or a grouping change. SetSelection replaces the
 * key list and fires SelectionChangedFromHeatMapOrTable. The update module then runs
 * UpdateTableSelection, which maps keys to curves and pushes them to the table, and
 * UpdateHeatMapSelection, which turns keys into cell outlines. A heat map cell maps to an
 * interaction with the row antibody first and the column antibody second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Algorithms;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Selection;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Selection
{
    public class EpitopeBinningSelection : IHeatMapSelection, ISelectionModel, ISelectedCurvesProvider
    {
        /// <summary>
        /// Outline shapes derived from _selection; rebuilt only by UpdateHeatMapSelection.
        /// </summary>
        private readonly List<BinShapes> _heatMapSelection = new List<BinShapes>();
        /// <summary>
        /// The selection itself; SetSelection is the only place it is replaced.
        /// </summary>
        private readonly List<IKey> _selection = new List<IKey>();

        public EpitopeBinningSelection(IUpdateModule updater, IEpitopeBinningResultsProvider resultProvider,
            SelectableCurves tableSelection, GroupingModel grouping, HeatMapModel heatMap)
        {
            Updater = updater ?? throw new ArgumentNullException(nameof(updater));
            ResultProvider = resultProvider;
            TableSelection = tableSelection;
            Grouping = grouping;
            HeatMap = heatMap;

            TableSelection.SelectionChanged += SelectionChangedFromTable;
            
            // A grouping change selects every curve, and that selection in turn fires the shared
            // trigger that the next two dependencies listen to.
            Updater.RegisterUpdateDependency(new[] {UpdateTriggers.EpitopeBinningGroupingChanged}, SelectAll, new[] {SelectionChangedFromHeatMapOrTable});
            Updater.RegisterUpdateDependency(new[] {SelectionChangedFromHeatMapOrTable}, UpdateTableSelection, new[] {UpdateTriggers.HeatMapAndTableSelectionChanged});
            // Axis or result changes recompute the outlines without touching the key list, since
            // cell positions depend on both.
            Updater.RegisterUpdateDependency(new[] {SelectionChangedFromHeatMapOrTable, UpdateTriggers.HeatMapAxisChanged, UpdateTriggers.EpitopeBinningResultsChanged}, UpdateHeatMapSelection, new[] {UpdateTriggers.HeatMapSelectionRecalculation});
        }

        public event EventHandler SelectionChanged;
        
        public bool IsAnythingSelected => _selection.Count > 0;
        public IEnumerable<BinShapes> SelectedHeatMapAreas => _heatMapSelection;
        /// <summary>
        /// Starts empty and is reassigned only by UpdateTableSelection, so it lags _selection until
        /// that dependency has run.
        /// </summary>
        public IEnumerable<ICurveModel> SelectedInteractionCurves { get; private set; } = new List<ICurveModel>();
        /// <summary>
        /// Builds a new list on each call, so callers can change it without affecting this object.
        /// </summary>
        public List<ICurveModel> Selected => SelectedInteractionCurves.ToList();

        private IUpdateModule Updater { get; }
        private IEpitopeBinningResultsProvider ResultProvider { get; }
        private SelectableCurves TableSelection { get; }
        private GroupingModel Grouping { get; }
        private HeatMapModel HeatMap { get; }

        public void DeselectAll()
        {
            SetSelection(Enumerable.Empty<IKey>(), SelectionChangedFromHeatMapOrTable);
        }

        public void SetSelected(IEnumerable<object> newSelection)
        {
            // Cast is lazy, so an item that is not an IKey throws inside SetSelection after the
            // old list has already been cleared.
            SetSelection(newSelection.Cast<IKey>(), SelectionChangedFromHeatMapOrTable);
        }

        public bool IsSelected(object item) => _selection.Contains<object>(item);
        
        private void SelectionChangedFromTable(object sender, CurveSetChangedEventArgs e)
        {
            SetSelection(TableSelection.Selected.Select(c => c.CurveKey), SelectionChangedFromHeatMapOrTable);
        }

        private void UpdateTableSelection()
        {
            var list = _selection;
            // ToDictionary throws if two curves in selected groups share a CurveKey.
            var curveDictionary = Grouping.CurveGroups.Where(g => g.IsSelected)
                .SelectMany(g => g.Curves).ToDictionary(c => c.CurveKey);

            // Keys whose curve is not in a selected group are dropped, so the table can show fewer
            // curves than _selection holds.
            SelectedInteractionCurves = list
                .Select(k => 
                        curveDictionary.TryGetValue(k, out var c) ? c : null)
                .Where(c => c != null)
                .ToList();

            // Unsubscribing keeps the table's own change event from calling
            // SelectionChangedFromTable and resetting _selection during this push.
            TableSelection.SelectionChanged -= SelectionChangedFromTable;
            TableSelection.SetSelected(SelectedInteractionCurves);
            TableSelection.SelectionChanged += SelectionChangedFromTable;
            
            Updater.Trigger(UpdateTriggers.HeatMapAndTableSelectionChanged);
        }

        private void UpdateHeatMapSelection()
        {
            var results = ResultProvider.GetResults();

            // Keys whose interaction is missing or whose antibodies are not on both axes give no
            // point; each point is (column position of Second, row position of First).
            var discretePoints =
                _selection.Select(sel => results.GetInteraction(sel))
                    .Where(sel => sel?.CurveKey != null)
                    .Where(sel => HeatMap.ColumnAxis.ContainsAntibody(sel.Second) &&
                                  HeatMap.RowAxis.ContainsAntibody(sel.First))
                    .Select(sel => new DiscretePoint(HeatMap.ColumnAxis.GetAntibodyPosition(sel.Second),
                        HeatMap.RowAxis.GetAntibodyPosition(sel.First)));
            
            _heatMapSelection.Clear();
            // The point query is lazy and reads only _selection and the axes, so clearing the
            // outline list first does not change its result.
            _heatMapSelection.AddRange(BinOutlineFinder.FindSelection(discretePoints, HeatMap.Width, HeatMap.Height));
            
            Updater.Trigger(UpdateTriggers.HeatMapSelectionRecalculation);
        }

        private void SelectAll()
        {
            SetSelection(Grouping.Curves.Select(c => c.CurveKey), SelectionChangedFromHeatMapOrTable);
        }

        public void ClearAndSelectInHeatMap(SelectionRectangle area)
        {
            // NoToggle replaces the selection with the rectangle's keys; any other setting toggles
            // them.
            if (HeatMap.SettingsModel.SelectionToggleSetting == EpitopeBinningHeatMapSelectionToggleSetting.NoToggle)
            {
                SetSelection(GetSelectionFromHeatMap(area), SelectionChangedFromHeatMapOrTable);
            }
            else
            {
                SelectInHeatMap(area);
            }
        }

        public void SelectInHeatMap(SelectionRectangle area)
        {
            var newSelection = GetSelectionFromHeatMap(area);
            var selection = _selection.ToHashSet();

            // If every key in the rectangle is already selected they are removed, otherwise they
            // are added. An empty rectangle counts as all selected and leaves the selection
            // unchanged.
            newSelection = newSelection.All(c => selection.Contains(c))
                ? _selection.Except(newSelection)
                : newSelection.Concat(_selection).Distinct();

            // ToList is needed because the query reads _selection, which SetSelection clears
            // before it enumerates the new keys.
            SetSelection(newSelection.ToList(), SelectionChangedFromHeatMapOrTable);
        }

        private IEnumerable<IKey> GetSelectionFromHeatMap(SelectionRectangle area)
        {
            var results = ResultProvider.GetResults();

            var inter = GetInteractions(area, results, false);
            if (HeatMap.SettingsModel.SelectionMirroringSetting == EpitopeBinningHeatMapSelectionMirroringSetting.Mirrored)
            {
                // Mirroring also takes the transposed interaction, so selecting row A, column B
                // also selects row B, column A.
                inter = inter.Concat(GetInteractions(area, results, true));
            }

            // Distinct drops the keys that both passes find, such as those on the diagonal.
            inter = inter.Distinct();
            return inter;
        }

        private IEnumerable<IKey> GetInteractions(SelectionRectangle area, EpitopeBinningResults results, bool reverse)
        {
            // Non-reverse builds the identifier as (row antibody, column antibody), matching the
            // First and Second order used in UpdateHeatMapSelection; reverse swaps them.
            return GetValidHeatMapRange(HeatMap.ColumnAxis, area.Left, area.Width)
                .SelectMany(x => GetValidHeatMapRange(HeatMap.RowAxis, area.Top, area.Height).Select(y => 
                    reverse
                        ? results.GetInteraction(new InteractionIdentifier(HeatMap.ColumnAxis.GetAntibody(x), HeatMap.RowAxis.GetAntibody(y)))
                        : results.GetInteraction(new InteractionIdentifier(HeatMap.RowAxis.GetAntibody(y), HeatMap.ColumnAxis.GetAntibody(x)))))
                .Select(inter => inter.CurveKey)
                .Where(key => key != null);
        }

        private static IEnumerable<int> GetValidHeatMapRange(IHeatMapAxis axis, int min, int size)
        {
            // Callers pass a far edge one past the last cell, so the cells end before min + size - 1.
            // Takes Math.Max(0, min) as the start and ends at the smaller of that edge and the
            // antibody count, so a rectangle that runs past either edge yields only valid positions.
            // Example: 10 antibodies, min -2, size 5 gives start 0 and count 2, so 0..1.
            return Enumerable.Range(Math.Max(0, min), Math.Max(0, Math.Min(min + size - 1, axis.AntibodyCount) - Math.Max(0, min)));
        }
        
        private void SetSelection(IEnumerable<IKey> selection, params Trigger[] triggers)
        {
            // Replaces rather than merges; callers build any union or difference beforehand.
            _selection.Clear();
            _selection.AddRange(selection);
            
            // The update triggers run before SelectionChanged is raised to listeners.
            Updater.Trigger(triggers);
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SelectAllSelfVsSelfAndClearCurrentSelection()
        {
            // Toggle delegates to the toggling version; any other setting replaces the selection
            // with the diagonal keys.
            if (HeatMap.SettingsModel.SelectionToggleSetting == EpitopeBinningHeatMapSelectionToggleSetting.Toggle)
            {
                SelectAllSelfVsSelf();
                return;
            }
            
            var selfVsSelf = GetSelfVsSelf();
            SetSelection(selfVsSelf, SelectionChangedFromHeatMapOrTable);
        }

        public void SelectAllSelfVsSelf()
        {
            var selfVsSelf = GetSelfVsSelf();
            // The current selection is read from Selected, so only keys that mapped to curves in
            // selected groups are kept when adding or removing.
            var currentSelection = Selected.Select(c => c.CurveKey).ToHashSet();
            // All diagonal keys already selected removes them, otherwise they are added. An empty
            // diagonal set leaves the selection as that mapped set.
            if (selfVsSelf.All(c => currentSelection.Contains(c)))
            {
                SetSelection(currentSelection.Except(selfVsSelf), SelectionChangedFromHeatMapOrTable);
            }
            else
            {
                SetSelection(Selected.Select(c => c.CurveKey).Concat(selfVsSelf).Distinct(), SelectionChangedFromHeatMapOrTable);
            }
        }

        private List<IKey> GetSelfVsSelf()
        {
            // Takes each antibody on either axis once and looks up its diagonal cell; antibodies
            // with no cell, interaction or key are skipped.
            return HeatMap.ColumnAxis.AxisAntibodies
                .Concat(HeatMap.RowAxis.AxisAntibodies)
                .Distinct()
                .Select(ab => HeatMap.GetCellData(new InteractionIdentifier(ab, ab))?.Interaction?.CurveKey)
                .Where(cell => cell != null)
                .ToList();
        }

        /// <summary>
        /// Static, so every instance shares one trigger; SetSelection fires it and the table and
        /// heat map dependencies listen to it.
        /// </summary>
        public static Trigger SelectionChangedFromHeatMapOrTable { get; } =
            new Trigger("Selection Changed From Heat Map Or Table");
    }
}
