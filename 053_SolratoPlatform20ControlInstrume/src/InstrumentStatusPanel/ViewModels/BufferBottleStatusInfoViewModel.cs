/*
 * Holds the display state of one buffer bottle for binding: a fixed position, a label built from
 * that position, and a usage status that notifies bound views when it changes.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.Converters;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentStatusPanel.ViewModels
{
    public class BufferBottleStatusInfoViewModel : PropertyChangedNotifier
    {
        private BufferBottleStatus _bufferBottleStatus;

        public BufferBottleStatusInfoViewModel(BufferPosition position)
        {
            BufferPosition = position;
            // The label is built once from the position and stays fixed for the object's lifetime.
            BufferBottle = Solrato.Platform20.Control.Interfaces.Converters.BufferPositionConverter.ToString(position, "");
            BufferBottleStatus = BufferBottleStatus.ActivatedNotCurrentlyUsed;
        }

        public BufferPosition BufferPosition { get; }

        public string BufferBottle { get; }

        public BufferBottleStatus BufferBottleStatus
        {
            get
            {
                return _bufferBottleStatus;
            }

            set
            {
                // Equal values return early, so reassigning the same status fires no change
                // notification.
                if (_bufferBottleStatus == value)
                {
                    return;
                }

                _bufferBottleStatus = value;
                RaisePropertyChanged(() => BufferBottleStatus);
            }
        }
    }
}
