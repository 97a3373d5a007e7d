/*
 * Exposes the method-wide positioning settings: a Row/Column direction radio pair, option
 * checkboxes, and commands that reset positioning and exclude/include or lock/unlock the positions
 * currently selected in the model. The exclude and lock actions toggle. Both the captions and the
 * action taken depend on whether every selected position already has that state, read from the
 * model's AllSelected flags. Failed model actions are reported as info boxes through
 * DialogService. Property-change subscribers are forwarded to PropertyChanger, which also raises
 * the radio pair's notifications.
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
    using Control.MethodBuilderModel.PosSettings;

    using Solrato.Platform20.Common.Positioning;
    using Solrato.Platform20.Common.Positioning.Positions;

    public sealed partial class Series1PositioningSettingsViewModel : INotifyPropertyChanged, IRefreshable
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
        /// Ignores the passed selection and rereads the model's flags. For example, if every
        /// selected position is excluded but not all are locked, the captions become "Include…" and
        /// "Lock…". Then both commands' can-execute state is re-evaluated.
        /// </summary>
        private void OnSelectionChange(IEnumerable<HotelPosition> selection)
        {
            ExcludeButtonText = MethodWidePositioningSettingsModel.AllSelectedPositionsAreExcluded
                ? IncludeText
                : ExcludeText;

            LockButtonText = MethodWidePositioningSettingsModel.AllSelectedPositionsAreLocked
                ? UnlockText
                : LockText;

            ExcludePositions.RaiseCanExecuteChanged();
            LockPositions.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Subscriptions go straight to PropertyChanger, so every notification it raises reaches
        /// this object's listeners.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add => PropertyChanger.PropertyChanged += value;
            remove => PropertyChanger.PropertyChanged -= value;
        }

        /// <summary>
        /// Reads true only for Row. Setting true stores Row, and setting false stores Column.
        /// </summary>
        public bool IsHorizontalPositioningSelected
        {
            get { return MethodWidePositioningSettingsModel.VialRowDirection.GetValue() == PositioningVialRowDirection.Row; }
            set { SetVialRowDirection(!value); }
        }

        /// <summary>
        /// Reads true only for Column. Setting true stores Column, and setting false stores Row.
        /// </summary>
        public bool IsVerticalPositioningSelected
        {
            get { return MethodWidePositioningSettingsModel.VialRowDirection.GetValue() == PositioningVialRowDirection.Column; }
            set { SetVialRowDirection(value); }
        }

        private IMethodWidePositioningSettingsModel MethodWidePositioningSettingsModel { get; }

        public IDialogService DialogService { get; }

        private PropertyChangedModule PropertyChanger { get; }

        public CheckboxChoiceViewModel FillBothPlatesCheckbox { get; }

        public CheckboxChoiceViewModel KeepSeriesTogetherCheckbox { get; }

        public CheckboxChoiceViewModel StartSeriesInOwnRowColumnCheckbox { get; }

        public CheckboxChoiceViewModel AutoPopulatePositioningCheckbox { get; }

        public DelegateCommand ResetPositioning { get; }

        public DelegateCommand ExcludePositions { get; }

        public DelegateCommand LockPositions { get; }

        public bool ShowSeriesOptions
        {
            get { return MethodWidePositioningSettingsModel.MethodType == MethodType.MethodBuilder; }
        }

        /// <summary>
        /// The fill-both-plates option appears only when the model allows more than one tray.
        /// </summary>
        public bool ShowFillBothPlatesCheckbox
        {
            get { return MethodWidePositioningSettingsModel.MaxNumberOfTrays > 1; }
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
            if (MethodWidePositioningSettingsModel.AllSelectedPositionsAreExcluded)
            {
                HandleActionResult(
                    MethodWidePositioningSettingsModel.IncludePositions(
                        MethodWidePositioningSettingsModel.Selection.CurrentSelection),
                    "Could not include the selected positions because one or more positions are part of a locked step");
            }
            else
            {
                HandleActionResult(
                    MethodWidePositioningSettingsModel.ExcludePositions(
                        MethodWidePositioningSettingsModel.Selection.CurrentSelection),
                    "Could not exclude the selected positions because one or more positions are part of a locked step");
            }
        }

        /// <summary>
        /// Unlocks when every selected position is locked, and otherwise locks the whole selection.
        /// Only the unlock result goes through HandleActionResult.
        /// </summary>
        private void LockOrUnlockPositions()
        {
            if (MethodWidePositioningSettingsModel.AllSelectedPositionsAreLocked)
            {
                HandleActionResult(
                    MethodWidePositioningSettingsModel.UnlockPositions(
                        MethodWidePositioningSettingsModel.Selection.CurrentSelection),
                    "Could not unlock the selected positions because one or more positions are part of a locked step");
            }
            else
            {
                MethodWidePositioningSettingsModel.LockPositions(
                    MethodWidePositioningSettingsModel.Selection.CurrentSelection);
            }
        }

        /// <summary>
        /// Writes Column for true and Row for false. Both radio properties are then raised, because
        /// both are computed from this one value and either would otherwise show a stale state.
        /// </summary>
        private void SetVialRowDirection(bool isVertical)
        {
            if (isVertical)
            {
                MethodWidePositioningSettingsModel.VialRowDirection.SetValue(PositioningVialRowDirection.Column);
            }
            else
            {
                MethodWidePositioningSettingsModel.VialRowDirection.SetValue(PositioningVialRowDirection.Row);
            }

            PropertyChanger.RaisePropertyChanged(nameof(IsVerticalPositioningSelected));
            PropertyChanger.RaisePropertyChanged(nameof(IsHorizontalPositioningSelected));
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

        /// <summary>
        /// Rereads each checkbox and re-evaluates the three commands. The direction radios and
        /// button captions are not re-raised here.
        /// </summary>
        public void Refresh()
        {
            FillBothPlatesCheckbox.Refresh();
            KeepSeriesTogetherCheckbox.Refresh();
            StartSeriesInOwnRowColumnCheckbox.Refresh();
            AutoPopulatePositioningCheckbox.Refresh();

            ResetPositioning.RaiseCanExecuteChanged();
            ExcludePositions.RaiseCanExecuteChanged();
            LockPositions.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Unchecking disables the own row/column checkbox and also forces its stored setting to
        /// false, so it cannot stay on while series are not kept together. Checking only re-enables
        /// the checkbox and keeps the stored value.
        /// </summary>
        private void OnKeepSeriesTogetherChanged(bool isChecked)
        {
            StartSeriesInOwnRowColumnCheckbox.IsEnabled = isChecked;

            if (!isChecked)
            {
                MethodWidePositioningSettingsModel.PlaceSeriesInOwnColumnOrRow.SetValue(false);
            }
        }
    }
}
