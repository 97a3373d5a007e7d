/*
 * Export model for epitope binning, with no settings of its own beyond the evaluation-item base.
 * Inside this subclass, the unqualified AssignDefaults call binds to the evaluation-item version,
 * so the default entity also gets the empty group list and the image and table defaults.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models
{
	public class EvaluationExportEpitopeBinningModel : EvaluationExportEvaluationItemBaseModel
	{
		public EvaluationExportEpitopeBinningModel(EvaluationExportEpitopeBinningEntity entity)
			: base(entity)
		{
		}

		public static EvaluationExportEpitopeBinningEntity CreateDefaultEntity(Guid itemId)
		{
			EvaluationExportEpitopeBinningEntity entity = new EvaluationExportEpitopeBinningEntity();
			AssignDefaults(entity, itemId);
			return entity;
		}
	}
}
