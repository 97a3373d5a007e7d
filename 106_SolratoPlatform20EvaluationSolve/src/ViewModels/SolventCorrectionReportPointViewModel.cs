/*
 * Edits the window and relative time of two report point definitions, named "Solvent baseline" and
 * "Solvent level", as text fields. Each setter stores its text, checks both fields of its pair,
 * and asks the callback whether the pair still fits the curve data. When the pair passes, a new
 * definition is written into the editor model inside an edit bracket, run through a
 * progress-showing command. The callback is then notified and the edited property raised via the
 * dispatcher. Failures leave the model unchanged and show error messages on both fields.
 */
using System;
using System.Globalization;
using System.Linq.Expressions;
using System.Windows.Threading;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using Solrato.Platform20.Evaluation.ReportPointDefinitionsEditor.Models;

namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels
{
    public class SolventCorrectionReportPointViewModel : ValidatingViewModel
    {
        private readonly ReportPointDefinitionsEditorModel _model;
        private readonly IProgressService _progressService;
        private readonly ISolventCorrectionReportPointEditedCallback _solventCorrectionReportPointEditedCallback;
        private readonly ReportPointDefinitionModel _baselineReportPointDefinitionModel;
        private readonly ReportPointDefinitionModel _levelReportPointDefinitionModel;
        private readonly IGxPFeature _gxPFeature;

        public SolventCorrectionReportPointViewModel(ReportPointDefinitionsEditorModel model,
            IProgressService progressService, ISolventCorrectionReportPointEditedCallback solventCorrectionReportPointEditedCallback,
            bool editable, IGxPFeature gxPFeature)
        {
            _model = model;
            IsEditable = editable;
            _progressService = progressService;
            _solventCorrectionReportPointEditedCallback = solventCorrectionReportPointEditedCallback;
            // Both definitions are looked up by name once, so this view model keeps editing these
            // same instances afterwards.
            _baselineReportPointDefinitionModel = _model.ReportPointDefinitionsModelDependentOnEditState.GetReportPointDefinition("Solvent baseline");
            _levelReportPointDefinitionModel = _model.ReportPointDefinitionsModelDependentOnEditState.GetReportPointDefinition("Solvent level");
            // The field text is formatted with the current culture, and the float.TryParse
            // overload used later also parses with it. For example, 2.5 shows as "2,5" in a
            // comma-decimal culture and parses back.
            _baselineRelativeTime = _baselineReportPointDefinitionModel.RelativeTime.ToString(CultureInfo.CurrentCulture);
            _baselineWindow = _baselineReportPointDefinitionModel.Window.ToString(CultureInfo.CurrentCulture);
            _levelRelativeTime = _levelReportPointDefinitionModel.RelativeTime.ToString(CultureInfo.CurrentCulture);
            _levelWindow = _levelReportPointDefinitionModel.Window.ToString(CultureInfo.CurrentCulture);
            _gxPFeature = gxPFeature;
        }

        /// <summary>
        /// Fixed at construction; nothing here changes it later.
        /// </summary>
        public bool IsEditable { get; private set; }
        public bool IsLocked => _gxPFeature.IsLocked;
        public bool IsLockable => _gxPFeature.IsLockable;

        public string BaselineName => _baselineReportPointDefinitionModel.Name;
        public string LevelName => _levelReportPointDefinitionModel.Name;

        #region BaselineWindow
        private string _baselineWindow;

        public string BaselineWindow
        {
            get { return _baselineWindow; }
            set { SetRaiseAndValidateBaseline(value, () => BaselineWindow, ref _baselineWindow); }
        }
        #endregion

        #region BaselineRelativeTime
        private string _baselineRelativeTime;

        public string BaselineRelativeTime
        {
            get { return _baselineRelativeTime; }
            set { SetRaiseAndValidateBaseline(value, () => BaselineRelativeTime, ref _baselineRelativeTime); }
        }
        #endregion

        #region LevelWindow
        private string _levelWindow;

        public string LevelWindow
        {
            get { return _levelWindow; }
            set { SetRaiseAndValidateLevel<string>(value, () => LevelWindow, ref _levelWindow); }
        }
        #endregion

        #region LevelRelativeTime
        private string _levelRelativeTime;

        public string LevelRelativeTime
        {
            get { return _levelRelativeTime; }
            set { SetRaiseAndValidateLevel(value, () => LevelRelativeTime, ref _levelRelativeTime); }
        }
        #endregion

        private void SetRaiseAndValidateBaseline<T>(T newValue, Expression<Func<T>> func, ref T backingField)
        {
            // An unchanged value returns early, with no validation and no notifications.
            if (newValue.Equals(backingField))
            {
                return;
            }

            // The value is stored before parsing, because the checks below read the backing fields
            // and the ref refers to one of them.
            backingField = newValue;

            // The window must parse as an int of 0 or more: "0" and "25" pass, while "-1" and
            // "1.5" fail.
            bool windowOk = int.TryParse(_baselineWindow, out var window) && window >= 0;
            SetValueValidCustomErrorMessage("BaselineWindow", windowOk, "Window must be a positive integer");

            // The relative time must parse as a float of 0 or more in the current culture.
            bool relativeTimeOk = float.TryParse(_baselineRelativeTime, out var relTime) && relTime >= 0;
            SetValueValidCustomErrorMessage("BaselineRelativeTime", relativeTimeOk, "Relative time must be a positive value");

            const string ErrorMessageWhenReportSettingsTooLarge = 
                "Window combined with time are too high, report points will be defined outside the curve data";
            
            // The fit check runs only when both fields parse, because the callback needs both
            // numbers. Otherwise the per-field errors set above are all that is shown.
            if (windowOk && relativeTimeOk)
            {
                // The baseline uses its own callback check, while the level pair uses
                // AreSolventCorrectionReportPointSettingsOK.
                if (_solventCorrectionReportPointEditedCallback.AreBaselineSolventCorrectionReportPointSettingsOK(relTime, window))
                {
                    // This is the only path that changes the model. Rejected input stays in the
                    // text field while the definition keeps its old values.
                    UpdateReportPointDefinition(func, _baselineReportPointDefinitionModel, relTime, window);
                }
                else
                {
                    // The fault lies in the combination, so both fields get the same message.
                    SetValueValidCustomErrorMessage("BaselineWindow", false,
                        ErrorMessageWhenReportSettingsTooLarge);
                    SetValueValidCustomErrorMessage("BaselineRelativeTime", false,
                        ErrorMessageWhenReportSettingsTooLarge);
                }
                    
            }

            // Both properties are raised, because editing one can change the validation state of
            // the other.
            RaisePropertyChanged(() => BaselineWindow);
            RaisePropertyChanged(() => BaselineRelativeTime);
        }

        private void SetRaiseAndValidateLevel<T>(T newValue, Expression<Func<T>> func, ref T backingField)
        {
            if (newValue.Equals(backingField))
            {
                return;
            }

            backingField = newValue;

            // This mirrors the baseline method for the level pair, down to the same numeric
            // ranges.
            bool windowOk = int.TryParse(_levelWindow, out var window) && window >= 0;
            SetValueValidCustomErrorMessage("LevelWindow", windowOk, "Window must be a positive integer");

            bool relativeTimeOk = float.TryParse(_levelRelativeTime, out var relTime) && relTime >= 0;
            SetValueValidCustomErrorMessage("LevelRelativeTime", relativeTimeOk, "Relative time must be a positive value");
            
            const string ErrorMessageWhenReportSettingsTooLarge = 
                "Window combined with time are too high, report points will be defined outside the curve data";

            if (windowOk && relativeTimeOk)
            {
                if (_solventCorrectionReportPointEditedCallback.AreSolventCorrectionReportPointSettingsOK(relTime, window))
                {
                    UpdateReportPointDefinition(func, _levelReportPointDefinitionModel, relTime, window);
                }
                else
                {
                    SetValueValidCustomErrorMessage("LevelWindow", false,
                        ErrorMessageWhenReportSettingsTooLarge);
                    SetValueValidCustomErrorMessage("LevelRelativeTime", false,
                        ErrorMessageWhenReportSettingsTooLarge);
                }
            }
            // Both fields are refreshed, since either one's errors may have changed.
            RaisePropertyChanged(() => LevelWindow);
            RaisePropertyChanged(() => LevelRelativeTime);
        }

        private void UpdateReportPointDefinition<T>(Expression<Func<T>> func, ReportPointDefinitionModel definition, float relativeTime, int window)
        {
            // The dispatcher is captured on the calling thread, so the follow-up posted from
            // Execute goes back to that thread's dispatcher.
            var dispatcher = Dispatcher.CurrentDispatcher;
            void Execute()
            {
                // The definition is replaced between BeginDefinitionsEdits and
                // CommitDefinitionsEdits.
                _model.BeginDefinitionsEdits();
                _model.UpdateReportPointDefinition(definition, CreateReportPointDefinitionModel(definition, relativeTime, window));
                _model.CommitDefinitionsEdits();

                // BeginInvoke queues this work instead of running it inline, so it runs after
                // Execute has returned.
                dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() =>
                {
                    //Inform other parts of application
                    _solventCorrectionReportPointEditedCallback.SolventCorrectionReportPointEdited();
                    //Raise event after possible updates, otherwise there may be late update events to the curve
                    RaisePropertyChanged(func);
                }));
            }

            // The update runs at once, with a null parameter, through a command that shows the
            // "Updating data" progress text.
            new ProgressShowingCommand(new DelegateCommand(Execute), _progressService, "Updating data", "").Execute(null);
        }

        private static ReportPointDefinitionModel CreateReportPointDefinitionModel(ReportPointDefinitionModel definition, float relativeTime, int window)
        {
            // Every other field is copied from the existing definition; only relative time and
            // window take the new values.
            return new ReportPointDefinitionModel(definition.Name, relativeTime, window, definition.Baseline,
                definition.InjectionType, definition.NamedSubInjection, definition.RelativePosition, definition.RelativeReportPointName);
        }
    }
}
