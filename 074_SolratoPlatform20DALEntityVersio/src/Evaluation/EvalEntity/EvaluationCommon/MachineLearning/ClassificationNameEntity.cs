/*
 * Maps an integer classification type to a name the user gave it.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MachineLearning
{
    public class ClassificationNameEntity
    {
        public int ClassificationType { get; set; }
        public string UserDefinedName { get; set; }
    }
}
