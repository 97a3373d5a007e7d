/*
 * Builds the Series 1 positioning settings view model over a method-wide settings model. The
 * checkboxes bind straight to the model's values, and the commands call into the model or this
 * class. The button texts start as the exclude and lock texts. The selection's SelectionChanged
 * event is hooked last, after every member has been assigned.
 */
namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PosSettings
{
    using System.Linq;

    using Solrato.Platform20.Common.Commands;
    using Solrato.Platform20.Common.DialogService;
    using Solrato.Platform20.Common.Patterns.Values;
    using Solrato.Platform20.Common.Positioning;
    using Solrato.Platform20.Common.PropertyChangedSupport;
    using Solrato.Platform20.Common.Resources.Components.Selection;
    using Control.MethodBuilderModel.PosSettings;

    /// <summary>
    /// Constructor of the Series 1 method-wide positioning settings (missing from the shipped file;
    /// written from the members the class declares and the settings model it wraps, like Series 8's).
    /// </summary>
    public sealed partial class Series1PositioningSettingsViewModel
    {
        public Series1PositioningSettingsViewModel(IMethodWidePositioningSettingsModel model, IDialogService dialogService)
        {
            MethodWidePositioningSettingsModel = model;
            DialogService = dialogService;
            // The property module must exist before the two button-text properties are created
            // through it.
            PropertyChanger = new PropertyChangedModule(this);
            _excludeButtonText = PropertyChanger.CreateProperty(ExcludeText, nameof(ExcludeButtonText));
            _lockButtonText = PropertyChanger.CreateProperty(LockText, nameof(LockButtonText));

            FillBothPlatesCheckbox = new CheckboxChoiceViewModel("Fill both plates", model.MaximizeUsage);
            // The listener passes later changes to OnKeepSeriesTogetherChanged; the enabled state
            // of the next checkbox is read from KeepSeriesTogether only once, here.
            KeepSeriesTogetherCheckbox = new CheckboxChoiceViewModel("Keep series together", model.KeepSeriesTogether.WithListener(OnKeepSeriesTogetherChanged));
            StartSeriesInOwnRowColumnCheckbox = new CheckboxChoiceViewModel("Start series in own row or column", model.PlaceSeriesInOwnColumnOrRow)
            {
                IsEnabled = model.KeepSeriesTogether.GetValue()
            };
            // Checked only in AutoPosition mode, so any other mode shows as unchecked; unchecking
            // writes OnlyAutoPositionNewOrChangedRows back to the model.
            AutoPopulatePositioningCheckbox = new CheckboxChoiceViewModel("Auto populate positioning",
                model.PositioningMode.Transform(m => m == PositioningMode.AutoPosition,
                    v => v ? PositioningMode.AutoPosition : PositioningMode.OnlyAutoPositionNewOrChangedRows));

            ResetPositioning = new DelegateCommand(model.ResetPositioning);
            // Both commands can run only while the model's selection holds at least one item.
            ExcludePositions = new DelegateCommand(ExcludeOrIncludePositions, () => model.Selection.CurrentSelection.Any());
            LockPositions = new DelegateCommand(LockOrUnlockPositions, () => model.Selection.CurrentSelection.Any());

            model.Selection.SelectionChanged += OnSelectionChange;
        }
    }
}
