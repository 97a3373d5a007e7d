/*
 * Stores one fitted parameter's name together with its fitted value and standard error.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Parameters
{
    public class FittedParameterItemEntity
    {
        public string Name { get; set; }
        public double Value { get; set; }
        public double StandardError { get; set; }
    }
}
