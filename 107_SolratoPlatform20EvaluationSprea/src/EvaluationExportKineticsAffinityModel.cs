using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models
{
	/// <summary>
	/// Adds kinetics/affinity options to the evaluation-item export: the on/off rate map switch,
	/// the purpose, and whether rejected series are included. It overrides VisibleGroupsSelection,
	/// so turning IncludeRejectedSeries off also takes rejected groups out of SelectedGroupKeys.
	/// The underlying selections and IsAnyGroupRejected stay unchanged.
	/// </summary>
	public class EvaluationExportKineticsAffinityModel : EvaluationExportEvaluationItemBaseModel
	{
		private EvaluationExportKineticsAffinityEntity Entity { get; }

		public bool IncludeOnOffRateMap
		{
			get => Entity.IncludeOnOffRateMap;
			set => Entity.IncludeOnOffRateMap = value;
		}

		/// <summary>
		/// Converted between the model and DAL purpose enums through MapByNameFast on every read
		/// and write.
		/// </summary>
		public KineticsAffinityPurpose Purpose
		{
			get => Entity.Purpose.MapByNameFast<KineticsAffinityPurpose>();
			set => Entity.Purpose = value.MapByNameFast<KineticsAffinityPurposeDal>();
		}

		public bool IncludeRejectedSeries
		{
			get => Entity.IncludeRejectedSeries;
			set => Entity.IncludeRejectedSeries = value;
		}

		public override IReadOnlyCollection<EvaluationExportSettingsGroupSelectionModel> VisibleGroupsSelection
		{
			get
			{
				// Take groups A (rejected) and B (not rejected), both included. With this flag
				// off, SelectedGroupKeys yields only B. Each read builds a new filtered list.
				if (!IncludeRejectedSeries)
				{
					var allGroups = base.VisibleGroupsSelection;
					var includedGroups = allGroups.Where(g => !g.IsRejectedInEvaluation).ToList();
					return includedGroups;
				}

				return base.VisibleGroupsSelection;
			}
		}

		public EvaluationExportKineticsAffinityModel(EvaluationExportKineticsAffinityEntity entity)
			: base(entity)
		{
			if (entity is null) throw new ArgumentNullException(nameof(entity));
			Entity = entity;
		}

		public static EvaluationExportKineticsAffinityEntity CreateDefaultEntity(Guid itemId, KineticsAffinityPurpose purpose)
		{
			// These three values are set before AssignDefaults runs, and it leaves them unchanged.
			var entity = new EvaluationExportKineticsAffinityEntity
			{
				IncludeOnOffRateMap = true,
				Purpose = purpose.MapByNameFast<KineticsAffinityPurposeDal>(),
				IncludeRejectedSeries = true,
			};
			EvaluationExportEvaluationItemBaseModel.AssignDefaults(entity, itemId);
			return entity;
		}
	}
}
