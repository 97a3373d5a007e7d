/*
 * Groups curves by the name of the ligand immobilized in their ligand model, with
 * CreateDefaultEntity supplying an entity of this choice type.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices
{
    public class ImmobilizedLigandGroupingChoiceModel : GroupingChoiceModel
    {
        public ImmobilizedLigandGroupingChoiceModel(GroupingChoiceEntity entity, IGroupingModelCallback groupingModelCallback) : base(entity, groupingModelCallback)
        {
        }

        public static GroupingChoiceEntity CreateDefaultEntity()
        {
            return new GroupingChoiceEntity {GroupingChoiceType = GroupingChoiceType.ImmobilizedLigandGroupingChoice};
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            // A null curve and a null ligand name both fall back to "N/A", so unnamed curves share
            // a group with null curves.
            return curve != null ? curve.LigandModel.ImmobilizationLigandName ?? "N/A" : "N/A";
        }
    }
}
