/*
 * Holds a constant Rmax setting tied to a fitting model identifier string, with a response-unit
 * value, a dalton value and an applied flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.Settings
{
    public class ConstantRmaxEntity
    {
        public string FittingModelIdentifier { get; set; }
        public double ConstantRmaxResponseUnit { get; set; }
        public double ConstantRmaxDalton { get; set; }
        public bool IsApplied { get; set; }
    }
}
