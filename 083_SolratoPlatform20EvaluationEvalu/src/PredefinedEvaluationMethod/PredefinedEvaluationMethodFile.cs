/*
 * Read-only wrapper over a predefined evaluation method file entity. It exposes the entity's name,
 * description and method content, reading them from the entity on every access.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.PredefinedEvaluationMethod;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.PredefinedEvaluationMethod
{
    public class PredefinedEvaluationMethodFile
    {
        private readonly PredefinedEvaluationMethodFileEntity _entity;

        public string Name => _entity.Name;

        public string Description => _entity.Description;

        public string MethodContent => _entity.MethodContent;

        public PredefinedEvaluationMethodFile(PredefinedEvaluationMethodFileEntity entity)
        {
            _entity = entity;
        }
    }
}
