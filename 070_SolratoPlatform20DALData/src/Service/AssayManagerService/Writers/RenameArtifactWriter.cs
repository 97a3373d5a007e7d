using Solrato.Platform20.DAL.Entity.Models;
using System;
using System.Linq;

namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService.Writers
{
    /// <summary>
    /// The writer to rename artifacts in AMS.
    /// </summary>
    public class RenameArtifactWriter
    {
        /// <summary>
        /// Renames are skipped without a save when the item is missing or the name is unchanged.
        /// </summary>
        private readonly ContextManager _contextManager;
        private DatabaseContext Context => _contextManager.Context;

        internal RenameArtifactWriter(ContextManager contextManager)
        {
            _contextManager = contextManager;
        }

        /// <summary>
        /// Renames an existing method template.
        /// </summary>
        /// <param name="id">Id of the method template that should be renamed.</param>
        /// <param name="name"> Name of the new renamed method template.</param>
        public void RenameMethodTemplate(Guid id, string name)
        {
            var methodTemplate = ContextExceptionHandling.CatchKnownExceptions(() => Context.MethodTemplates.FirstOrDefault(m => m.MethodTemplateId == id));
            if (methodTemplate == null)
            {
                return;
            }

            // Ordinal comparison means a change in letter case alone still counts as a rename and
            // is saved.
            if (methodTemplate.Name.Equals(name, StringComparison.Ordinal))
            {
                return;
            }

            methodTemplate.Name = name;
            _contextManager.TrySaveAndUndoOnFailure();
        }

        /// <summary>
        /// Renames an existing run.
        /// </summary>
        /// <param name="id">Id of the run that should be renamed.</param>
        /// <param name="name"> Name of the new renamed run.</param>
        public void RenameRun(Guid id, string name)
        {
            // The variable holds a Run; a null Name here would throw.
            var methodTemplate = ContextExceptionHandling.CatchKnownExceptions(() => Context.Runs.Find(id));
            if (methodTemplate == null)
            {
                return;
            }

            if (methodTemplate.Name.Equals(name, StringComparison.Ordinal))
            {
                return;
            }

            methodTemplate.Name = name;
            _contextManager.TrySaveAndUndoOnFailure();
        }

        /// <summary>
        /// Renames an existing evaluation.
        /// </summary>
        /// <param name="id">The Id of the existing evaluation.</param>
        /// <param name="name">New name to override existing one.</param>
        public void RenameEvaluation(Guid id, string name)
        {
            var evaluation = ContextExceptionHandling.CatchKnownExceptions(() => Context.Evaluations.FirstOrDefault(e => e.EvaluationId == id));
            if (evaluation == null)
            {
                return;
            }

            // Names are not checked for duplicates within the folder before saving.
            if (evaluation.Name.Equals(name, StringComparison.Ordinal))
            {
                return;
            }

            evaluation.Name = name;
            _contextManager.TrySaveAndUndoOnFailure();
        }

        /// <summary>
        /// Renames an existing evaluation template.
        /// </summary>
        /// <param name="id">The Id of the existing evaluation template model.</param>
        /// <param name="name">New name to override existing one.</param>
        public void RenameEvaluationTemplate(Guid id, string name)
        {
            var evaluationtemplate = ContextExceptionHandling.CatchKnownExceptions(() => Context.EvaluationTemplates.FirstOrDefault(e => e.EvaluationTemplateId == id));
            if (evaluationtemplate == null)
            {
                return;
            }

            if (evaluationtemplate.Name.Equals(name, StringComparison.Ordinal))
            {
                return;
            }

            evaluationtemplate.Name = name;
            _contextManager.TrySaveAndUndoOnFailure();
        }
    }
}
