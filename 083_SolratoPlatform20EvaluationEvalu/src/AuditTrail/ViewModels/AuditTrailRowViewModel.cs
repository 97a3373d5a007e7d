/*
 * One display row of the audit trail grid, built from a version's already formatted fields and its
 * audit entries. All values are fixed at construction. The action texts of the entries are joined
 * with newlines into a single cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.ViewModels
{
    public class AuditTrailRowViewModel : PropertyChangedNotifier, IAuditTrailRowViewModel
    {
        public string Version { get; }
        public string Status { get; }
        public string Date { get; }
        public string Action { get; }
        public string Name { get; }
        public string UserName { get; }
        /// <summary>
        /// Puts the full name on the first line and the user name on the second. It is recomputed
        /// on each read, but both parts are fixed.
        /// </summary>
        public string UserId => Name + Environment.NewLine + UserName;
        public string Comment { get; }

        public AuditTrailRowViewModel(string version, string status, string date,
            IEnumerable<AuditTrailEntryModel> actions, string name, string userName, string comment)
        {
            Version = version;
            Status = status;
            Date = date;
            Name = name;
            UserName = userName;
            Comment = comment;

            Action = string.Join(Environment.NewLine, actions.Select(a => a.Action));
            // An empty entry list, or a single entry with an empty action, makes the join empty
            // and triggers the fixed message. Two empty actions, however, join to a bare newline
            // and are kept as they are.
            if (string.IsNullOrEmpty(Action))
            {
                Action = "No critical changes detected";
            }
        }
    }
}
