/*
 * A constant Rmax, in both response units and daltons, tied to a fitting model by an identifier
 * string and switched on or off by IsApplied.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings
{
    public class ConstantRmaxEntity
    {
        public string FittingModelIdentifier { get; set; }
        public double ConstantRmaxResponseUnit { get; set; }
        public double ConstantRmaxDalton { get; set; }
        public bool IsApplied { get; set; }
    }
}
