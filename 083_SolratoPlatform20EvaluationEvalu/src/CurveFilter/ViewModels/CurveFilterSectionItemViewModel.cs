/*
 * Wraps one curve filter item for the view, exposing the item's key as a display name, its include
 * flag and its enabled and lock state. Changing IsIncluded writes through to the model and raises
 * change notification. It then reports back to the owning section through the item callback, which
 * lets the section spread the change over a multi-selection and refresh its summary.
 */
using System.Linq.Expressions;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.CurveFilter;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.ViewModels
{
    internal class CurveFilterSectionItemViewModel : PropertyChangedNotifier, ICurveFilterSectionItemViewModel
    {
        private readonly ICurveFilterSectionItemCallback _curveFilterSectionItemCallback;

        private readonly IGxPFeature _gxPFeature;

        public CurveFilterSectionItemViewModel(CurveFilterSectionItemModel model, ICurveFilterSectionItemCallback curveFilterSectionItemCallback, IGxPFeature gxPFeature)
        {
            Model = model;
            _curveFilterSectionItemCallback = curveFilterSectionItemCallback;
            _gxPFeature = gxPFeature;
        }

        private CurveFilterSectionItemModel Model { get; set; }

        /// <summary>
        /// A key whose text is null or empty is shown as the fallback label from ConvertEmptyString
        /// instead of a blank row.
        /// </summary>
        public string DisplayName => ConvertEmptyString(Model.Key.ToString());

        internal CurveFilterSectionItemKey Key => Model.Key;

        public bool IsIncluded
        {
            get => Model.IsIncluded;
            set
            {
                // Returning early on an unchanged value means the section is not notified again,
                // which also ends the chained updates the section starts across selected items.
                if (Model.IsIncluded == value)
                {
                    return;
                }

                _curveFilterSectionItemCallback?.UpdateWorkInitialized();
                BusyMouseCursor.ShowWithPointer();
                Model.IsIncluded = value;
                RaisePropertyChanged(() => IsIncluded);
                _curveFilterSectionItemCallback.IncludeStatusChanged(this);
            }
        }

        public bool IsEnabled => Model.IsEnabled;

        public bool IsLocked => _gxPFeature.IsLocked;

        public bool IsLockable => _gxPFeature.IsLockable;

        protected static string ConvertEmptyString(string n)
        {
            return string.IsNullOrEmpty(n) ? "(Missing value)" : n;
        }
    }
}
