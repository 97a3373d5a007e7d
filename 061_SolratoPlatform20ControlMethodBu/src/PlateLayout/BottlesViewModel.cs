/*
 * Wraps a list of bottle view models and tells bindings when the whole list is replaced.
 */
namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PlateLayout
{
    using System.Collections.Generic;

    using Solrato.Platform20.Common.PropertyChangedSupport;

    public class BottlesViewModel : PropertyChangedNotifier
    {
        private List<BottleViewModel> _bottles;

        public List<BottleViewModel> Bottles
        {
            get { return _bottles; }
            set
            {
                // The check compares references, so assigning the same list instance again, even
                // after its items changed, raises no notification.
                if (_bottles == value)
                {
                    return;
                }

                _bottles = value;
                RaisePropertyChanged(() => Bottles);
            }
        }

        public BottlesViewModel(List<BottleViewModel> bottles)
        {
            Bottles = bottles;
        }
    }
}
