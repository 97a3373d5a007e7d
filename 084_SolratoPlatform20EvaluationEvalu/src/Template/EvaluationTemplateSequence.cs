/*
 * Runs the steps that apply an evaluation method to an evaluation: variable editor, then solvent
 * correction, then evaluation items, with each step calling the next. In steps 1 and 2 the
 * callback may take over; when it returns true the chain stops, and only the matching public
 * Finished method carries it on. Otherwise the sequence continues by itself. The UI factory takes
 * every service from the caller, while the headless factory uses a yes-answering dialog service,
 * no dispatcher or progress service, and the model itself as the callback.
 */
using System.Threading.Tasks;
using System.Windows.Threading;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models;
using Solrato.Platform20.Evaluation.VariableEditor.Models;
using Solrato.Platform20.Evaluation.VariableEditor.ViewModels;

namespace Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.Template
{
    public sealed class EvaluationTemplateSequence : IEvaluationTemplateSequence
    {
        private readonly IEvaluationTemplateEvaluationModel _model;
        private readonly IVariablesModelCallback _variablesModelCallback;
        private readonly IDialogService _dialogService;
        private readonly IProgressService _progressService;
        private readonly EvaluationMethodMessageHandler _evaluationMethodMessageHandler;
        private readonly Dispatcher _dispatcher;
        private readonly IEvaluationTemplateSequenceCallback _callback;

        public static EvaluationTemplateSequence CreateWithUserInterface(IEvaluationTemplateEvaluationModel model,
                                                                         IVariablesModelCallback variablesModelCallback,
                                                                         IDialogService dialogService,
                                                                         IProgressService progressService,
                                                                         EvaluationMethodMessageHandler evaluationMethodMessageHandler,
                                                                         Dispatcher dispatcher,
                                                                         IEvaluationTemplateSequenceCallback callback)
        {
            return new EvaluationTemplateSequence(model,
                                                  variablesModelCallback,
                                                  dialogService,
                                                  progressService,
                                                  evaluationMethodMessageHandler,
                                                  dispatcher,
                                                  callback);
        }

        public static IEvaluationTemplateSequence CreateWithoutUserInterface(IEvaluationTemplateEvaluationModel model)
        {
            return new EvaluationTemplateSequence(model);
        }

        private EvaluationTemplateSequence(IEvaluationTemplateEvaluationModel model,
                                           IVariablesModelCallback variablesModelCallback,
                                           IDialogService dialogService,
                                           IProgressService progressService,
                                           EvaluationMethodMessageHandler evaluationMethodMessageHandler,
                                           Dispatcher dispatcher,
                                           IEvaluationTemplateSequenceCallback callback)
        {
            _model = model;
            _variablesModelCallback = variablesModelCallback;
            _dialogService = dialogService;
            _progressService = progressService;
            _evaluationMethodMessageHandler = evaluationMethodMessageHandler;
            _dispatcher = dispatcher;
            _callback = callback;
        }

        /// <summary>
        /// In this headless setup _dispatcher is null, so step 3 never reaches ShowMessageBox and
        /// the null _progressService is never used. The model is also used as the callback, so it
        /// must implement IEvaluationTemplateSequenceCallback.
        /// </summary>
        private EvaluationTemplateSequence(IEvaluationTemplateEvaluationModel model)
        {
            _model = model;
            _variablesModelCallback = new DummyVariablesModelCallback();
            _dialogService = ConstantDialogService.YesDialogService;
            _progressService = null;
            _evaluationMethodMessageHandler = new EvaluationMethodMessageHandler();
            _dispatcher = null;
            _callback = model;
        }

        /// <summary>
        /// Completes when the chain finishes, or when it stops at a step the callback has taken
        /// over.
        /// </summary>
        public async Task Run()
        {
            await ApplyEvaluationMethodStep1VariableEditor();
        }

        private async Task ApplyEvaluationMethodStep1VariableEditor()
        {
            // Runs before the requirement check, so the shown columns are initialized even when
            // the variable editor step is skipped.
            InitializeVariableEditorShownColumnsEntity();

            if (!_model.IsVariableEditorRequiredWhenApplyingMethod())
            {
                await ApplyEvaluationMethodStep2SolventCorrection();
                return;
            }

            // On true the method returns here, and step 2 runs only through
            // ApplyEvaluationMethodStep1VariableEditorFinished. On false it continues at once.
            if (!_callback.ApplyEvaluationMethodStep1VariableEditor())
            {
                await ApplyEvaluationMethodStep1VariableEditorFinished();
            }
        }

