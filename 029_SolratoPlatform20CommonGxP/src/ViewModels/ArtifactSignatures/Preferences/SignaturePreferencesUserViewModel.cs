/*
 * Wraps one signature user for a preferences list, exposing their name and identity and three role
 * flags (reviewer 1, reviewer 2, approver). Each flag setter ignores unchanged values, raises a
 * property change and then reports to the callback, so the owner hears about every real role
 * toggle. The constructor sets the flags through these setters, so the callback is stored first
 * and already fires for any flag passed in as true.
 */
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Common.GxP.ViewModels.ArtifactSignatures.Preferences
{
    public class SignaturePreferencesUserViewModel : PropertyChangedNotifier
    {
        private readonly ISignaturePreferencesUserViewModelCallback _callback;

        public SignatureUser SignatureUser { get; }

        /// <summary>
        /// Read from the wrapped user on every access, so they carry no state of their own.
        /// </summary>
        public string Name => SignatureUser.FullName;

        public string Id => SignatureUser.IdentityName;

        private bool _isReviewer1;

        public bool IsReviewer1
        {
            get => _isReviewer1;
            set
            {
                if (value == _isReviewer1)
                    return;
                _isReviewer1 = value;
                RaisePropertyChanged(() => IsReviewer1);

                _callback.SignatureRoleChanged();
            }
        }

        private bool _isReviewer2;

        public bool IsReviewer2
        {
            get => _isReviewer2;
            set
            {
                if (value == _isReviewer2)
                    return;
                _isReviewer2 = value;
                RaisePropertyChanged(() => IsReviewer2);

                _callback.SignatureRoleChanged();
            }
        }

        private bool _isApprover;

        public bool IsApprover
        {
            get => _isApprover;
            set
            {
                if (value == _isApprover)
                    return;
                _isApprover = value;
                RaisePropertyChanged(() => IsApprover);

                _callback.SignatureRoleChanged();
            }
        }

        public SignaturePreferencesUserViewModel(SignatureUser signatureUser, bool isReviewer1, bool isReviewer2, bool isApprover, ISignaturePreferencesUserViewModelCallback callback)
        {
            // Must come before the flag assignments below, because any true flag calls the
            // callback while the constructor is still running; a false flag matches the default
            // and stays silent.
            _callback = callback;

            SignatureUser = signatureUser;

            IsReviewer1 = isReviewer1;
            IsReviewer2 = isReviewer2;
            IsApprover = isApprover;
        }
    }
}
