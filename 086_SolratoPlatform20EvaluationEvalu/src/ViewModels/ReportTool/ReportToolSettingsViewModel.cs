/*
 * Serves as the top-level view model for report-tool settings. It builds Items: first one
 * properties view model, then one view model for each model item. All of them receive this
 * instance as IItemSelection, so they can check and change the single selected entry. Every
 * setting item shares one ConnectedProperties instance. Comment and the two include flags pass
 * straight through to the model and raise change notifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.ReportTool
{
    public class ReportToolSettingsViewModel : PropertyChangedNotifier, IItemSelection
    {
        private readonly ReportToolSettingsModel _model;
        private readonly ConnectedProperties _connectedProperties = new ConnectedProperties();
        private object _selectedItem;

        public ReportToolSettingsViewModel(ReportToolSettingsModel model, bool isLockable, bool isLocked)
        {
            _model = model;
            Items = new List<object> {new ReportToolPropertiesViewModel(this, model, isLockable, isLocked)};
            foreach (ReportToolSettingItem modelItem in model.Items)
            {
                // If the tool is not locked, an item is lockable whenever the tool is. If the tool
                // is locked, only items that are already locked stay lockable. For example, with
                // isLockable true and isLocked true, an unlocked item gets lockable false and
                // locked false.
                bool itemLockable = isLockable && (modelItem.IsLocked || !isLocked);
                // An item counts as locked only when both the tool and the item are locked.
                bool itemLocked = isLocked && modelItem.IsLocked;
                Items.Add(new ReportToolSettingItemViewModel(this, modelItem, _connectedProperties, itemLockable, itemLocked));
            }

            // Items always holds at least the properties view model, so that view model starts out
            // selected.
            SelectedItem = Items.FirstOrDefault();
        }

        public string Comment
        {
            get => _model.Comment;
            set
            {
                _model.Comment = value;
                RaisePropertyChanged(() => Comment);
            }
        }

        public bool IncludeEvaluationProperties
        {
            get => _model.IncludeEvaluationProperties;
            set
            {
                _model.IncludeEvaluationProperties = value;
                RaisePropertyChanged(() => IncludeEvaluationProperties);
            }
        }

        public bool IncludeRunProperties
        {
            get => _model.IncludeRunProperties;
            set
            {
                _model.IncludeRunProperties = value;
                RaisePropertyChanged(() => IncludeRunProperties);
            }
        }

        public List<object> Items { get; }

        public object SelectedItem
        {
            get => _selectedItem;
            private set
            {
                _selectedItem = value;
                RaisePropertyChanged(() => SelectedItem);
            }
        }

        bool IItemSelection.IsSelected(object item)
        {
            // This uses reference equality, so only the exact object instance counts as selected.
            return SelectedItem == item;
        }

        void IItemSelection.SelectItem(object item)
        {
            SelectedItem = item;
        }

        public ReportToolSettingItemViewModel FindEvalItemSettings(string itemName)
        {
            // Entries that are not setting items become null and are skipped by the
            // null-conditional check. The name comparison is case-sensitive. First throws
            // InvalidOperationException when no item matches.
            return Items.Select(i => i as ReportToolSettingItemViewModel).First(i => i?.ItemName.Equals(itemName) ?? false);
        }
    }
}
