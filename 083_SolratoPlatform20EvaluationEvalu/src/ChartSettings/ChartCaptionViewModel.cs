/*
 * Exposes a chart caption model to a bound view with change notifications. Setters skip unchanged
 * values, write to the model, and also announce the derived Caption and IsAnyCaptionShown, which
 * have no setters of their own. EditingCustomCaption is view-only state that the model never sees.
 * Lock state is read through from the feature object on each access.
 */
using System.Linq.Expressions;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings
{
    public class ChartCaptionViewModel : PropertyChangedNotifier
    {
        private ChartCaptionModel Model { get; }

        /// <summary>
        /// Set only in the constructor; no other member here reads it.
        /// </summary>
        public bool IsSystemCaptionAvailable { get; private set; }

        public bool IsSystemCaptionShown
        {
            get => Model.IsSystemCaptionShown;
            set
            {
                // An unchanged value returns early, so no model write and no notifications happen.
                if (value == Model.IsSystemCaptionShown) return;
                Model.IsSystemCaptionShown = value;
                RaisePropertyChanged(() => IsSystemCaptionShown);
                // Derived values change with this flag, so bound views must be told to read them
                // again.
                RaisePropertyChanged(() => IsAnyCaptionShown);
                RaisePropertyChanged(() => Caption);
            }
        }

        public bool IsCustomCaptionShown
        {
            get => Model.IsCustomCaptionShown;
            set
            {
                if (value == Model.IsCustomCaptionShown) return;
                Model.IsCustomCaptionShown = value;
                RaisePropertyChanged(() => IsCustomCaptionShown);
                RaisePropertyChanged(() => IsAnyCaptionShown);
                // Turning the custom caption on also switches on editing mode. Turning it off
                // leaves editing mode as it was.
                if (Model.IsCustomCaptionShown)
                {
                    EditingCustomCaption = true;
                }
                RaisePropertyChanged(() => Caption);
            }
        }

        /// <summary>
        /// Held only in this view model and never written to the model or its entity.
        /// </summary>
        private bool _editingCustomCaption;
        public bool EditingCustomCaption
        {
            get => _editingCustomCaption;
            set
            {
                if (value == _editingCustomCaption) return;
                _editingCustomCaption = value;
                RaisePropertyChanged(() => EditingCustomCaption);
            }
        }

        public string CustomCaption
        {
            get => Model.CustomCaption;
            set
            {
                if (value == Model.CustomCaption) return;
                Model.CustomCaption = value;
                RaisePropertyChanged(() => CustomCaption);
                RaisePropertyChanged(() => Caption);
            }
        }

        /// <summary>
        /// Rebuilt on every read, which also calls the system caption provider each time.
        /// </summary>
        public string Caption => Model.CreateCaption();

        public bool IsAnyCaptionShown => IsSystemCaptionShown || IsCustomCaptionShown;

        private readonly IGxPFeature _gxPFeature;
        public bool IsLocked => _gxPFeature.IsLocked;

        public bool IsLockable => _gxPFeature.IsLockable;

        public ChartCaptionViewModel(ChartCaptionModel model, bool isSystemCaptionAvailable, IGxPFeature gxPFeature)
        {
            Model = model;
            IsSystemCaptionAvailable = isSystemCaptionAvailable;
            _gxPFeature = gxPFeature;
        }

        /// <summary>
        /// The system caption comes from the model's provider, which raises no notification. Call
        /// this after whatever feeds that provider has changed, so bound views read Caption again.
        /// </summary>
        public void UpdateCaption()
        {
			RaisePropertyChanged(() => Caption);
        }
    }
}
