/*
 * Exposes the method-wide positioning settings: a tray-count combo box, option checkboxes, and
 * commands to reset positioning and to exclude/include or lock/unlock the model's current
 * selection. The exclude and lock buttons toggle according to whether every selected position
 * already has that state, and their captions follow the same flags. Failed model actions are shown
 * as info boxes through DialogService. Property-change subscribers are forwarded to
 * PropertyChanger.
 */
namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PosSettings
{
    using System.Collections.Generic;
    using System.ComponentModel;

    using Solrato.Platform20.Common.Commands;
    using Solrato.Platform20.Common.DialogService;
    using Solrato.Platform20.Common.Patterns.Refreshable;
    using Solrato.Platform20.Common.PropertyChangedSupport;
    using Solrato.Platform20.Common.Resources.Components.Selection;
    using Solrato.Platform20.Common.Selection;
    using Control.MethodBuilderModel.PosSettings;

    using Solrato.Platform20.Common.Positioning.Positions;

    public sealed partial class Series8PositioningSettingsViewModel : INotifyPropertyChanged, IRefreshable
    {
        /// <summary>
        /// Caption pairs: each button shows the undo wording when the whole selection already has
        /// the state.
        /// </summary>
        private const string ExcludeText = "Exclude selected positions";
        private const string LockText = "Lock selected positions";
        private const string UnlockText = "Unlock selected positions";
        private const string IncludeText = "Include selected positions";
        private readonly PropertyChangeProperty<string> _excludeButtonText;
        private readonly PropertyChangeProperty<string> _lockButtonText;

        /// <summary>
        /// Ignores its argument and rereads the model's flags. For example, if every selected
        /// position is locked, LockButtonText becomes "Unlock selected positions". Then both
        /// commands re-evaluate whether they can run.
        /// </summary>
        private void OnSelectionChanged(IEnumerable<HotelPosition> selection)
        {
            ExcludeButtonText = MethodPositioningSettingsModel.AllSelectedPositionsAreExcluded
                ? IncludeText
                : ExcludeText;

            LockButtonText = MethodPositioningSettingsModel.AllSelectedPositionsAreLocked
                ? UnlockText
                : LockText;

            ExcludePositions.RaiseCanExecuteChanged();
            LockPositions.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Subscriptions are delegated to PropertyChanger, so its notifications reach this object's
        /// listeners.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add => PropertyChanger.PropertyChanged += value;
            remove => PropertyChanger.PropertyChanged -= value;
        }

        private IMethodWidePositioningSettingsModel MethodPositioningSettingsModel { get; }
        public IDialogService DialogService { get; }

        private PropertyChangedModule PropertyChanger { get; }

        public CheckboxChoiceViewModel FillBothPlatesCheckbox { get; }

        public CheckboxChoiceViewModel KeepSeriesTogetherCheckbox { get; }

        public CheckboxChoiceViewModel AutoPopulatePositioningCheckbox { get; }

        /// <summary>
        /// Reads the model's selection handler on each access instead of caching it.
        /// </summary>
        private ISelectionHandler<HotelPosition> Selection => MethodPositioningSettingsModel.Selection;

        public DelegateCommand ResetPositioning { get; }

        public DelegateCommand ExcludePositions { get; }

        public DelegateCommand LockPositions { get; }

        public ComboBoxTextsChoiceViewModel<int> NumberOfTrays { get; }

        /// <summary>
        /// Refreshes the tray combo box and the three checkboxes, then re-evaluates the three
        /// commands.
        /// </summary>
        public void Refresh()
        {
            NumberOfTrays.Refresh();
            AutoPopulatePositioningCheckbox.Refresh();
            KeepSeriesTogetherCheckbox.Refresh();
            FillBothPlatesCheckbox.Refresh();

            ResetPositioning.RaiseCanExecuteChanged();
            ExcludePositions.RaiseCanExecuteChanged();
            LockPositions.RaiseCanExecuteChanged();
        }

        public bool ShowSeriesOptions
        {
            get { return MethodPositioningSettingsModel.MethodType == MethodType.MethodBuilder; }
        }

        public string ExcludeButtonText
        {
            get { return _excludeButtonText.Value; }
            set { _excludeButtonText.Value = value; }
        }

        public string LockButtonText
        {
            get { return _lockButtonText.Value; }
            set { _lockButtonText.Value = value; }
        }

        /// <summary>
        /// If every selected position is already excluded, they are all included; otherwise they
        /// are all excluded. A result other than Success shows the matching message.
        /// </summary>
        private void ExcludeOrIncludePositions()
        {
            if (MethodPositioningSettingsModel.AllSelectedPositionsAreExcluded)
            {
                HandleActionResult(
                    MethodPositioningSettingsModel.IncludePositions(
                        Selection.CurrentSelection),
                    "Could not include the selected positions because one or more positions are part of a locked step");
            }
            else
            {
                HandleActionResult(
                    MethodPositioningSettingsModel.ExcludePositions(
                        Selection.CurrentSelection),
                    "Could not exclude the selected positions because one or more positions are part of a locked step");
            }
        }

        /// <summary>
        /// Unlocks when every selected position is locked, and otherwise locks the selection. Only
        /// the unlock result goes through HandleActionResult.
        /// </summary>
        private void LockOrUnlockPositions()
        {
            if (MethodPositioningSettingsModel.AllSelectedPositionsAreLocked)
            {
                HandleActionResult(
                    MethodPositioningSettingsModel.UnlockPositions(
                        Selection.CurrentSelection),
                    "Could not unlock the selected positions because one or more positions are part of a locked step");
            }
            else
            {
                MethodPositioningSettingsModel.LockPositions(
                    Selection.CurrentSelection);
            }
        }

        /// <summary>
        /// Any result other than Success shows the given text in an info box. Success shows
        /// nothing.
        /// </summary>
        private void HandleActionResult(PositioningActionResult result, string message)
        {
            if (result == PositioningActionResult.Success)
            {
                return;
            }

            DialogService.ShowMessageBoxInfo(message);
        }
    }
}
