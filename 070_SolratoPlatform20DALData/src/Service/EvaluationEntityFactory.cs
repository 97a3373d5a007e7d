/*
 * Builds new Evaluation entities with sequential GUID ids. A new entity is either empty, or a copy
 * of an existing evaluation that shares its runs and takes its newest definition.
 */
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service
{
    public static class EvaluationEntityFactory
    {
        public static Evaluation CreateNewEvaluation()
        {
            var evaluation = new Evaluation
            {
                EvaluationId = SequentialGuidGenerator.NewSequentialGuid(),
            };

            // The data object shares the evaluation's id and points back to it, so both sides of
            // the link are set.
            evaluation.EvaluationData = new EvaluationData
            {
                Evaluation = evaluation,
                EvaluationId = evaluation.EvaluationId
            };

            return evaluation;
        }

        public static Evaluation CreateNewEvaluationFromExisting(Evaluation evaluation, DatabaseContext context)
        {
            var newEvaluation = new Evaluation
            {
                EvaluationId = SequentialGuidGenerator.NewSequentialGuid(),
                Name = evaluation.Name,
                RowVersion = null
            };

            foreach (var run in evaluation.Runs)
            {
                // Runs are fetched through the given context, so the copy holds the instances
                // tracked by that context rather than those of the source.
                newEvaluation.Runs.Add(context.Runs.Find(run.RunId));
            }

            if (evaluation.EvaluationData != null)
            {
                newEvaluation.EvaluationData = new EvaluationData
                {
                    EvaluationId = newEvaluation.EvaluationId,
                    Definition = evaluation.EvaluationData.Definition,
                    DefinitionVersion = evaluation.EvaluationData.DefinitionVersion
                };
            }
            else if (evaluation.EvaluationDataVersions.Any())
            {
                // Without current data, the definition comes from the highest version number; for
                // example, versions 1, 2 and 3 give version 3. If neither source exists, the copy
                // has no EvaluationData.
                var evaluationDataVersion = evaluation.EvaluationDataVersions
                    .FirstOrDefault(t => t.VersionNumber == evaluation.EvaluationDataVersions
                                             .Max(d => d.VersionNumber));

                if (evaluationDataVersion != null)
                {
                    newEvaluation.EvaluationData = new EvaluationData
                    {
                        EvaluationId = newEvaluation.EvaluationId,
                        Definition = evaluationDataVersion.Definition,
                        DefinitionVersion = evaluationDataVersion.DefinitionVersion
                    };
                }
            }

            return newEvaluation;
        }
    }
}
