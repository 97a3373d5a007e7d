/*
 * Column source that names one general variable through its type enum.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.Table
{
    public class GeneralVariableSourceEntity : CurveSourceEntity
    {
        public GeneralVariableTypeDal VariableType { get; set; }
    }
}
