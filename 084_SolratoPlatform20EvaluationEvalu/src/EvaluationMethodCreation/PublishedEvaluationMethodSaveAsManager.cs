/*
 * Stores a published procedure id, version and name when constructed and, on SaveAs, passes them
 * unchanged to the callback, which does the actual saving.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.EvaluationMethodCreation
{
    /// <summary>
    /// Performs <see cref="IPublishedEvaluationMethodSaveAsCallback"/> for Evaluation Template from Procedure Builder.
    /// </summary>
    public class PublishedEvaluationMethodSaveAsManager
    {
        private readonly IPublishedEvaluationMethodSaveAsCallback _saveManagerCallback;
        private readonly Guid _publishedProcedureId;
        private readonly int _version;
        private readonly string _name;

        /// <summary>
        /// No argument is checked here, so a null callback only fails when SaveAs runs.
        /// </summary>
        public PublishedEvaluationMethodSaveAsManager(Guid publishedProcedureId, int version, string name, IPublishedEvaluationMethodSaveAsCallback saveManagerCallback)
        {
            _publishedProcedureId = publishedProcedureId;
            _version = version;
            _name = name;
            _saveManagerCallback = saveManagerCallback;
        }

        /// <summary>
        /// Each call forwards the same stored values, so repeated calls repeat the same save
        /// request.
        /// </summary>
        public void SaveAs()
        {
            _saveManagerCallback.SaveAs(_publishedProcedureId, _version, _name);
        }
    }
}
