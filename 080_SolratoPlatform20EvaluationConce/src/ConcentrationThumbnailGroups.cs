/*
 * Keeps the concentration thumbnails shown for the model's thumbnail groups, and stores their
 * selection in the model's GroupSelection rather than in the view models. GroupsChangedInModel
 * rebuilds one view model per model group and replaces the list. It then restores the previous
 * selection by group key, or selects the first group if no key matches. Last, it rescales both
 * axes over the new set. Log-scale changes, content refreshes and single-axis rescales then work
 * on that same list until the next rebuild.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    internal class ConcentrationThumbnailGroups : ThumbnailGroupsWithSelection
    {
        private readonly ConcentrationModel _model;
        private readonly ConcentrationColorMap _colorMap;
        private readonly ConcentrationThumbnailScaler _scaler;

        /// <summary>
        /// Starts empty so that Groups and ConcentrationGroups can be used before the first
        /// rebuild.
        /// </summary>
        private List<IThumbnailViewModel> _groups = new List<IThumbnailViewModel>();

        public override List<IThumbnailViewModel> Groups
        {
            get { return _groups; }
            set { _groups = value; }
        }

        /// <summary>
        /// The cast is lazy and runs again on each enumeration, so it reflects the current list.
        /// Any element that is not a ConcentrationThumbnailViewModel throws when it is reached.
        /// </summary>
        public IEnumerable<ConcentrationThumbnailViewModel> ConcentrationGroups => _groups.Cast<ConcentrationThumbnailViewModel>();

        public bool IsExportOnlySelected => _model.ThumbnailSettingsModel.ExportOnlySelected;

        public ConcentrationThumbnailGroups(
            ConcentrationModel model, ConcentrationColorMap colorMap,
            IThumbnailSelectionCallback thumbnailsManagerCallback)
            : base(model.ThumbnailSettingsModel, thumbnailsManagerCallback)
        {
            _model = model;
            _colorMap = colorMap;
            _scaler = new ConcentrationThumbnailScaler(_model.ThumbnailSettingsModel);
        }

        public void GroupsChangedInModel()
        {
            // Both log-scale flags are read once and passed to every new view model.
            var isCalibrationLogarithmic = _model.CalibrationChart.Settings.XAxisScale.IsLogarithmic;
            var isSampleLogarithmic = _model.SampleChart.Settings.XAxisScale.IsLogarithmic;
            var curveTooltip = ConcentrationTooltip.Create(_model.CurveTooltipInjectionDataProvider);
            // The list is materialised so that selection and rescaling act on the same instances
            // that are stored in the list.
            var thumbnailViewModels = _model.ThumbnailGroups.Select(
                g =>
                    new ConcentrationThumbnailViewModel(
                        g,
                        this,
                        _colorMap,
                        _model.GuiState,
                        isCalibrationLogarithmic,
                        isSampleLogarithmic,
                        curveTooltip,
                        _model,
                        _model)).ToList();
            // The previous view models are dropped, and only the new list is used from here on.
            _groups = thumbnailViewModels.ToList<IThumbnailViewModel>();
            UpdateSelectionForNewGroups(thumbnailViewModels);
            _scaler.RescaleBothAxes(ConcentrationGroups.ToList());
        }

        private void UpdateSelectionForNewGroups(IEnumerable<ConcentrationThumbnailViewModel> thumbnailViewModels)
        {
            // The keys are read before DeselectAll, so the new groups are matched against the
            // earlier selection.
            var previouslySelectedGroupKeys = _model.GroupSelection.SelectedGroupKeys;
            _model.GroupSelection.DeselectAll();

            // Matching is by key. If A and C were selected and the new groups are A and B, only A
            // is selected. If nothing matches, the first group is selected instead.
            var newSelectedGroups = thumbnailViewModels.Where(vm => previouslySelectedGroupKeys.Contains(vm.Group.GroupKey)).ToList<IThumbnailViewModel>();
            if (newSelectedGroups.Any())
            {
                SetSelected(newSelectedGroups);
                // The first match, in new group order, is recorded as the last item whose
                // selection changed.
                SetLastSelectionChangedItem(newSelectedGroups.First());
            }
            else
            {
                SelectFirstGroupIfAny();
            }
        }

        public void UpdateLogScale(bool isCalibrationLogarithmic, bool isSampleLogarithmic)
        {
            // The first pass sets the scale flags on every thumbnail. The second pass then zooms
            // each one out to show its maximum.
            foreach (var thumbnailViewModel in ConcentrationGroups)
            {
                thumbnailViewModel.Calibration.XAxis.IsLogarithmic = isCalibrationLogarithmic;
                thumbnailViewModel.Samples.XAxis.IsLogarithmic = isSampleLogarithmic;
            }
            foreach (var thumbnailViewModel in ConcentrationGroups)
            {
                thumbnailViewModel.Calibration.Zooming.ZoomOutToShowMax();
                thumbnailViewModel.Samples.Zooming.ZoomOutToShowMax();
            }
        }

        public void UpdateThumbnailContents()
        {
            // OfType skips elements of any other type, where ConcentrationGroups would throw on
            // them.
            foreach (var thumbnailImageViewModel in Groups.OfType<ConcentrationThumbnailViewModel>())
            {
                thumbnailImageViewModel.UpdateContent();
            }
            _scaler.RescaleBothAxes(ConcentrationGroups.ToList());
        }

        /// <summary>
        /// Returns false and changes nothing when the item is already in the requested state.
        /// Otherwise it adds the group to, or removes it from, the model selection, notifies the
        /// view model, and returns true.
        /// </summary>
        protected override bool SetSelection(IThumbnailViewModel viewModel, bool value)
        {
            if (IsSelected(viewModel) == value)
            {
                return false;
            }
            var concentrationViewModel = (ConcentrationThumbnailViewModel)viewModel;
            var group = concentrationViewModel.Group;
            if (!value)
            {
                _model.GroupSelection.Remove(group);
            }
            else
            {
                _model.GroupSelection.Add(group);
            }
            concentrationViewModel.SelectionUpdated();
            return true;
        }

        public override bool IsSelected(IThumbnailViewModel viewModel)
        {
            var concentrationViewModel = (ConcentrationThumbnailViewModel)viewModel;
            // Selection state is read from the model, so it survives rebuilding the view models.
            return _model.GroupSelection.IsSelected(concentrationViewModel.Group);
        }

        /// <summary>
        /// Rescales one axis only, across all current thumbnails.
        /// </summary>
        public void RescaleX()
        {
            _scaler.RescaleX(ConcentrationGroups.ToList());
        }
        public void RescaleY()
        {
            _scaler.RescaleY(ConcentrationGroups.ToList());
        }
    }
}
