/*
 * Represents whether one channel of a method is in use; the state is held by the Method, not by
 * this object. Setting IsUsed updates the method, notifies it of the change, reruns positioning
 * and raises the lock properties that depend on the channel's state. In a published GxP method
 * that is not locked by the developer, turning a channel off first asks the user to confirm, and
 * answering No cancels the change. The two lock properties are computed on every read from the
 * flags and the current used state.
 */
using System.Globalization;

using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Control.Common;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.PositioningSettings
{
    public class UsedChannelViewModel : PropertyChangedNotifier
    {
        public string Name { get; }

        public bool IsUsed
        {
            get => _method.IsChannelUsed(_channel);

            set
            {
                // Setting the current value does nothing, so no dialog appears and positioning
                // does not rerun.
                if (IsUsed == value)
                    return;

                // The dialog is shown only when a channel is being turned off in a published
                // method that is not locked by the developer; short-circuiting skips the call in
                // all other cases.
                if (_isGxPPublished && !_isGxPLockedByDeveloper && !value && _enterVariablesViewModelCallBack.ShowExcludeChannelMessage() == DialogResponse.No)
                    return;

                // The method's used flag is stored first, so the change notification and
                // positioning both see the new state.
                _method.SetIsChannelUsed(_channel, value);
                _method.OnChannelUseChanged(_channel, value);
                _positioningHandler.RunPositioning();
                RaisePropertyChanged(() => IsGxPLocked);
                RaisePropertyChanged(() => IsGxPLockedForUser);
            }
        }

        public bool IsGxPLockedByDeveloper
        {
            get => _isGxPLockedByDeveloper;

            set
            {
                if (_isGxPLockedByDeveloper == value)
                    return;

                _isGxPLockedByDeveloper = value;
                RaisePropertyChanged(() => IsGxPLockedByDeveloper);
                RaisePropertyChanged(() => IsGxPLocked);
                RaisePropertyChanged(() => IsGxPLockedForUser);
            }
        }

        /// <summary>
        /// True whenever the method is published and either the developer locked it or the channel
        /// is unused. For a published, unlocked method with channel 2 turned off, this is true.
        /// </summary>
        public bool IsGxPLockedForUser => (_isGxPLockedByDeveloper && _isGxPPublished) || (_isGxPPublished && !_isGxPLockedByDeveloper && !IsUsed);

        /// <summary>
        /// Always false outside GxP mode; inside it, true when the developer locked it or the
        /// channel is unused.
        /// </summary>
        public bool IsGxPLocked => _isGxPmode && (IsGxPLockedByDeveloper || !IsUsed);

        private readonly int _channel;
        private readonly Method _method;
        private readonly IPositioningHandler _positioningHandler;
        private bool _isGxPLockedByDeveloper;
        private readonly bool _isGxPmode;
        private readonly bool _isGxPPublished;
        private readonly IEnterVariablesViewModelCallBack _enterVariablesViewModelCallBack;

        public UsedChannelViewModel(int channel, Method method, IPositioningHandler positioningHandler, IEnterVariablesViewModelCallBack enterVariablesViewModelCallBack, bool lockedByDeveloper, bool isGxPmode, bool isGxPPublished)
        {
            // The channel number in invariant culture, so channel 3 shows as "3" in every locale.
            Name = channel.ToString(CultureInfo.InvariantCulture);
            _channel = channel;
            _method = method;
            _positioningHandler = positioningHandler;
            _isGxPLockedByDeveloper = lockedByDeveloper;
            _isGxPmode = isGxPmode;
            _isGxPPublished = isGxPPublished;
            _enterVariablesViewModelCallBack = enterVariablesViewModelCallBack;
        }
    }
}
