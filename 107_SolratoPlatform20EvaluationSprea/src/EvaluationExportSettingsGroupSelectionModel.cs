/*
 * Wraps one group-selection entity. Only IsIncluded can be changed through the model; GroupKey and
 * the rejected flag are read-only, so the key that the sorted selection list depends on cannot
 * change through this model. CreateDefaultEntity builds new selections, which start included.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models
{
	public class EvaluationExportSettingsGroupSelectionModel
	{
		private EvaluationExportSettingsGroupSelectionEntity Entity { get; set; }

		public string GroupKey => Entity.GroupKey;

		public bool IsIncluded
		{
			get => Entity.IsIncluded;
			set => Entity.IsIncluded = value;
		}

		public bool IsRejectedInEvaluation => Entity.IsRejectedInEvaluation;

		public EvaluationExportSettingsGroupSelectionModel(EvaluationExportSettingsGroupSelectionEntity entity)
		{
			if (entity is null) throw new ArgumentNullException(nameof(entity));
			Entity = entity;
		}

		public static EvaluationExportSettingsGroupSelectionEntity CreateDefaultEntity(string groupKey,
			bool isRejectedInEvaluation)
		{
			// A non-null key is required here. The comparer would otherwise sort the entry before
			// every other key.
			if (groupKey is null) throw new ArgumentNullException(nameof(groupKey));
			return new EvaluationExportSettingsGroupSelectionEntity
			{
				IsIncluded = true,
				GroupKey = groupKey,
				IsRejectedInEvaluation = isRejectedInEvaluation,
			};
		}
	}
}
