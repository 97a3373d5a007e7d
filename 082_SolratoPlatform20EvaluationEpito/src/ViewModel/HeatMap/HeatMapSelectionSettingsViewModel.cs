/*
 * Backs the "Selection" entry of the settings panel. Two booleans read and write the mirroring and
 * toggle enums on the shared heat map settings model, so the model stays the only store. A command
 * selects every heat map cell. A small generic type pairs a display name with an item.
 */
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Selection;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Selection;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.HeatMap
{
    public class HeatMapSelectionSettingsViewModel : ExpandableSettingItemViewModelBase
    {
        private readonly HeatMapSettingsModel _settingsModel;
        private readonly IHeatMapSelection _selection;

        public HeatMapSelectionSettingsViewModel(HeatMapSettingsModel settingsModel, IHeatMapSelection selection) : base("Selection")
        {
            _settingsModel = settingsModel;
            _selection = selection;
            SelectAllCommand = new DelegateCommand(SelectAll);
        }

        /// <summary>
        /// True only for Mirrored; writing false stores NoMirroring.
        /// </summary>
        public bool MirrorSelection
        {
            get
            {
                return _settingsModel.SelectionMirroringSetting == EpitopeBinningHeatMapSelectionMirroringSetting.Mirrored;
            }
            set
            {
                _settingsModel.SelectionMirroringSetting = value ? EpitopeBinningHeatMapSelectionMirroringSetting.Mirrored : EpitopeBinningHeatMapSelectionMirroringSetting.NoMirroring;
            }
        }

        /// <summary>
        /// True only for Toggle; writing false stores NoToggle.
        /// </summary>
        public bool ToggleSelection
        {
            get
            {
                return _settingsModel.SelectionToggleSetting == EpitopeBinningHeatMapSelectionToggleSetting.Toggle;
            }
            set
            {
                _settingsModel.SelectionToggleSetting = value ? EpitopeBinningHeatMapSelectionToggleSetting.Toggle : EpitopeBinningHeatMapSelectionToggleSetting.NoToggle;
            }
        }

        public System.Windows.Input.ICommand SelectAllCommand { get; }

        /// <summary>
        /// Asks for a selection from 0,0 with int.MaxValue extents, so the request does not depend
        /// on how many rows or columns the heat map currently has.
        /// </summary>
        private void SelectAll()
        {
            _selection.SelectInHeatMap(new SelectionRectangle(0, 0, int.MaxValue, int.MaxValue));
        }
    }

    /// <summary>
    /// Immutable pair of a display text and the value it stands for.
    /// </summary>
    public class SelectionChoice<T>
    {
        public SelectionChoice(string display, T item)
        {
            DisplayName = display;
            Item = item;
        }

        public string DisplayName { get; }
        public T Item { get; }
    }
}
