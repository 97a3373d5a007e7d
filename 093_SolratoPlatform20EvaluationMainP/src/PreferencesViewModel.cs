/*
 * Holds the preferences dialog state, which here is only the signature preferences view model
 * built from the given model and services. Refresh forwards to it, and SelectedTabIndex is a plain
 * property that raises no change notification.
 */
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration.Preferences;
using Solrato.Platform20.Common.GxP.ViewModels.ArtifactSignatures.Preferences;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Services;

namespace Solrato.Platform20.Evaluation.MainPresentation.ViewModels
{
    public class PreferencesViewModel : PropertyChangedNotifier
    {
        public int SelectedTabIndex { get; set; }

        public SignaturesPreferencesViewModel SignaturesPreferencesViewModel { get; }

        public PreferencesViewModel(
            SignaturesPreferencesModel signaturesPreferencesModel,
            IDialogService dialogService,
            IProgressService progressService)
        {
            SignaturesPreferencesViewModel = new SignaturesPreferencesViewModel(signaturesPreferencesModel, dialogService, progressService);
        }
        public void Refresh()
        {
            SignaturesPreferencesViewModel?.Refresh();
        }

    }
}
