/*
 * Changes the description of a method template, run, evaluation or evaluation template identified
 * by a Guid. Each method loads the entity through the context held by the shared ContextManager
 * and returns quietly when nothing matches. Otherwise it sets the description and asks the manager
 * to save, undoing the changes if saving fails.
 */
using System;
using System.Data.Entity;
using System.Linq;

namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService.Writers
{
    public class UpdateArtifactDescriptionWriter
    {
        private readonly ContextManager _contextManager;
        private DatabaseContext Context => _contextManager.Context;


        internal UpdateArtifactDescriptionWriter(ContextManager contextManager)
        {
            _contextManager = contextManager;
        }

        public void UpdateMethodTemplateDescription(Guid id, string description)
        {
            var template = ContextExceptionHandling.CatchKnownExceptions(() => Context.MethodTemplates.FirstOrDefault(m => m.MethodTemplateId == id));
            if (template == null)
            {
                return;
            }

            // This is the only update that skips saving when the stored text already equals the
            // new one ordinally. A null stored description never counts as equal, so it is always
            // overwritten.
            if (template.Description?.Equals(description, StringComparison.Ordinal) == true)
            {
                return;
            }

            template.Description = description;
            _contextManager.TrySaveAndUndoOnFailure();
        }

        public void UpdateRunDescription(Guid id, string description)
        {
            // Find looks up the primary key among entities the context already tracks before it
            // queries the database.
            var runEntity = ContextExceptionHandling.CatchKnownExceptions(() => Context.Runs.Find(id));
            if (runEntity == null)
            {
                return;
            }
            runEntity.Description = description;
            _contextManager.TrySaveAndUndoOnFailure();
        }

        public void UpdateEvaluationDescription(Guid id, string description)
        {
            // The description lives on the related EvaluationData, so Include loads it together
            // with the evaluation in the same query.
            var evaluation = ContextExceptionHandling.CatchKnownExceptions(() => Context.Evaluations.Where(e => e.EvaluationId == id).Include(ee => ee.EvaluationData).FirstOrDefault());
            if (evaluation == null)
            {
                return;
            }
            evaluation.EvaluationData.Description = description;
            _contextManager.TrySaveAndUndoOnFailure();
        }

        public void UpdateEvaluationTemplateDescription(Guid id, string description)
        {
            var evaluationTemplate = Context.EvaluationTemplates.FirstOrDefault(e => e.EvaluationTemplateId == id);
            if (evaluationTemplate == null)
            {
                return;
            }
            evaluationTemplate.Description = description;
            _contextManager.TrySaveAndUndoOnFailure();
        }
    }
}
