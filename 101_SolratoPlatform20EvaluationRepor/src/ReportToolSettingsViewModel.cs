/*
 * Root view model of the report tool settings. Comment and the two property-inclusion flags pass
 * straight through to the settings model. The item list starts with a properties page and then has
 * one view model for each model item. All of those item view models share one ConnectedProperties
 * instance. The class provides single selection over the list: SelectedItem starts at the
 * properties page, and items use IItemSelection to test or change it.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models;

namespace Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels
{
    public class ReportToolSettingsViewModel : PropertyChangedNotifier, IItemSelection
    {
        private readonly ReportToolSettingsModel _model;

        public string Comment
        {
            get { return _model.Comment; }
            set
            {
                _model.Comment = value;
                RaisePropertyChanged(() => Comment);
            }
        }

        public bool IncludeEvaluationProperties
        {
            get { return _model.IncludeEvaluationProperties; }
            set
            {
                _model.IncludeEvaluationProperties = value;
                RaisePropertyChanged(() => IncludeEvaluationProperties);
            }
        }

        public bool IncludeRunProperties
        {
            get { return _model.IncludeRunProperties; }
            set
            {
                _model.IncludeRunProperties = value;
                RaisePropertyChanged(() => IncludeRunProperties);
            }
        }

        public List<object> Items { get; }

        private object _selectedItem;
        public object SelectedItem
        {
            get { return _selectedItem; }
            private set
            {
                _selectedItem = value;
                RaisePropertyChanged(() => SelectedItem);
            }
        }

        private readonly ConnectedProperties _connectedProperties = new ConnectedProperties();
        
        public ReportToolSettingsViewModel(ReportToolSettingsModel model, bool isLockable, bool isLocked)
        {
            _model = model;

            Items = new List<object> { new ReportToolPropertiesViewModel(this, model, isLockable, isLocked) };

            foreach (var item in model.Items)
            {
                // An item can be locked only if the settings are lockable and either the item is
                // already locked or the settings as a whole are unlocked. Example: with isLockable
                // true, isLocked true and an unlocked item, canBeLocked is false. lockOn is true
                // only when both the settings and the item are locked.
                bool canBeLocked = isLockable && (item.IsLocked || !isLocked);
                bool lockOn = isLocked && item.IsLocked;
                Items.Add(new ReportToolSettingItemViewModel(this, item, _connectedProperties, canBeLocked, lockOn));
            }

            // Items always contains the properties page, so the first selection is that page and
            // never null.
            SelectedItem = Items.FirstOrDefault();
        }

        bool IItemSelection.IsSelected(object item)
        {
            return SelectedItem == item;
        }

        void IItemSelection.SelectItem(object item)
        {
            SelectedItem = item;
        }

        public ReportToolSettingItemViewModel FindEvalItemSettings(string itemName)
        {
            // Entries that are not setting items become null and fail the null check. The name
            // comparison is ordinal and case-sensitive, and First throws InvalidOperationException
            // when no item matches.
            return Items
                .Select(i => i as ReportToolSettingItemViewModel)
                .First(i => i?.ItemName.Equals(itemName) ?? false);
        }
    }
}
