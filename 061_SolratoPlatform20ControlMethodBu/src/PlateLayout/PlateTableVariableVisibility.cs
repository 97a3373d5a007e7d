/*
 * Wraps one custom variable setting as a checkbox item for the plate layout. Setting IsVisible
 * writes UseVariable on the shared setting, raises the change and then asks the layout view model
 * to refresh the variables shown in the tables.
 */
namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PlateLayout
{
    public class PlateTableVariableVisibility : Solrato.Platform20.Common.PropertyChangedSupport.PropertyChangedNotifier
    {
        private PlateLayoutViewModel _plateLayoutViewModel;

        private readonly Solrato.Platform20.Common.MethodBuilderModel.Models.PlateLayoutCustomVariableSetting
            _plateLayoutCustomVariableSetting;

        public PlateTableVariableVisibility(PlateLayoutViewModel plateLayoutViewModel,
            Solrato.Platform20.Common.MethodBuilderModel.Models.PlateLayoutCustomVariableSetting plateLayoutCustomVariableSetting)
        {
            _plateLayoutViewModel = plateLayoutViewModel;
            _plateLayoutCustomVariableSetting = plateLayoutCustomVariableSetting;
        }

        public bool IsVisible
        {
            get => _plateLayoutCustomVariableSetting.UseVariable;
            // The setting is updated before the layout refresh is triggered, so the refresh reads
            // the new UseVariable value.
            set
            {
                _plateLayoutCustomVariableSetting.UseVariable = value;
                RaisePropertyChanged(() => IsVisible);
                _plateLayoutViewModel.UpdatePlateTableVariableVisibility();
            }
        }

        public string Name => _plateLayoutCustomVariableSetting.Name;
    }
}
