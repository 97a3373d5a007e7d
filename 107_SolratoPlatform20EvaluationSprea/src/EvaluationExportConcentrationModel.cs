/*
 * Adds the IncludeParameters switch to the evaluation-item export settings. It keeps its own typed
 * reference to the concentration entity, next to the base reference, so it can reach that field.
 * The entity the model wraps is the one that gets changed.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models
{
	public class EvaluationExportConcentrationModel : EvaluationExportEvaluationItemBaseModel
	{
		private EvaluationExportConcentrationEntity Entity { get; }

		public bool IncludeParameters
		{
			get => Entity.IncludeParameters;
			set => Entity.IncludeParameters = value;
		}

		public EvaluationExportConcentrationModel(EvaluationExportConcentrationEntity entity)
			: base(entity)
		{
			Entity = entity;
		}

		public static EvaluationExportConcentrationEntity CreateDefaultEntity(Guid itemId)
		{
			// IncludeParameters is set in the initializer, and AssignDefaults below does not touch
			// it, so it stays true.
			EvaluationExportConcentrationEntity entity = new EvaluationExportConcentrationEntity
				{ IncludeParameters = true };
			EvaluationExportEvaluationItemBaseModel.AssignDefaults(entity, itemId);
			return entity;
		}
	}
}