        private void InitializeVariableEditorShownColumnsEntity()
        {
            VariableEditorViewModel.InitializeShownColumnsEntity(
                                                _model.CreateVariablesModel(_variablesModelCallback, _model.GxPFeature),
                                                _dialogService,
                                                _model.GxPFeature);
        }

        public async Task ApplyEvaluationMethodStep1VariableEditorFinished()
        {
            await ApplyEvaluationMethodStep2SolventCorrection();
        }

        private async Task ApplyEvaluationMethodStep2SolventCorrection()
        {
            SolventCorrectionModel solventCorrectionModel = _model.SolventCorrectionModel;
            // Step 2 runs only for a solvent correction that has already been performed. A missing
            // model, or one not yet performed, goes straight to step 3.
            if (solventCorrectionModel == null || !solventCorrectionModel.SolventCorrectionPerformed)
            {
                await ApplyEvaluationMethodStep3EvaluationItems();
                return;
            }

            // Clears the performed flag and prepares the correction again before handing it to the
            // callback. The same true/false rule as in step 1 applies.
            solventCorrectionModel.SolventCorrectionPerformed = false;
            solventCorrectionModel.PrepareSolventCorrection();

            if (!_callback.ApplyEvaluationMethodStep2SolventCorrection())
            {
                await ApplyEvaluationMethodStep2SolventCorrectionFinished();
            }
        }

        public async Task ApplyEvaluationMethodStep2SolventCorrectionFinished()
        {
            await ApplyEvaluationMethodStep3EvaluationItems();
        }

        private async Task ApplyEvaluationMethodStep3EvaluationItems()
        {
            // Audit trail logging is off while the items are applied and the callback updates
            // them. The finally block turns it back on even if any of these calls throws.
            _model.AuditTrailLogger.DisableLogging();
            try
            {
                // Applying the items runs on a thread-pool thread. The awaits that follow resume
                // on the caller's synchronization context when there is one.
                await Task.Run(() =>
                               {
                                   _model.ApplyEvaluationItemsEvaluationTemplate();
                               });

                await _callback.ApplyEvaluationMethodStep3EvaluationItems();
                _model.AddEvaluationTemplateMessages();
                _callback.ApplyEvaluationMethodStep3EvaluationItemsSetSelectedItem();
            }
            finally
            {
                _model.AuditTrailLogger.EnableLogging();
            }

            _callback.ApplyEvaluationMethodStep3EvaluationItemsUpdateExportModel();

            // Runs only after the finally block has turned audit trail logging back on.
            _evaluationMethodMessageHandler.LogMessagesToAuditTrail(
                _model.EvaluationTemplateMessages,
                _model.AuditTrailLogger);

            string message = EvaluationMethodMessageHandler.BuildMessage(_model.EvaluationTemplateMessages);
            // With no messages, or with no dispatcher in the headless case, the applied
            // notification is raised directly and no message box appears. Otherwise raising it is
            // left to ShowMessageBox.
            if (string.IsNullOrEmpty(message) || _dispatcher == null)
            {
                _callback.ApplyEvaluationMethodStep3EvaluationItemsRaiseEvaluationMethodApplied();
                return;
            }

            // Dispatcher.Invoke blocks until the dispatcher thread has run ShowMessageBox at
            // Background priority.
            _dispatcher.Invoke(DispatcherPriority.Background, new System.Action(() => ShowMessageBox(message)));
        }

        /// <summary>
        /// Raises the applied notification, closes the progress display and then shows the message.
        /// It needs a non-null _progressService.
        /// </summary>
        private void ShowMessageBox(string message)
        {
            _callback.ApplyEvaluationMethodStep3EvaluationItemsRaiseEvaluationMethodApplied();
            _progressService.Close();
            _dialogService.ShowMessageBoxInfo(message);
        }

        /// <summary>
        /// No-op callback used by the headless sequence, where no variable edits are reported.
        /// </summary>
        private sealed class DummyVariablesModelCallback : IVariablesModelCallback
        {
            #region IVariablesModelCallback

            public void VariableEditPerformed()
            {
            }

            #endregion
        }
    }
}
