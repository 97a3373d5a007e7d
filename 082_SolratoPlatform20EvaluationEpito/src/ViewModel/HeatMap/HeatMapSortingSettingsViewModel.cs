/*
 * Backs the "Sorting" settings panel entry. The sorting and filtering selections read and write
 * the shared heat map settings model directly, and their texts come from the sort and filter
 * display name helpers. The lock state is taken from the GxP feature. No change notifications are
 * raised here.
 */
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Filtering;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Sorting;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Selection;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.HeatMap
{
    public class HeatMapSortingSettingsViewModel : ExpandableSettingItemViewModelBase
    {
        private readonly HeatMapSettingsModel _model;
        private readonly IGxPFeature _gxpFeature;
        public bool IsLocked => _gxpFeature.IsLocked;
        public bool IsLockable => _gxpFeature.IsLockable;

        /// <summary>
        /// Text for the no-sorting option, shown as sorting by cycle.
        /// </summary>
        public string SortingByCycleText => HeatMapSortingTypes.DisplayName(HeatMapSortingType.None);
        public string SortingByBinText => HeatMapSortingTypes.DisplayName(HeatMapSortingType.GroupByBin);

        public HeatMapSortingType HeatMapSortingTypeSelection
        {
            get => _model.SortingSetting;
            set => _model.SortingSetting = value;
        }
        public string FilteringNoneText => HeatMapFilterTypes.DisplayName(HeatMapFilterType.None);
        /// <summary>
        /// Text for the filter that removes empty rows and columns.
        /// </summary>
        public string FilteringRemoveEmptyText => HeatMapFilterTypes.DisplayName(HeatMapFilterType.RemoveEmptyRowsAndColumns);
        public HeatMapFilterType HeatMapFilterTypeSelection
        {
            get => _model.FilteringSetting;
            set => _model.FilteringSetting = value;
        }

        public HeatMapSortingSettingsViewModel(HeatMapSettingsModel model, IGxPFeature gxpFeature) : base("Sorting")
        {
            _model = model;
            _gxpFeature = gxpFeature;
        }
    }
}
