/*
 * View models for the GxP preference list. Each setting pairs a fixed description with an editable
 * password-required flag; the list holds two entries, the first required by default and the second
 * not.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using System.Collections.Generic;
using System.Windows.Input;

namespace Solrato.Platform20.Common.GxP.ViewModels
{
    public class PreferencesViewModel : PropertyChangedNotifier
    {
        public List<PreferenceViewModel> GxPSettings { get; }

        public ICommand SaveCommand { get; }

        public PreferencesViewModel()
        {
            GxPSettings = new List<PreferenceViewModel>
            {
                new PreferenceViewModel("1. All status changes to regulated procedures", true),
                new PreferenceViewModel("2. When a new evaluation version is saved", false)
            };
            SaveCommand = null;
        }
    }

    /// <summary>
    /// IsPasswordRequired is a plain auto-property, so changing it raises no PropertyChanged
    /// notification.
    /// </summary>
    public class PreferenceViewModel : PropertyChangedNotifier
    {
        public string Description { get; }

        public bool IsPasswordRequired { get; set; }

        public PreferenceViewModel(string description, bool isPasswordRequired)
        {
            Description = description;
            IsPasswordRequired = isPasswordRequired;
        }
    }
}
