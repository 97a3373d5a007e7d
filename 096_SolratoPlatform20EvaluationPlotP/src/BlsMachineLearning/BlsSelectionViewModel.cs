/*
 * Drives one three-state toggle over the selected curves for a single selection provider, such as
 * a classification or an annotation shape. The state is derived on every read: true when all
 * selected non-control curves carry the marker, null when only some do, and false when none do or
 * nothing is selected. Writing pushes the state to the provider for the non-control keys, raises a
 * change notification and calls the change callback. The owner has to call CurveSelectionChanged
 * after the selection changes.
 */
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.BlsMachineLearning
{
    public class BlsSelectionViewModel : PropertyChangedNotifier
    {
        private readonly IBlsSelectionProvider _blsSelectionProvider;
        private readonly ISelectedCurvesProvider _selectedCurvesProvider;
        private readonly IBlsChangedCallback _blsChangedCallback;

        public string DisplayName => _blsSelectionProvider.DisplayName;

        public bool? IsAppliedToCurrentSelection
        {
            get => CurrentState();
            // A write while the state is mixed always sets the marker. If only some curves carry
            // it, the stored value becomes true whatever was written, so the marker is added to
            // all curves rather than cleared.
            set => UpdateState(!CurrentState().HasValue ? true : value);
        }

        public void ClassificationUpdated() => RaisePropertyChanged(() => IsAppliedToCurrentSelection);

        public bool IsEnabled => IsAnyCurvesSelected && !IsControl;

        public string Tooltip
        {
            get
            {
                // With nothing selected, IsControl would also return true, so the order of these
                // checks decides which message shows. An empty selection gives the first text, and
                // a selection of only control curves gives the second.
                if (!IsAnyCurvesSelected)
                {
                    return "No curve selected";
                }

                if (IsControl)
                {
                    return "Controls can't be classified or predicted";
                }

                return string.Empty;
            }
        }

        public BlsSelectionViewModel(IBlsSelectionProvider blsSelectionProvider, ISelectedCurvesProvider selectedCurvesProvider, IBlsChangedCallback blsChangedCallback)
        {
            _blsSelectionProvider = blsSelectionProvider;
            _selectedCurvesProvider = selectedCurvesProvider;
            _blsChangedCallback = blsChangedCallback;
        }

        private bool IsAnyCurvesSelected => SelectedNonControlKeys.Any();

        /// <summary>
        /// Returns true when every selected curve is a control, and also when nothing is selected,
        /// because the loop then never runs.
        /// </summary>
        private bool IsControl
        {
            get
            {
                foreach (var c in _selectedCurvesProvider.Selected)
                {
                    if (!BlsMachineLearningModel.IsControlCurve(c))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void UpdateState(bool? state)
        {
            // A null state changes nothing and raises no notification.
            if (state.HasValue)
            {
                _blsSelectionProvider.SetState(state.Value, SelectedNonControlKeys.ToList());
                RaisePropertyChanged(() => IsAppliedToCurrentSelection);
                _blsChangedCallback?.UpdateAfterClassificationsOrAnnotationChange();
            }
        }

        private bool? CurrentState()
        {
            if (!IsAnyCurvesSelected)
            {
                return false;
            }

            // All is checked before some, so a selection where every curve carries the marker
            // reads as true rather than mixed.
            if (AllHaveMarker)
            {
                return true;
            }

            if (SomeHaveMarker)
            {
                return null;
            }

            return false;
        }

        /// <summary>
        /// Recomputed from the current selection on each access, with control curves excluded.
        /// </summary>
        private System.Collections.Generic.IReadOnlyList<IKey> SelectedNonControlKeys => _selectedCurvesProvider.Selected
            .Where(c => !BlsMachineLearningModel.IsControlCurve(c))
            .Select(c => c.CurveKey)
            .ToList();

        public bool AllHaveMarker => _blsSelectionProvider.AllHaveMarker(SelectedNonControlKeys);

        private bool SomeHaveMarker => _blsSelectionProvider.SomeHaveMarker(SelectedNonControlKeys);
      
        public void CurveSelectionChanged()
        {
            RaisePropertyChanged(() => IsEnabled);
            RaisePropertyChanged(() => Tooltip);
            RaisePropertyChanged(() => IsAppliedToCurrentSelection);
        }
    }
}
