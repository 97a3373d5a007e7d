/*
 * Holds the export entity that every export model reads and writes through, so model property
 * changes land directly on the entity. AssignDefaults is the shared starting point for a new
 * entity: it sets the item id and marks the item included. Subclasses call it when they build
 * their own default entities.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models
{
	public abstract class EvaluationExportBaseModel
	{
		public EvaluationExportBaseEntity BaseEntity { get; set; }

		public Guid ItemId => BaseEntity.ItemId;

		public bool IsIncluded
		{
			get => BaseEntity.IsIncluded;
			set => BaseEntity.IsIncluded = value;
		}

		protected EvaluationExportBaseModel(EvaluationExportBaseEntity baseEntity)
		{
			if (baseEntity is null) throw new ArgumentNullException(nameof(baseEntity));
			BaseEntity = baseEntity;
		}

		public static void AssignDefaults(EvaluationExportBaseEntity entity, Guid itemId)
		{
			if (entity is null) throw new ArgumentNullException(nameof(entity));
			entity.ItemId = itemId;
			entity.IsIncluded = true;
		}
	}
}
