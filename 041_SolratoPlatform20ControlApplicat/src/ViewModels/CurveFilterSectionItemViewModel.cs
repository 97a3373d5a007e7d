/*
 * Wraps a CurveFilterSectionItemModel as one entry of a curve filter section. DisplayName passes
 * straight through, and IsIncluded is read from and written to the model directly. The item always
 * reports itself as enabled, unlocked and not lockable.
 */
using System;
using Solrato.Platform20.Common.Resources.Components.CurveFilter;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.ApplicationManagement.Models;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels
{
    public class CurveFilterSectionItemViewModel : ValidationBase, ICurveFilterSectionItemViewModel
    {
        public CurveFilterSectionItemViewModel(CurveFilterSectionItemModel model)
        {
            Model = model;
        }

        public event EventHandler IsIncludedChanged;
        public CurveFilterSectionItemModel Model { get; }

        public string DisplayName => Model.DisplayName;
        public bool IsIncluded
        {
            get
            {
                return Model.IsIncluded;
            }
            set
            {
                // Setting the value it already holds returns here, so repeated sets fire no
                // events.
                if(Model.IsIncluded == value) return;
                Model.IsIncluded = value;
                RaiseIsIncludedChanged();
            }
        }

        private void RaiseIsIncludedChanged()
        {
            // IsIncludedChanged subscribers run before the bindings are notified, and both see the
            // model already updated.
            IsIncludedChanged?.Invoke(this, EventArgs.Empty);
            RaisePropertyChanged(() => IsIncluded);
        }

        public bool IsEnabled => true;
        public bool IsLocked => false;
        public bool IsLockable => false;
    }
}
