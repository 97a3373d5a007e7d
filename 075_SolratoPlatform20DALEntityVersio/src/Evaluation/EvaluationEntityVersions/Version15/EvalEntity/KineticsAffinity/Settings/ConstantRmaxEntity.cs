/*
 * Stores a constant Rmax for one fitting model identifier as both response-unit and dalton values,
 * with an applied flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings
{
    public class ConstantRmaxEntity
    {
        public string FittingModelIdentifier { get; set; }
        public double ConstantRmaxResponseUnit { get; set; }
        public double ConstantRmaxDalton { get; set; }
        public bool IsApplied { get; set; }
    }
}
