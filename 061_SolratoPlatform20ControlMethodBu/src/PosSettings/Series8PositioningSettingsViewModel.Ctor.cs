/*
 * Builds the Series 8 positioning settings view model the same way as Series 1, with two
 * differences. It has no keep-together listener and no own-row checkbox, and it adds a tray-count
 * combo box bound to DefinedNumberOfTrays. The combo box offers Auto (0) and then 1 to
 * MaxNumberOfTrays. A maximum of 3 gives Auto, 1, 2, 3, and a maximum of 0 gives only Auto.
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
    /// Constructor of the Series 8 method-wide positioning settings (missing from the shipped file;
    /// written from the members the class declares and the settings model it wraps).
    /// </summary>
    public sealed partial class Series8PositioningSettingsViewModel
    {
        public Series8PositioningSettingsViewModel(IMethodWidePositioningSettingsModel model, IDialogService dialogService)
        {
            MethodPositioningSettingsModel = model;
            DialogService = dialogService;
            // Created first because the button-text properties below are made through it; they
            // start as the exclude and lock texts.
            PropertyChanger = new PropertyChangedModule(this);
            _excludeButtonText = PropertyChanger.CreateProperty(ExcludeText, nameof(ExcludeButtonText));
            _lockButtonText = PropertyChanger.CreateProperty(LockText, nameof(LockButtonText));

            FillBothPlatesCheckbox = new CheckboxChoiceViewModel("Fill both plates", model.MaximizeUsage);
            KeepSeriesTogetherCheckbox = new CheckboxChoiceViewModel("Keep series together", model.KeepSeriesTogether);
            // Reads as checked only in AutoPosition mode; clearing it sets
            // OnlyAutoPositionNewOrChangedRows.
            AutoPopulatePositioningCheckbox = new CheckboxChoiceViewModel("Auto populate positioning",
                model.PositioningMode.Transform(m => m == PositioningMode.AutoPosition,
                    v => v ? PositioningMode.AutoPosition : PositioningMode.OnlyAutoPositionNewOrChangedRows));

            // 0 trays means auto-populate (see PositioningHandler), then one option per tray.
            NumberOfTrays = new ComboBoxTextsChoiceViewModel<int>(
                new[] { new TextOption<int>(0, "Auto") }.Concat(Enumerable.Range(1, model.MaxNumberOfTrays)
                    .Select(i => new TextOption<int>(i, i.ToString()))),
                model.DefinedNumberOfTrays);

            ResetPositioning = new DelegateCommand(model.ResetPositioning);
            // Enabled only while Selection holds something; the SelectionChanged hook below is
            // added last, after all members are assigned.
            ExcludePositions = new DelegateCommand(ExcludeOrIncludePositions, () => Selection.CurrentSelection.Any());
            LockPositions = new DelegateCommand(LockOrUnlockPositions, () => Selection.CurrentSelection.Any());

            Selection.SelectionChanged += OnSelectionChanged;
        }
    }
}
