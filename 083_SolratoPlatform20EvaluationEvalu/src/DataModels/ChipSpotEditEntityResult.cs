/*
 * Returns a chip-spot entity together with an IsNew flag, both fixed at construction, so callers
 * can tell a newly created entity from an existing one.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public class ChipSpotEditEntityResult
    {
        public EvaluationPropertiesChipSpotEntity Entity { get; }

        public bool IsNew { get; }

        public ChipSpotEditEntityResult(
            EvaluationPropertiesChipSpotEntity entity,
            bool isNew)
        {
            Entity = entity;
            IsNew = isNew;
        }
    }
}
