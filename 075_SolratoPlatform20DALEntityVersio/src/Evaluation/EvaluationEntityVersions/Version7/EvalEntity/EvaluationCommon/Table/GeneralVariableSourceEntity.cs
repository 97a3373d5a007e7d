/*
 * Column source that reads one general variable, chosen by its variable type.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.Table
{
    public class GeneralVariableSourceEntity : CurveSourceEntity
    {

        public GeneralVariableTypeDal VariableType { get; set; }
    }
}
