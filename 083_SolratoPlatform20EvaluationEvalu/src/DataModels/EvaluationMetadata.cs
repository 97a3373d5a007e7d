/*
 * Describes a stored evaluation: name, version, folder path, description, creation and
 * modification dates and users, software name and version, and the providers for artifact status
 * and applied signatures. All of these are plain settable properties except
 * IsNewUnsavedEvaluation.
 */
using System;
using Solrato.Platform20.DAL.Entity.Models;
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels {
    public class EvaluationMetadata {
        private readonly IEvaluationSaveStatusProvider _evaluationSaveStatusProvider;

        public EvaluationMetadata(IEvaluationSaveStatusProvider evaluationSaveStatusProvider) {
            _evaluationSaveStatusProvider = evaluationSaveStatusProvider;
        }

        /// <summary>
        /// This is not stored. Each read asks the provider passed to the constructor, so the value
        /// can change between reads.
        /// </summary>
        public bool IsNewUnsavedEvaluation => _evaluationSaveStatusProvider.IsNewUnsavedEvaluation();

        public string Name { get; set; }
        public int? VersionNumber { get; set; }
        public string FullFolderPath { get; set; }
        public string Description { get; set; }
        public DateTimeOffset ModifiedDate { get; set; }
        public DateTimeOffset CreatedDate { get; set; }
        public SolratoUser SolratoUserModifiedBy { get; set; }
        public SolratoUser SolratoUserCreatedBy { get; set; }
        public string SoftwareName { get; set; }
        public string SoftwareVersion { get; set; }
        public IEvaluationMetaDataArtifactStatusProvider ArtifactStatusProvider { get; set; }
        public IAppliedSignaturesProvider AppliedSignaturesProvider { get; set; }
    }
}
