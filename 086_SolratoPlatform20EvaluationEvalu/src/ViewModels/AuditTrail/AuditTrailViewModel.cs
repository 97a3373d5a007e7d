/*
 * Shows the evaluation's audit trail as one row per version, taken from the provider. The rows are
 * built in the constructor and rebuilt each time the tool becomes active, so the view reflects the
 * provider's current trail.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using System.Collections.Generic;
using System.Globalization;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.AuditTrail
{
	public class AuditTrailViewModel : EvaluationToolViewModelBase
	{
		private readonly IAuditTrailProvider _auditTrailProvider;

		public List<AuditTrailRowViewModel> Rows { get; private set; }

		public AuditTrailViewModel(IAuditTrailProvider auditTrailProvider, IGxPFeature gxPFeature) :
			base("Audit trail", EvaluationItemType.AuditTrail, gxPFeature)
		{
			_auditTrailProvider = auditTrailProvider;
			// The provider must already be stored before this call, because the row builder reads
			// it.
			CreateAuditTrailEntries();
		}

		/// <summary>
		/// Replaces Rows with a new list instead of changing the old one, so anything holding the
		/// previous list keeps the old entries; bindings are told of the new list once it is filled.
		/// </summary>
		private void CreateAuditTrailEntries()
		{
			var auditTrail = _auditTrailProvider.AuditTrail;
			Rows = new List<AuditTrailRowViewModel>();

			foreach (var auditTrailEntryByVersion in auditTrail)
			{
				// A draft version has no number or saved date, so it appears as "Unsaved" with an
				// empty date.
				var version = auditTrailEntryByVersion.IsDraftVersion
					? "Unsaved" 
					: auditTrailEntryByVersion.EvaluationVersionNumber.ToString(CultureInfo.CurrentCulture);
				var date = auditTrailEntryByVersion.IsDraftVersion 
					? ""
					: auditTrailEntryByVersion.ModifiedDate.LocalDateTime.ToString(CultureInfo.CurrentCulture);
				Rows.Add(new AuditTrailRowViewModel(version, date, auditTrailEntryByVersion.AuditTrailEntries,
					auditTrailEntryByVersion.ModifiedByFullName, auditTrailEntryByVersion.ModifiedByIdentityName, auditTrailEntryByVersion.VersionComment));
			}
			RaisePropertyChanged(() => Rows);
		}

		protected override void OnIsActiveChanged()
		{
			base.OnIsActiveChanged();
			// Rows are rebuilt only on activation, not on deactivation, so reopening the tool
			// picks up new audit entries.
			if (IsActive)
			{
				CreateAuditTrailEntries();
			}
		}
	}
}
