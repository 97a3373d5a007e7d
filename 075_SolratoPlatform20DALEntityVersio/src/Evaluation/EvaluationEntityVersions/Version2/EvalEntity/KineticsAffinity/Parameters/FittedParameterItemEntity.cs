/*
 * One fitted parameter's name, fitted value and standard error.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Parameters
{
    public class FittedParameterItemEntity
    {
        public string Name { get; set; }

        public double Value { get; set; }

        public double StandardError { get; set; }
    }
}
