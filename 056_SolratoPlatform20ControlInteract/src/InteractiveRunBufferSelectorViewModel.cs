/*
 * Holds the buffer choice for an interactive run and forwards every change to its callback.
 * Setting SelectedBuffer calls SelectedBufferChanged even when the value is the same, and it
 * raises no PropertyChanged. The constructor stores the initial buffer in the field directly, so
 * the callback is not invoked for it. Selection is always reported as allowed.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Common.Components.BufferSelector;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels
{
    public class InteractiveRunBufferSelectorViewModel : PropertyChangedNotifier, IBufferSelectorViewModel
    {
        private readonly IBufferSelectorViewModelCallback _callBack;
        private BufferSelection _selectedBuffer;
        public BufferSelectionConfiguration BufferSelectionConfiguration { get; }

        public BufferSelection SelectedBuffer
        {
            get { return _selectedBuffer; }
            set
            {
                _selectedBuffer = value;
                _callBack.SelectedBufferChanged();
            }
        }

        public bool IsBufferSelectionAllowed
        {
            get { return true; }
        }

        public InteractiveRunBufferSelectorViewModel(BufferSelectionConfiguration config, Common.Components.BufferSelector.BufferSelection bufferSelection, IBufferSelectorViewModelCallback callBack)
        {
            _callBack = callBack;
            BufferSelectionConfiguration = config;
            _selectedBuffer = bufferSelection;
        }
    }
}
