/*
 * Lets a signature-preferences view model tell its owner about a new selection, a change in
 * validation errors, or a change in a user's role.
 */
namespace Solrato.Platform20.Common.GxP.ViewModels.ArtifactSignatures.Preferences
{
    public interface ISignaturePreferencesViewModelCallback
    {
        void IsSelectedValueChangedToTrue(SignaturePreferencesViewModel selectedSignature);
        void HasValidationErrorChanged();
        void UserSignatureRoleChanged();
    }
}
