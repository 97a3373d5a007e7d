/*
 * Drives the rankings grid. The rows are the settings' groups, and the columns are a group-name
 * column followed by one column per ranking. Cells are built on demand through RowColumnMapping.
 * CreateBoundaries builds a RankingLevelViewModel for each group and ranking pair with this
 * instance as its callback. Each callback refreshes the grid cells and is then passed on to the
 * outer callback. The selected row and the group selector follow each other in both directions.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking.GroupBoundaries;
namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking
{
    public sealed class RankingsViewModel: PropertyChangedNotifier, IBoundariesViewModel, ICutOffCallback
    {
        private readonly BoundariesSettings _model;
        private readonly IGroupSelector _groupSelector;
        /// <summary>
        /// This field is not readonly because CreateBoundaries replaces it with the callback it is
        /// given.
        /// </summary>
        private ICutOffCallback _cutOffCallback;
        private readonly IGxPFeature _gxPFeature;

        public ObservableCollection<CurveGroupModel> Rows { get; } = new ObservableCollection<CurveGroupModel>();

        public ObservableCollection<IRankingTableColumn> Columns { get; } = new ObservableCollection<IRankingTableColumn>();

        private CurveGroupModel _selectedRow;

        public CurveGroupModel SelectedRow
        {
            get { return _selectedRow; }
            set
            {
                // The equality check stops a repeated assignment from re-requesting the selection
                // or raising the change again.
                if (Equals(_selectedRow, value))
                    return;

                _selectedRow = value;
                // Setting the row to null leaves the group selector as it is; only a non-null row
                // requests a selection.
                if (value != null)
                    _groupSelector.RequestSelection(value);

                RaisePropertyChanged(() => SelectedRow);
            }
        }

        public DynamicDataGridMappedValueHandler RowColumnMapping { get; }

        /// <summary>
        /// Maps each group to its ranking cells. CreateBoundaries rebuilds it wholesale, and cell
        /// creation, ActiveBoundaries and RecalculationNeeded read it.
        /// </summary>
        private Dictionary<CurveGroupModel, List<RankingLevelViewModel>> _boundaries = new Dictionary<CurveGroupModel, List<RankingLevelViewModel>>();

        public ICommand EditRankingsCommand { get;}

        public RankingsViewModel(BoundariesSettings model, ICommand editCommand, IGroupSelector groupSelector, ICutOffCallback cutOffCallback, IGxPFeature gxPFeature)
        {
            _model = model;
            EditRankingsCommand = editCommand;
            _groupSelector = groupSelector;
            _gxPFeature = gxPFeature;
            RowColumnMapping = new DynamicDataGridMappedValueHandler(CreateCellValue);

            CreateBoundaries(cutOffCallback);
        }

        public void GroupSelectionChanged()
        {
            var selection = _groupSelector.SelectedItems().ToList();
            // A row is selected only when exactly one group is selected and that group has
            // boundaries. Two selected groups, or a group without boundaries, clear the row.
            if (selection.Count == 1 && _boundaries.ContainsKey(selection.First()))
                SelectedRow = selection.First();
            else
                SelectedRow = null;
        }

        public void CreateBoundaries(ICutOffCallback cutOffCallback)
        {
            _cutOffCallback = cutOffCallback;
            // Each level gets this instance as its callback rather than the caller's, so its
            // notifications pass through the grid refresh in the ICutOffCallback members below.
            _boundaries = _model.Groups.ToDictionary(g => g, g => _model.Rankings(g)
                                                                        .Select(pair => new RankingLevelViewModel(pair.Key, pair.Value, this, g.GroupKey, _gxPFeature))
                                                                        .ToList());

            Rows.Clear();
            Columns.Clear();

            Columns.Add(new RankingGroupColumn());
            RowColumnMapping.RemoveAll();
            _model.Groups.ForEach(g => Rows.Add(g));
            _model.Rankings().ToList().ForEach(r => Columns.Add(new RankingColumn(r)));
        }

        /// <summary>
        /// Returns a StaticCell holding the group key for the group column and the matching level
        /// for a ranking column. It returns null for any other row or column type, and Find also
        /// gives null when the group has no level for that ranking.
        /// </summary>
        private IDynamicDataGridCellViewModel CreateCellValue(object column, object row)
        {
            if (!(row is CurveGroupModel group))
                return null;
            if (column is RankingGroupColumn)
                return new StaticCell(group.GroupKey);
            if (!(column is RankingColumn rankingColumn))
                return null;

            // The indexer throws if the row's group is not a key of the boundaries dictionary.
            return _boundaries[group].Find(r => r.Ranking == rankingColumn.Ranking);
        }

        /// <summary>
        /// Groups without boundaries are skipped rather than throwing, and the levels come out
        /// group by group in input order.
        /// </summary>
        public List<IBoundaryViewModel> ActiveBoundaries(IEnumerable<CurveGroupModel> groups) => groups.Where(g => _boundaries.ContainsKey(g)).SelectMany(g => _boundaries[g]).Cast<IBoundaryViewModel>().ToList();

        void ICutOffCallback.BoundaryUpdated()
        {
            // Only DefaultDataGridCellViewModel cells get OnValueChanged; ToList takes a snapshot
            // of them before any are notified.
            RowColumnMapping.Cells().OfType<DefaultDataGridCellViewModel>().ToList().ForEach(c => c.OnValueChanged());

            _cutOffCallback.BoundaryUpdated();
        }

        void ICutOffCallback.BoundaryChanged()
        {
            RowColumnMapping.Cells().OfType<DefaultDataGridCellViewModel>().ToList().ForEach(c => c.OnValueChanged());

            _cutOffCallback.BoundaryChanged();
        }

        void ICutOffCallback.BoundaryChangedFromReferenceLine(BoundaryColumnType type)
        {
            RowColumnMapping.Cells().OfType<DefaultDataGridCellViewModel>().ToList().ForEach(c => c.OnValueChanged());

            // Passes on CutOff whatever type was received.
            _cutOffCallback.BoundaryChangedFromReferenceLine(BoundaryColumnType.CutOff);
        }

        void ICutOffCallback.UpdateAfterRefLineResponseChanged()
        {
            _cutOffCallback.UpdateAfterRefLineResponseChanged();
        }

        void ICutOffCallback.BindingLevelUpdated(BoundaryColumnType type)
        {
            _cutOffCallback.BindingLevelUpdated(type);
        }

        public void Dispose()
        {
        }

        public void RecalculationNeeded()
        {
            // Calls Recalculate on every level of every group, so each one re-raises Response and
            // IsActive.
            _boundaries.Values.SelectMany(d => d).ToList().ForEach(b => b.Recalculate());
        }
    }

    /// <summary>
    /// Column for one ranking, exposing its name and value; CreateCellValue matches cells to it
    /// through its Ranking field.
    /// </summary>
    internal class RankingColumn: IRankingTableColumn
    {
        public readonly Ranking Ranking;

        internal RankingColumn(Ranking ranking)
        {
            Ranking = ranking;
        }

        public string Name => Ranking.Name;

        public int Value => Ranking.Value;
    }

    /// <summary>
    /// Leading column whose cells show each group's key.
    /// </summary>
    internal class RankingGroupColumn: IRankingTableColumn
    {
        public string Name => "Group";
    }

    /// <summary>
    /// Read-only grid cell showing a fixed string: it refuses paste, cannot take focus and never
    /// has errors.
    /// </summary>
    internal class StaticCell: IDynamicDataGridCellViewModel
    {
        public string Value { get; }

        public object CopyToClipboardValue => Value;

        public bool AcceptsClipboardPaste => false;

        public bool IsFocusable => false;

        public bool HasErrors => false;

        public string AutomationId { get; } = DynamicDataGridCellAutomationIdFactory.Create();

        internal StaticCell(string value)
        {
            Value = value;
        }

        public void ClipboardPaste(string value)
        { }

        public void Created()
        { }
    }
}
