/*
 * Callback that saves a published procedure, given by id and version, under a name.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationMethodCreation
{
    public interface IPublishedEvaluationMethodSaveAsCallback
    {
        void SaveAs(Guid publishedProcedureId, int version, string name);
    }
}
