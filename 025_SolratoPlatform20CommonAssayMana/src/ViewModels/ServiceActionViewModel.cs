/*
 * An action entry that adds a visibility flag, starting visible only in service mode and
 * changeable afterwards with change notification.
 */
using System.Windows.Input;

namespace Solrato.Platform20.Common.AssayManagement.ViewModels
{
    public class ServiceActionViewModel : ActionViewModel
    {
        private bool _isVisible;

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                if (_isVisible == value) return;

                _isVisible = value;
                RaisePropertyChanged(() => IsVisible);
            }
        }

        /// <summary>
        /// Always uses ActionType.Default; only the title and command vary.
        /// </summary>
        public ServiceActionViewModel(string actionTitle, ICommand actionCommand, bool isServiceMode) : base(actionTitle, ActionType.Default, actionCommand)
        {
            _isVisible = isServiceMode;
        }
    }
}
