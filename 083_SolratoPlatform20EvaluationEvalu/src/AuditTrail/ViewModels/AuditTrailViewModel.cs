/*
 * Audit trail tool view that turns each version from the provider into one row. It reads the trail
 * in the constructor and again each time the tool becomes active, so unsaved entries logged in the
 * meantime appear after reactivation. Draft versions show an empty version number and the status
 * "Unsaved"; saved versions show their number and "Saved". Version numbers and dates are formatted
 * with the current culture.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Providers;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.ViewModels
{
    public class AuditTrailViewModel : EvaluationToolViewModelBase, IAuditTrailViewModel
    {
        private readonly IAuditTrailProvider _auditTrailProvider;

        public List<AuditTrailRowViewModel> Rows { get; private set; }

        public IEnumerable<IAuditTrailRowViewModel> EnumerableRows => Rows;

        public AuditTrailViewModel(IAuditTrailProvider auditTrailProvider, IGxPFeature gxPFeature) : base("Audit trail", EvaluationItemType.AuditTrail, gxPFeature)
        {
            this._auditTrailProvider = auditTrailProvider;

            CreateAuditTrailEntries();
        }

        private void CreateAuditTrailEntries()
        {
            // The provider's AuditTrail is read once per rebuild. With AuditTrailModel, each read
            // rebuilds the trail, including any draft version.
            IEnumerable<AuditTrailEvaluationVersionModel> auditTrailOfEvaluation = this._auditTrailProvider.AuditTrail;

            // Rows is replaced with a new list rather than cleared, so lists held earlier keep
            // their old contents; bindings are told of the new list once it is filled.
            Rows = new List<AuditTrailRowViewModel>();
            foreach (AuditTrailEvaluationVersionModel auditTrailVersion in auditTrailOfEvaluation)
            {
                string version = auditTrailVersion.IsDraftVersion
                    ? string.Empty
                    : auditTrailVersion.EvaluationVersionNumber.ToString(System.Globalization.CultureInfo
                        .CurrentCulture);

                string status = auditTrailVersion.IsDraftVersion ? "Unsaved" : "Saved";

                // LocalDateTime converts the stored offset to the machine's time zone before
                // formatting. For example, 12:00 +00:00 shows as 14:00 on a machine at +02:00.
                string date = auditTrailVersion.ModifiedDate.LocalDateTime.ToString(System.Globalization.CultureInfo.CurrentCulture);

                Rows.Add(new AuditTrailRowViewModel(version, status, date, auditTrailVersion.AuditTrailEntries,
                    auditTrailVersion.ModifiedByFullName, auditTrailVersion.ModifiedByIdentityName,
                    auditTrailVersion.VersionComment));
            }
            RaisePropertyChanged(() => Rows);
        }

        protected override void OnIsActiveChanged()
        {
            base.OnIsActiveChanged();
            // Rows are rebuilt only on activation. Deactivating the tool leaves the last built
            // list in place.
            if (IsActive)
            {
                this.CreateAuditTrailEntries();
            }
        }
    }
}
