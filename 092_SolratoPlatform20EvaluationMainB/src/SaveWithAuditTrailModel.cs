/*
 * Holds the inputs for a save that writes audit trail entries. Whether a version is saved, whether
 * signing is enabled, and the audit trail entries are all fixed at construction. The version and
 * signature comments can be set afterwards, and SignatureComment starts as null.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Models;

namespace Solrato.Platform20.Evaluation.MainBusiness.Models;

public class SaveWithAuditTrailModel
{
    public SaveWithAuditTrailModel(bool isSaveVersion, bool isSigningEnabled, string versionComment, IEnumerable<AuditTrailLogEntryModel> auditTrailEntries)
    {
        IsSaveVersion = isSaveVersion;
        IsSigningEnabled = isSigningEnabled;
        VersionComment = versionComment;
        AuditTrailEntries = auditTrailEntries;
    }

    public bool IsSaveVersion { get; }

    public bool IsSigningEnabled { get; }

    public IEnumerable<AuditTrailLogEntryModel> AuditTrailEntries { get; }

    public string VersionComment { get; set; }

    public string SignatureComment { get; set; }
}
