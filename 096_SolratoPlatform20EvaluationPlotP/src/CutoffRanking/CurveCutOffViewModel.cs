/*
 * Keeps one cutoff view model per curve group and keeps the selected cutoff in step with the group
 * selector. At construction, and on any later CreateBoundaries call, the factory runs once per
 * group to fill a group-to-cutoff dictionary and the Boundaries list. The first cutoff is then
 * selected and the callback is told the boundaries changed. Selecting a cutoff asks the selector
 * to select its group, and GroupSelectionChanged maps a single selected group back to its cutoff.
 * Lock state is read from the selected cutoff.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking
{
    public class CurveCutOffViewModel<T> : PropertyChangedNotifier, IBoundariesViewModel, IDisposable where T : CutOffBase
    {
        private readonly Func<CurveGroupModel, T> _createCutOff;
        private readonly IGroupSelector _groupSelector;
        private readonly ICutOffCallback _cutOffCallback;

        public ObservableCollection<T> Boundaries { get; private set; }
        private Dictionary<CurveGroupModel, T> _boundaries;

        private T _selectedBoundary;
        public T SelectedBoundary
        {
            get
            {
                return _selectedBoundary;
            }
            set
            {
                if (_selectedBoundary == value)
                {
                    return;
                }

                _selectedBoundary = value;

                // Null, or a cutoff not in the current dictionary, only raises the change and
                // requests no group selection.
                if (_boundaries.ContainsValue(value))
                {
                    _groupSelector.RequestSelection(_boundaries.SingleOrDefault(e => e.Value == value).Key);
                }

                RaisePropertyChanged(() => SelectedBoundary);
            }
        }

        public CurveCutOffViewModel(Func<CurveGroupModel, T> createCutOff,
            IGroupSelector groupSelector, ICutOffCallback cutOffCallback)
        {
            _createCutOff = createCutOff;
            _groupSelector = groupSelector;
            _cutOffCallback = cutOffCallback;
            // Runs last because CreateBoundaries reads the factory, selector and callback fields.
            CreateBoundaries(cutOffCallback);
        }

        public bool IsLocked
        {
            get
            {
                // Reports unlocked when nothing is selected, which happens when zero or several
                // groups are selected.
                return _selectedBoundary != null && _selectedBoundary.IsLocked;
            }
        }

        public bool IsLockable
        {
            get { return _selectedBoundary != null && _selectedBoundary.IsLockable; }
        }

        /// <summary>
        /// Exactly one selected group that has a cutoff selects that cutoff; zero groups, several
        /// groups or an unknown group clear the selection.
        /// </summary>
        public void GroupSelectionChanged()
        {
            var selectedGroups = _groupSelector.SelectedItems().ToList();

            if (selectedGroups.Count == 1 && _boundaries.ContainsKey(selectedGroups.First()))
            {
                SelectedBoundary = _boundaries[selectedGroups.First()];
            }
            else
            {
                SelectedBoundary = null;
            }
        }

        public void CreateBoundaries(ICutOffCallback cutOffCallback)
        {
            // Replaces any previous set of cutoffs; ToDictionary throws if the selector lists the
            // same group twice.
            _boundaries = _groupSelector.Groups.ToDictionary(g => g, _createCutOff);

            Boundaries = new ObservableCollection<T>(_boundaries.Values);
            // Null when there are no groups.
            SelectedBoundary = Boundaries.FirstOrDefault();
            _cutOffCallback.BoundaryChanged();
        }

        public List<IBoundaryViewModel> ActiveBoundaries(IEnumerable<CurveGroupModel> groups)
        {
            // Keeps the input order, skips groups without a cutoff and repeats a cutoff if its
            // group is repeated.
            return groups.Where(g => _boundaries.ContainsKey(g)).Select(g => _boundaries[g]).Cast<IBoundaryViewModel>().ToList();
        }

        public void RecalculationNeeded()
        {
            // The values are copied to a list before Recalculate is called on each.
            _boundaries.Values.ToList().ForEach(b => b.Recalculate());
        }

        private bool _disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
        }
    }
}
