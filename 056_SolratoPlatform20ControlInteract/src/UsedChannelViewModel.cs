/*
 * Shows one channel of a method as a checkbox whose IsUsed reads and writes the method's
 * channel-use state directly, with no local copy. A change writes the method, lets the method
 * react through OnChannelUseChanged, raises PropertyChanged and then tells the pending-action view
 * model that the channel selection changed. Name is the channel number formatted with the
 * invariant culture, so channel 2 gives "2".
 */
using System.Globalization;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels
{
    public class UsedChannelViewModel : PropertyChangedNotifier
    {
        private readonly int _channel;
        private readonly Method _method;
        private readonly ICallbackInstrumentActionInteractiveRunActionPendingViewModel _callbackInstrumentActionInteractiveRunActionPendingViewModel;

        public string Name { get; }

        public bool IsUsed
        {
            get => _method.IsChannelUsed(_channel);
            set
            {
                // Setting the current value does nothing, so when CheckAllChannelViewModel pushes
                // a value to every channel, only channels that actually change notify the method
                // and the callback.
                if (IsUsed == value) { return; }
                _method.SetIsChannelUsed(_channel, value);
                _method.OnChannelUseChanged(_channel, value);
                RaisePropertyChanged(() => IsUsed);
                _callbackInstrumentActionInteractiveRunActionPendingViewModel.UpdatedChannelSelection();
            }
        }

        public UsedChannelViewModel(int channel, Method method, ICallbackInstrumentActionInteractiveRunActionPendingViewModel callbackInstrumentActionInteractiveRunActionPendingViewModel)
        {
            Name = channel.ToString(CultureInfo.InvariantCulture);
            _channel = channel;
            _method = method;
            _callbackInstrumentActionInteractiveRunActionPendingViewModel = callbackInstrumentActionInteractiveRunActionPendingViewModel;
        }
    }
}
