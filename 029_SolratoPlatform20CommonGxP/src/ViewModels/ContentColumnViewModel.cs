/*
 * Presents the run and evaluation template names of a published version. It also offers commands
 * that ask a callback to show either method, passing that version's procedure id and version
 * number.
 */
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.DAL.Entity.Models;
using System.Windows.Input;

namespace Solrato.Platform20.Common.GxP.ViewModels
{
    public class ContentColumnViewModel : PropertyChangedNotifier
    {
        private readonly PublishedVersion _model;

        public bool IsImmobilization { get; }

        public string RunMethod => _model.MethodTemplateName;

        /// <summary>
        /// Whitespace-only or null names count as absent, so the view can hide the matching entry.
        /// </summary>
        public bool HasRunMethod => !string.IsNullOrWhiteSpace(RunMethod);

        public string EvaluationMethod => _model.EvaluationTemplateName;

        public bool HasEvaluationMethod => !string.IsNullOrWhiteSpace(EvaluationMethod);

        public string RunMethodDisplayString => IsImmobilization ? "Immobilization method" : "Analysis method";

        public string EvaluationMethodDisplayString => "Evaluation method";

        public ICommand ViewRunMethodCommand { get; }

        public ICommand ViewEvaluationMethodCommand { get; }

        public ContentColumnViewModel(PublishedVersion model, IShowMethodCallback callback)
        {
            _model = model;
            // Each command captures the model and the callback, so it always opens the method for
            // this version, not for whatever is shown later.
            ViewRunMethodCommand = new DelegateCommand(() => callback.ShowRunMethod(model.PublishedProcedureId, model.VersionNumber));
            ViewEvaluationMethodCommand = new DelegateCommand(() => callback.ShowEvaluationMethod(model.PublishedProcedureId, model.VersionNumber));
            // A missing method template version leaves this false, so the run label falls back to
            // "Analysis method".
            IsImmobilization = model.MethodTemplateVersion?.MethodTemplateType == MethodTemplateType.Immobilization;
        }
    }
}
