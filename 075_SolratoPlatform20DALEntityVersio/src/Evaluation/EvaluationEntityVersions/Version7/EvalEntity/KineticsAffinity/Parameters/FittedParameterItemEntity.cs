/*
 * One fitted parameter as a name, its value and its standard error.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.Parameters
{
    public class FittedParameterItemEntity
    {
        public string Name { get; set; }
        public double Value { get; set; }
        public double StandardError { get; set; }
    }
}
