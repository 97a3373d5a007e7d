using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Evaluation.EvaluationManagement.Export.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.EvaluationMethodDialog;

namespace Solrato.Platform20.Evaluation.EvaluationMethodPresentation.ViewModels.EvaluationMethodDialog
{
    /// <summary>
    /// Tool that saves the current evaluation as a method (opened by the evaluation screen, 088).
    /// Its preview is built again each time it becomes active.
    /// </summary>
    public class EvaluationMethodDialogViewModel : EvaluationToolViewModelBase
    {
        private EvaluationMethodPreviewViewModel _previewViewModel;

        public EvaluationMethodDialogViewModel(EvaluationMethodDialogModel model, IEvaluationExportCallback exportCallback, IGxPFeature gxPFeature)
            : base("Create evaluation method", EvaluationItemType.CreateMethod, gxPFeature)
        {
            Model = model;
            ExportCallback = exportCallback;
        }

        private EvaluationMethodDialogModel Model { get; }
        private IEvaluationExportCallback ExportCallback { get; }

        public EvaluationMethodPreviewViewModel PreviewViewModel
        {
            get => _previewViewModel;
            set
            {
                if (value == _previewViewModel)
                    return;
                _previewViewModel = value;
                RaisePropertyChanged(() => PreviewViewModel);
            }
        }

        public DelegateCommand SaveCommand => new DelegateCommand(Save);

        private void Save()
        {
            // The tool closes only when saving succeeds.
            if (Model.SaveEvaluationMethod(PreviewViewModel.CreateSettings()))
            {
                OnCloseRequested();
            }
        }

        protected override void OnIsActiveChanged()
        {
            base.OnIsActiveChanged();
            if (IsActive)
            {
                // The export model is refreshed first so the preview is built from current data.
                ExportCallback?.UpdateExportModel();
                PreviewViewModel = new EvaluationMethodPreviewViewModel(Model.CreatEvaluationMethodPreviewModel(), false);
            }
        }
    }
}
