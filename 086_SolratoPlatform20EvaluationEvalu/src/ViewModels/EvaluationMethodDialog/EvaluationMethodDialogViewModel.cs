/*
 * Drives the dialog that creates an evaluation method. When the dialog becomes active, it asks the
 * optional export callback to refresh its export model. It then builds a new preview from the
 * dialog model. Saving turns the preview's settings into a method through the model, and the
 * dialog asks to close only when the model reports success. Activation has to come before Save,
 * because PreviewViewModel stays unset until Initialize runs.
 */
using System.Linq.Expressions;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationMethodDialog;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationExport;
using Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Export.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationMethodDialog
{
    public class EvaluationMethodDialogViewModel : EvaluationToolViewModelBase
    {
        private EvaluationMethodPreviewViewModel _previewViewModel;

        internal EvaluationMethodDialogViewModel(
            EvaluationMethodDialogModel model,
            IEvaluationExportCallback exportCallback,
            IGxPFeature gxPFeature)
            : base("Create evaluation method", EvaluationItemType.CreateMethod, gxPFeature)
        {
            Model = model;
            ExportCallback = exportCallback;
        }

        private EvaluationMethodDialogModel Model { get; set; }
        private IEvaluationExportCallback ExportCallback { get; set; }

        public EvaluationMethodPreviewViewModel PreviewViewModel
        {
            get => _previewViewModel;
            set
            {
                // Assigning the same instance again does nothing, so bound views are not told
                // about a change that did not happen.
                if (value == _previewViewModel)
                    return;
                _previewViewModel = value;
                RaisePropertyChanged(() => PreviewViewModel);
            }
        }

        private void Initialize()
        {
            // The callback may be null, and then only the preview is rebuilt. Each activation
            // replaces the preview with a freshly built one.
            ExportCallback?.UpdateExportModel();
            PreviewViewModel =
                new EvaluationMethodPreviewViewModel(Model.CreatEvaluationMethodPreviewModel(), false);
        }

        /// <summary>
        /// Every read of this property creates a new command object that wraps the same Save
        /// method.
        /// </summary>
        public DelegateCommand SaveCommand => new DelegateCommand(Save);

        private void Save()
        {
            // If the model reports failure, the dialog stays open with the current preview, so the
            // user can change it and save again.
            if (Model.SaveEvaluationMethod(PreviewViewModel.CreateSettings()))
            {
                OnCloseRequested();
            }
        }

        protected override void OnIsActiveChanged()
        {
            // The base handling runs before IsActive is read, so Initialize sees the updated
            // activation state.
            base.OnIsActiveChanged();

            if (IsActive)
            {
                Initialize();
            }
        }
    }
}
