/*
 * Export model for an epitope binning item. It only passes its entity to the evaluation-item base
 * model and creates a default entity for a given item id, with no settings of its own beyond the
 * base defaults.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationExport
{
    public class EvaluationExportEpitopeBinningModel : EvaluationExportEvaluationItemBaseModel
    {
        public EvaluationExportEpitopeBinningModel(EvaluationExportEpitopeBinningEntity entity) : base(entity)
        {
        }

        public static EvaluationExportEpitopeBinningEntity CreateDefaultEntity(Guid itemId)
        {
            var entity = new EvaluationExportEpitopeBinningEntity();
            AssignDefaults(entity, itemId);
            return entity;
        }
    }
}
