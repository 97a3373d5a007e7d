/*
 * Holds two preference pages, instrument-type settings and signature settings, and keeps the help
 * manager's context matched to the selected tab. Tab index 0 maps to the instrument help page and
 * any other index to the GxP page. Refresh reloads only the signatures page, and disposing
 * releases only the instrument-type page.
 */
using System;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration.Preferences;
using Solrato.Platform20.Common.GxP.ViewModels.ArtifactSignatures.Preferences;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Models;

namespace Solrato.Platform20.Control.ViewModels
{
    public class PreferencesViewModel : IDisposable
    {
        #region Properties
        private int _selectedTabIndex;
        private readonly IHelpManager _helpManager;

        /// <summary>
        /// The help context is updated only when the index actually changes. The initial 0
        /// therefore sets no context until SelectedHelpContext is called directly.
        /// </summary>
        public int SelectedTabIndex
        {
            get => _selectedTabIndex;
            set
            {
                if (_selectedTabIndex == value)
                    return;

                _selectedTabIndex = value;
                SelectedHelpContext();
            }
        }

        public InstrumentTypePreferencesViewModel InstrumentTypePreferencesViewModel { get; private set; }

        public SignaturesPreferencesViewModel SignaturesPreferencesViewModel { get; }
        /// <summary>
        /// Read on demand from the signatures page; this class raises no change notification for
        /// it.
        /// </summary>
        public bool IsSignaturesPreferencesVisible => SignaturesPreferencesViewModel.IsAvailable;

        #endregion

        #region Constructor
        public PreferencesViewModel(UserSettingsModel userSettingsModel, SignaturesPreferencesModel signaturesPreferencesModel, IDialogService dialogService, IProgressService progressService, IInstrument instrument, IHelpManager helpManager)
        {
            _helpManager = helpManager;
            InstrumentTypePreferencesViewModel = new InstrumentTypePreferencesViewModel(userSettingsModel, instrument, dialogService);
            SignaturesPreferencesViewModel = new SignaturesPreferencesViewModel(signaturesPreferencesModel, dialogService, progressService);
        }
        #endregion

        #region Methods

        public void Refresh()
        {
            SignaturesPreferencesViewModel?.Refresh();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Example: index 0 gives an instrument-based context for ControlPreferencesInstrument,
        /// while index 1 or 2 gives a GxP context for ControlPreferencesGxP.
        /// </summary>
        public void SelectedHelpContext()
        {
            var helpTopic = SelectedTabIndex == 0 ?  HelpPages.ControlPreferencesInstrument : HelpPages.ControlPreferencesGxP;
            _helpManager.CurrentContext = SelectedTabIndex == 0 ? new ControlHelpInstrumentBasedContext(helpTopic) : new GxPHelpContext(helpTopic);
        }

        /// <summary>
        /// Setting the property to null turns a repeated dispose into a no-op.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;
            if (InstrumentTypePreferencesViewModel == null)
                return;
            InstrumentTypePreferencesViewModel.Dispose();
            InstrumentTypePreferencesViewModel = null;
        }
        #endregion
    }
}
