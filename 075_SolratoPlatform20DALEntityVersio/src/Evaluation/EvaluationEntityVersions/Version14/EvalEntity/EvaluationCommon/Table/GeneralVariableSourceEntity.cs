/*
 * A column source chosen only by a general variable type value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table
{
    public class GeneralVariableSourceEntity:CurveSourceEntity
    {
        public GeneralVariableTypeDal VariableType { get; set; }
    }
}
