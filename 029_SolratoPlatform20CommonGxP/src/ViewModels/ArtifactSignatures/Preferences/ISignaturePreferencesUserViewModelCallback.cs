/*
 * Lets a user-preferences view model report a signature-role change to its owner.
 */
namespace Solrato.Platform20.Common.GxP.ViewModels.ArtifactSignatures.Preferences
{
    public interface ISignaturePreferencesUserViewModelCallback
    {
        void SignatureRoleChanged();
    }
}
