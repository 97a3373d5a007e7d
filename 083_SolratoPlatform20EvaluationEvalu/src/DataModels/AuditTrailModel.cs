/*
 * Holds immutable audit-trail data for an evaluation. A version model groups its timestamped
 * entries with the version number, who made the change and the version comment. The data model
 * wraps the list of versions together with the current user's names. Versions can only be built
 * through the two factory methods because the constructor is private: Create builds a saved
 * version and CreateDraftVersion builds a draft. The data model copies the incoming sequence into
 * its own list once, so later changes to the source sequence do not reach AuditTrail, though the
 * version objects themselves are shared.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    /// <summary>
    /// One timestamped action text; both values are set once in the constructor and cannot change
    /// afterwards.
    /// </summary>
    public class AuditTrailEntryModel
    {
        public AuditTrailEntryModel(DateTimeOffset actionDate, string action)
        {
            ActionDate = actionDate;
            Action = action;
        }

        public DateTimeOffset ActionDate { get; }
        public string Action { get; }
    }

    public class AuditTrailEvaluationVersionModel
    {
        public static AuditTrailEvaluationVersionModel Create(
                int evaluationVersionNumber,
                DateTimeOffset modifiedDate,
                string modifiedByFullName,
                string modifiedByIdentityName,
                string versionComment,
                IEnumerable<AuditTrailEntryModel> auditTrailEntries) => 
            new AuditTrailEvaluationVersionModel(
                false,
                evaluationVersionNumber,
                modifiedDate,
                modifiedByFullName,
                modifiedByIdentityName,
                versionComment,
                auditTrailEntries);

        /// <summary>
        /// A draft always gets version number -1, the local current time at the moment of the call
        /// as ModifiedDate, and an empty comment, with IsDraftVersion set to true.
        /// </summary>
        public static AuditTrailEvaluationVersionModel CreateDraftVersion(
                string modifiedByFullName,
                string modifiedByIdentityName,
                IEnumerable<AuditTrailEntryModel> auditTrailEntries) => 
            new AuditTrailEvaluationVersionModel(
                true,
                -1,
                DateTimeOffset.Now,
                modifiedByFullName,
                modifiedByIdentityName,
                string.Empty,
                auditTrailEntries);

        private AuditTrailEvaluationVersionModel(
            bool isDraftVersion,
            int evaluationVersionNumber,
            DateTimeOffset modifiedDate,
            string modifiedByFullName,
            string modifiedByIdentityName,
            string versionComment,
            IEnumerable<AuditTrailEntryModel> auditTrailEntries)
        {
            IsDraftVersion = isDraftVersion;
            EvaluationVersionNumber = evaluationVersionNumber;
            ModifiedDate = modifiedDate;
            ModifiedByFullName = modifiedByFullName;
            ModifiedByIdentityName = modifiedByIdentityName;
            VersionComment = versionComment;
            // The entries sequence is stored as passed, not copied, so a lazy query handed in here
            // is evaluated again on each enumeration of AuditTrailEntries.
            AuditTrailEntries = auditTrailEntries;
        }

        public int EvaluationVersionNumber { get; }
        public DateTimeOffset ModifiedDate { get; }
        public string ModifiedByFullName { get; }
        public string ModifiedByIdentityName { get; }
        public string VersionComment { get; }
        public IEnumerable<AuditTrailEntryModel> AuditTrailEntries { get; }
        public bool IsDraftVersion { get; }
    }

    public class AuditTrailDataModel
    {
        private readonly List<AuditTrailEvaluationVersionModel> _auditTrailEvaluationVersions;

        public AuditTrailDataModel(IEnumerable<AuditTrailEvaluationVersionModel> auditTrailEvaluationVersions,
            string currentUserFullName,
            string currentUserIdentityName)
        {
            // ToList enumerates the source once and keeps its own copy; a null sequence makes
            // ToList throw ArgumentNullException.
            _auditTrailEvaluationVersions = auditTrailEvaluationVersions.ToList();
            CurrentUserFullName = currentUserFullName;
            CurrentUserIdentityName = currentUserIdentityName;
        }

        public string CurrentUserFullName { get; }
        public string CurrentUserIdentityName { get; }

        /// <summary>
        /// Callers get the private list itself typed as IEnumerable, not a copy, so a cast back to
        /// List would allow changes.
        /// </summary>
        public IEnumerable<AuditTrailEvaluationVersionModel> AuditTrail => _auditTrailEvaluationVersions;
    }
}
