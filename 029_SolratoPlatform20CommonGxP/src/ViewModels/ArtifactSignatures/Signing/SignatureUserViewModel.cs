/*
 * Exposes a signature user's identity name and full name from the wrapped model, together with an
 * authorization flag that this view model owns. The flag raises a change only when its value
 * actually differs, and the one-argument constructor starts it as false.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures;

namespace Solrato.Platform20.Common.GxP.ViewModels.ArtifactSignatures.Signing
{
    public class SignatureUserViewModel : PropertyChangedNotifier
    {
        private readonly SignatureUser _model;
        private bool _isAuthorized;

        public SignatureUserViewModel(SignatureUser model) : this(model, false)
        {
        }

        public SignatureUserViewModel(SignatureUser model, bool isAuthorized)
        {
            // Because this goes through the setter, passing true raises IsAuthorized during
            // construction, while false matches the default and raises nothing.
            IsAuthorized = isAuthorized;
            _model = model;
        }

        public string IdentityName => _model.IdentityName;
        public string FullName => _model.FullName;

        public bool IsAuthorized
        {
            get { return _isAuthorized; }
            set
            {
                if (value == _isAuthorized)
                    return;
                _isAuthorized = value;
                RaisePropertyChanged(() => IsAuthorized);
            }
        }
    }
}
