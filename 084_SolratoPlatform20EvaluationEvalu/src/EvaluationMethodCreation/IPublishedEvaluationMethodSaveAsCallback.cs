using System;

namespace Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.EvaluationMethodCreation
{
    /// <summary>
    /// PublishedEvaluationMethodSaveAsManager will make the following callback.
    /// Implement this interface and use PublishedEvaluationMethodSaveAsManager to fetch the Procedure and perform Save As on it.
    /// </summary>
    public interface IPublishedEvaluationMethodSaveAsCallback
    {
        /// <summary>
        /// Gets the published procedure id, its version and the new name exactly as they were given
        /// to the manager.
        /// </summary>
        void SaveAs(Guid publishedProcedureId, int version, string name);
    }
}
