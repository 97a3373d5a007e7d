/*
 * Wraps an Evaluation entity in an editable model that reads from either its unsaved draft or its
 * highest-numbered saved version, then writes edits back either as a new saved version or into the
 * draft. The constructor copies entity values into the public properties, and PrepareForSave
 * pushes them back onto the entity. After persisting, the caller calls CommitSave on success or
 * RollbackSave on failure, passing the same flag. State shared across these calls lives in the
 * private fields: the last version number, the version just added and the definition to restore on
 * rollback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service
{
    public class EvaluationVersionModel
    {
        private readonly Evaluation _evaluation;
        /// <summary>
        /// Highest saved VersionNumber, or 0 when the evaluation has no versions; a version save
        /// increments it and its rollback decrements it.
        /// </summary>
        private int _lastVersionNumber;
        /// <summary>
        /// Version added by the last PrepareForSave(true), so RollbackSave(true) can remove exactly
        /// that entry.
        /// </summary>
        private EvaluationDataVersion _lastAddedEvaluationDataVersion;
        /// <summary>
        /// Definition as loaded or as of the last CommitSave; RollbackSave restores Definition to
        /// it.
        /// </summary>
        private string _lastDefinition;

        internal Evaluation Entity => _evaluation;

        public bool IsNewUnsavedEvaluation { get; set; }
        public Guid EvaluationId => _evaluation.EvaluationId;
        public string Name { get; set; }
        public string Description { get; set; }
        public string Comment { get; set; }
        public Folder Folder { get; set; }
        public bool IsGxPMode { get; set; }
        public string Definition { get; set; }
        public int DefinitionVersion { get; set; }
        public DateTimeOffset ModifiedDate { get; set; }
        public DateTimeOffset CreatedDate { get; set; }
        public SolratoUser SolratoUserModifiedBy { get; set; }
        public SolratoUser SolratoUserCreatedBy { get; set; }
        public Solrato.Platform20.DAL.Entity.Models.Version Version { get; set; }

        /// <summary>
        /// A draft counts as the next, not yet numbered version: with saved versions 1 to 3 and a
        /// draft this gives 4, without a draft 3.
        /// </summary>
        public int VersionNumber => IsDraftVersion ? (_lastVersionNumber + 1) : _lastVersionNumber;
        public ICollection<FeatureForEvaluation> Features { get; }
        public ICollection<AuditTrailEntry> AuditTrailEntrys { get; }
        public IEnumerable<Guid> RunIds => _evaluation.Runs.Select(r => r.RunId);
        /// <summary>
        /// True while the entity holds an unsaved draft; a version save nulls the draft, which
        /// turns this false.
        /// </summary>
        public bool IsDraftVersion => _evaluation.EvaluationData != null;
        private Evaluation Evaluation => _evaluation;

        /// <summary>
        /// Marks the model as an evaluation not yet persisted; loading is otherwise the same as the
        /// public constructor.
        /// </summary>
        public static EvaluationVersionModel CreateNewUnsavedEvaluation(Evaluation evaluation)
        {
            return new EvaluationVersionModel(evaluation, true);
        }

        public EvaluationVersionModel(Evaluation evaluation) : this(evaluation, false)
        {
        }

        private EvaluationVersionModel(Evaluation evaluation, bool isNewUnsavedEvaluation)
        {
            // A null entity leaves every field, property and both collections unset.
            if (evaluation == null) { return; }
            _evaluation = evaluation;
            IsNewUnsavedEvaluation = isNewUnsavedEvaluation;
            Features = new List<FeatureForEvaluation>();
            AuditTrailEntrys = new List<AuditTrailEntry>();

            Name = _evaluation.Name;
            Folder = _evaluation.Folder;
            IsGxPMode = _evaluation.IsGxpMode;

            // Picks the version with the highest VersionNumber, or the first one if several share
            // it. On an empty collection the predicate never runs, so lastVersion is null and
            // _lastVersionNumber stays 0.
            var lastVersion = evaluation.EvaluationDataVersions.FirstOrDefault(t => t.VersionNumber == evaluation.EvaluationDataVersions.Max(d => d.VersionNumber));
            if (lastVersion != null)
            {
                _lastVersionNumber = lastVersion.VersionNumber;
            }

            var draftVersion = evaluation.EvaluationData;
            // The draft takes precedence over the saved version, and only the saved-version branch
            // loads Comment.
            if (draftVersion != null)
            {
                Description = draftVersion.Description;
                Definition = draftVersion.Definition;
                _lastDefinition = draftVersion.Definition;
                DefinitionVersion = draftVersion.DefinitionVersion;
                ModifiedDate = draftVersion.ModifiedDate;
                CreatedDate = draftVersion.CreatedDate;
                SolratoUserModifiedBy = draftVersion.SolratoUserModifiedBy;
                SolratoUserCreatedBy = draftVersion.SolratoUserCreatedBy;
                Version = draftVersion.Version;
                CopyFeatures(draftVersion.Features, Features);
            }
            else if (lastVersion != null)
            {
                Description = lastVersion.Description;
                Comment = lastVersion.VersionComment;
                Definition = lastVersion.Definition;
                _lastDefinition = lastVersion.Definition;
                DefinitionVersion = lastVersion.DefinitionVersion;
                ModifiedDate = lastVersion.ModifiedDate;
                CreatedDate = lastVersion.CreatedDate;
                SolratoUserModifiedBy = lastVersion.SolratoUserModifiedBy;
                SolratoUserCreatedBy = lastVersion.SolratoUserCreatedBy;
                Version = lastVersion.Version;
                CopyFeatures(lastVersion.Features, Features);
            }
        }

        /// <summary>
        /// Writes the model onto the entity before it is persisted. With isSaveVersion, the edits
        /// become a new saved version and the draft is dropped; otherwise they overwrite or create
        /// the draft and no version is added.
        /// </summary>
        public void PrepareForSave(bool isSaveVersion)
        {
            _evaluation.Name = Name;
            _evaluation.Folder = Folder;
            _evaluation.IsGxpMode = IsGxPMode;
            if (isSaveVersion)
            {
                // The pre-increment numbers the new version one past the last, so 3 becomes 4. It
                // also keeps _lastVersionNumber in step for VersionNumber and for a rollback.
                var newVersion = new EvaluationDataVersion
                {
                    EvaluationId = EvaluationId,
                    Description = Description,
                    Definition = Definition,
                    VersionComment = Comment,
                    DefinitionVersion = DefinitionVersion,
                    ModifiedDate = ModifiedDate,
                    CreatedDate = CreatedDate,
                    SolratoUserModifiedBy = SolratoUserModifiedBy,
                    SolratoUserCreatedBy = SolratoUserCreatedBy,
                    Version = Version,
                    VersionNumber = ++_lastVersionNumber,
                    Evaluation = Evaluation
                };
                CopyFeatures(Features, newVersion.Features);
                CopyAuditTrailEntrys(AuditTrailEntrys, newVersion.AuditTrailEntrys);
                _evaluation.EvaluationDataVersions.Add(newVersion);
                _lastAddedEvaluationDataVersion = newVersion;
                // Dropping the draft makes IsDraftVersion false, so VersionNumber now reports the
                // version just added.
                _evaluation.EvaluationData = null;
            }
            else
            {
                // A model loaded from a saved version, or one just saved as a version, has no
                // draft yet, so one is created and linked to this entity.
                if (_evaluation.EvaluationData == null)
                {
                    _evaluation.EvaluationData = new EvaluationData
                    {
                        EvaluationId = EvaluationId,
                        Evaluation = Evaluation
                    };
                }
                _evaluation.EvaluationData.EvaluationId = EvaluationId;
                _evaluation.EvaluationData.Description = Description;
                _evaluation.EvaluationData.Definition = Definition;
                _evaluation.EvaluationData.DefinitionVersion = DefinitionVersion;
                _evaluation.EvaluationData.ModifiedDate = ModifiedDate;
                _evaluation.EvaluationData.CreatedDate = CreatedDate;
                _evaluation.EvaluationData.SolratoUserModifiedBy = SolratoUserModifiedBy;
                _evaluation.EvaluationData.SolratoUserCreatedBy = SolratoUserCreatedBy;
                _evaluation.EvaluationData.Version = Version;
                // Features are replaced, so the draft's collection holds exactly the model's
                // entries.
                _evaluation.EvaluationData.Features.Clear();
                CopyFeatures(Features, _evaluation.EvaluationData.Features);
            }
        }

        public void CommitSave()
        {
            // Call once persisting succeeds, so that a later rollback returns to this definition.
            _lastDefinition = Definition;
        }

        public void RollbackSave(bool isSaveVersion)
        {
            // Undoes PrepareForSave after a failed persist. A version save removes the version it
            // added and reverts the number, for example 4 back to 3. Definition is reset in both
            // cases.
            if (isSaveVersion)
            {
                _evaluation.EvaluationDataVersions.Remove(_lastAddedEvaluationDataVersion);
                _lastVersionNumber--;
            }
            Definition = _lastDefinition;
        }

        /// <summary>
        /// Appends each source entry to the destination without clearing it first, so entries
        /// already there are kept.
        /// </summary>
        private static void CopyAuditTrailEntrys(ICollection<AuditTrailEntry> sourceAuditTrailEntrys, ICollection<AuditTrailEntry> destinationAuditTrailEntrys)
        {
            foreach (var item in sourceAuditTrailEntrys)
            {
                destinationAuditTrailEntrys.Add(item);
            }
        }

        /// <summary>
        /// Appends each source feature as the same instance and does not clear the destination,
        /// which is why the draft path clears its features first.
        /// </summary>
        private static void CopyFeatures(ICollection<FeatureForEvaluation> sourceFeatures, ICollection<FeatureForEvaluation> destinationFeatures)
        {
            foreach (var item in sourceFeatures)
            {
                destinationFeatures.Add(item);
            }
        }
    }
}
